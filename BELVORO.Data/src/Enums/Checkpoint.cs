/*
 * Numbered checkpoints whose values run one below the number in each name, e.g. Result9 is 8 and
 * Customer0 is -1.
 */
namespace BELVORO.Data.Enums
{
    public enum Checkpoint
    {
        Customer0 = -1,
        ConstitutionAndProtocol1 = 0,
        Plausibility2 = 1,
        PlausibilityPlateTestStand3 = 2,
        ConnectionEstablishment4 = 3,
        ConnectionBreak5 = 4,
        RouterChange6 = 5,
        NetmanChange7 = 6,
        ConnectionTest8 = 7,
        Result9 = 8,
        NETMAN10 = 9
    }
}
