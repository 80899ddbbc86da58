/*
 * The findings of checkpoint 1's packet checks, one bit each, so that each is recorded once per run.
 */
namespace BELVORO.Data.LiveStream
{
    [Flags]
    public enum DetectedError
    {
        None = 0,
        AxleNotNull = 1 << 0,
        AxleIsNull = 1 << 1,
        EmptySpeedValue = 1 << 2,
        XmlLiveStreamVersion = 1 << 3,
        XmlPacketMismatch = 1 << 4,
        TimeDiff = 1 << 5,
        NoIncrease = 1 << 6,
        UnexpectedError = 1 << 7,
        XmlParseError = 1 << 8,
        NoData = 1 << 9,
        SchemaValidation = 1 << 10,
        OnlyLeft = 1 << 11,
        OnlyRight = 1 << 12,
        SoftwareVersionMissing = 1 << 13,
        SoftwareMismatch = 1 << 14,
        ModelMissing = 1 << 15,
        ModelMismatch = 1 << 16,
        ManufacturerMissing = 1 << 17,
        ManufacturerMismatch = 1 << 18,
        OutDated2003 = 1 << 19,
    }
}
