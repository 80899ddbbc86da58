using QlmLicenseLib;
using System.Runtime.CompilerServices;
using BELVORO.Classes;
using BELVORO.Data;
using BELVORO.Data.Enums;
using BELVORO.Data.Interfaces;
using Microsoft.Extensions.Logging;

namespace BELVORO.Listeners;

internal class ExceptionAttr : ILicensing {
	private readonly IResourceLoader _resourceLoader;
	private readonly a.Descriptors.ThreadIdentifierDescriptor _licenseWatcher = new a.Descriptors.ThreadIdentifierDescriptor();
	private readonly ILogger<ExceptionAttr> _logger;
	private EventHandler _maxDaysOffline = null;
	private LicenseActionResult _lastActionResult;
	private string _lastMessage = string.Empty;
	private string _licensee = string.Empty;
	private LicenseState _licenseState;
	private DateTime _validUntil = DateTime.MinValue;
	private bool _isBgMode;


	/// <summary>
	/// Subscribe to this event to be notified when the allowed offline period is exceeded.
	/// </summary>
	public event EventHandler MaxDaysOffline {
		add => _maxDaysOffline += value;
		remove => _maxDaysOffline -= value;
	}

	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="logger">ILogger instance.</param>
	/// <param name="resourceLoader">IResourceLoader instance.</param>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public ExceptionAttr(ILogger<ExceptionAttr> logger, IResourceLoader resourceLoader) {
		_logger = logger;
		_resourceLoader = resourceLoader;

