/*
 * Reports license status through ILicensing by delegating every check to one SetterRole instance
 * created in the constructor. Each public operation fills a small nested worker object with the
 * owner and its arguments, then runs the worker's method on the thread pool via Task.Run. The
 * worker writes its outcome back into the owner's private-setter properties. SearchConfiguration
 * is the shared step that turns a licensed/unlicensed flag plus SetterRole queries into
 * LicenseState, ValidUntil, Licensee and IsBgMode. SetterRole's InterruptConfiguration event is
 * logged and re-raised to subscribers of MaxDaysOffline.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BELVORO.Common;
using BELVORO.Data.Enums;
using BELVORO.Data.Interfaces;
using BELVORO.Services;
using Microsoft.Extensions.Logging;
using QlmLicenseLib;

namespace a.Writers
{
    internal class StubWrapper : ILicensing
    {
        /// <summary>
        /// Used only to look up display strings for LastMessage.
        /// </summary>
        private readonly IResourceLoader _DefinitionWrapper;
        /// <summary>
        /// Single SetterRole shared by every operation and worker; created in the constructor, so
        /// it is never null afterwards.
        /// </summary>
        private readonly SetterRole m_RegWrapper;

        private readonly ILogger<StubWrapper> m_FacadeWrapper;
        /// <summary>
        /// Backing delegate for MaxDaysOffline; null while there are no subscribers.
        /// </summary>
        private EventHandler _InitializerWrapper;

        /// <summary>
        /// Backing fields for the public properties below. The constructor sets the strings to
        /// empty and ValidUntil to DateTime.MinValue. The remaining fields keep their default
        /// values until an operation runs.
        /// </summary>
        private LicenseActionResult m_AttributeWrapper;
        private string _ConfigurationWrapper;
        private string readerWrapper;
        private LicenseState _CallbackWrapper;
        private DateTime m_MessageWrapper;
        private bool testsWrapper;

        public event EventHandler MaxDaysOffline
        {
            add
            {
                // Lock-free add: it reads the current delegate, builds the combined one and swaps
                // it in only if no other thread changed the field meanwhile. For example, if
                // another add lands between the read and CompareExchange, the returned value
                // differs from comparand and the loop retries on the newer delegate, so neither
                // subscription is lost.
                EventHandler eventHandler, comparand, value2;
                eventHandler = _InitializerWrapper;
                do
                {
                    comparand = eventHandler;
                    value2 = (EventHandler)Delegate.Combine(comparand, value);
                    eventHandler = Interlocked.CompareExchange(ref _InitializerWrapper, value2, comparand);
                }
                while (eventHandler != comparand);
            }

            remove
            {
                // Same compare-and-swap retry loop as add, using Delegate.Remove; removing a
                // handler that is not subscribed leaves the delegate unchanged.
                EventHandler eventHandler, comparand, value2;
                eventHandler = _InitializerWrapper;
                do
                {
                    comparand = eventHandler;
                    value2 = (EventHandler)Delegate.Remove(comparand, value);
                    eventHandler = Interlocked.CompareExchange(ref _InitializerWrapper, value2, comparand);
                }
                while (eventHandler != comparand);
            }
        }

        public StubWrapper(ILogger<StubWrapper> wrapper, IResourceLoader definitionWrapper)
        {
            m_RegWrapper = new SetterRole();
            _ConfigurationWrapper = string.Empty;
            readerWrapper = string.Empty;
            m_MessageWrapper = DateTime.MinValue;
            _DefinitionWrapper = definitionWrapper;
            m_FacadeWrapper = wrapper;

            m_FacadeWrapper.LogDebug(PrototypeWrapperService.RunDic(61744));

            // Hooked here so offline-period notifications from SetterRole reach this object for
            // its whole lifetime.
            m_RegWrapper.InterruptConfiguration += LogoutConfiguration;
        }

        private void LogoutConfiguration(object? sender, OfflinePeriodExceeded_EventArgs e)
        {
            m_FacadeWrapper.LogWarning(PrototypeWrapperService.RunDic(68750), e.errorMessage);
            // Copies the delegate to a local first, so an unsubscribe on another thread between
            // the null check and the call cannot make the call hit null.
            EventHandler handler = _InitializerWrapper;
            if (handler != null)
            {
                // Forwards the original OfflinePeriodExceeded_EventArgs typed as EventArgs;
                // subscribers must cast to read errorMessage.
                handler(this, e);
            }
        }

        public bool CanChangeLicense
        {
            get
            {
                // Always true: the license can be changed at any time through ActivateLicense or
                // ReleaseLicense.
                return true;
            }
        }

        public LicenseActionResult LastActionResult
        {
            get
            {
                return m_AttributeWrapper;
            }
            private set
            {
                m_AttributeWrapper = value;
            }
        }

        public string LastMessage
        {
            get
            {
                return _ConfigurationWrapper;
            }
            private set
            {
                _ConfigurationWrapper = value;
            }
        }

        public string Licensee
        {
            get
            {
                return readerWrapper;
            }
            private set
            {
                readerWrapper = value;
            }
        }

        public LicenseState LicenseState
        {
            get
            {
                return _CallbackWrapper;
            }
            private set
            {
                _CallbackWrapper = value;
            }
        }

        public DateTime ValidUntil
        {
            get
            {
                return m_MessageWrapper;
            }
            private set
            {
                m_MessageWrapper = value;
            }
        }

        public bool IsBgMode
        {
            get
            {
                return testsWrapper;
            }
            private set
            {
                testsWrapper = value;
            }
        }

        public Task PublishAnalytics(string userName, string os, string? userEmail)
        {
            // Local async function: the caller gets the Task, and the work runs on the thread
            // pool.
            return Run();
            async Task Run()
            {
                var worker = new RulesTagAttribute();
                worker.owner = this;
                worker.userName = userName;
                worker.os = os;
                worker.userEmail = userEmail;
                // The machine name is added inside the worker from Environment; callers supply
                // only the user details.
                await Task.Run(worker.ReflectVal);
            }
        }

        public Task ActivateLicense(string activationKey)
        {
            return Run();
            async Task Run()
            {
                var worker = new InitializerSingletonWorker();
                worker.owner = this;
                worker.activationKey = activationKey;
                worker.needsActivation = false;
                worker.message = string.Empty;
                // Exceptions are not caught here, so they surface through the returned Task.
                await Task.Run(worker.CollectVal);
            }
        }

        public Task ReleaseLicense()
        {
            return Run();
            async Task Run()
            {
                var worker = new RoleDefinition();
                worker.owner = this;
                worker.needsActivation = false;
                worker.message = string.Empty;
                // Exceptions propagate to the caller through the returned Task.
                await Task.Run(worker.DisableVal);
            }
        }

        public Task ValidateLicense()
        {
            return Run();
            async Task Run()
            {
                var worker = new ClassInitializerMock();
                worker.owner = this;
                worker.isLicensed = false;
                worker.message = string.Empty;
                worker.needsActivation = false;
                try
                {
                    // ConfigureAwait(false) means SearchConfiguration runs on a pool thread rather
                    // than the caller's context.
                    await Task.Run(worker.EnableVal).ConfigureAwait(false);
                    SearchConfiguration(worker.isLicensed);
                }
                catch (Exception ex)
                {
                    m_FacadeWrapper.LogError(PrototypeWrapperService.RunDic(72320), ex.ToString());
                }
            }
        }

        /// <summary>
        /// Single place that maps a licensed flag to the public properties; called from
        /// ValidateLicense and from activation.
        /// </summary>
        private void SearchConfiguration(bool isLicensed)
        {
            if (isLicensed)
            {
                // VisitAttribute is queried twice. When it returns true, state is LicenseOK and
                // ValidUntil comes from WriteAttribute(). When it returns false, state is
                // LicenseFail and ValidUntil is DateTime.MaxValue.
                LicenseState = m_RegWrapper.VisitAttribute() ? LicenseState.LicenseOK : LicenseState.LicenseFail;
                ValidUntil = m_RegWrapper.VisitAttribute() ? m_RegWrapper.WriteAttribute() : DateTime.MaxValue;
                LastActionResult = LicenseActionResult.Success;
                Licensee = m_RegWrapper.Licensee;
                IsBgMode = m_RegWrapper.IsBgMode;
            }
            else
            {
                // Unlicensed path. ValidateAttribute is checked before DestroyAttribute, so
                // LicenseExpired takes priority over NeedKeyFile. Licensee is left as it was.
                IsBgMode = false;
                LastActionResult = LicenseActionResult.Success;
                if (m_RegWrapper.ValidateAttribute())
                {
                    LicenseState = LicenseState.LicenseExpired;
                }
                else if (m_RegWrapper.DestroyAttribute())
                {
                    LicenseState = LicenseState.NeedKeyFile;
                }
                else
                {
                    // Only this final case resets ValidUntil to MinValue and calls CalcAttribute;
                    // the Expired and NeedKeyFile cases keep the previous ValidUntil.
                    LicenseState = LicenseState.Unlicensed;
                    ValidUntil = DateTime.MinValue;
                    m_RegWrapper.CalcAttribute();
                }
            }
            m_FacadeWrapper.LogDebug(PrototypeWrapperService.RunDic(68772), isLicensed, LicenseState);
        }

        /// <summary>
        /// Captures the analytics arguments so ReflectVal can run on a pool thread without
        /// parameters.
        /// </summary>
        private sealed class RulesTagAttribute
        {
            public StubWrapper owner;
            public string userName;
            public string os;
            public string userEmail;

            internal void ReflectVal()
            {
                owner.m_RegWrapper.PublishAttribute(Environment.MachineName, userName, os, userEmail);
            }
        }

        /// <summary>
        /// Holds the activation key plus the ref/out results that SetterRole fills during
        /// activation.
        /// </summary>
        private sealed class InitializerSingletonWorker
        {
            public StubWrapper owner;

            public string activationKey;

            public bool needsActivation;

            public string message;

            internal void CollectVal()
            {
                // First attempt with an empty second argument; needsActivation and message are
                // filled by SetterRole.
                bool isValid = owner.m_RegWrapper.ValidateLicense(activationKey, "", Environment.MachineName, ref needsActivation, ref message);
                owner.m_FacadeWrapper.LogDebug(PrototypeWrapperService.RunDic(71184), activationKey, isValid, needsActivation, message);
                if (isValid)
                {
                    // An empty message from a successful check is replaced by a resource string.
                    owner.LastMessage = string.IsNullOrEmpty(message) ? owner._DefinitionWrapper.GetString(PrototypeWrapperService.RunDic(71424)) : message;
                    owner.SearchConfiguration(true);
                    return;
                }

                // Invalid and no activation needed: only LastMessage changes. LicenseState and
                // LastActionResult keep their previous values.
                if (!needsActivation)
                {
                    owner.LastMessage = message;
                    return;
                }

                bool hasError;
                // Activation step; hasError distinguishes a local error from a rejection reported
                // in message.
                isValid = owner.m_RegWrapper.EnableAttribute(activationKey, Environment.MachineName, out message, out hasError);
                owner.m_FacadeWrapper.LogDebug(PrototypeWrapperService.RunDic(71476), activationKey, isValid, message);
                if (isValid)
                {
                    // Re-validates with the value from StartAttribute(), so the outcome of this
                    // call decides the licensed flag passed to SearchConfiguration.
                    isValid = owner.m_RegWrapper.ValidateLicense(activationKey, owner.m_RegWrapper.StartAttribute(), Environment.MachineName, ref needsActivation, ref message);
                    owner.m_FacadeWrapper.LogDebug(PrototypeWrapperService.RunDic(71654), activationKey, isValid, needsActivation, message);
                    owner.LastMessage = owner._DefinitionWrapper.GetString(PrototypeWrapperService.RunDic(71424));
                    owner.LastActionResult = LicenseActionResult.Success;
                    owner.SearchConfiguration(isValid);
                    return;
                }

                // SearchConfiguration may pick Expired or NeedKeyFile. The next line forces
                // Unlicensed regardless, and the result is then overwritten from Success to a
                // failure value.
                owner.SearchConfiguration(false);
                owner.LicenseState = LicenseState.Unlicensed;
                if (hasError)
                {
                    owner.LastMessage = owner._DefinitionWrapper.GetString(PrototypeWrapperService.RunDic(71894));
                    owner.LastActionResult = LicenseActionResult.Failure;
                }
                else
                {
                    owner.LastMessage = message;
                    owner.LastActionResult = LicenseActionResult.FromServerFailure;
                }
            }
        }

        /// <summary>
        /// Worker for ReleaseLicense; the ref fields receive SetterRole's outputs.
        /// </summary>
        private sealed class RoleDefinition
        {
            public StubWrapper owner;

            public bool needsActivation;

            public string message;

            internal void DisableVal()
            {
                // Checks with ELicenseBinding.UserDefined; if this reports unlicensed, the method
                // returns without changing any property.
                bool isLicensed = owner.m_RegWrapper.VisitComposer(ELicenseBinding.UserDefined, ref needsActivation, ref message);
                owner.m_FacadeWrapper.LogDebug(PrototypeWrapperService.RunDic(71930), isLicensed, needsActivation, message);
                if (!isLicensed)
                {
                    return;
                }

                bool hasError;
                owner.m_RegWrapper.CustomizeAttribute(out message, out hasError);
                owner.m_FacadeWrapper.LogDebug(PrototypeWrapperService.RunDic(72122), hasError, message);
                // On error the license state is left untouched; only the message and a Failure
                // result are recorded.
                if (hasError)
                {
                    owner.LastMessage = owner._DefinitionWrapper.GetString(PrototypeWrapperService.RunDic(71894));
                    owner.LastActionResult = LicenseActionResult.Failure;
                    return;
                }

                owner.LastMessage = owner._DefinitionWrapper.GetString(PrototypeWrapperService.RunDic(72264));
                owner.LastActionResult = LicenseActionResult.Success;
                // A successful release resets LicenseState alone; Licensee and ValidUntil keep
                // their prior values.
                owner.LicenseState = LicenseState.Unlicensed;
            }
        }

        /// <summary>
        /// Worker for ValidateLicense; isLicensed is read by the caller after the Task.Run
        /// completes.
        /// </summary>
        private sealed class ClassInitializerMock
        {
            public bool isLicensed;

            public StubWrapper owner;

            public bool needsActivation;

            public string message;

            internal void EnableVal()
            {
                // Uses the same UserDefined binding check as the release path; needsActivation and
                // message are filled but not read afterwards.
                isLicensed = owner.m_RegWrapper.VisitComposer(ELicenseBinding.UserDefined, ref needsActivation, ref message);
            }
        }
    }
}
