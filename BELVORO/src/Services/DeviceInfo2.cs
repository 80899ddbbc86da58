/*
 * Reports the operating system version string and a fixed loopback NetmanAddress.
 */
using BELVORO.Data.Interfaces;

namespace Services;

internal class DeviceInfo2 : IDevice{

    public string SystemInfo => Environment.OSVersion.ToString();
    
    public string NetmanAddress => "127.0.0.1";
    
}
