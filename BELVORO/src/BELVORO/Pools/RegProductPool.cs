using BELVORO.Data.Enums;
using BELVORO.Data.Interfaces;
using BELVORO.Mappers;
using Microsoft.Extensions.Logging;
using QlmLicenseLib;
using System;
using System.Threading.Tasks;

using LocMan = BELVORO.Resources.Localizations.LocalizationManager;

namespace BELVORO.Pools
{
	internal class RegProductPool : ILicensing
    {
        private readonly IResourceLoader _localizer;
        private readonly MappingConfigurationMapper _licenseManager;
        private readonly ILogger<RegProductPool> _logger;

        // =============== Constructor Behavior ========================================
        // Initializes a new instance of the RegProductPool class.
        // This constructor sets up internal services, logging,
        // and attaches a handler to the offline period check.
        // =============================================================================

        #region Constructor  +++++

        /// <summary>
        /// Initializes a new pool for registered products.
        /// </summary>
        /// <param name="logger">The logger instance.</param>
        /// <param name="localizer">The resource loader for localized messages.</param>
        public RegProductPool(
            ILogger<RegProductPool> logger,
            IResourceLoader localizer)
        {
            _licenseManager = new MappingConfigurationMapper();
            LastMessage = string.Empty;
            Licensee = string.Empty;
            ValidUntil = DateTime.MinValue;

            _localizer = localizer;
            _logger = logger;
            _logger.LogDebug(LocMan.GetString("ctor.start"));
            // Attach handler to the offline period check
            _licenseManager.RemoveSpecification += OnOfflinePeriodExceeded;
        }
        #endregion

        // =============== Public Event Declarations: ==================================
        // Provides event subscription for the MaxDaysOffline event.
        // These events enable external components to subscribe
        // and receive expiration updates.
        // =============================================================================


        #region Event Handler +++++

        /// <summary>
        /// Occurs when the product’s allowed offline period is exceeded.
        /// </summary>
        public event EventHandler? MaxDaysOffline;

		#endregion

		#region  Offline Period Event

		/// <summary>
		/// Handles the offline period exceeded event and forwards the notification.
		/// </summary>
		/// <param name="sender">The publishing entity.</param>
		/// <param name="e">Argument data.</param>
		private void OnOfflinePeriodExceeded(object? sender, OfflinePeriodExceeded_EventArgs e)
		{
			_logger.LogWarning(LocMan.GetString("warning.licenseInvalid"), e.errorMessage);
			MaxDaysOffline?.Invoke(this, e);
		}
		#endregion

		// =============== Public Property Declarations: ===============================
		// Defines properties referencing loaded licenses. Notes
		// that essential information elements can be retrieved directly
		// from those properties.
		// =============================================================================

		#region Data Binding Property  +++++

		/// <summary>
		/// Indicates whether license changes are permitted.
		/// </summary>
		public bool CanChangeLicense => true;

        /// <summary>
        /// Provides the outcome of the latest license check.
        /// </summary>
        public LicenseActionResult LastActionResult { get; private set; }

        /// <summary>
        /// Defines the message from the most recent license check.
        /// </summary>
        public string LastMessage { get; private set; } = string.Empty;

        /// <summary>
        /// Identifies the product’s current licensee.
        /// </summary>
        public string Licensee { get; private set; } = string.Empty;

        /// <summary>
        /// Indicates the current licensing status.
        /// </summary>
        public LicenseState LicenseState { get; private set; }

        /// <summary>
        /// Indicates the license expiration.
        /// </summary>
        public DateTime ValidUntil { get; private set; } = DateTime.MinValue;

        /// <summary>
        /// Gets a value indicating whether the license is running in background mode.
        /// </summary>
        public bool IsBgMode { get; private set; } = false;

		#endregion

		// ============== Public Method Declarations: ==================================
		// Defines methods for activating, releasing, and validating
		// licenses. These methods allow product management
		// depending on defined license conditions.
		// =============================================================================

		#region Background Methods  +++++

		/// <summary>
		/// Asynchronously publishes analytics data for the current machine.
		/// </summary>
		/// <returns>A task representing the asynchronous operation.</returns>
		public async Task PublishAnalytics(string userName, string os, string userEmail)
        {
            await Task.Run(() =>
            {
                _licenseManager.AwakeSpecification(Environment.MachineName, userName, os, userEmail);
            });
        }

