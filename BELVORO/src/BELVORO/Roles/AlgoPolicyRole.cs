/*
 * Returns a new 16-byte identifier on each call, shifting single bytes chosen by an index table;
 * WriteIssuer, which always returns true, gates the shifts.
 */
using BELVORO.Pages;

namespace BELVORO.Roles;

class AlgoPolicyRole
{
    public AlgoPolicyRole()
    {
        ProccesorInfoPage.SLV0fFIsptsZtjvFft17();
    }

    internal static byte[] QueryIdentifier()
    {
        // Entries are indices into codeBytes, not values, so each must stay below 16.
        byte[] maskBytes = [0x00, 0x07, 0x0F];
        // Placeholder identifier bytes
        byte[] codeBytes = [0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00];

        if (WriteIssuer())
        {
            for (int i = 0; i < maskBytes.Length; i++)
            {
                byte b = maskBytes[i];
                // Index 7 shifts left, while 0 and 15 shift right; the byte cast drops any bits
                // pushed past bit 7.
                if (b == 7)
                    codeBytes[b] = (byte)(codeBytes[b] << 1);
                else
                    codeBytes[b] = (byte)(codeBytes[b] >> 1);
            }
        }

        return codeBytes;
    }

    internal static bool WriteIssuer()
    {
        return true;
    }

    internal static bool AssetIssuer()
    {
        return false;
    }
}
