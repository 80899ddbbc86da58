/*
 * Wraps a licensing engine behind ILicensing. It turns the engine's validation, online activation
 * and release calls into the LicenseState, ValidUntil, Licensee, IsBgMode, LastMessage and
 * LastActionResult properties, which callers read after awaiting an operation. Each public
 * operation runs the blocking engine calls inside a task, so those properties are written from a
 * thread-pool thread. UpdateLicense is the shared step that maps a licensed or unlicensed outcome
 * onto the state fields. It uses the single engine instance created in the constructor, as does
 * the forwarded offline-period event.
 */
using System;
using System.Threading.Tasks;
using BELVORO.Data.Enums;
using BELVORO.Data.Interfaces;
using Microsoft.Extensions.Logging;
using QlmLicenseLib;

namespace App.Licensing
{
    /// <summary>
    /// None of the returned tasks carries a value; results are reported only through the properties
    /// below.
    /// </summary>
    internal class LicenseManager : BELVORO.Data.Interfaces.ILicensing
    {
        readonly BELVORO.Data.Interfaces.IResourceLoader resourceLoader;
        readonly LicenseEngine qlmLicense;
        readonly ILogger<LicenseManager> logger;

        public event EventHandler? MaxDaysOffline;

        public LicenseManager(ILogger<LicenseManager> logger, BELVORO.Data.Interfaces.IResourceLoader resourceLoader)
        {
            // The offline-period handler is attached to this one instance, so replacing the engine
            // later would lose that subscription.
            qlmLicense = new LicenseEngine();

            this.LastMessage = string.Empty;
            this.Licensee = string.Empty;
            // MinValue stands for no known expiry until UpdateLicense sets a trial expiration
            // date, or MaxValue for a full license.
            this.ValidUntil = DateTime.MinValue;

            this.resourceLoader = resourceLoader;
            this.logger = logger;

            this.logger.LogDebug("qlm init");
            this.qlmLicense.OfflinePeriodExceeded += this.MaxDaysOfflineExceeded;
        }

        private void MaxDaysOfflineExceeded(object? sender, OfflinePeriodExceeded_EventArgs e)
        {
            if (this.logger.IsEnabled(LogLevel.Warning))
                this.logger.LogWarning("{Message}", e.ErrorMessage);
            // Handlers run on whichever thread the engine raises its event on, with this manager
            // as sender.
            this.MaxDaysOffline?.Invoke(this, EventArgs.Empty);
        }


        /// <summary>
        /// Always true, so activation and release may be offered at any time.
        /// </summary>
        public bool CanChangeLicense => true;
        public LicenseActionResult LastActionResult { get; private set; }
        public string LastMessage { get; private set; }
        public string Licensee { get; private set; }
        public LicenseState LicenseState { get; private set; }
        public DateTime ValidUntil { get; private set; }
        public bool IsBgMode { get; private set; }

        public Task PublishAnalytics(string userName, string os, string? userEmail)
        {
            return Task.Run(() =>
            {
                this.qlmLicense.PublishAnalytics(Environment.MachineName, userName, os, userEmail);
            });
        }

        public Task ActivateLicense(string activationKey)
        {
            return Task.Run(() =>
            {
                bool needsActivation = false;
                string message = string.Empty;

                // The first pass uses an empty signature; if the key already validates, no online
                // activation is attempted.
                var result = this.qlmLicense.ValidateLicense(activationKey, "", Environment.MachineName, ref needsActivation, ref message);
                this.logger.LogDebug("ValidateLicense 1 activationKey={ActivationKey}, result={Result}, needsActivation={NeedsActivation}, message={Message}", MaskKey(activationKey), result, needsActivation, message);

                if (result)
                {
                    this.LastMessage = string.IsNullOrEmpty(message) ? this.resourceLoader.GetString("LicenseActivationSuccess") : message;
                    this.UpdateLicense(true);
                    return;
                }

                // The key was rejected and the engine does not ask for activation, so only the
                // engine message is stored and no online call is made.
                if (!needsActivation)
                {
                    this.LastMessage = message;
                    return;
                }

                // internetRequired is kept to tell a network failure apart from an invalid key in
                // the else branch.
                result = this.qlmLicense.ActivateOnlineLicense(activationKey, Environment.MachineName, out message, out var internetRequired);
                this.logger.LogDebug("ActivateOnlineLicense activationKey={ActivationKey}, result={Result}, message={Message}", MaskKey(activationKey), result, message);

                if (result)
                {
                    // The licensed state follows this second validation's result, while the
                    // message reports success either way.
                    result = this.qlmLicense.ValidateLicense(activationKey, this.qlmLicense.GetDefaultSignature(), Environment.MachineName, ref needsActivation, ref message);
                    this.logger.LogDebug("ValidateLicense 2 activationKey={ActivationKey}, result={Result}, needsActivation={NeedsActivation}, message={Message}", MaskKey(activationKey), result, needsActivation, message);

                    this.LastMessage = this.resourceLoader.GetString("LicenseActivationSuccess");
                    this.LastActionResult = LicenseActionResult.Ok;
                    this.UpdateLicense(result);
                }
                else
                {
                    this.UpdateLicense(false);
                    // Forces Demo over whatever UpdateLicense(false) chose, such as TrialExpired
                    // for a trial key.
                    this.LicenseState = LicenseState.Demo;

                    if (internetRequired)
                    {
                        this.LastMessage = this.resourceLoader.GetString("InternetRequired");
                        this.LastActionResult = LicenseActionResult.InternetRequired;
                    }
                    else
                    {
                        this.LastMessage = message;
                        this.LastActionResult = LicenseActionResult.KeyInvalid;
                    }
                }
            });
        }