		/// <summary>
		/// Activates the license based on the provided key.
		/// </summary>
		/// <param name="activationKey">The key used to activate the license.</param>
		/// <returns>A task that represents the asynchronous activation process.</returns>
		public async Task ActivateLicense(string activationKey)
        {
			await Task.Run(() =>
            {
                bool needsActivation = false;
                string message = string.Empty;
				
				var succeeds = _licenseManager.ValidateLicense(activationKey, string.Empty, Environment.MachineName, ref needsActivation, ref message);

				_logger.LogDebug(LocMan.GetString("debug.licenseck"), "***", succeeds, needsActivation, message);

				if (succeeds == true)
                {
					LastMessage = string.IsNullOrEmpty(message) ? _localizer.GetString("license.error.WrConnect.activate") : message;
                    UpdateLicenseState(true);
                    return;
                }

				if (needsActivation == false)
                {
					LastMessage = message;
                    return;
				}

				var response = _licenseManager.PostSpecification(activationKey, Environment.MachineName, out message, out bool erased);
				_logger.LogDebug(LocMan.GetString("debug.licenseckfalse"), "***", response, message);

				if (response)
				{
					succeeds = _licenseManager.ValidateLicense(activationKey, _licenseManager.MapSpecification(), Environment.MachineName, ref needsActivation, ref message);
					_logger.LogDebug(LocMan.GetString("debug.licensencktrue"), "***", succeeds, needsActivation, message);
					LastMessage = _localizer.GetString("license.error.WrConnect.activate");
					LastActionResult = LicenseActionResult.None;
					UpdateLicenseState(succeeds);
					return;
				}

				UpdateLicenseState(false);
				LicenseState = LicenseState.None;

                if (erased == false)
                {
                    LastMessage = message;
                    LastActionResult = LicenseActionResult.Denied;
                    return;
                }

				LastMessage = _localizer.GetString("license.error.WrConnect.client");
				LastActionResult = LicenseActionResult.Error;
			});
        }

		/// <summary>
		/// Verifies the license status and releases the license.
		/// </summary>
		/// <returns>A task representing the asynchronous operation.</returns>
		public async Task ReleaseLicense()
        {
            await Task.Run(() =>
            {
                bool needsActivation = false;
                string message = string.Empty;

				var isLicensed = _licenseManager.MoveAttribute(default(ELicenseBinding), ref needsActivation, ref message);
				_logger.LogDebug(LocMan.GetString("debug.licenseValidateString"), isLicensed, needsActivation, message);

                if (!isLicensed)
                {
                    return;
                }

                _licenseManager.CompareSpecification(out message, out bool erased);
                _logger.LogDebug(LocMan.GetString("debug.licenseReleasing"), erased, message);

                if (erased)
                {
                    LastMessage = _localizer.GetString("license.error.WrConnect.client");
                    LastActionResult = LicenseActionResult.Error;
                    return;
                }

				LastMessage = _localizer.GetString("license.error.notFound");
				LastActionResult = LicenseActionResult.None;
				LicenseState = LicenseState.None;
            });

            return;
        }

		/// <summary>
		/// Initiates license validation for the configured product offering.
		/// </summary>
		/// <returns>A task representing the asynchronous operation.</returns>
		public async Task ValidateLicense()
        {
            var isLicensed = false;
            var needsActivation = false;
            var message = string.Empty;

            try
            {
                await Task.Run(() =>
                {
                    isLicensed = _licenseManager.MoveAttribute(default(ELicenseBinding), ref needsActivation, ref message);
                }).ConfigureAwait(false);

                UpdateLicenseState(isLicensed);
            }
            catch (Exception ex)
            {
                _logger.LogError(LocMan.GetString("error.licenseValidate"), ex.ToString());
            }
        }
		#endregion

		#region Private Methods: +++++

		/// <summary>
		/// Synchronizes the local state with an effective license specification.
		/// </summary>
		/// <param name="licensed">Indicates whether the license has been verified as active.</param>
		private void UpdateLicenseState(bool licensed)
        {
			if (licensed is true)
            {
				LicenseState = _licenseManager.DefineSpecification() ? LicenseState.Trial : LicenseState.Valid;
				ValidUntil = _licenseManager.DefineSpecification() ? _licenseManager.CallSpecification() : DateTime.MaxValue;
				LastActionResult = LicenseActionResult.None;

				Licensee = _licenseManager.Licensee;
				IsBgMode = _licenseManager.IsBgMode;
            }
            else
            {
				IsBgMode = false;
				LastActionResult = LicenseActionResult.None;

                if (_licenseManager.SearchSpecification())
                {
					LicenseState = LicenseState.Expired;
                }
                else if (_licenseManager.SetSpecification())
                {
                    LicenseState = LicenseState.Error;
                }
                else
                {
                    LicenseState = LicenseState.None;
				    ValidUntil = DateTime.MinValue;

                    _licenseManager.ConcatSpecification();
                }
            }

			_logger.LogDebug(LocMan.GetString("debug.licensePublisher"), licensed, LicenseState);
        }
		#endregion
	}
}
