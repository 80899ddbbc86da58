/*
 * Drives the first checkpoint screen by finding devices, identifying the selected one and summing
 * up its protocol test. RefreshDevices sends a RemoteDataWrite query to the primary service.
 * HandlePrimaryReceive passes the returned file to HandleCp1File, which fills FoundDLocs and sets
 * SelectedDevice. That setter calls ShowSelectedItem, which fills the shared TestController.Dut
 * through AnalyzeConfigFile, CheckDatabase, CheckGuidelineVersion and FillTypeLabels, in that
 * order. Changes to the type label, homologation number or production date re-run
 * SelectFromDatabase, which sets the DUT's homologation and expiry state. StartProtocolTest hands
 * the DUT to Cp1Controller, and its Cp1FinishedEvent triggers the wrap-up that fills both result
 * lists and publishes the checkpoint result.
 */
#nullable enable
using BELVORO.Data.Checkpoints;
using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using BELVORO.Data.Interfaces;
using BELVORO.Data.LiveStream;
using BELVORO.Data.Model;
using BELVORO.Data.Parser;
using BELVORO.Data.PDF;
using CyneRa.AwnCore;
using CyneRa.AwnCore.Interfaces;
using Microsoft.Extensions.Logging;
using MvvmGen;
using MvvmGen.Events;
using MvvmGen.ViewModels;
using System.Collections.ObjectModel;
using System.Timers;
using Timer=System.Timers.Timer;

