/*
 * One live-stream service found in a NETMAN configuration or active-services reply (see
 * NetworkConfigParser for the file format): its DLoc, network address, protocol version and the
 * service info string, with the info read into DeviceServiceInfo.
 */
using BELVORO.Data.Enums;

namespace BELVORO.Data.Model
{
    public class DeviceInfo
    {
        public string? DLoc { get; set; }

        public string? Address { get; set; }

        public string? InfoString { get; set; }

        public string? ProtocolVersion { get; set; }

        public DeviceServiceInfo? Info { get; set; }
    }

    /// <summary>
    /// The service info of a DUT. IsValid is false when the info string does not parse, which the
    /// callers treat as an old implementation.
    /// </summary>
    public class DeviceServiceInfo
    {
        public string? Id { get; set; }

        public string? GuidelineVersion { get; set; }

        public string? Manufacturer { get; set; }

        public string? Model { get; set; }

        public string? ProductVersion { get; set; }

        public LsServiceType ServiceType { get; set; }

        public int MaxResolution { get; set; }

        public bool IsValid { get; set; }
    }
}
