/*
 * Checkpoint display colors; Default comes first, so an unset value is Default.
 */
namespace BELVORO.Data.Enums
{
    public enum CheckpointColor
    {
        Default,
        Red,
        Green
    }
}
