/*
 * Operating modes; AssessingBody is zero and so the default value.
 */
namespace BELVORO.Data.Enums
{
    public enum Mode
    {
        AssessingBody,
        RecurringInspection,
    }
}
