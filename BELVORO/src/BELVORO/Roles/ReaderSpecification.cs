/*
 * Puts a licensing library object behind ILicensing. Activation, release, validation and analytics
 * each run on a thread-pool task and use the one shared _FacadeSpecification instance. Activation
 * and validation pass their licensed/unlicensed verdict to TestEvent, which sets LicenseState,
 * ValidUntil, Licensee and IsBgMode from it. The object's offline-period notification is logged
 * and passed on through MaxDaysOffline. The tasks write the cached properties as they finish, so
 * await the returned task before reading LastMessage, LastActionResult or LicenseState.
 */
using BELVORO.Annotations;
using BELVORO.Data.Enums;
using BELVORO.Data.Interfaces;
using BELVORO.Exceptions;
using BELVORO.Interfaces;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BELVORO.Roles
{
    internal class ReaderSpecification : ILicensing
    {
        private readonly IResourceLoader m_PublisherSpecification;

        /// <summary>
        /// The single instance behind every operation; the constructor subscribes to its
        /// ReflectEvent.
        /// </summary>
        private readonly ServerPublisherAnnotation _FacadeSpecification = new ServerPublisherAnnotation();

        private readonly ILogger<ReaderSpecification> merchantSpecification;

        /// <summary>
        /// Backing delegate for MaxDaysOffline; it stays null until a handler is added.
        /// </summary>
        private EventHandler exporterSpecification;

        private LicenseActionResult _TokenizerSpecification;

        private string m_EventSpecification = string.Empty;

        private string m_QueueSpecification = string.Empty;

        private LicenseState m_InstanceSpecification;

        /// <summary>
        /// Stays at MinValue until TestEvent assigns it, and goes back to MinValue only on the
        /// fully unlicensed branch.
        /// </summary>
        private DateTime _UtilsSpecification = DateTime.MinValue;

        private bool exceptionSpecification;

        public event EventHandler MaxDaysOffline
        {
            add
            {
                EventHandler eventHandler = exporterSpecification;
                EventHandler eventHandler2;
                do
                {
                    // Lock-free subscribe: the combined delegate is stored only if the field still
                    // holds the snapshot that was read, and the loop retries when another thread
                    // swapped it in between.
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref exporterSpecification, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler eventHandler = exporterSpecification;
                EventHandler eventHandler2;
                do
                {
                    // Same compare-and-retry pattern as add, so concurrent add and remove calls
                    // cannot drop each other's changes.
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref exporterSpecification, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        public ReaderSpecification(ILogger<ReaderSpecification> logger, IResourceLoader resourceLoader)
        {
            m_PublisherSpecification = resourceLoader;
            merchantSpecification = logger;
            merchantSpecification.LogDebug(StringTable.String.ReaderSpecification_Init);
            // Offline-period notifications reach MaxDaysOffline subscribers from construction
            // onward.
            _FacadeSpecification.ReflectEvent += ExcludeEvent;
        }

        private void ExcludeEvent(object sender, QlmLicenseLib.OfflinePeriodExceeded_EventArgs e)
        {
            merchantSpecification.LogWarning(StringTable.String.ReaderSpecification_OfflinePeriodExceeded, e.errorMessage);
            // The local copy keeps a concurrent unsubscribe between the null check and the call
            // from invoking a null delegate.
            EventHandler eventHandler = exporterSpecification;
            if (eventHandler == null)
            {
                return;
            }
            // The library's event args are forwarded unchanged, so a handler can cast them to read
            // errorMessage.
            eventHandler(this, e);
        }

        public bool CanChangeLicense => true;

        public LicenseActionResult LastActionResult
        {
            get
            {
                return _TokenizerSpecification;
            }
            private set
            {
                _TokenizerSpecification = value;
            }
        }

        public string LastMessage
        {
            get
            {
                return m_EventSpecification;
            }
            private set
            {
                m_EventSpecification = value;
            }
        }

        public string Licensee
        {
            get
            {
                return m_QueueSpecification;
            }
            private set
            {
                m_QueueSpecification = value;
            }
        }

        public LicenseState LicenseState
        {
            get
            {
                return m_InstanceSpecification;
            }
            private set
            {
                m_InstanceSpecification = value;
            }
        }

        public DateTime ValidUntil
        {
            get
            {
                return _UtilsSpecification;
            }
            private set
            {
                _UtilsSpecification = value;
            }
        }

        public bool IsBgMode
        {
            get
            {
                return exceptionSpecification;
            }
            private set
            {
                exceptionSpecification = value;
            }
        }

        public Task PublishAnalytics(string userName, string os, string userEmail)
        {
            // The result of the call is discarded; any exception surfaces only through the
            // returned task.
            return Task.Run(delegate
            {
                _FacadeSpecification.ForgotTokenizer(Environment.MachineName, userName, os, userEmail);
            });
        }

        public Task ActivateLicense(string activationKey)
        {
            return Task.Run(delegate
            {
                bool needsActivation = false;
                string message = string.Empty;
                // The first validation passes an empty second argument. Three outcomes follow:
                // valid ends here, invalid without needsActivation ends with only LastMessage
                // changed, and otherwise an activation is attempted.
                bool isValid = _FacadeSpecification.ValidateLicense(activationKey, "", Environment.MachineName, ref needsActivation, ref message);
                merchantSpecification.LogDebug(StringTable.String.ReaderSpecification_ValidateResult, activationKey, isValid, needsActivation, message);
                if (isValid)
                {
                    // Uses the localized "activated" text when the library returns an empty
                    // message.
                    LastMessage = string.IsNullOrEmpty(message) ? m_PublisherSpecification.GetString(StringTable.String.License_Activated) : message;
                    TestEvent(true);
                    return;
                }
                if (!needsActivation)
                {
                    // LicenseState and LastActionResult keep their previous values on this path.
                    LastMessage = message;
                    return;
                }
                isValid = _FacadeSpecification.GetTokenizer(activationKey, Environment.MachineName, out message, out bool serverError);
                merchantSpecification.LogDebug(StringTable.String.ReaderSpecification_ActivateResult, activationKey, isValid, message);
                if (isValid)
                {
                    // Revalidates with the value from PrintTokenizer(). TestEvent receives this
                    // revalidation verdict, while LastMessage is set to the activated text either
                    // way.
                    isValid = _FacadeSpecification.ValidateLicense(activationKey, _FacadeSpecification.PrintTokenizer(), Environment.MachineName, ref needsActivation, ref message);
                    merchantSpecification.LogDebug(StringTable.String.ReaderSpecification_RevalidateResult, activationKey, isValid, needsActivation, message);
                    LastMessage = m_PublisherSpecification.GetString(StringTable.String.License_Activated);
                    LastActionResult = LicenseActionResult.LicenseActionResultSuccessfullyUpdated;
                    TestEvent(isValid);
                    return;
                }
                // TestEvent(false) may pick Trial or NoProductLicensed, or call LogoutTokenizer,
                // but the next line overrides the state. A failed activation therefore always ends
                // Unlicensed, with the result replaced below.
                TestEvent(false);
                LicenseState = LicenseState.Unlicensed;
                // A server error gets the generic localized text instead of the library's message,
                // so callers can tell it apart from a rejected key.
                if (serverError)
                {
                    LastMessage = m_PublisherSpecification.GetString(StringTable.String.License_ServerError);
                    LastActionResult = LicenseActionResult.LicenseActionResultServerError;
                }
                else
                {
                    LastMessage = message;
                    LastActionResult = LicenseActionResult.LicenseActionResultFailed;
                }
            });
        }

        public Task ReleaseLicense()
        {
            return Task.Run(delegate
            {
                bool needsActivation = false;
                string message = string.Empty;
                // When the current license does not validate, the task returns without touching
                // any cached property.
                bool isLicensed = _FacadeSpecification.IncludeAdapter(QlmLicenseLib.ELicenseBinding.UserDefined, ref needsActivation, ref message);
                merchantSpecification.LogDebug(StringTable.String.ReaderSpecification_ReleaseValidateResult, isLicensed, needsActivation, message);
                if (!isLicensed)
                {
                    return;
                }
                _FacadeSpecification.AssetTokenizer(out message, out bool serverError);
                merchantSpecification.LogDebug(StringTable.String.ReaderSpecification_ReleaseResult, serverError, message);
                // On a server error LicenseState stays as it was, since the release did not
                // complete.
                if (serverError)
                {
                    LastMessage = m_PublisherSpecification.GetString(StringTable.String.License_ServerError);
                    LastActionResult = LicenseActionResult.LicenseActionResultServerError;
                    return;
                }
                // Only a successful release forces Unlicensed here; TestEvent is not called, so
                // ValidUntil, Licensee and IsBgMode keep their old values.
                LastMessage = m_PublisherSpecification.GetString(StringTable.String.License_Released);
                LastActionResult = LicenseActionResult.LicenseActionResultSuccessfullyUpdated;
                LicenseState = LicenseState.Unlicensed;
            });
        }

        public Task ValidateLicense()
        {
            return Task.Run(delegate
            {
                try
                {
                    bool needsActivation = false;
                    string message = string.Empty;
                    // Exceptions are caught only in this method and are logged, not rethrown, so
                    // the returned task completes normally and the cached state stays as it was.
                    TestEvent(_FacadeSpecification.IncludeAdapter(QlmLicenseLib.ELicenseBinding.UserDefined, ref needsActivation, ref message));
                }
                catch (Exception ex)
                {
                    merchantSpecification.LogError(StringTable.String.ReaderSpecification_ValidError, ex.ToString());
                }
            });
        }

        /// <summary>
        /// Turns a validation verdict into the cached properties. Every call sets LastActionResult
        /// to SuccessfullyUpdated, because the check itself completed even when the answer is "not
        /// licensed".
        /// </summary>
        private void TestEvent(bool isLicensed)
        {
            if (isLicensed)
            {
                // AwakeEvent is called separately for LicenseState and for ValidUntil; when it
                // returns false, the state is NoLongerLicensed and ValidUntil becomes MaxValue.
                LicenseState = (_FacadeSpecification.AwakeEvent() ? LicenseState.Licensed : LicenseState.NoLongerLicensed);
                ValidUntil = (_FacadeSpecification.AwakeEvent() ? _FacadeSpecification.PatchEvent() : DateTime.MaxValue);
                LastActionResult = LicenseActionResult.LicenseActionResultSuccessfullyUpdated;
                Licensee = _FacadeSpecification.Licensee;
                IsBgMode = _FacadeSpecification.IsBgMode;
            }
            else
            {
                // IsBgMode is cleared whenever the verdict is negative, whatever state is chosen
                // below.
                IsBgMode = false;
                LastActionResult = LicenseActionResult.LicenseActionResultSuccessfullyUpdated;
                // Checked in order: InterruptTokenizer first, then RunEvent, and only when both
                // return false is the library told to log out.
                if (_FacadeSpecification.InterruptTokenizer())
                {
                    LicenseState = LicenseState.NoProductLicensed;
                }
                else if (_FacadeSpecification.RunEvent())
                {
                    LicenseState = LicenseState.Trial;
                }
                else
                {
                    LicenseState = LicenseState.Unlicensed;
                    // ValidUntil is reset only on this branch; Trial and NoProductLicensed keep
                    // whatever date was cached before.
                    ValidUntil = DateTime.MinValue;
                    _FacadeSpecification.LogoutTokenizer();
                }
            }
            // Logs the verdict with the resulting LicenseState, which callers of ActivateLicense
            // may still overwrite afterwards.
            merchantSpecification.LogDebug(StringTable.String.ReaderSpecification_NotifyCallback, isLicensed, LicenseState);
        }
    }
}
