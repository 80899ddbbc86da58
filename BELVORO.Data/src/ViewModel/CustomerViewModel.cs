/*
 * Holds the editable customer address fields and lets the view clear them or skip ahead. Each
 * setter stores a new value and raises a change notification only when the value differs. The
 * commands wrap the private Clear and SkipEntry methods. Skipping publishes a navigation event, so
 * EventAggregator must be set before SkipEntryCommand runs.
 */
using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using MvvmGen;
using MvvmGen.Commands;
using MvvmGen.Events;
using MvvmGen.ViewModels;

namespace BELVORO.Data.ViewModel;

[ViewModel]
[Inject(typeof(IEventAggregator))]
public partial class CustomerViewModel : ViewModelBase
{
    [Property] string customerName;
    [Property] string supplement;
    [Property] string street;
    [Property] string houseNumber;
    [Property] string zip;
    [Property] string city;
    [Property] LayoutElement layoutElement;
    IDelegateCommand clearCommand;
    IDelegateCommand skipEntryCommand;

    public string CustomerName { get => customerName; set { if (customerName != value) { customerName = value; OnPropertyChanged("CustomerName"); } } }

    public string Supplement { get => supplement; set { if (supplement != value) { supplement = value; OnPropertyChanged("Supplement"); } } }

    public string Street { get => street; set { if (street != value) { street = value; OnPropertyChanged("Street"); } } }

    public string HouseNumber { get => houseNumber; set { if (houseNumber != value) { houseNumber = value; OnPropertyChanged("HouseNumber"); } } }

    public string Zip { get => zip; set { if (zip != value) { zip = value; OnPropertyChanged("Zip"); } } }

    public string City { get => city; set { if (city != value) { city = value; OnPropertyChanged("City"); } } }

    public LayoutElement LayoutElement { get => layoutElement; set { if (layoutElement != value) { layoutElement = value; OnPropertyChanged("LayoutElement"); } } }

    protected IEventAggregator EventAggregator { get; private set; }
    /// <summary>
    /// The command is created on first access and reused afterwards, so every binding gets the same
    /// instance.
    /// </summary>
    public IDelegateCommand ClearCommand => clearCommand ??= new DelegateCommand(_ => Clear());
    public IDelegateCommand SkipEntryCommand => skipEntryCommand ??= new DelegateCommand(_ => SkipEntry());
    [Command]
    void Clear()
    {
      // The chained assignment gives every field the same value, and only fields that were not
      // already empty raise a notification.
      CustomerName = Supplement = Street = HouseNumber = Zip = City = string.Empty;
    }

    [Command]
    void SkipEntry()
    {
      // Only publishes the event; the fields keep their values.
      EventAggregator.Publish(new NavigateToEvent(Checkpoint.ConstitutionAndProtocol1));
    }
}