namespace BELVORO.Data.ViewModel
{
    [ViewModel]
    [Inject(typeof(ILogger<Cp1ViewModel>))]
    [Inject(typeof(IResourceLoader))]
    [Inject(typeof(IMessageService))]
    [Inject(typeof(AwnLivestreamController))]
    [Inject(typeof(LiveStreamParser))]
    [Inject(typeof(NetworkConfigParser))]
    [Inject(typeof(Settings))]
    [Inject(typeof(IWelvalixService))]
    [Inject(typeof(ITestController), PropertyAccessModifier = AccessModifier.Public)]
    [Inject(typeof(IEventAggregator))]
    [Inject(typeof(IDatabaseAccess))]
    [Inject(typeof(IInfrastructure))]
    public partial class Cp1ViewModel : ViewModelBase, IEventSubscriber<ModeHasChangedEvent, DatabaseHasChangedEvent,
        Cp1FinishedEvent, DutHasChangedEvent, NetmanHasChangedEvent>, ICheckpointHandler
    {
        /// <summary>
        /// After the first day of this year, a DUT whose old implementation is accepted gets the
        /// grace-period note; see OnEvent(DutHasChangedEvent).
        /// </summary>
        const int GracePeriodYear = 2032;
        /// <summary>
        /// After the first day of this year, the same DUT is also flagged as expired.
        /// </summary>
        const int ExpirationYear = 2035;
        /// <summary>
        /// Boundary used by SelectFromDatabase twice: to pick the BpsType from the newest
        /// homologation date and the production date, and to bound valid production dates per type.
        /// </summary>
        readonly DateTime TimeLimit = new(2022, 9, 22);
        /// <summary>
        /// Lower bound for production dates of the Bps2011-based types in SelectFromDatabase; older
        /// production dates mark the DUT expired.
        /// </summary>
        readonly DateTime NewBpsHomologationTimeLimit = new(2011, 12, 31);
        readonly AwnLivestreamController _awnLivestreamController = new();
        Cp1Controller? _cp1Controller;
        /// <summary>
        /// Device entries from the last parsed configuration file, filled by NetworkConfigParser
        /// and looked up by DLoc in ShowSelectedItem; cleared on every refresh.
        /// </summary>
        readonly List<DeviceInfo> _deviceInfos = new();
        /// <summary>
        /// Selection saved by RefreshDevices before the lists are cleared, so HandleCp1File can
        /// restore it when the same DLoc shows up again.
        /// </summary>
        string _lastSelectedDevice = string.Empty;
        /// <summary>
        /// Collects every CurrentValues packet from the primary service during a test;
        /// TestResultWrapup reads which value kinds arrived. Reset at each test start.
        /// </summary>
        readonly LiveStreamPackets _liveStreamPackets = new();
        /// <summary>
        /// Captured when the instance is built, so that timer callbacks can be posted back to that
        /// context. It stays null if there was no context, and then the timer never runs
        /// CheckNetman.
        /// </summary>
        readonly SynchronizationContext? _context = SynchronizationContext.Current;
        /// <summary>
        /// One-shot check: the elapsed handler stops the timer, and a connected
        /// NetmanHasChangedEvent starts it again.
        /// </summary>
        Timer? _checkNetmanTimer;
        /// <summary>
        /// Netman address for which CheckNetman last decided. It keeps the old-version warning to
        /// once per address.
        /// </summary>
        string _ip = string.Empty;

        [Property] string _address = string.Empty;
        [Property] bool _conditionPassed;
        [Property] string _dutComment = string.Empty;
        [Property] bool _isBgMode;
        [Property] bool _isWpMode;
        [Property] bool _isRunning;
        [Property] ObservableCollection<string> _foundDLocs = [];
        [Property] ObservableCollection<string> _typeLabels = [];
        [Property] bool _passed;
        [Property] bool _protocolPassed;
        [Property] CheckpointResult? _result;
        [Property] bool _showTotalResult;
        /// <summary>
        /// Both production date parts push into the DUT through ProductionDateChanged whenever they
        /// change.
        /// </summary>
        [Property] [PropertyCallMethod(nameof(ProductionDateChanged))] int _productionMonth;
        [Property] IList<int> _productionMonths = Enumerable.Range(1, 12).ToList();
        [Property] [PropertyCallMethod(nameof(ProductionDateChanged))] int _productionYear;
        /// <summary>
        /// Years from 2011 up to and including the current year: the count is the current year
        /// minus 2010.
        /// </summary>
        [Property] IList<int> _productionYears = Enumerable.Range(2011, DateTime.Now.Year - 2010).ToList();
        /// <summary>
        /// Accessibility and labeling checks feed ConditionPassed through SetConditionResult and
        /// also appear as items in the identification result.
        /// </summary>
        [Property] [PropertyCallMethod(nameof(SetConditionResult))] bool _labelingIsValid;
        /// <summary>
        /// Each change of the selection runs ShowSelectedItem with the new DLoc.
        /// </summary>
        [Property] [PropertyCallMethod(nameof(ShowSelectedItem), MethodArgs = "value")] string _selectedDevice = string.Empty;
        [Property] [PropertyCallMethod(nameof(SelectFromDatabase))] string _comboTypeLabelSelected = string.Empty;
        [Property] [PropertyCallMethod(nameof(SetConditionResult))] bool _accessibilityIsValid;
        /// <summary>
        /// Changing either the chosen type label or the homologation number re-runs the database
        /// lookup for the current DUT.
        /// </summary>
        [Property] [PropertyCallMethod(nameof(SelectFromDatabase))] string? _homologationNumber;

        [Property] LayoutElement _layoutElement = new();

        public Checkpoint CurrentCheckpoint => Checkpoint.ConstitutionAndProtocol1;

        /// <summary>
        /// Runs once, from the generated constructor, after the injected services are set.
        /// </summary>
        partial void OnInitialize()
        {
            Logger.LogDebug("> init");
            ShowTotalResult = false;
            // Result is created before Cp1Controller, which receives this same instance and writes
            // into it during the test.
            Result = new CheckpointResult(ResourceLoader.GetString("Checkpoint1b")!);
            // Writing the backing field skips the property's call to ShowSelectedItem, so a DUT
            // that is already known is restored without being reset or analyzed again.
            _selectedDevice = TestController.Dut?.DLoc ?? string.Empty;
            _cp1Controller = new Cp1Controller(WelvalixService.PrimaryService, _awnLivestreamController, Result, Logger, EventAggregator, ResourceLoader, LiveStreamParser, Infrastructure);
            IsBgMode = Settings.Mode == Mode.AssessingBody;
            IsWpMode = !IsBgMode;
            // Fires after one second. Its handler stops the timer, so each start yields exactly
            // one CheckNetman.
            _checkNetmanTimer = new Timer(1000);
            _checkNetmanTimer.Elapsed += CheckNetmanTimerElapsed;
            Logger.LogDebug("< init");
        }

        /// <summary>
        /// Entry point for messages from the primary service. Configuration files go to device
        /// discovery, and live values are both recorded and forwarded to the running test.
        /// </summary>
        public void HandlePrimaryReceive(IAwnSend awnSend)
        {
            try
            {
                if (awnSend.Reference.Id == AwnReferenceId.RemoteDataWrite)
                {
                    if (awnSend.Data is IAwnFile file)
                    {
                        // Reply to the RemoteDataWrite query sent by RefreshDevices.
                        HandleCp1File(file);
                    }
                }
                else if (awnSend.Reference.Id == AwnReferenceId.CurrentValues)
                {
                    // Recorded even when no test is running, so StartProtocolTest resets the
                    // collection before it starts the controller.
                    _liveStreamPackets.Add(awnSend.Data.Data, null);
                    _cp1Controller?.HandleReceive(awnSend);
                }
            }
            catch (Exception e)
            {
                // Every exception is caught and logged, so one bad message cannot break the
                // receive path for the ones that follow.
                Logger.LogError("{e}", e.ToString());
            }
        }

        /// <summary>
        /// Live values from the secondary service only go to the controller and are not part of the
        /// transmitted-values summary.
        /// </summary>
        public void HandleSecondaryReceive(IAwnSend awnSend)
        {
            try
            {
                if (awnSend.Reference.Id == AwnReferenceId.CurrentValues)
                {
                    _cp1Controller?.HandleReceive2(awnSend);
                }
            }
            catch (Exception e)
            {
                Logger.LogError("{e}", e.ToString());
            }
        }

        /// <summary>
        /// A notification starting with '-' and naming LIVESTREAM/ plus the DUT's DLoc (case
        /// ignored) means the connected DUT has gone, so the device list is refreshed.
        /// </summary>
        public void HandleNotificationReceive(IAwnSend awnSend)
        {
            try
            {
                var data = awnSend.Data.Data;
                Logger.LogDebug("data={Data}", data);
                if (TestController.Dut is not null && data.StartsWith('-') && TestController.Dut.IsConnected)
                {
                    if (data.Contains("LIVESTREAM/" + TestController.Dut.DLoc, StringComparison.OrdinalIgnoreCase))
                    {
                        Logger.LogDebug("Dut connection lost, starting refresh...");
                        RefreshDevices();
                    }
                    // Any other '-' notification is ignored while a DUT is connected, so the
                    // search is not disturbed.
                    return;
                }

                // no Dut connected, continue search
                if (string.IsNullOrEmpty(SelectedDevice))
                {
                    Logger.LogDebug("No Dut connected, starting refresh...");
                    RefreshDevices();
                }
            }
            catch (Exception e)
            {
                Logger.LogError("{e}", e.ToString());
            }
        }

        /// <summary>
        /// Can be called more than once: if this instance already handles checkpoints, it returns
        /// without registering again or refreshing.
        /// </summary>
        public void Attach()
        {
            Logger.LogDebug("called by OnNavigatingTo");
            if (TestController.CheckpointHandler == this)
            {
                return;
            }

            // register as CheckpointHandler
            TestController.CheckpointHandler = this;
            EventAggregator.RegisterSubscriber(this);

            // A DUT that is still set from earlier is searched again at once, so its connection
            // and data are current.
            string? dloc = TestController.Dut?.DLoc;
            if (!string.IsNullOrEmpty(dloc))
            {
                Logger.LogDebug("previously selected DUT {DLoc}, start refresh", TestController.Dut!.DLoc);
                RefreshDevices();
                return;
            }

            // A selection without a DUT is left as it is until the user acts.
            if (!string.IsNullOrEmpty(SelectedDevice))
            {
                Logger.LogDebug("Previously selected DUT {SelectedDevice}, waiting for user action", SelectedDevice);
                return;
            }

            Logger.LogDebug("No previously selected DUT, start refresh");
            RefreshDevices();
        }

        /// <summary>
        /// Unregisters from events in every case, even if another handler has already replaced this
        /// one on TestController.
        /// </summary>
        public void Detach()
        {
            Logger.LogDebug("called by OnNavigatingFrom");
            if (TestController.CheckpointHandler == this)
            {
                TestController.CheckpointHandler = null;
                Logger.LogDebug("detached");
            }
            EventAggregator.UnregisterSubscriber(this);
        }

        /// <summary>
        /// Runs for every DutHasChangedEvent, including those this class publishes itself from
        /// ShowSelectedItem and after Cp1FinishedEvent.
        /// </summary>
        public void OnEvent(DutHasChangedEvent dut)
        {
            Logger.LogDebug("DutHasChangedEvent");

            var currentDut = TestController.Dut;
            // Only for a DUT whose old implementation was accepted: after GracePeriodYear starts
            // it gets the grace note, and after ExpirationYear starts it is also flagged as
            // expired.
            if (currentDut is {IsOldImplementationAccepted: true} && DateTime.Now > new DateTime(GracePeriodYear, 1, 1))
            {
                DutComment = string.Format(ResourceLoader.GetString("GracePeriod")!);
                TestController.Dut!.AdditionalInfo = DutComment;
                if (DateTime.Now > new DateTime(ExpirationYear, 1, 1))
                {
                    TestController.Dut.IsExpired = true;
                }
            }

            // In assessing-body mode the production date cannot be chosen, so the current year is
            // used, and an unset month becomes 1 as in ProductionDateChanged.
            if (TestController.Dut is not null && IsBgMode)
            {
                TestController.Dut.ProductionYear = DateTime.Now.Year;
                TestController.Dut.ProductionMonth = TestController.Dut.ProductionMonth > 0 ? TestController.Dut.ProductionMonth : 1;
            }

            // Whether the test can start depends on DUT fields that this event announces, so the
            // command state is checked again.
            StartProtocolTestCommand.RaiseCanExecuteChanged();
        }

        public void OnEvent(ModeHasChangedEvent mode)
        {
            Logger.LogDebug("ModeHasChangedEvent");
            IsBgMode = mode.Mode == Mode.AssessingBody;
            IsWpMode = !IsBgMode;
            Logger.LogDebug("******** IsBgMode={IsBgMode}, Mode={Mode} ********", IsBgMode, mode.Mode);
        }

        public void OnEvent(DatabaseHasChangedEvent database)
        {
            Logger.LogDebug("DatabaseHasChangedEvent");
            RefreshDevices();
        }

        /// <summary>
        /// Order matters: both wrap-ups must add their items before UpdatePassed reads
        /// Result.Passed and DutIdentificationResult.Passed, and Passed must be final before
        /// CheckpointFinishedEvent carries it.
        /// </summary>
        public void OnEvent(Cp1FinishedEvent cp1FinishedEvent)
        {
            Logger.LogDebug("Cp1FinishedEvent (Pre-Check) {Result}", cp1FinishedEvent.Result);
            IsRunning = _cp1Controller is {IsRunning: true};
            ProtocolPassed = cp1FinishedEvent.Result;
            // The file name joins manufacturer, model, type label and a timestamp down to the
            // minute; missing DUT values become empty parts before SanitizeName runs.
            TestController.ResultsFileName = $"{TestController.Dut?.Manufacturer}-{TestController.Dut?.Model}-{TestController.Dut?.TypeLabel}-{DateTime.Now:yyyy-MM-dd-HH-mm}.pdf".SanitizeName();
            Logger.LogDebug("Cp1FinishedEvent file name='{ResultFileName}'", TestController.ResultsFileName);
            TestResultWrapup();
            DutIdentificationWrapup();
            UpdatePassed();
            ShowTotalResult = true;
            EventAggregator.Publish(new CheckpointFinishedEvent(ResourceLoader.GetString("Checkpoint1b")!, Passed, cp1FinishedEvent.Ended));
            // Republishing the DUT lets other views, and this class's own handler, pick up the
            // state that the test changed.
            if (TestController.Dut is not null)
            {
                EventAggregator.Publish(new DutHasChangedEvent(TestController.Dut));
            }
        }

        public void OnEvent(NetmanHasChangedEvent netmanHasChangedEvent)
        {
            Logger.LogDebug("NetmanHasChangedEvent IsConnected={IsConnected}, NetmanAddress={NetmanAddress}", netmanHasChangedEvent.IsConnected, netmanHasChangedEvent.NetmanAddress);
            // A disconnect needs no action here; only a new connection starts a search and a
            // version check one second later.
            if (!netmanHasChangedEvent.IsConnected)
            {
                return;
            }
            RefreshDevices();
            _checkNetmanTimer?.Start();
        }

        /// <summary>
        /// Builds the identification list that the report shows. Old implementations take most
        /// checks from the old-implementation flags, while new ones use the per-field results from
        /// AnalyzeConfigFile and CheckDatabase.
        /// </summary>
        void DutIdentificationWrapup()
        {
            TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("DUT")!, TestController.Dut?.DLoc, true, false, true));
            if (TestController.Dut is {IsOldImplementation: true})
            {
                TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("Manufacturer")!, TestController.Dut.Manufacturer, true, false, true));
                TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("Model")!, TestController.Dut.Model, true, false, true));
                // For old implementations the service type only has to be known, and the
                // resolution must be at least 3, against at least 10 in AnalyzeConfigFile.
                TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("ServiceType")!, TestController.Dut.Type.ToString(), TestController.Dut.Type > LsServiceType.Unknown, false, true));
                TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("MaxResolution")!, TestController.Dut.MaxResolution.ToString(), TestController.Dut.MaxResolution >= 3, false, true));
                TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("TypeLabel")!, TestController.Dut.TypeLabel, TestController.Dut.TypeLabelIsValid, false, true));
                TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("SerialNo")!, TestController.Dut.SerialNo, true, false, false));
                TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("OutdatedVersion")!, TestController.Dut.GuidelineVersion, TestController.Dut.IsOldImplementationAccepted, false, true));
                TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("ProductVersion")!, TestController.Dut.ProductVersion, true, false, true));
                TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("NetworkProtocolVersion")!, TestController.Dut.NetworkProtocolVersion, true, false, true));
                TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("ServInfo")!, TestController.Dut.ServiceInfo, TestController.Dut.IsOldImplementationAccepted, false, false));
                // "INVALID" is the Id set by CheckGuidelineVersion when the DUT reports new
                // service info with an old guideline version; this case gets an extra explanation
                // row.
                if (TestController.Dut.Id == "INVALID")
                {
                    TestController.DutIdentificationResult?.AddItem(new (string.Empty, ResourceLoader.GetString("ServInfoWithOld11Text"), TestController.Dut.IsOldImplementationAccepted, true, false));
                }
            }
            else
            {
                TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("Manufacturer")!, TestController.Dut?.Manufacturer, TestController.Dut?.ManufacturerIsValid ?? false, TestController.Dut?.ManufacturerConfirmation ?? false, true));
                TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("Model")!, TestController.Dut?.Model, TestController.Dut?.ModelIsValid ?? false, TestController.Dut?.ModelConfirmation ?? false, true));
                TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("ServiceType")!, TestController.Dut?.Type.ToString(), TestController.Dut?.TypeIsValid ?? false, TestController.Dut?.TypeConfirmation ?? false, true));
                TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("MaxResolution")!, TestController.Dut?.MaxResolution.ToString(), TestController.Dut?.MaxResolutionIsValid ?? false, TestController.Dut?.MaxResolutionConfirmation ?? false, true));
                TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("TypeLabel")!, TestController.Dut?.TypeLabel, TestController.Dut?.TypeLabelIsValid ?? false, false, true));
                // The production date row appears only in workshop mode, where the user picks
                // month and year; for example month 3 shows as "03" before the slash.
                if (IsWpMode)
                {
                    TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("ProductionDate")!, $"{TestController.Dut?.ProductionMonth:D2}/{TestController.Dut?.ProductionYear}", TestController.Dut?.TypeLabelIsValid ?? false, false, true));
                }
                TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("SerialNo")!, TestController.Dut?.SerialNo, true, false, false));
                TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("GuidelineVersion")!, TestController.Dut?.GuidelineVersion, TestController.Dut?.GuidelineVersionIsValid ?? false, false, true));
                TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("ProductVersion")!, TestController.Dut?.ProductVersion, TestController.Dut?.ProductVersionIsValid ?? false, TestController.Dut?.ProductVersionConfirmation ?? false, true));
                TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("NetworkProtocolVersion")!, TestController.Dut?.NetworkProtocolVersion, TestController.Dut?.NetworkProtocolVersionIsValid ?? false, TestController.Dut?.ProductVersionConfirmation ?? false, true));
                TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("ServInfo")!, TestController.Dut?.ServiceInfo, TestController.Dut?.IsValid ?? false, false, false));
            }

            // An expired DUT turns its AdditionalInfo into a failed error row; otherwise a
            // non-empty AdditionalInfo is shown as a passing note.
            if (TestController.Dut is {IsExpired: true})
            {
                TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("Error")!, TestController.Dut.AdditionalInfo, false, false, true));
            }
            else if (!string.IsNullOrEmpty(TestController.Dut?.AdditionalInfo))
            {
                TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("Note")!, TestController.Dut.AdditionalInfo, true, false, false));
            }

            if (!string.IsNullOrEmpty(TestController.Dut?.HomologationNumber))
            {
                TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("Homologation")!, $"{TestController.Dut.HomologationNumber} / {TestController.Dut.HomologationDate:d}", true, false, false));
            }

            // Address, accessibility and labeling rows are always added, so each identification
            // result ends with these three.
            TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("IPAddress")!, TestController.Dut?.Address, true, false, true));
            // The description key follows the check result, so a failed accessibility check shows
            // the "Bad" text.
            TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("Accessibility")!, ResourceLoader.GetString(AccessibilityIsValid ? "AccessibilityDescription" : "BadAccessibilityDescription")!, AccessibilityIsValid, false, true));
            TestController.DutIdentificationResult?.AddItem(new (ResourceLoader.GetString("Labeling")!, ResourceLoader.GetString(LabelingIsValid ? "LabelingDescription" : "BadLabelingDescription")!, LabelingIsValid, false, true));
        }

        /// <summary>
        /// Adds the single transmitted-values row to the checkpoint result from the packets
        /// collected since the test started.
        /// </summary>
        void TestResultWrapup()
        {
            // Brake force and slip are always required; speed is required only for new
            // implementations. With no DUT the result is false.
            bool hasAllValues = TestController.Dut is not null
                                && _liveStreamPackets.HasBrakeforce
                                && _liveStreamPackets.HasSlip
                                && (_liveStreamPackets.HasSpeed || TestController.Dut.IsOldImplementation);

            var currentDut = TestController.Dut;
            if (currentDut is {IsOldImplementation: true})
            {
                // For an old implementation the row always passes; only the label tells whether
                // values were missing.
                Result?.AddItem(new (ResourceLoader.GetString(hasAllValues ? "TransmittedValues" : "TransmittedValuesIncomplete")!, _liveStreamPackets.GetValueNames(), true, true, false));
                return;
            }

            // For a new implementation the row passes only when every required value arrived.
            Result?.AddItem(new (ResourceLoader.GetString(hasAllValues ? "TransmittedValues" : "TransmittedValuesIncomplete")!, _liveStreamPackets.GetValueNames(), hasAllValues, false, true));
        }

        /// <summary>
        /// Copies the selected device's configuration into the shared DUT and decides the simple
        /// validity flags. With a null Info, type, resolution, manufacturer, model and product
        /// version keep their previous values.
        /// </summary>
        void AnalyzeConfigFile(DeviceInfo deviceInfo)
        {
            if (TestController.Dut is null)
            {
                return;
            }

            TestController.Dut.Id = deviceInfo.Info?.Id ?? string.Empty;
            // Only the exact Id "LS" is accepted.
            TestController.Dut.IdIsValid = TestController.Dut.Id == "LS";
            // Both old-implementation flags are cleared here; ShowSelectedItem or
            // CheckGuidelineVersion set them again afterwards when needed.
            TestController.Dut.IsOldImplementation = false;
            TestController.Dut.IsOldImplementationAccepted = false;

            TestController.Dut.GuidelineVersion = deviceInfo.Info?.GuidelineVersion ?? string.Empty;
            // Only guideline version "01.2" counts as valid.
            TestController.Dut.GuidelineVersionIsValid = TestController.Dut.GuidelineVersion == "01.2";

            if (deviceInfo.Info is not null)
            {
                TestController.Dut.Type = deviceInfo.Info.ServiceType;
                TestController.Dut.MaxResolution = deviceInfo.Info.MaxResolution;
                // Resolution is valid from 10 upwards, so 9 fails and 10 passes.
                TestController.Dut.MaxResolutionIsValid = TestController.Dut.MaxResolution >= 10;
                TestController.Dut.Manufacturer = deviceInfo.Info.Manufacturer ?? string.Empty;
                TestController.Dut.Model = deviceInfo.Info.Model ?? string.Empty;
                TestController.Dut.ProductVersion = deviceInfo.Info.ProductVersion ?? string.Empty;
            }

            TestController.Dut.DLoc = deviceInfo.DLoc ?? string.Empty;
            TestController.Dut.ServiceInfo = deviceInfo.InfoString ?? string.Empty;
            TestController.Dut.Address = deviceInfo.Address ?? string.Empty;
            TestController.Dut.NetworkProtocolVersion = deviceInfo.ProtocolVersion ?? string.Empty;
            // Versions "02.00" and "03.00" are accepted. "01.75" also needs
            // IsOldImplementationAccepted, because && binds tighter than ||.
            TestController.Dut.NetworkProtocolVersionIsValid = TestController.Dut.NetworkProtocolVersion == "02.00"
                                                               || TestController.Dut.NetworkProtocolVersion == "03.00"
                                                               || TestController.Dut.NetworkProtocolVersion == "01.75" && TestController.Dut.IsOldImplementationAccepted;
        }

        /// <summary>
        /// Parses a configuration file into the DLocs found, passing the DLocs of both services to
        /// the parser. It then restores the earlier selection if possible, otherwise takes the
        /// first device found.
        /// </summary>
        void HandleCp1File(IAwnFile file)
        {
            string[] remoteDeviceDLocs = { WelvalixService.PrimaryService.DLoc, WelvalixService.SecondaryService.DLoc };
            // The backing field is cleared without notification, so a later SelectedDevice
            // assignment differs from the stored value and ShowSelectedItem runs even for the same
            // DLoc.
            _selectedDevice = string.Empty;

            ObservableCollection<string> parserResults = NetworkConfigParser.ParseConfigIntoDeviceDLoc(file, remoteDeviceDLocs, _deviceInfos);
            FoundDLocs.Clear();
            foreach (string dloc in parserResults)
            {
                FoundDLocs.Add(dloc);
            }

            // Nothing found: the DUT is cleared, and if something was selected before, the result
            // is cleared and a deselection is published.
            if (FoundDLocs.Count <= 0)
            {
                TestController.Dut?.Reset();
                if (string.IsNullOrEmpty(_lastSelectedDevice))
                {
                    return;
                }
                Result?.Reset();
                EventAggregator.Publish(new DutSelectionChangedEvent(_lastSelectedDevice, false));
                return;
            }

            // When the previous device is still present, it stays selected and its
            // exported-results state is kept.
            if (!string.IsNullOrEmpty(_lastSelectedDevice) && FoundDLocs.Contains(_lastSelectedDevice))
            {
                SelectedDevice = _lastSelectedDevice;
                return;
            }

            // A new device starts a new session, so results count as not exported.
            SelectedDevice = FoundDLocs[0];
            TestController.ResultsExported = false;
        }

        /// <summary>
        /// The attribute makes the command check this again whenever IsRunning changes.
        /// </summary>
        [CommandInvalidate(nameof(IsRunning))]
        bool CanStart()
        {
            if (IsRunning)
            {
                return false;
            }
            // An old implementation can start only once it is accepted and has a non-empty type
            // label; a new one needs an active connection.
            if (TestController.Dut is {IsOldImplementation: true})
            {
                if (TestController.Dut.IsOldImplementationAccepted)
                {
                    return TestController.Dut.TypeLabel.Length > 0;
                }
                return false;
            }
            return TestController.Dut?.IsConnected ?? false;
        }

        /// <summary>
        /// Narrows the database entries step by step (manufacturer, then model, then product
        /// version) and sets a validity flag for each step. The service type is only matched among
        /// the model matches.
        /// </summary>
        void CheckDatabase()
        {
            if (TestController.Dut is not null)
            {
                DatabaseItem[] items = DatabaseAccess.Get(TestController.Dut.Manufacturer).ToArray();
                TestController.Dut.ManufacturerIsValid = items.Length != 0;
                items = items.Where(x => x.Model == TestController.Dut.Model).ToArray();
                TestController.Dut.ModelIsValid = items.Length != 0;
                TestController.Dut.TypeIsValid = false;
                foreach (DatabaseItem item in items)
                {
                    if (item.ServiceType.Equals(TestController.Dut.Type.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        TestController.Dut.TypeIsValid = true;
                        break;
                    }
                }
                items = items.Where(x => x.Version == TestController.Dut.ProductVersion).ToArray();
                TestController.Dut.ProductVersionIsValid = items.Length != 0;
            }

            // A fully valid DUT, or no DUT, clears the comment. Otherwise a database update hint
            // is shown only if the last internet access was before today, and an earlier comment
            // is kept.
            if (TestController.Dut is null || TestController.Dut is {ManufacturerIsValid: true, ModelIsValid: true, ProductVersionIsValid: true, TypeIsValid: true})
            {
                DutComment = string.Empty;
                return;
            }

            if (Settings.LastInternetAccess.Date < DateTime.Now.Date)
            {
                DutComment = string.Format(ResourceLoader.GetString("CheckDbUpdate")!, Settings.LastInternetAccess.ToShortDateString());
            }
        }

        /// <summary>
        /// Offers the distinct type labels stored for the DUT's manufacturer, type, model and
        /// product version, and starts with the "not listed" placeholder selected.
        /// </summary>
        void FillTypeLabels()
        {
            if (TestController.Dut is null)
            {
                return;
            }

            string typeLabelNotListed = ResourceLoader.GetString("TypeLabelNotListed")!;
            TypeLabels = new ObservableCollection<string>(DatabaseAccess
                .Get(TestController.Dut.Manufacturer, TestController.Dut.Type.ToString(), TestController.Dut.Model, TestController.Dut.ProductVersion)
                .DistinctBy(x => x.TypeLabel)
                .Select(x => x.TypeLabel));
            // The placeholder is offered as a choice only outside assessing-body mode, but in both
            // modes it starts out selected.
            if (!IsBgMode)
            {
                TypeLabels.Insert(0, typeLabelNotListed);
            }
            // Setting the selection runs SelectFromDatabase through the property, so the DUT's
            // homologation state is worked out for the placeholder label at once.
            ComboTypeLabelSelected = typeLabelNotListed;
            TestController.Dut.InvalidLabel = typeLabelNotListed;
            TestController.Dut.TypeLabel = typeLabelNotListed;
        }

        /// <summary>
        /// Warns once per Netman address when the Netman version does not support notifications. It
        /// runs from RefreshDevices directly and from the timer through the captured context.
        /// </summary>
        async void CheckNetman(object? state)
        {
            Logger.LogDebug("NetmanNotificationIsWorking={TestController.NetmanNotificationIsWorking}, {WelvalixService.NotificationService.ServiceState}, Version={NetmanVersion}",
                TestController.NetmanNotificationIsWorking, WelvalixService.NotificationService.ServiceState, TestController.NetmanVersion);
            // Without a connection or a known version there is nothing to judge, and _ip stays
            // unchanged.
            if (!TestController.NetmanConnected || string.IsNullOrEmpty(TestController.NetmanVersion))
            {
                return;
            }

            // Compares versions by their first character: "4.2.1" counts as working, "4.1" only as
            // probably working (it also needs working notifications), and "3.9" as neither.
            bool hasWorkingNetman = TestController.NetmanVersion.StartsWith("4.2") || TestController.NetmanVersion[0] > '4';
            bool hasProbablyWorkingNetman = TestController.NetmanVersion[0] >= '4';
            if (TestController.NetmanNotificationIsWorking && hasProbablyWorkingNetman || hasWorkingNetman)
            {
                _ip = TestController.NetmanAddress;
                Logger.LogDebug("Notification service is working because service is connected={connected} && hasProbablyWorkingNetman={hasProbablyWorkingNetman} || hasWorkingNetman={hasWorkingNetman}",
                    TestController.NetmanNotificationIsWorking, hasWorkingNetman, hasProbablyWorkingNetman);
                return;
            }

            // Once the warning has been shown for this address, later refreshes stay silent.
            if (_ip == TestController.NetmanAddress)
            {
                return;
            }

            _ip = TestController.NetmanAddress;
            string msg = string.Format(ResourceLoader.GetString("OldNetman")!, TestController.NetmanVersion);
            Logger.LogDebug("msg={msg}", msg);
            await MessageService.ShowMessageAsync(ResourceLoader.GetString("Warning")!, msg);
        }

        /// <summary>
        /// Returns true unless the DUT reports guideline version "01.0" or "01.1". In that case it
        /// marks the DUT as an old Bps2011 implementation, clears its identity fields, and returns
        /// false so that no type labels are offered.
        /// </summary>
        bool CheckGuidelineVersion()
        {
            if (TestController.Dut?.GuidelineVersion != "01.0" && TestController.Dut?.GuidelineVersion != "01.1")
            {
                return true;
            }

            Logger.LogWarning("Found mismatch: TestController.Dut uses new LiveStream Service-Info but implements old LS Version??");
            TestController.Dut!.IsOldImplementation = true;
            TestController.Dut.BpsType = BpsType.Bps2011;
            TestController.Dut.IdIsValid = false;
            TestController.Dut.Id = "INVALID";
            TestController.Dut.TypeLabel = string.Empty;
            TestController.Dut.Manufacturer = string.Empty;
            TestController.Dut.HomologationNumber = string.Empty;
            TestController.Dut.Model = string.Empty;
            TestController.Dut.ProductVersion = string.Empty;
            TestController.Dut.GuidelineVersion = string.Empty;
            TestController.Dut.MaxResolution = 0;
            TestController.Dut.MaxResolutionIsValid = false;
            TestController.Dut.Type = LsServiceType.Unknown;
            TestController.Dut.TypeLabel = string.Empty;
            TypeLabels.Clear();
            return false;
        }

        /// <summary>
        /// Cancels everything and starts a new device search: the running test is aborted, the
        /// stream is stopped, and results and DUT are cleared.
        /// </summary>
        [Command]
        void DeleteRestart()
        {
            Logger.LogDebug("DeleteRestart");
            _cp1Controller?.Abort();
            StopLiveStream();
            Result?.Reset();
            TestController.Dut?.Reset();
            EventAggregator.Publish(new ClearResultsEvent(true));
            ProtocolPassed = false;
            AccessibilityIsValid = false;
            LabelingIsValid = false;
            // An empty selection makes ShowSelectedItem return at once, so no analysis runs on the
            // cleared DUT.
            SelectedDevice = string.Empty;
            ComboTypeLabelSelected = string.Empty;
            IsRunning = false;
            ShowTotalResult = false;
            FoundDLocs.Clear();
            RefreshDevices();
        }

        /// <summary>
        /// Runs on a thread-pool thread. The timer is stopped so the check runs once, and the work
        /// is posted to the captured context because CheckNetman updates state and shows a dialog.
        /// </summary>
        void CheckNetmanTimerElapsed(object? sender, ElapsedEventArgs e)
        {
            Logger.LogDebug("> CheckNetmanTimerElapsed");
            _checkNetmanTimer?.Stop();
            _context?.Post(CheckNetman, null);
            Logger.LogDebug("< CheckNetmanTimerElapsed");
        }

        /// <summary>
        /// Starts a new search by asking the primary service for its configuration; the reply
        /// arrives through HandlePrimaryReceive as a RemoteDataWrite file.
        /// </summary>
        [Command]
        void RefreshDevices()
        {
            Logger.LogDebug("check for new devices, SelectedDevice={SelectedDevice}", SelectedDevice);
            CheckNetman(null);
            // The selection is saved before the lists are cleared, so HandleCp1File can select the
            // same device again.
            _lastSelectedDevice = SelectedDevice;
            _deviceInfos.Clear();
            FoundDLocs.Clear();

            // An inactive primary service, or one with no address, cannot be queried, so the test
            // controller's reconnect is started instead.
            if (!WelvalixService.PrimaryService.Active || WelvalixService.PrimaryService.Address.Length <= 0)
            {
                Logger.LogDebug("Primary service disabled? Start reconnect timer");
                TestController.StartReconnect();
                return;
            }

            // A disconnected or failed primary service is also left to the reconnect logic; the
            // next refresh comes from a later event or notification.
            if (WelvalixService.PrimaryService.ServiceState is AwnServiceState.Disconnected or AwnServiceState.Error)
            {
                Logger.LogDebug("Primary service is in state {state}, disable all services and start reconnect timer", WelvalixService.PrimaryService.ServiceState);
                TestController.StartReconnect();
                return;
            }

            WelvalixService.PrimaryService.DoSimpleQuery(AwnReferenceId.RemoteDataWrite, null, AwnDateTime.NotUsed, 0);
            Logger.LogDebug("Get config from primary service");
        }

        /// <summary>
        /// Enabled only when CanStart allows it.
        /// </summary>
        [Command(CanExecuteMethod = nameof(CanStart))]
        void StartProtocolTest()
        {
            Logger.LogDebug(">>> Protocol test started");
            ShowTotalResult = false;
            IsRunning = true;
            // Packets are reset before the controller starts, so only values from this run count
            // in TestResultWrapup.
            _liveStreamPackets.Reset();
            Result?.Reset();
            // A stream left running from an earlier selection or test is stopped before the
            // controller starts its own.
            StopLiveStream();
            EventAggregator.Publish(new ClearResultsEvent(false));
            // IsRunning is already true at this point; with no DUT nothing starts here.
            if (TestController.Dut is null)
            {
                return;
            }
            _cp1Controller?.Start(TestController.Dut);
        }

        /// <summary>
        /// Sends a "stop" livestream command for the DUT on the primary connection. Without a DUT
        /// DLoc it sends nothing.
        /// </summary>
        void StopLiveStream()
        {
            if (string.IsNullOrEmpty(TestController.Dut?.DLoc))
            {
                return;
            }
            var command = AwnLivestreamController.CreateCommand(TestController.Dut.DLoc, "stop", TestController.Dut.IsOldImplementation, TestController.Target, 3);
            TestController.SendToNetworkOnPrimary(command, true);
        }

        void SetConditionResult()
        {
            ConditionPassed = AccessibilityIsValid && LabelingIsValid;
            UpdatePassed();
        }

        /// <summary>
        /// Passed needs a passed checkpoint result, a valid DUT and a passed identification result.
        /// Without a DUT or an identification result, the previous value is kept.
        /// </summary>
        void UpdatePassed()
        {
            var testController = TestController;
            if (testController?.Dut is null || testController.DutIdentificationResult is null)
            {
                return;
            }
            Passed = Result is {Passed: true} && TestController.Dut!.IsValid && TestController.DutIdentificationResult!.Passed;
        }

        /// <summary>
        /// Handles a new selection: unknown DLocs, or entries without Info, only stop the stream. A
        /// different DLoc than the current DUT resets the DUT and publishes the change before
        /// analysis.
        /// </summary>
        void ShowSelectedItem(string dLoc)
        {
            if (string.IsNullOrEmpty(dLoc))
            {
                Logger.LogDebug("Skipped, DLoc is null or empty");
                return;
            }
            Logger.LogDebug("DLoc={DLoc}", dLoc);

            DeviceInfo? deviceInfo = _deviceInfos.FirstOrDefault(x => x.DLoc == dLoc);
            if (deviceInfo?.Info is not null)
            {
                if (dLoc != TestController.Dut?.DLoc)
                {
                    Logger.LogDebug("New selection detected, DUT will be reset, old={oldDLoc}, new={newDLoc}", TestController.Dut?.DLoc, dLoc);
                    TestController.Dut?.Reset();
                    EventAggregator.Publish(new DutSelectionChangedEvent(dLoc, true));
                }

                Logger.LogDebug("IsValid={IsValid}", deviceInfo.Info.IsValid);
                AnalyzeConfigFile(deviceInfo);
                // Valid service info goes through the database check, and type labels are offered
                // only if the guideline check still treats it as a new implementation.
                if (deviceInfo.Info.IsValid)
                {
                    CheckDatabase();
                    if (CheckGuidelineVersion())
                    {
                        FillTypeLabels();
                    }
                }
                else if (TestController.Dut is not null)
                {
                    TestController.Dut.IsOldImplementation = true;
                    TestController.Dut.BpsType = BpsType.Bps2011;
                    TestController.Dut.HomologationNumber = string.Empty;
                    DutComment = ResourceLoader.GetString("Bps2011")!;
                    TestController.Dut.AdditionalInfo = DutComment;
                    EventAggregator.Publish(new DutHasChangedEvent(TestController.Dut));
                }
            }

            // Runs on every non-empty selection, so no stream from an earlier device keeps
            // running.
            StopLiveStream();
        }

        /// <summary>
        /// Pushes the chosen month and year into the DUT, replacing an unset 0 with 1, and re-runs
        /// the database lookup because the classification depends on the production date.
        /// </summary>
        void ProductionDateChanged()
        {
            if (TestController.Dut is null)
            {
                return;
            }
            TestController.Dut.ProductionMonth = ProductionMonth > 0 ? ProductionMonth : 1;
            TestController.Dut.ProductionYear = ProductionYear > 0 ? ProductionYear : 1;
            SelectFromDatabase();
        }

        /// <summary>
        /// Finds the entries for the DUT and the chosen type label, newest homologation first. From
        /// them it sets the BpsType, the homologation data and the expiry state, and leaves the
        /// final comment in DutComment and AdditionalInfo. Old implementations are skipped.
        /// </summary>
        void SelectFromDatabase()
        {
            if (TestController.Dut is null || TestController.Dut.IsOldImplementation)
            {
                return;
            }
            // The production date is read below, so an unset month or year becomes 1 first, as in
            // ProductionDateChanged (the type label may be chosen before the date).
            TestController.Dut.ProductionMonth = TestController.Dut.ProductionMonth > 0 ? TestController.Dut.ProductionMonth : 1;
            TestController.Dut.ProductionYear = TestController.Dut.ProductionYear > 0 ? TestController.Dut.ProductionYear : 1;

            var services = DatabaseAccess.Get(TestController.Dut.Manufacturer, TestController.Dut.Type.ToString(), TestController.Dut.Model, TestController.Dut.ProductVersion, ComboTypeLabelSelected);
            // After sorting, dbItem is the newest homologation and lastDbItem the oldest; with a
            // single entry both are the same.
            DatabaseItem[] items = services.OrderByDescending(x => x.HomologationDate).ToArray();
            DatabaseItem? dbItem = items.FirstOrDefault();
            DatabaseItem? lastDbItem = items.LastOrDefault();

            TestController.Dut.TypeLabel = ComboTypeLabelSelected;
            // Expiry and note are cleared first, so each call starts from a clean state for the
            // new label or date.
            TestController.Dut.IsExpired = false;
            TestController.Dut.AdditionalInfo = string.Empty;

            // No matching entry, for example with the "not listed" placeholder: no homologation,
            // and the comment is cleared.
            if (dbItem is null)
            {
                DutComment = string.Empty;
                TestController.Dut.HomologationNumber = string.Empty;
                TestController.Dut.AdditionalInfo = DutComment;
                return;
            }

            // A homologation after TimeLimit gives Bps2021 if the production date is also after
            // it, otherwise Bps2011NewHomologation2021. An earlier homologation gives
            // Bps2011NewInterface.
            if (dbItem.HomologationDate > TimeLimit)
            {
                if (TestController.Dut.ProductionDate > TimeLimit)
                {
                    TestController.Dut.BpsType = BpsType.Bps2021;
                    DutComment = ResourceLoader.GetString("Bps2021")!;
                }
                else
                {
                    TestController.Dut.BpsType = BpsType.Bps2011NewHomologation2021;
                    DutComment = ResourceLoader.GetString("Bps2011NewHomologation2021")!;
                }
            }
            else
            {
                TestController.Dut.BpsType = BpsType.Bps2011NewInterface;
                DutComment = ResourceLoader.GetString("Bps2011NewInterface")!;
            }
            TestController.Dut.HomologationDate = dbItem.HomologationDate;
            TestController.Dut.HomologationNumber = dbItem.HomologationNr;

            // In assessing-body mode only the existing homologation is reported and the production
            // year is set to the current year; no expiry or date checks follow.
            if (IsBgMode)
            {
                DutComment = string.Format(ResourceLoader.GetString("AlreadyHomologated")!, dbItem.HomologationDate.ToShortDateString(), dbItem.HomologationNr, dbItem.HomologationBy);
                TestController.Dut.ProductionYear = DateTime.Now.Year;
                TestController.Dut.AdditionalInfo = DutComment;
                return;
            }

            // A passed expiration date ends the checks with the expired comment.
            var tempExpirationDate = dbItem.GetExpirationDate();
            if (tempExpirationDate < DateTime.Now)
            {
                DutComment = string.Format(ResourceLoader.GetString("ApprovalExpired")!, tempExpirationDate.ToShortDateString());
                TestController.Dut.IsExpired = true;
                TestController.Dut.AdditionalInfo = DutComment;
                return;
            }

            // Each type has its own valid production window, and a date outside it marks the DUT
            // expired. When several checks fail, the last comment written wins.
            switch (TestController.Dut.BpsType)
            {
                case BpsType.Bps2011NewHomologation2021:
                    if (TestController.Dut.ProductionDate > DateTime.Now || TestController.Dut.ProductionDate < NewBpsHomologationTimeLimit)
                    {
                        DutComment = string.Format(ResourceLoader.GetString("ProdDateNotValid")!, dbItem.HomologationDate.ToShortDateString());
                        TestController.Dut.IsExpired = true;
                    }
                    if (TestController.Dut.ProductionDate > TimeLimit)
                    {
                        DutComment = string.Format(ResourceLoader.GetString("ProdDateNotValid")!, dbItem.HomologationDate.ToShortDateString());
                        TestController.Dut.IsExpired = true;
                    }
                    break;
                case BpsType.Bps2011NewInterface:
                    if (TestController.Dut.ProductionDate > TimeLimit)
                    {
                        DutComment = string.Format(ResourceLoader.GetString("ProdDateNotValid")!, dbItem.HomologationDate.ToShortDateString());
                        TestController.Dut.IsExpired = true;
                    }
                    if (TestController.Dut.ProductionDate < NewBpsHomologationTimeLimit)
                    {
                        DutComment = string.Format(ResourceLoader.GetString("ProdDateNotValid")!, dbItem.HomologationDate.ToShortDateString());
                        TestController.Dut.IsExpired = true;
                    }
                    break;
                case BpsType.Bps2021:
                    if (TestController.Dut.ProductionDate > DateTime.Now || TestController.Dut.ProductionDate < TimeLimit)
                    {
                        DutComment = string.Format(ResourceLoader.GetString("ProdDateNotValid")!, dbItem.HomologationDate.ToShortDateString());
                        TestController.Dut.IsExpired = true;
                    }
                    // For Bps2021, production more than five years and one day after the newest
                    // homologation gives the outdated comment instead.
                    if (TestController.Dut.ProductionDate > dbItem.HomologationDate.AddYears(5).AddDays(1))
                    {
                        DutComment = string.Format(ResourceLoader.GetString("ApprovalOutdated")!);
                        TestController.Dut.IsExpired = true;
                    }
                    break;
                default:
                    TestController.Dut.AdditionalInfo = DutComment;
                    return;
            }

            // production date is less than homologation date?
            if (lastDbItem is not null && dbItem != lastDbItem && TestController.Dut.ProductionDate < lastDbItem.HomologationDate)
            {
                DutComment = string.Format(ResourceLoader.GetString("ProdDateNotValid")!, dbItem.HomologationDate.ToShortDateString());
                TestController.Dut.IsExpired = true;
            }
            TestController.Dut.AdditionalInfo = DutComment;
        }
    }
}
