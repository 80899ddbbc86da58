/*
 * Stand type generations; Unknown is zero, so an unset value reads as Unknown.
 */
namespace BELVORO.Data.Enums
{
    public enum BpsType
    {
        Unknown = 0,
        Bps2011 = 1,
        Bps2021 = 2,
        Bps2011NewInterface = 3,
        Bps2011NewHomologation2021 = 4,
    }
}
