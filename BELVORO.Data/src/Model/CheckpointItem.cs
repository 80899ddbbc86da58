/*
 * One finding of a checkpoint: a title, an optional description, whether it is valid, whether a
 * deviation was accepted, and whether the report shows a check mark for it.
 */
namespace BELVORO.Data.Model
{
    public class CheckpointItem
    {
        public CheckpointItem(string title, string? description, bool valid, bool acceptedValid = false, bool userRelevant = false)
        {
            Title = title;
            Description = description;
            Valid = valid;
            AcceptedValid = acceptedValid;
            ShowCheckMark = userRelevant;
        }

        public string Title { get; }

        public string? Description { get; }

        public bool Valid { get; }

        public bool AcceptedValid { get; }

        public bool ShowCheckMark { get; }
    }
}
