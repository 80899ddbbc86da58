/*
 * The findings of one checkpoint under a title. It has passed while every item is valid or
 * accepted as valid; Finished is set by the test controller when the checkpoint ends.
 */
using System.Collections.ObjectModel;

namespace BELVORO.Data.Model
{
    public class CheckpointResult
    {
        public CheckpointResult(string title)
        {
            Title = title;
        }

        public string Title { get; }

        public ObservableCollection<CheckpointItem> Items { get; } = new();

        public bool Passed => Items.All(i => i.Valid || i.AcceptedValid);

        public bool Finished { get; set; }

        public void AddItem(CheckpointItem item)
        {
            Items.Add(item);
        }

        public void ReplaceItem(CheckpointItem oldItem, CheckpointItem newItem)
        {
            var index = Items.IndexOf(oldItem);
            if (index < 0)
            {
                Items.Add(newItem);
            }
            else
            {
                Items[index] = newItem;
            }
        }

        public void Reset()
        {
            Items.Clear();
            Finished = false;
        }
    }
}
