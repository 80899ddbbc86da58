/*
 * Read-only access to three IAwnService instances in primary, secondary and notification roles,
 * plus a start address string; implementers supply only getters.
 */
using CyneRa.AwnCore.Interfaces;

namespace BELVORO.Data.Interfaces
{
    public interface IWelvalixService
    {
        IAwnService PrimaryService
        {
            get;
        }

        IAwnService SecondaryService
        {
            get;
        }

        IAwnService NotificationService
        {
            get;
        }

        string StartAddress
        {
            get;
        }
    }
}
