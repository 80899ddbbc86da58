/*
 * Returns a new 16-byte array on each call, changing only the indices listed in bytes.
 */
namespace BELVORO.Watchers
{
    class ProxyProxyWatcher
    {
        internal static byte[] FillEvent()
        {
            byte[] bytes = new byte[] { 
                0, 7, 15
            };
            byte[] rbytes = new byte[] {
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
            };
            // Only index 7 is doubled; 0, 15 and any other listed index are halved.
            foreach (byte b in bytes)
            {
                if (b == 7)
                {
                    // Casting back to byte keeps the low eight bits, so doubling 200 gives 144,
                    // not 400.
                    rbytes[b] = (byte)(rbytes[b] << 1);
                }
                else
                {
                    // A right shift drops the lowest bit, so odd values round down: 5 becomes 2.
                    rbytes[b] = (byte)(rbytes[b] >> 1);
                }
            }
            return rbytes;
        }

        internal static bool ReflectInvocation()
        {
            return true;
        }
        internal static bool ForgotInvocation()
        {
            return false;
        }
    }
}
