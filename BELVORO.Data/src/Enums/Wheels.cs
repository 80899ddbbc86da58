/*
 * Wheel sides found in the XML; Both is 3, the sum of Left and Right (1 + 2).
 */
namespace BELVORO.Data.Enums
{
    public enum Wheels
    {
        None = 0,
        Left = 1,
        Right = 2,
        Both = 3
    }
}
