/*
 * Read-only device data: a SystemInfo string and a NetmanAddress string.
 */
namespace BELVORO.Data.Interfaces
{
    public interface IDevice
    {
        string SystemInfo
        {
            get;
        }

        string NetmanAddress
        {
            get;
        }
    }
}
