/*
 * The licence of this installation: its state, licensee and expiry, and the actions that
 * validate, activate and release it.
 */
using BELVORO.Data.Enums;

namespace BELVORO.Data.Interfaces
{
    public interface ILicensing
    {
        event EventHandler? MaxDaysOffline;

        bool CanChangeLicense { get; }
        bool IsBgMode { get; }
        string LastMessage { get; }
        LicenseActionResult LastActionResult { get; }
        string Licensee { get; }
        LicenseState LicenseState { get; }
        DateTime ValidUntil { get; }

        Task ValidateLicense();
        Task ActivateLicense(string activationKey);
        Task ReleaseLicense();
        Task PublishAnalytics(string? userName, string? os, string? userEmail);
    }
}
