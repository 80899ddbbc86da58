/*
 * Holds a customer's name and address fields for binding, with MvvmGen generating the properties,
 * the commands and the injected event aggregator; one command blanks every address field, and the
 * other publishes a navigation event.
 */
using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using MvvmGen;
using MvvmGen.Events;

namespace BELVORO.Data.ViewModel
{
    [ViewModel]
    [Inject(typeof(IEventAggregator))]
    public partial class CustomerViewModel
    {
        [Property] private string _customerName;
        [Property] private string _supplement;
        [Property] private string _street;
        [Property] private string _houseNumber;
        [Property] private string _zip;
        [Property] private string _city;
        [Property] private LayoutElement _layoutElement;

        [Command]
        private void Clear()
        {
            // LayoutElement is not reset here.
            CustomerName = Supplement = Street = HouseNumber = Zip = City = string.Empty;
        }

        [Command]
        private void SkipEntry()
        {
            // Entered values are neither checked nor cleared before the event goes out.
            EventAggregator.Publish(new NavigateToEvent(Checkpoint.ConstitutionAndProtocol1));
        }
    }
}
