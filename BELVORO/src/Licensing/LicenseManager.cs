/*
 * Tracks the application's licence state by driving a QlmLicenseClient that this class creates and
 * owns, and copies its answers into fields that read-only properties expose. ValidateLicense,
 * ActivateLicense and ReleaseLicense each run the blocking client calls on a thread-pool task,
 * then write the message, the result and the state. The first two derive the state through
 * UpdateLicenseState, which reads trial, disabled and invalid flags back from the client. The
 * client's offline-period event is re-raised as MaxDaysOffline, and the machine name identifies
 * the computer in activation and analytics calls.
 */
using BELVORO.Data.Enums;
using BELVORO.Data.Interfaces;
using Microsoft.Extensions.Logging;

namespace Licensing
{
    internal class LicenseManager : ILicensing
    {
        private readonly IResourceLoader _resourceLoader;

        private readonly QlmLicenseClient _qlmWrapper;

        private readonly ILogger<LicenseManager> _logger;

        private LicenseActionResult _lastActionResult;

        private string _lastMessage;

        private string _licensee;

        private LicenseState _licenseState;

        private DateTime _validUntil;

        private bool _isBgMode;

        public event EventHandler? MaxDaysOffline;

        /// <summary>
        /// The client is created here rather than injected, so each LicenseManager has its own
        /// client and its own MaxDaysOffline subscription, which lasts as long as both objects.
        /// </summary>
        public LicenseManager(ILogger<LicenseManager> logger, IResourceLoader resourceLoader)
        {
            _qlmWrapper = new QlmLicenseClient();

            _lastMessage = string.Empty;
            _licensee = string.Empty;
            _validUntil = DateTime.MinValue;

            _resourceLoader = resourceLoader;
            _logger = logger;

            _logger.LogDebug("qlm init");

            _qlmWrapper.MaxDaysOffline += QlmWrapper_MaxDaysOffline;
        }