		_logger.LogDebug(ServiceProccesor.ResetMap(72038));
		_licenseWatcher.DeleteIdentifier += OnOfflinePeriodExceeded;
	}

	/// <summary>
	/// Handle license watcher `OfflinePeriodExceeded` event.
	/// </summary>
	/// <param name="sender">Event sender.</param>
	/// <param name="e">Event arguments.</param>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnOfflinePeriodExceeded(object? sender, OfflinePeriodExceeded_EventArgs e) {
		_logger.LogWarning(ServiceProccesor.ResetMap(72058), e.errorMessage);
		_maxDaysOffline?.Invoke(this, e);
	}

	/// <summary>
	/// Indicates whether the license can be changed by this service.
	/// </summary>
	public bool CanChangeLicense {
		[MethodImpl(MethodImplOptions.NoInlining)]
		get => true;
	}

	/// <summary>
	/// Get the result of the last action as seen from either `ActivateLicense` or
	/// `ReleaseLicense` or `ValidateLicense`.
	/// </summary>
	public LicenseActionResult LastActionResult {
		[MethodImpl(MethodImplOptions.NoInlining)]
		get => _lastActionResult;
		[MethodImpl(MethodImplOptions.NoInlining)]
		private set => _lastActionResult = value;
	}

	/// <summary>
	/// Get the message of the last action as seen by either `ActivateLicense` or
	/// `ReleaseLicense`.
	/// </summary>
	public string LastMessage {
		[MethodImpl(MethodImplOptions.NoInlining)]
		get => _lastMessage;
		[MethodImpl(MethodImplOptions.NoInlining)]
		private set => _lastMessage = value;
	}

	/// <summary>
	/// Names the party, individual or business, in whose name the license 
	/// is assigned.
	/// </summary>
	public string Licensee {
		[MethodImpl(MethodImplOptions.NoInlining)]
		get => _licensee;
		[MethodImpl(MethodImplOptions.NoInlining)]
		private set => _licensee = value;
	}

	/// <summary>
	/// Get the current license state of the instance.
	/// </summary>
	public LicenseState LicenseState {
		[MethodImpl(MethodImplOptions.NoInlining)]
		get => _licenseState;
		[MethodImpl(MethodImplOptions.NoInlining)]
		private set => _licenseState = value;
	}

	public DateTime ValidUntil {
		[MethodImpl(MethodImplOptions.NoInlining)]
		get => _validUntil;
		[MethodImpl(MethodImplOptions.NoInlining)]
		private set => _validUntil = value;
	}

	/// <summary>
	/// Indicates whether the license runs in background mode.
	/// </summary>
	public bool IsBgMode {
		[MethodImpl(MethodImplOptions.NoInlining)]
		get => _isBgMode;
		[MethodImpl(MethodImplOptions.NoInlining)]
		private set => _isBgMode = value;
	}

	/// <summary>
	/// Publish an usage period.
	/// This function is non-blocking.
	/// </summary>
	/// <param name="userName">The currently logged in user.</param>
	/// <param name="os">An OS descriptor.</param>
	/// <param name="userEmail">The user's e-mail address.</param>
	/// <returns>Task indicator.</returns>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public async Task PublishAnalytics(string userName, string os, string userEmail) {
		await Task.Run(() => _licenseWatcher.CallIdentifier(Environment.MachineName, userName, os, userEmail));
	}

	/// <summary>
	/// Activate a product key.
	/// This function is non-blocking.
	/// </summary>
	/// <param name="activationKey">The product key.</param>
	/// <returns>Task indicator.</returns>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public async Task ActivateLicense(string activationKey) {
		string _message = string.Empty;
		bool _needsActivation = false;

		await Task.Run(() => {
			bool _result;

			_result = _licenseWatcher.ValidateLicense(activationKey,
													  string.Empty,
													  Environment.MachineName,
													  ref _needsActivation,
													  ref _message);
			_logger.LogDebug(ServiceProccesor.ResetMap(74392), activationKey, _result, _needsActivation, _message);

			if (_result) {
				LastMessage = string.IsNullOrEmpty(_message) ? _resourceLoader.GetString(ServiceProccesor.ResetMap(74632)) : _message;

				UpdateLicenseState(true);
			}
			else if (_needsActivation) {
				bool _hasError;

				_result = _licenseWatcher.ForgotIdentifier(activationKey, Environment.MachineName, out _message, out _hasError);

				_logger.LogDebug(ServiceProccesor.ResetMap(74684), activationKey, _result, _message);

				if (_result) {
					_result = _licenseWatcher.ValidateLicense(activationKey,
															  _licenseWatcher.DefineIdentifier(),
															  Environment.MachineName,
															  ref _needsActivation,
															  ref _message);
					_logger.LogDebug(ServiceProccesor.ResetMap(74862), activationKey, _result, _needsActivation, _message);

					LastMessage = _resourceLoader.GetString(ServiceProccesor.ResetMap(74632));
					LastActionResult = LicenseActionResult.Success;

					UpdateLicenseState(_result);
				}
				else {
					UpdateLicenseState(false);
					LicenseState = LicenseState.Unlicensed;

					if (_hasError) {
						LastMessage = _resourceLoader.GetString(ServiceProccesor.ResetMap(75102));
						LastActionResult = LicenseActionResult.Error;
					}
					else {
						LastMessage = _message;
						LastActionResult = LicenseActionResult.Failed;
					}
				}
			}
			else {
				LastMessage = _message;
			}
		});
	}

	/// <summary>
	/// Release the current product key.
	/// This function is non-blocking.
	/// </summary>
	/// <returns>Task indicator.</returns>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public async Task ReleaseLicense() {
		var _message = string.Empty;
		bool _needsActivation = false;

		await Task.Run(() => {
			bool _result;
			bool _hasError;

			_result = _licenseWatcher.NewBridge(default(ELicenseBinding), ref _needsActivation, ref _message);
			_logger.LogDebug(ServiceProccesor.ResetMap(75138), _result, _needsActivation, _message);

			if (!_result) {
				return;
			}

			_licenseWatcher.InvokeIdentifier(out _message, out _hasError);
			_logger.LogDebug(ServiceProccesor.ResetMap(75330), _hasError, _message);

			if (_hasError) {
				LastMessage = _resourceLoader.GetString(ServiceProccesor.ResetMap(75102));
				LastActionResult = LicenseActionResult.Error;
			}
			else {
				LastMessage = _resourceLoader.GetString(ServiceProccesor.ResetMap(75472));
				LastActionResult = LicenseActionResult.Success;
				LicenseState = LicenseState.Unlicensed;
			}
		});
	}

	/// <summary>
	/// Validate the license found on the device.
	/// This function is non-blocking.
	/// </summary>
	/// <returns>Task indicator.</returns>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public async Task ValidateLicense() {
		var _message = string.Empty;
		bool _needsActivation = false;
		bool _isLicensed = false;

		try {
			await Task.Run(() => {
				_isLicensed = _licenseWatcher.NewBridge(default(ELicenseBinding), ref _needsActivation, ref _message);
			}).ConfigureAwait(false);

			UpdateLicenseState(_isLicensed);
		}
		catch (Exception _warning) {
			_logger.LogError(ServiceProccesor.ResetMap(75528), _warning.ToString());
		}
	}

	/// <summary>
	/// Updates the license state of the instance from the license watcher.
	/// </summary>
	/// <param name="isLicensed">True if the instance is a fully Licensed instance.</param>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void UpdateLicenseState(bool isLicensed) {
		if (isLicensed) {
			LicenseState = _licenseWatcher.SetupIdentifier() ? LicenseState.Trial : LicenseState.Licensed;
			ValidUntil = _licenseWatcher.SetupIdentifier() ? _licenseWatcher.VerifyIdentifier() : DateTime.MaxValue;
			LastActionResult = LicenseActionResult.Success;
			Licensee = _licenseWatcher.Licensee;
			IsBgMode = _licenseWatcher.IsBgMode;
		}
		else {
			IsBgMode = false;
			LastActionResult = LicenseActionResult.Success;

			if (_licenseWatcher.CompareIdentifier()) {
				LicenseState = LicenseState.Expired;
			}
			else if (_licenseWatcher.ResetIdentifier()) {
				LicenseState = LicenseState.Invalid;
			}
			else {
				LicenseState = LicenseState.Unlicensed;
				ValidUntil = DateTime.MinValue;
				_licenseWatcher.FlushIdentifier();
			}
		}

		_logger.LogDebug(ServiceProccesor.ResetMap(72080), isLicensed, LicenseState);
	}
}
