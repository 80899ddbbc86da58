/*
 * Page orientations; Undefined is zero, so an unset value reads as Undefined.
 */
namespace BELVORO.Data.Events
{
    public enum Orientation
    {
        Undefined,
        Landscape,
        Portrait
    }
}