        /// <summary>
        /// The client's error message is only logged; subscribers receive EventArgs.Empty and must
        /// read the state through the properties.
        /// </summary>
        private void QlmWrapper_MaxDaysOffline(object? sender, QlmLicenseLib.OfflinePeriodExceeded_EventArgs e)
        {
            _logger.LogWarning("{Message}", e.ErrorMessage);
            MaxDaysOffline?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// This implementation always returns true.
        /// </summary>
        public bool CanChangeLicense => true;

        public LicenseActionResult LastActionResult
        {
            get => _lastActionResult;
            private set => _lastActionResult = value;
        }

        public string LastMessage
        {
            get => _lastMessage;
            private set => _lastMessage = value;
        }

        public string Licensee
        {
            get => _licensee;
            private set => _licensee = value;
        }

        /// <summary>
        /// The operations below assign the backing fields directly, and each value stays as the
        /// last operation left it until another one changes it.
        /// </summary>
        public LicenseState LicenseState
        {
            get => _licenseState;
            private set => _licenseState = value;
        }

        public DateTime ValidUntil
        {
            get => _validUntil;
            private set => _validUntil = value;
        }

        public bool IsBgMode
        {
            get => _isBgMode;
            private set => _isBgMode = value;
        }

        /// <summary>
        /// Adds the machine name to the caller's values and passes any nulls through unchanged.
        /// </summary>
        public async Task PublishAnalytics(string? userName, string? os, string? userEmail)
        {
            await Task.Run(() => _qlmWrapper.PublishAnalytics(Environment.MachineName, userName, os, userEmail));
        }

        /// <summary>
        /// The key is first validated with an empty binding. Only when that fails and the client
        /// reports needsActivation does the method activate online and then validate again with the
        /// binding the client returns.
        /// </summary>
        public async Task ActivateLicense(string activationKey)
        {
            await Task.Run(() =>
            {
                bool needsActivation = false;
                string message = string.Empty;

                var result = _qlmWrapper.ValidateLicense(activationKey, "", Environment.MachineName, ref needsActivation, ref message);
                _logger.LogDebug("ValidateLicense 1 activationKey={ActivationKey}, result={Result}, needsActivation={NeedsActivation}, message={Message}", activationKey, result, needsActivation, message);

                if (result)
                {
                    // A message from the client takes precedence over the localized success text.
                    _lastMessage = string.IsNullOrEmpty(message) ? _resourceLoader.GetString("LicenseActivationSuccess") : message;
                    UpdateLicenseState(true);
                }
                else if (needsActivation)
                {
                    result = _qlmWrapper.ActivateOnlineLicense(activationKey, Environment.MachineName, out message, out bool internetRequired);

                    _logger.LogDebug("ActivateOnlineLicense activationKey={ActivationKey}, result={Result}, message={Message}", activationKey, result, message);

                    if (result)
                    {
                        // needsActivation and message from the first validation are passed by ref
                        // again, so this call overwrites them.
                        result = _qlmWrapper.ValidateLicense(activationKey, _qlmWrapper.GetLicenseBinding(), Environment.MachineName, ref needsActivation, ref message);
                        _logger.LogDebug("ValidateLicense 2 activationKey={ActivationKey}, result={Result}, needsActivation={NeedsActivation}, message={Message}", activationKey, result, needsActivation, message);

                        // The success message and the Ok result are set even if this second
                        // validation fails; UpdateLicenseState(result) then decides the state from
                        // it.
                        _lastMessage = _resourceLoader.GetString("LicenseActivationSuccess");

                        _lastActionResult = LicenseActionResult.Ok;

                        UpdateLicenseState(result);
                    }
                    else
                    {
                        UpdateLicenseState(false);

                        // This overrides any TempDisabled or Invalid state that UpdateLicenseState
                        // just derived, so a failed activation always leaves the state NotLicensed.
                        _licenseState = LicenseState.NotLicensed;

                        // A missing connection gives the result InternetRequired with a localized text,
                        // while a rejected key gives ActivationKeyInvalid with the client's own message.
                        if (internetRequired)
                        {
                            _lastMessage = _resourceLoader.GetString("InternetRequired");
                            _lastActionResult = LicenseActionResult.InternetRequired;
                        }
                        else
                        {
                            _lastMessage = message;
                            _lastActionResult = LicenseActionResult.ActivationKeyInvalid;
                        }
                    }
                }
                else
                {
                    // Validation failed and no activation is needed. Only the client's message is
                    // stored, so the state and LastActionResult keep their previous values.
                    _lastMessage = message;
                }
            });
        }

        /// <summary>
        /// A release is attempted only if the stored licence still validates at startup; otherwise
        /// the method returns without setting a message or a result.
        /// </summary>
        public async Task ReleaseLicense()
        {
            await Task.Run(() =>
            {
                bool needsActivation = false;
                string message = string.Empty;

                var result1 = _qlmWrapper.ValidateLicenseAtStartup(default(QlmLicenseLib.ELicenseBinding), ref needsActivation, ref message);
                _logger.LogDebug("ValidateLicenseAtStartup result={Result}, needsActivation={NeedsActivation}, message={Message}", result1, needsActivation, message);

                if (!result1)
                {
                    return;
                }

                // The outcome is judged by internetRequired alone; the message from the client is
                // logged but not shown.
                _qlmWrapper.ReleaseLicense(out message, out bool internetRequired);

                _logger.LogDebug("ReleaseLicense internetRequired={InternetRequired}, message={Message}", internetRequired, message);
                if (internetRequired)
                {
                    _lastMessage = _resourceLoader.GetString("InternetRequired");
                    _lastActionResult = LicenseActionResult.InternetRequired;
                    // don't change license state
                }
                else
                {
                    // On success only the state goes to NotLicensed; ValidUntil and Licensee keep their
                    // old values.
                    _lastMessage = _resourceLoader.GetString("LicenseDeactivationSuccess");

                    _lastActionResult = LicenseActionResult.Ok;

                    _licenseState = LicenseState.NotLicensed;
                }
            });
        }

        public async Task ValidateLicense()
        {
            // The lambda captures these locals, and they are read after the await.
            bool isLicensed = false;
            bool needsActivation = false;
            string message = string.Empty;
            try
            {
                await Task.Run(() =>
                {
                    isLicensed = _qlmWrapper.ValidateLicenseAtStartup(default(QlmLicenseLib.ELicenseBinding), ref needsActivation, ref message);
                }).ConfigureAwait(false);
                UpdateLicenseState(isLicensed);
                _lastMessage = message;
            }
            catch (System.Exception e)
            {
                // Any exception from the client or from UpdateLicenseState is logged and
                // swallowed, so the state stays as it was or is only partly updated.
                _logger.LogError("Exception {e} in validation", e.ToString());
            }
        }

        /// <summary>
        /// Validation and activation both use this to turn a yes/no answer into a LicenseState. It
        /// always sets LastActionResult to Ok, so callers that need another result must set it
        /// afterwards.
        /// </summary>
        private void UpdateLicenseState(bool isLicensed)
        {
            if (isLicensed)
            {
                _licenseState = _qlmWrapper.IsTrial() ? LicenseState.Subscription : LicenseState.Permanent;
                // A non-trial licence reports DateTime.MaxValue as its expiry.
                _validUntil = _qlmWrapper.IsTrial() ? _qlmWrapper.GetValidUntil() : DateTime.MaxValue;
                _lastActionResult = LicenseActionResult.Ok;
                // The null-forgiving operator assumes the client has a licensee once the licence
                // is valid.
                _licensee = _qlmWrapper.Licensee!;
                _isBgMode = _qlmWrapper.IsBgMode;
            }
            else
            {
                _isBgMode = false;
                _lastActionResult = LicenseActionResult.Ok;
                // TempDisabled is checked before Invalid, and neither of these branches clears
                // ValidUntil or Licensee or resets the client's licence.
                if (_qlmWrapper.IsTempDisabled())
                {
                    _licenseState = LicenseState.TempDisabled;
                }
                else if (_qlmWrapper.IsInvalid())
                {
                    _licenseState = LicenseState.Invalid;
                }
                else
                {
                    // Only this branch clears the expiry and resets the client's licence; Licensee
                    // is never cleared anywhere.
                    _licenseState = LicenseState.NotLicensed;
                    _validUntil = DateTime.MinValue;
                    _qlmWrapper.ResetLicense();
                }
            }
            _logger.LogDebug("isLicensed={IsLicensed}, LicenseState={LicenseState}", isLicensed, _licenseState);
        }
    }
}
