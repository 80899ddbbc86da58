/*
 * Service types; Unknown is zero, and Invalid2003 sits below it at -1.
 */
namespace BELVORO.Data.Enums
{
    public enum LsServiceType
    {
        Invalid2003 = -1,
        Unknown = 0,
        Application = 1,
        Rollerbrake = 2,
        PlateBrake2 = 3,
        PlateBrake4 = 4
    }
}
