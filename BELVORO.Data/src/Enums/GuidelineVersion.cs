/*
 * Guideline versions; CurentVersion12 is zero, so it is the default value.
 */
namespace BELVORO.Data.Enums
{
    public enum GuidelineVersion
    {
        CurentVersion12,
        OutdatedVersion11,
    }
}