        public Task ReleaseLicense()
        {
            return Task.Run(() =>
            {
                bool needsActivation = false;
                string message = string.Empty;

                // Release goes ahead only for a currently valid license; otherwise LastMessage and
                // LastActionResult keep their previous values.
                var isLicensed = this.qlmLicense.HasValidLicense(ELicenseBinding.UserDefined, ref needsActivation, ref message);
                this.logger.LogDebug("ValidateLicenseAtStartup result={Result}, needsActivation={NeedsActivation}, message={Message}", isLicensed, needsActivation, message);

                if (!isLicensed)
                {
                    return;
                }

                this.qlmLicense.ReleaseOnlineLicense(out message, out var internetRequired);

                this.logger.LogDebug("ReleaseLicense internetRequired={InternetRequired}, message={Message}", internetRequired, message);
                // LicenseState is left unchanged here, so the license still counts as active
                // locally.
                if (internetRequired)
                {
                    this.LastMessage = this.resourceLoader.GetString("InternetRequired");
                    this.LastActionResult = LicenseActionResult.InternetRequired;
                    return;
                }

                this.LastMessage = this.resourceLoader.GetString("LicenseDeactivationSuccess");
                this.LastActionResult = LicenseActionResult.Ok;
                // Only LicenseState changes on release; ValidUntil, Licensee and IsBgMode keep
                // their last values.
                this.LicenseState = LicenseState.Demo;
            });
        }

        public async Task ValidateLicense()
        {
            bool isLicensed = false;
            bool needsActivation = false;
            string message = string.Empty;

            try
            {
                await Task.Run(() =>
                {
                    // The locals are captured by the lambda and read after the await completes.
                    isLicensed = this.qlmLicense.HasValidLicense(ELicenseBinding.UserDefined, ref needsActivation, ref message);
                }).ConfigureAwait(false);

                // Because of ConfigureAwait(false), this may run on a pool thread rather than the
                // caller's context.
                this.UpdateLicense(isLicensed);
            }
            catch (Exception e)
            {
                // Exceptions from the engine or from UpdateLicense are logged and swallowed.
                // Properties keep their prior values, or partly updated ones if UpdateLicense
                // threw midway.
                this.logger.LogError("Exception {e} in validation", e.ToString());
            }
        }

        private void UpdateLicense(bool isLicensed)
        {
            if (isLicensed)
            {
                // An evaluation license maps to Trial with the engine's expiration date; any other
                // maps to Full with MaxValue.
                this.LicenseState = this.qlmLicense.IsEvaluation() ? LicenseState.Trial : LicenseState.Full;
                this.ValidUntil = this.qlmLicense.IsEvaluation() ? this.qlmLicense.GetEvaluationExpirationDate() : DateTime.MaxValue;
                this.LastActionResult = LicenseActionResult.Ok;
                this.Licensee = this.qlmLicense.Licensee;
                this.IsBgMode = this.qlmLicense.IsBgMode;
            }
            else
            {
                this.IsBgMode = false;
                // LastActionResult stays Ok; the unlicensed outcome is carried by LicenseState.
                this.LastActionResult = LicenseActionResult.Ok;

                // The trial-key check comes first, so an expired trial key gives TrialExpired even
                // if the profile is also expired; in these two branches ValidUntil keeps its
                // earlier value.
                if (this.qlmLicense.IsTrialLicenseKey())
                {
                    this.LicenseState = LicenseState.TrialExpired;
                }
                else if (this.qlmLicense.IsUserProfileExpired())
                {
                    this.LicenseState = LicenseState.Expired;
                }
                else
                {
                    // Only the plain Demo case resets ValidUntil and calls
                    // DeleteHiddenLicensePath.
                    this.LicenseState = LicenseState.Demo;
                    this.ValidUntil = DateTime.MinValue;
                    this.qlmLicense.DeleteHiddenLicensePath();
                }
            }

            this.logger.LogDebug("isLicensed={IsLicensed}, LicenseState={LicenseState}", isLicensed, this.LicenseState);
        }

        private static string MaskKey(string? key)
        {
            if (string.IsNullOrEmpty(key))
                return string.Empty;

            // Keeps the last four characters and stars the rest, e.g. "ABCD1234" gives "****1234".
            // A key of four or fewer characters, e.g. "AB", is returned unmasked.
            int visible = Math.Min(4, key.Length);
            return new string('*', key.Length - visible) + key.Substring(key.Length - visible);
        }
    }
}
