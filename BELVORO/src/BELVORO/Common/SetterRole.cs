/*
 * Wraps a QlmLicense instance to activate, validate, reactivate, release and report on a product
 * licence, and keeps the results in fields that getter methods expose. VisitComposer is the main
 * entry point. It reads the stored keys, falling back to the evaluation key, and validates them
 * locally through ValidateLicense. It can then recheck them on the server, and it calls
 * RegisterAttribute to reactivate when the licence needs activation, an evaluation has expired or
 * the server reports newer details. ValidateLicense resets and then sets the shared status flags
 * that VisitComposer reads afterwards, so it must run before those flags are consulted.
 * EnableAttribute activates a new key online and stores it, CustomizeAttribute releases it on the
 * server, and CalcAttribute wipes the local copies.
 */
using System;
using System.IO;
using BELVORO.Services;
using QlmLicenseLib;

namespace BELVORO.Common
{
    internal class SetterRole
    {
        /// <summary>
        /// Bit flags tested against the value of GetStatus. Several can be set at once, and
        /// ValidateLicense checks them in a fixed order through PushAttribute.
        /// </summary>
        private const int StatusValid = 2;
        private const int StatusEvaluation = 4;
        private const int StatusInvalid = 8;
        private const int StatusProductInvalid = 16;
        private const int StatusNeedsActivation = 32;
        private const int StatusExpired = 64;
        private const int StatusTampered = 128;
        private const int StatusVersionInvalid = 256;
        private const int StatusMachineInvalid = 1024;

        /// <summary>
        /// Binding under which validation uses the caller's computer ID with ValidateLicenseEx
        /// instead of asking the library for one; RegisterAttribute always validates with it.
        /// </summary>
        private const ELicenseBinding UserDefinedBinding = (ELicenseBinding)2;
        /// <summary>
        /// Licence type that makes an otherwise valid validation result come back false with the
        /// evaluation flag set.
        /// </summary>
        private const ELicenseType EvaluationLicenseType = (ELicenseType)65;
        /// <summary>
        /// Server error code from ValidateLicenseOnServerEx2 that makes VisitComposer attempt a
        /// reactivation instead of failing.
        /// </summary>
        private const EServerErrorCode ReactivateServerErrorCode = (EServerErrorCode)225;

        /// <summary>
        /// The three key store locations that CalcAttribute visits in turn when deleting keys.
        /// </summary>
        private const EStoreKeysTo FirstKeysLocation = (EStoreKeysTo)0;
        private const EStoreKeysTo SecondKeysLocation = (EStoreKeysTo)1;
        private const EStoreKeysTo ThirdKeysLocation = (EStoreKeysTo)2;

        /// <summary>
        /// Error code from the last server validation or reactivation; VisitComposer only looks for
        /// newer licence details when it equals the default value.
        /// </summary>
        private EServerErrorCode listenerRole;
        /// <summary>
        /// Licence details returned by the last server call; it is replaced with a new LicenseInfo
        /// before each call.
        /// </summary>
        private ILicenseInfo advisorRole;

        /// <summary>
        /// Last message from the server, returned by AwakeAttribute and copied into sErrorInfo when
        /// server steps fail.
        /// </summary>
        private string _StructRole = String.Empty;
        /// <summary>
        /// Relative folder under MyDocuments where GetAttribute writes the product properties file;
        /// it is protected so subclasses can set it.
        /// </summary>
        protected string m_ContextRole = String.Empty;
        private EventHandler<OfflinePeriodExceeded_EventArgs> _InstanceRole;

        private string m_ThreadRole = String.Empty;
        /// <summary>
        /// Computer key paired with ActivationKey. It is set from activation results or the local
        /// store and cleared by CalcAttribute.
        /// </summary>
        private string _AlgoRole = String.Empty;

