// Stand-in for Syncfusion's PDF library (licence registration), handing the real work on to PDFsharp.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        // PDFsharp needs no licence key, so there is nothing to register.
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}
