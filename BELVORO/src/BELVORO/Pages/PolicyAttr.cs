/*
 * Reports device details for IDevice: the operating system version string, and a network address
 * fetched anew on each read.
 */
using System;
using BELVORO.Classes;
using BELVORO.Data.Interfaces;

namespace BELVORO.Pages;

class PolicyAttr : IDevice
{
    public string SystemInfo => Environment.OSVersion.ToString();

    /// <summary>
    /// Computed per access, so every read repeats the ResetMap call.
    /// </summary>
    public string NetmanAddress => ServiceProccesor.ResetMap(66130);


    public PolicyAttr()
    {
        ProccesorInfoPage.SLV0fFIsptsZtjvFft17();
    }

    internal static bool SortIssuer()
    {
        return true;
    }

    internal static bool RateIssuer()
    {
        return false;
    }
}