        /// <summary>
        /// Set when the last validation found an expired evaluation; VisitComposer reactivates when
        /// this is true.
        /// </summary>
        private bool mapperRole = false;
        /// <summary>
        /// Days left from the last unexpired evaluation check, or -1 when no such value was read.
        /// </summary>
        private int m_RecordRole = -1;
        /// <summary>
        /// Expiry date from the last unexpired evaluation check, or DateTime.MaxValue when none was
        /// read.
        /// </summary>
        private DateTime procRole = DateTime.MaxValue;
        /// <summary>
        /// Set when the status carried the evaluation flag, whether or not the evaluation had
        /// expired.
        /// </summary>
        private bool _WatcherWrapper = false;

        private string _RoleWrapper = String.Empty;
        private bool _WrapperWrapper;

        #region Public Events

        public event EventHandler<OfflinePeriodExceeded_EventArgs> InterruptConfiguration
        {
            add { _InstanceRole += value; }
            remove { _InstanceRole -= value; }
        }

        /// <summary>
        /// Forwards an offline-period event to InterruptConfiguration subscribers with this object
        /// as sender. The handler is copied to a local first, so an unsubscribe between the null
        /// check and the call cannot leave it null.
        /// </summary>
        private void DisableAttribute(object sender, OfflinePeriodExceeded_EventArgs e)
        {
            EventHandler<OfflinePeriodExceeded_EventArgs> handler = _InstanceRole;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region Public Properties
        public String ActivationKey
        {
            get { return m_ThreadRole; }
            private set { m_ThreadRole = value; }
        }

        public String StartAttribute()
        {
            return _AlgoRole;
        }

        private void CallAttribute(String value)
        {
            _AlgoRole = value;
        }

        public Boolean ValidateAttribute()
        {
            return mapperRole;
        }

        private void ManageAttribute(Boolean value)
        {
            mapperRole = value;
        }

        public Int32 ResetAttribute()
        {
            return m_RecordRole;
        }

        private void PatchAttribute(Int32 value)
        {
            m_RecordRole = value;
        }

        public DateTime WriteAttribute()
        {
            return procRole;
        }

        private void SetAttribute(DateTime value)
        {
            procRole = value;
        }

        public Boolean VisitAttribute()
        {
            return _WatcherWrapper;
        }

        private void CountAttribute(Boolean value)
        {
            _WatcherWrapper = value;
        }

        public String Licensee
        {
            get { return _RoleWrapper; }
            private set { _RoleWrapper = value; }
        }

        public Boolean IsBgMode
        {
            get { return _WrapperWrapper; }
            private set { _WrapperWrapper = value; }
        }

        #endregion

        #region Licence State

        /// <summary>
        /// QlmLicense instance that every licence call goes through, reached via OrderAttribute.
        /// </summary>
        readonly QlmLicense m_TagWrapper;
        /// <summary>
        /// Set when the last validation status said the licence needs activation; VisitComposer
        /// reads it through DestroyAttribute.
        /// </summary>
        private bool _SingletonWrapper;

        public QlmLicense OrderAttribute()
        {
            return m_TagWrapper;
        }

        public EServerErrorCode ComputeAttribute()
        {
            return listenerRole;
        }

        public ILicenseInfo MapAttribute()
        {
            return advisorRole;
        }

        public String AwakeAttribute()
        {
            return _StructRole;
        }

        public Boolean DestroyAttribute()
        {
            return _SingletonWrapper;
        }

        private void FlushAttribute(Boolean value)
        {
            _SingletonWrapper = value;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Activates sActivationKey online for sRegistrant. On success it caches and stores the
        /// activation and computer keys, the licensee and the background-mode flag. It returns
        /// false with the default message for an empty key, or with IsEvaluationTimedOut set when
        /// the server cannot be reached.
        /// </summary>
        public bool EnableAttribute(String sActivationKey, String sRegistrant, out String sErrorInfo, out Boolean IsEvaluationTimedOut)
        {
            ILicenseInfo objLicenseInfo = null;

            IsEvaluationTimedOut = false;
            // Default message, returned unchanged when the key is empty.
            sErrorInfo = PrototypeWrapperService.RunDic(68380);

            if (String.IsNullOrEmpty(sActivationKey))
            {
                return false;
            }

            DateTime expiryDate;

            // Reachability check against the default web service URL; only a failed ping sets
            // IsEvaluationTimedOut.
            if (!this.OrderAttribute().Ping(OrderAttribute().DefaultWebServiceUrl, out _, out expiryDate))
            {
                sErrorInfo = "No internet connection";
                IsEvaluationTimedOut = true;
                return false;
            }

            // The raw server response lands in sErrorInfo, which ParseResults then reads and
            // overwrites with its own message.
            this.OrderAttribute().ActivateLicense(string.Empty, sActivationKey, sRegistrant, sRegistrant, "LsvClient,IntegrationClient,BgClient", string.Empty, out sErrorInfo);
            objLicenseInfo = new LicenseInfo();

            if (!OrderAttribute().ParseResults(sErrorInfo, ref objLicenseInfo, ref sErrorInfo))
            {
                return false;
            }

            // The return value is not used.
            OrderAttribute().GetComputerID(default(ELicenseBinding));
            ActivationKey = sActivationKey;

            CallAttribute(objLicenseInfo.ComputerKey);

            // Licensee becomes "Company - FullName", or just FullName when no company is given;
            // for example, company X and name Y give "X - Y".
            if (String.IsNullOrEmpty(objLicenseInfo.Company))
                Licensee = objLicenseInfo.FullName;
            else
                Licensee = objLicenseInfo.Company + " - " + objLicenseInfo.FullName;

            // Persists the key pair so VisitComposer can read it back through ReadKeys on a later
            // run.
            OrderAttribute().StoreKeys(ActivationKey, StartAttribute());

            // True only when Features equals exactly 1; a value such as 3 gives false.
            IsBgMode = OrderAttribute().Features == 1;

            sErrorInfo = string.Empty;
            return true;
        }

        /// <summary>
        /// Deletes stored keys from each of the three store locations, then clears the cached keys
        /// and restores the original location. Any exception ends the deletions early and is
        /// swallowed, but the finally block still clears the keys and restores the location.
        /// </summary>
        public void CalcAttribute()
        {
            EStoreKeysTo orig = this.OrderAttribute().StoreKeysLocation;

            try
            {
                this.OrderAttribute().StoreKeysLocation = FirstKeysLocation;
                this.OrderAttribute().DeleteKeys();

                this.OrderAttribute().StoreKeysLocation = SecondKeysLocation;
                this.OrderAttribute().DeleteKeys();

                this.OrderAttribute().StoreKeysLocation = ThirdKeysLocation;
                this.OrderAttribute().DeleteKeys();
            }
            catch { }
            finally
            {
                CallAttribute(string.Empty);
                ActivationKey = string.Empty;
                this.OrderAttribute().StoreKeysLocation = orig;
            }
        }

        /// <summary>
        /// Sends installation analytics when PublishAnalytics is on. It adds a record and saves the
        /// new install ID when none is stored locally; otherwise it updates the stored record.
        /// </summary>
        public void PublishAttribute(String strMailingKey, string country, string firstName, string lastName)
        {
            string sInstallID, sVersion;

            if (OrderAttribute().PublishAnalytics)
            {
                try
                {
                    QlmAnalytics qlmAnalytics = new(OrderAttribute());

                    // check if the installid is already stored
                    sInstallID = qlmAnalytics.ReadInstallID(out var _);

                    // Get version of Current Executable for installation data
                    sVersion = System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version?.ToString();

                    // When there was no active key in this installation, sInstallID will be "" so just add a new record                
                    if (string.IsNullOrEmpty(sInstallID))
                    {
                        // The install ID is saved locally only when the add succeeds, so after a
                        // failed add the next call takes this add path again.
                        if (qlmAnalytics.AddInstallEx(sVersion, qlmAnalytics.GetOperatingSystem(), Environment.MachineName, strMailingKey, ActivationKey, StartAttribute(), OrderAttribute().IsEvaluation(), OrderAttribute().ProductName, OrderAttribute().MajorVersion, OrderAttribute().MinorVersion, country, firstName, lastName, ref sInstallID))
                            qlmAnalytics.WriteInstallID(sInstallID, out _);

                        // Returning here keeps the update below from running right after an add.
                        return;
                    }
                    // otherwise update the existing installation record
                    qlmAnalytics.UpdateInstallEx(sInstallID, sVersion, qlmAnalytics.GetOperatingSystem(), Environment.MachineName, strMailingKey, ActivationKey, StartAttribute(), OrderAttribute().IsEvaluation(), OrderAttribute().ProductName, OrderAttribute().MajorVersion, OrderAttribute().MinorVersion, country, firstName, lastName);
                }
                catch (Exception ex)
                {
                    // Failures are only written to the console; the caller gets no signal.
                    System.Console.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// Releases the licence on the server for this machine and, when the reply parses, wipes
        /// the local keys via CalcAttribute. If the server is unreachable, OfflinePeriodExpired is
        /// set and nothing changes. If the reply fails to parse, strInfo holds the parse message
        /// and the keys stay.
        /// </summary>
        public void CustomizeAttribute(out string strInfo, out bool OfflinePeriodExpired)
        {
            ILicenseInfo objLicenseInfo;
            DateTime expiryDate;

            OfflinePeriodExpired = false;

            strInfo = String.Empty;

            if (!this.OrderAttribute().Ping(OrderAttribute().DefaultWebServiceUrl, out _, out expiryDate))
            {
                OfflinePeriodExpired = true;
                return;
            }

            // The response text lands in strInfo and is reparsed in place below.
            this.OrderAttribute().ReleaseLicense(string.Empty, ActivationKey, Environment.MachineName, out strInfo);

            objLicenseInfo = new LicenseInfo();

            if (this.OrderAttribute().ParseResults(strInfo, ref objLicenseInfo, ref strInfo))
            {
                CalcAttribute();
                return;
            }
        }

        /// <summary>
        /// Validates a key locally and sets the shared status flags, preferring the computer key;
        /// with both keys empty it returns false without touching sErrorInfo. For
        /// UserDefinedBinding the caller's sComputerID is used. For any other binding the library
        /// validates under that binding and overwrites sComputerID with its own computer ID.
        /// </summary>
        public virtual bool ValidateLicense(String sLicenseKey, String sComputerKey, ref String sComputerID, ELicenseBinding eLicenseBinding,
                                                ref Boolean IsEvaluation, ref String sErrorInfo)
        {
            Boolean blValid = false;            // assume it's unsuccessful until proven otherwise
            String sKey;
            Int32 nStatus;

            IsEvaluation = false;
            // Every status field is reset first, so values from an earlier call cannot leak into
            // this result.
            CountAttribute(false);

            ManageAttribute(false);
            PatchAttribute(-1);
            SetAttribute(DateTime.MaxValue);
            FlushAttribute(false);

            // prefer the computer key, fall back to the licence key
            sKey = sComputerKey;

            if (string.IsNullOrEmpty(sKey))
            {
                sKey = sLicenseKey;

                if (string.IsNullOrEmpty(sKey))
                    return false;
            }

            if (eLicenseBinding == UserDefinedBinding)
            {
                sErrorInfo = OrderAttribute().ValidateLicenseEx(sKey, sComputerID);
            }
            else
            {
                sErrorInfo = OrderAttribute().ValidateLicenseEx3(sKey, eLicenseBinding, false, false);
                sComputerID = OrderAttribute().GetComputerID(eLicenseBinding);
            }

            // The status is a set of bit flags; for example, 68 is StatusEvaluation (4) plus
            // StatusExpired (64).
            nStatus = (int)OrderAttribute().GetStatus();

            // The invalid-type flags are checked first, so they win over needs-activation,
            // evaluation or valid bits set in the same status. A status of 0 passes PushAttribute
            // for every mask, so it also ends up here.
            if (PushAttribute(nStatus, StatusInvalid) ||
                PushAttribute(nStatus, StatusProductInvalid) ||
                PushAttribute(nStatus, StatusVersionInvalid) ||
                PushAttribute(nStatus, StatusMachineInvalid) ||
                PushAttribute(nStatus, StatusTampered))
            {
                blValid = false;
            }
            else if (PushAttribute(nStatus, StatusNeedsActivation))
            {
                // Recorded so that VisitComposer triggers a reactivation.
                FlushAttribute(true);
                blValid = false;
            }
            else if (PushAttribute(nStatus, StatusEvaluation))
            {
                // The evaluation flag is kept even when the evaluation has expired.
                CountAttribute(true);

                if (PushAttribute(nStatus, StatusExpired))
                {
                    blValid = false;
                    // Marks the expired evaluation for VisitComposer, which then reactivates when
                    // server validation is enabled.
                    ManageAttribute(true);
                }
                else
                {
                    blValid = true;

                    // Days left and expiry date are only read for an unexpired evaluation.
                    PatchAttribute(OrderAttribute().DaysLeft);
                    SetAttribute(OrderAttribute().ExpiryDate);
                    IsBgMode = OrderAttribute().Features == 1;
                }
            }
            else if (PushAttribute(nStatus, StatusValid))
            {
                IsBgMode = OrderAttribute().Features == 1;
                blValid = true;
            }

            // An evaluation licence type turns a valid result into false with IsEvaluation set, so
            // a true return means the licence is not of the evaluation type.
            if (blValid && OrderAttribute().LicenseType == EvaluationLicenseType)
            {
                IsEvaluation = true;
                blValid = false;
            }

            return blValid;
        }

        /// <summary>
        /// Validates with ValidateLicenseEx and the caller's sComputerID. Unlike the other
        /// overload, it does not reset the expiry date, and it hands an expired evaluation to
        /// RegisterAttribute for a server reactivation.
        /// </summary>
        public virtual bool ValidateLicense(String sLicenseKey, String sComputerKey, String sComputerID, ref Boolean IsEvaluation, ref String sErrorInfo)
        {
            Boolean success = false;
            String sKey;
            Int32 result;

            IsEvaluation = false;
            CountAttribute(false);
            ManageAttribute(false);
            PatchAttribute(-1);
            FlushAttribute(false);

            // prefer the computer key, fall back to the licence key
            sKey = sComputerKey;

            if (String.IsNullOrEmpty(sKey))
            {
                sKey = sLicenseKey;

                if (String.IsNullOrEmpty(sKey))
                    return false;
            }

            sErrorInfo = OrderAttribute().ValidateLicenseEx(sKey, sComputerID);
            result = (int)OrderAttribute().GetStatus();

            if (PushAttribute(result, StatusInvalid) ||
                PushAttribute(result, StatusProductInvalid) ||
                PushAttribute(result, StatusVersionInvalid) ||
                PushAttribute(result, StatusMachineInvalid) ||
                PushAttribute(result, StatusTampered))
            {
                success = false;
            }
            else if (PushAttribute(result, StatusNeedsActivation))
            {
                FlushAttribute(true);
                success = false;
            }
            else if (PushAttribute(result, StatusEvaluation))
            {
                CountAttribute(true);

                if (PushAttribute(result, StatusExpired))
                {
                    success = false;

                    ManageAttribute(true);
                    // RegisterAttribute reactivates ActivationKey, so the licence key is copied
                    // into it first.
                    ActivationKey = sLicenseKey;

                    // try to reactivate the expired evaluation on the server
                    if (RegisterAttribute(sComputerID))
                    {
                        // RegisterAttribute ran the other ValidateLicense overload, which reset
                        // the flags, so days left, expiry date and mode are read again here. The
                        // evaluation-type check below can still turn this result into false.
                        success = true;
                        IsEvaluation = false;
                        sErrorInfo = string.Empty;

                        PatchAttribute(OrderAttribute().DaysLeft);
                        SetAttribute(OrderAttribute().ExpiryDate);
                        IsBgMode = OrderAttribute().Features == 1;
                    }
                    else
                    {
                        // Message left by the failed reactivation.
                        sErrorInfo = _StructRole;
                    }
                }
                else
                {
                    success = true;

                    PatchAttribute(OrderAttribute().DaysLeft);
                    SetAttribute(OrderAttribute().ExpiryDate);
                    IsBgMode = OrderAttribute().Features == 1;
                }
            }
            else if (PushAttribute(result, StatusValid))
            {
                success = true;
            }

            // Same evaluation-type rule as the other overload.
            if (success && OrderAttribute().LicenseType == EvaluationLicenseType)
            {
                IsEvaluation = true;
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Passes an empty computer ID, so the library supplies one unless eLicenseBinding is
        /// UserDefinedBinding.
        /// </summary>
        public virtual bool VisitComposer(ELicenseBinding eLicenseBinding, ref Boolean GoOfflineActivation, ref String sErrorInfo)
        {
            return VisitComposer(string.Empty, eLicenseBinding, ref GoOfflineActivation, ref sErrorInfo);
        }

        /// <summary>
        /// Validates against the caller's computer ID by using UserDefinedBinding.
        /// </summary>
        public virtual bool VisitComposer(String sComputerID, ref Boolean GoOfflineActivation, ref String sErrorInfo)
        {
            return VisitComposer(sComputerID, UserDefinedBinding, ref GoOfflineActivation, ref sErrorInfo);
        }

        /// <summary>
        /// Full check: read the local keys, validate locally, then optionally validate and
        /// reactivate on the server. Returns true only for a valid licence of a non-evaluation type
        /// or for a successful reactivation.
        /// </summary>
        public virtual bool VisitComposer(String sComputerID, ELicenseBinding eLicenseBinding, ref Boolean GoOfflineActivation, ref String sErrorInfo)
        {
            String sActivationKey, sComputerKey;
            Boolean b, blServerUpdate;

            GoOfflineActivation = false;
            sActivationKey = string.Empty;
            sComputerKey = string.Empty;
            blServerUpdate = false;

            // look in the local store first to see if we've already got a validated product for this computer
            this.OrderAttribute().ReadKeys(ref sActivationKey, ref sComputerKey);

            // Stored keys replace the cached ones only when non-empty, so a key set earlier
            // survives an empty store.
            if (!string.IsNullOrEmpty(sActivationKey))
                ActivationKey = sActivationKey;

            if (!string.IsNullOrEmpty(sComputerKey))
                CallAttribute(sComputerKey);

            // When neither key is known, the product's evaluation key is used; if that is also
            // empty, the call fails with a fixed message.
            if (string.IsNullOrEmpty(ActivationKey) && String.IsNullOrEmpty(StartAttribute()))
            {
                if (String.IsNullOrEmpty(OrderAttribute().EvaluationLicenseKey))
                {
                    sErrorInfo = PrototypeWrapperService.RunDic(68696);
                    return false;
                }

                // use the evaluation key
                ActivationKey = OrderAttribute().EvaluationLicenseKey;
            }

            // The evaluation flag from ValidateLicense is written into GoOfflineActivation. For
            // bindings other than UserDefinedBinding, sComputerID is replaced with the library's
            // ID.
            b = ValidateLicense(ActivationKey, StartAttribute(), ref sComputerID, eLicenseBinding, ref GoOfflineActivation, ref sErrorInfo);

            // then go online and check the licence on the server
            if (b && OrderAttribute().ValidateOnServer)
            {
                // A fresh object for the server to fill; the same call also writes listenerRole
                // and _StructRole.
                advisorRole = new LicenseInfo();

                if (OrderAttribute().ValidateLicenseOnServerEx2(String.Empty, ActivationKey, StartAttribute(), sComputerID,
                                            Environment.MachineName, false,
                                            ref advisorRole, out listenerRole, out _StructRole))
                {
                    // Only a reply with the default error code is checked for newer details. A new
                    // expiry date, new features or a floating seat count other than -1 sets
                    // blServerUpdate.
                    if (listenerRole == default(EServerErrorCode))
                    {
                        blServerUpdate = advisorRole.NewExpiryDate != DateTime.MinValue ||
                                         !string.IsNullOrEmpty(advisorRole.NewFeatures) ||
                                         advisorRole.NewFloatingSeats != -1;
                    }
                }
                else
                {
                    // A failed server check carrying ReactivateServerErrorCode gets one
                    // reactivation attempt. If it succeeds, the method returns true at once and
                    // skips the final step.
                    if (listenerRole == ReactivateServerErrorCode && RegisterAttribute(sComputerID))
                        return true;

                    sErrorInfo = _StructRole;
                    return false;
                }
            }

            // and finally reactivate if the licence needs it or the server holds newer details
            if (((DestroyAttribute() || ValidateAttribute()) | blServerUpdate) && OrderAttribute().ValidateOnServer)
            {
                // Reactivation runs only with ValidateOnServer on, and only when local validation
                // reported needs-activation or an expired evaluation, or the server has newer
                // details. Its result replaces b; for example, an expired evaluation leaves b
                // false until a successful reactivation here turns it true.
                b = RegisterAttribute(sComputerID);
            }

            return b;
        }

        /// <summary>
        /// Writes the product properties file for ActivationKey into MyDocuments combined with
        /// m_ContextRole. Library errors arrive in sErrorInfo, and any exception is turned into its
        /// message.
        /// </summary>
        public bool GetAttribute(out string sErrorInfo)
        {
            bool flag = false;

            sErrorInfo = string.Empty;

            try
            {
                string activationPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), m_ContextRole);
                OrderAttribute().WriteProductPropertiesFile(ActivationKey, activationPath, out sErrorInfo);
            }
            catch (Exception exception)
            {
                sErrorInfo = exception.Message;
            }

            return flag;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// True when all status bits fall inside the mask, or all mask bits are present in the
        /// status. For example, status 68 against mask 4 gives 4, equal to the mask, so true;
        /// against mask 8 it gives 0, equal to neither, so false.
        /// </summary>
        private bool PushAttribute(int nLicenseStatus, int nStatusMask)
        {
            if ((nLicenseStatus & nStatusMask) == nLicenseStatus || (nLicenseStatus & nStatusMask) == nStatusMask)
                return true;

            return false;
        }

        /// <summary>
        /// Reactivates ActivationKey on the server for sComputerID and records the returned error
        /// code, message and licensee. It then validates the new computer key locally under
        /// UserDefinedBinding and stores both keys only if that passes. When PingEx fails it
        /// returns false without a server call.
        /// </summary>
        private bool RegisterAttribute(String sComputerID)
        {
            Boolean blValid = false;
            String sComputerKey, sOnlineInfo, strMessage;
            Boolean IsEvaluation;
            String s;

            sComputerKey = String.Empty;
            sOnlineInfo = String.Empty;

            if (!OrderAttribute().PingEx(String.Empty, out sOnlineInfo, out _))
            {
                return false;
            }

            sOnlineInfo = String.Empty;

            // authorise again for a computerKey
            OrderAttribute().ReactivateLicense(OrderAttribute().DefaultWebServiceUrl, ActivationKey, sComputerID, out sOnlineInfo);

            advisorRole = new LicenseInfo();

            strMessage = String.Empty;

            // On a parse failure, the parse message becomes the last server message that callers
            // copy into sErrorInfo.
            if (!OrderAttribute().ParseResults(sOnlineInfo, ref advisorRole, ref strMessage))
            {
                _StructRole = strMessage;
                return blValid;
            }

            sComputerKey = advisorRole.ComputerKey;

            listenerRole = advisorRole.ServerErrorCode;

            // Error text is preferred; the info text is used only when no error message was
            // returned.
            _StructRole = string.IsNullOrEmpty(advisorRole.ErrorMessage) ? advisorRole.InfoMessage : advisorRole.ErrorMessage;

            if (!String.IsNullOrEmpty(advisorRole.Company))
                Licensee = advisorRole.Company + " - " + advisorRole.FullName;
            else
                Licensee = advisorRole.FullName;

            IsEvaluation = false;
            s = String.Empty;

            // Calls the overridable six-argument ValidateLicense, which resets and then sets the
            // shared status flags; its error text goes into a throwaway string.
            blValid = ValidateLicense(ActivationKey, sComputerKey, ref sComputerID, UserDefinedBinding, ref IsEvaluation, ref s);

            if (blValid)
            {
                // Keys are persisted only after a passing validation, so a rejected computer key
                // never reaches the store.
                OrderAttribute().StoreKeys(ActivationKey, sComputerKey);
            }

            return blValid;
        }
        #endregion
    }
}
