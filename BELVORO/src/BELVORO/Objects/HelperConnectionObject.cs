/*
 * Builds a 16-byte array by visiting three positions and shifting the byte at each one; the
 * constructor only runs RuleComparator.Initialize.
 */
using System.Runtime.CompilerServices;
using BELVORO.Descriptors;

namespace BELVORO.Objects;

internal class HelperConnectionObject
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static byte[] ReadParser()
    {
        byte[] bytes = { 0, 7, 15 };
        byte[] keyData = {
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
            };
        int index = 0;

        // Positions 0, 7 and 15 are visited in that order, and only position 7 takes the
        // left-shift branch.
        while (index < bytes.Length)
        {
            byte b = bytes[index];
            if (b == 7)
            {
                // The cast back to byte drops any bit shifted past bit 7.
                keyData[b] = (byte)(keyData[b] << 1);
            }
            else
            {
                var result = CallListener();
                // ValidateListener returns false, so positions 0 and 15 are each shifted right by
                // one bit.
                if (!ValidateListener())
                {
                    keyData[b] = (byte)(keyData[b] >> 1);
                }
            }

            index++;
        }

        return keyData;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public HelperConnectionObject()
    {
        RuleComparator.Initialize();
    }

    internal static bool CallListener()
    {
        return true;
    }

    internal static bool ValidateListener()
    {
        return false;
    }
}
