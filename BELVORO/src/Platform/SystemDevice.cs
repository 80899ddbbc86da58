/*
 * Reports fixed device details: the runtime's OS version string and a loopback address for the
 * network client.
 */
using System.Runtime.CompilerServices;
using BELVORO.Data.Interfaces;

namespace Platform;

internal class SystemDevice : IDevice
{
    public string SystemInfo
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => Environment.OSVersion.ToString();
    }

    public string NetmanAddress
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => "127.0.0.1";
    }
}
