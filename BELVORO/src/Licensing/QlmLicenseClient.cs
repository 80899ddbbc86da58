/*
 * The licence client that LicenseManager creates and drives, written from LicenseManager's calls
 * over QlmLicenseLib's QlmLicense. It keeps the keys of the last valid licence and the answer of the
 * last validation, from which the trial, disabled and invalid flags, the licensee and the expiry are
 * read. Nothing here lets a licence pass that the library does not pass. The keys outlive a restart
 * in the library's key store: read for the startup validation, stored after an online activation,
 * deleted when the licence is released or reset.
 */
using QlmLicenseLib;

namespace Licensing
{
    internal class QlmLicenseClient
    {
        // The licence feature that allows the assessing-body (BG) mode.
        private const string BgFeature = "BG";

        private readonly QlmLicense _license = new();

        // The keys of the last valid licence, used at startup and on release.
        private string _activationKey = string.Empty;
        private string _computerKey = string.Empty;

        // The computer key the last online activation returned.
        private string _activatedComputerKey = string.Empty;

        // The answer of the last validation: the licence's details if it was valid, else the reason.
        private ILicenseInfo? _info;
        private EServerErrorCode _lastError;

        public event EventHandler<OfflinePeriodExceeded_EventArgs>? MaxDaysOffline;

        public QlmLicenseClient()
        {
            _license.OfflinePeriodExceeded += (_, e) => MaxDaysOffline?.Invoke(this, e);
        }

        public string? Licensee => _info is null ? null : $"{_info.Company} - {_info.FullName}";

        public bool IsBgMode => _info?.Features.Contains(BgFeature) == true;

        public bool IsTrial() => _info?.IsTrial == true;

        public DateTime GetValidUntil() => _info?.ExpiryDate ?? DateTime.MinValue;

        public bool IsTempDisabled() => _info is null && _lastError == EServerErrorCode.LicenseDisabled;

        public bool IsInvalid() => _info is null && _lastError == EServerErrorCode.LicenseInvalid;

        public string GetLicenseBinding() => _activatedComputerKey;

        public bool ValidateLicenseAtStartup(ELicenseBinding binding, ref bool needsActivation, ref string message)
        {
            _license.ReadKeys(ref _activationKey, ref _computerKey);
            return ValidateLicense(_activationKey, _computerKey, _license.GetComputerID(binding), ref needsActivation, ref message);
        }

        /// <summary>
        /// Validates a key pair for a computer; a valid pair becomes the kept licence.
        /// </summary>
        public bool ValidateLicense(string activationKey, string computerKey, string computerId, ref bool needsActivation, ref string message)
        {
            _info = _license.ValidateLicense(activationKey, computerKey, computerId, out _lastError, out message);
            needsActivation = _info is null && _lastError == EServerErrorCode.ActivationRequired;
            if (_info is null)
            {
                return false;
            }

            _activationKey = activationKey;
            _computerKey = computerKey;
            return true;
        }

        public bool ActivateOnlineLicense(string activationKey, string computerId, out string message, out bool internetRequired)
        {
            var activated = _license.ActivateLicense(activationKey, computerId, out var computerKey, out var error, out message);
            internetRequired = !activated && error == EServerErrorCode.ServerNotReachable;
            _activatedComputerKey = activated ? computerKey : string.Empty;
            if (activated)
            {
                _license.StoreKeys(activationKey, computerKey);
            }
            return activated;
        }

        public bool ReleaseLicense(out string message, out bool internetRequired)
        {
            var released = _license.ReleaseLicense(_activationKey, _computerKey, out var error, out message);
            internetRequired = !released && error == EServerErrorCode.ServerNotReachable;
            if (released)
            {
                ResetLicense();
            }
            return released;
        }

        public bool PublishAnalytics(string computerId, string? userName, string? os, string? userEmail)
        {
            return _license.PublishAnalytics(computerId, userName, os, userEmail, out _);
        }

        /// <summary>Forgets the kept licence, its stored keys and the last answer.</summary>
        public void ResetLicense()
        {
            _license.DeleteKeys();
            _activationKey = string.Empty;
            _computerKey = string.Empty;
            _activatedComputerKey = string.Empty;
            _info = null;
            _lastError = default;
        }
    }
}
