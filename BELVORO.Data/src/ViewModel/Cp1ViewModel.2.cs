/*
 * Drives the first checkpoint screen by asking the primary service for the network configuration,
 * turning the reply into a list of DLoc entries and, when one is selected, filling
 * TestController.Dut from its DeviceInfo, checking it against the database and offering type
 * labels. StartProtocolTest hands the Dut to a Cp1Controller, while HandlePrimaryReceive and
 * HandleSecondaryReceive forward Listen traffic to that controller and collect primary payloads in
 * _packets. When Cp1FinishedEvent arrives, protocol and identification rows are added to Result
 * and TestController.DutIdentificationResult, and the combined Passed flag is published. Attach
 * must run first: it makes this object the checkpoint handler and registers it for events, and
 * Detach undoes both. A timer, marshalled back to the captured context, warns once per Netman
 * address when the Netman version looks too old.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Timers;
using BELVORO.Data.Checkpoints;
using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using BELVORO.Data.Interfaces;
using BELVORO.Data.LiveStream;
using BELVORO.Data.Model;
using BELVORO.Data.Parser;
using BELVORO.Data.PDF;
using AxoNet.AwnCore;
using AxoNet.AwnCore.Interfaces;
using Microsoft.Extensions.Logging;
using MvvmGen;
using MvvmGen.Commands;
using MvvmGen.Events;
using MvvmGen.ViewModels;
using Timer = System.Timers.Timer;

namespace BELVORO.Data.ViewModel;

[ViewModel]
[Inject(typeof(ILogger<Cp1ViewModel>))]
[Inject(typeof(IResourceLoader))]
[Inject(typeof(IMessageService))]
[Inject(typeof(AwnLivestreamController))]
[Inject(typeof(LiveStreamParser))]
[Inject(typeof(NetworkConfigParser))]
[Inject(typeof(Settings))]
[Inject(typeof(IWelvalixService), PropertyName = "WelvalixService")]
[Inject(typeof(ITestController), PropertyAccessModifier = AccessModifier.Public)]
[Inject(typeof(IEventAggregator))]
[Inject(typeof(IDatabaseAccess))]
[Inject(typeof(IInfrastructure))]
public partial class Cp1ViewModel :
    ViewModelBase,
    ICheckpointHandler,
    IEventSubscriber<ModeHasChangedEvent, DatabaseHasChangedEvent, Cp1FinishedEvent, DutHasChangedEvent,
        NetmanHasChangedEvent>
{
    /// <summary>
    /// Year whose first day starts the grace-period note for accepted old implementations in
    /// OnEvent(DutHasChangedEvent); the comparison is strictly after midnight of that day.
    /// </summary>
    private const int GracePeriodWarningYear = 2032;
    /// <summary>
    /// Year whose first day marks accepted old implementations as expired; it only takes effect
    /// inside the warning branch, which is already true by then.
    /// </summary>
    private const int GracePeriodExpiredYear = 2035;

    /// <summary>
    /// Own instance handed to the Cp1Controller in OnInitialize.
    /// </summary>
    private readonly AwnLivestreamController _awnLivestreamController = new();
    private Cp1Controller? _cp1Controller;
    /// <summary>
    /// Filled through NetworkConfigParser on each configuration reply; ShowSelectedItem looks up
    /// the chosen DLoc here, so clearing it also makes stale selections resolve to nothing.
    /// </summary>
    private List<DeviceInfo> _deviceInfos = [];
    /// <summary>
    /// Selection captured by RefreshDevices before the lists are cleared, so HandleReceiveAwnFile
    /// can restore it when the reply arrives.
    /// </summary>
    private string _dLocSelectionSave = string.Empty;
    /// <summary>
    /// Accumulates primary Listen payloads since the last StartProtocolTest reset; SetProtocolData
    /// reads which values were seen.
    /// </summary>
    private LiveStreamPackets _packets = new();
    /// <summary>
    /// Captured on the constructing thread so timer callbacks, which run on a pool thread, can post
    /// CheckNetmanVersion back to it; if it is null, the Netman check never runs from the timer.
    /// </summary>
    private readonly SynchronizationContext? _synchronizationContext = SynchronizationContext.Current;
    /// <summary>
    /// One-second timer, created in OnInitialize but only started by a connected
    /// NetmanHasChangedEvent.
    /// </summary>
    private Timer? _timer;
    /// <summary>
    /// Netman address last judged by CheckNetmanVersion; it stops the old-version warning from
    /// repeating for the same address.
    /// </summary>
    private string _netmanAddressSaved = string.Empty;

    [Property] private string _address = string.Empty;

    /// <summary>
    /// Set by SetConditionResult to AccessibilityIsValid &amp;&amp; LabelingIsValid.
    /// </summary>
    [Property]
    private bool _conditionPassed;

    [Property] private string _dutComment = string.Empty;

    [Property]
    private bool _isBgMode;

    [Property]
    private bool _isWpMode;

    /// <summary>
    /// Tied to CanStart through CommandInvalidate, so changing it re-evaluates the start command.
    /// </summary>
    [Property] private bool _isRunning;

    [Property] private ObservableCollection<string> _foundDLocs = new();

    [Property] private ObservableCollection<string> _typeLabels = new();

    /// <summary>
    /// Aborts a running check, resets the device and results and then rescans the network; clearing
    /// SelectedDevice reaches ShowSelectedItem with an empty value, which returns at once, and the
    /// two validity setters rerun SetConditionResult.
    /// </summary>
    [Command]
    private void DeleteRestart()
    {
        Logger.LogDebug("DeleteRestart");
        _cp1Controller?.Abort();
        // Sends a stop command to the current DLoc before that DLoc is reset below.
        StopDut();
        Result?.Reset();
        TestController.Dut?.Reset();
        EventAggregator.Publish(new ClearResultsEvent(true));
        ProtocolPassed = false;
        AccessibilityIsValid = false;
        LabelingIsValid = false;
        SelectedDevice = string.Empty;
        ComboTypeLabelSelected = string.Empty;
        IsRunning = false;
        ShowTotalResult = false;
        FoundDLocs.Clear();
        // Starts a new configuration query so the list repopulates after the clear above.
        RefreshDevices();
    }

    /// <summary>
    /// Only sends the query; the answer arrives asynchronously in HandlePrimaryReceive as a NofData
    /// reply and is handled by HandleReceiveAwnFile.
    /// </summary>
    [Command]
    private void RefreshDevices()
    {
        Logger.LogDebug("check for new devices, SelectedDevice={SelectedDevice}", SelectedDevice);
        // CheckNetmanVersion is async void, so this call does not wait for a possible warning
        // dialog.
        CheckNetmanVersion(null);
        // Must be saved before the lists below are cleared, because clearing does not touch
        // SelectedDevice but the reply handler resets it.
        _dLocSelectionSave = SelectedDevice;
        _deviceInfos.Clear();
        FoundDLocs.Clear();
        // An inactive primary service or an empty address cannot be queried, so reconnecting is
        // left to the test controller.
        if (!WelvalixService.PrimaryService.Active ||
            WelvalixService.PrimaryService.Address.Length <= 0)
        {
            Logger.LogDebug("Primary service disabled? Start reconnect timer");
            TestController.StartReconnect();
            return;
        }

        // New and Disabled are treated like an unusable service and also fall back to the
        // reconnect path.
        if (WelvalixService.PrimaryService.ServiceState is AwnServiceState.New or AwnServiceState.Disabled)
        {
            Logger.LogDebug(
                "Primary service is in state {state}, disable all services and start reconnect timer",
                WelvalixService.PrimaryService.ServiceState);
            TestController.StartReconnect();
            return;
        }

        WelvalixService.PrimaryService.DoSimpleQuery(AwnReferenceId.NofData, null, AwnDateTime.NotUsed, 0);
        Logger.LogDebug("Get config from primary service");
    }

    /// <summary>
    /// Guarded by CanStart; resets the packet and result state so only data from this run is judged
    /// at the end.
    /// </summary>
    [Command(CanExecuteMethod = nameof(CanStart))]
    private void StartProtocolTest()
    {
        Logger.LogDebug(">>> Protocol test started");
        ShowTotalResult = false;
        IsRunning = true;
        _packets.Reset();
        Result?.Reset();

        // Stops any running stream on the device before the controller starts a fresh one.
        StopDut();
        EventAggregator.Publish(new ClearResultsEvent(false));
        // Without a Dut or a controller the command only clears state and leaves IsRunning true.
        if (TestController.Dut != null &&
            _cp1Controller != null)
        {
            _cp1Controller.Start(TestController.Dut);
        }
    }

    /// <summary>
    /// Old implementations need no live connection but must be accepted and have a type label, e.g.
    /// an accepted device with label "" stays disabled; new implementations only need IsConnected.
    /// </summary>
    [CommandInvalidate(nameof(IsRunning))]
    private bool CanStart()
    {
        if (IsRunning)
        {
            return false;
        }

        DeviceUnderTestViewModel? dut = TestController.Dut;
        if (dut is { IsOldImplementation: true })
        {
            return dut.IsOldImplementationAccepted && dut.TypeLabel.Length > 0;
        }

        return dut != null && dut.IsConnected;
    }

    [Property]
    private bool _passed;

    [Property] private bool _protocolPassed;

    [Property]
    private CheckpointResult? _result;

    [Property] private bool _showTotalResult;

    [PropertyCallMethod(nameof(ProductionDateChanged))]
    [Property]
    private int _productionMonth;

    /// <summary>
    /// Month choices 1 to 12; 0 in ProductionMonth means none chosen yet.
    /// </summary>
    [Property] private IList<int> _productionMonths = new List<int>(Enumerable.Range(1, 12));

    [PropertyCallMethod(nameof(ProductionDateChanged))]
    [Property]
    private int _productionYear;

    /// <summary>
    /// Starts at 2021 and holds one entry per year up to and including the current year, because
    /// the count is the current year minus 2020.
    /// </summary>
    [Property] private IList<int> _productionYears =
        new List<int>(Enumerable.Range(2021, DateTime.Now.Year - 2020));

    /// <summary>
    /// Each change reruns SetConditionResult, which also recomputes Passed.
    /// </summary>
    [PropertyCallMethod(nameof(SetConditionResult))]
    [Property]
    private bool _labelingIsValid;

    /// <summary>
    /// Each change runs ShowSelectedItem with the new DLoc, which loads and validates that device.
    /// </summary>
    [Property] [PropertyCallMethod(nameof(ShowSelectedItem), MethodArgs = "value")]
    private string _selectedDevice = string.Empty;

    /// <summary>
    /// Each change reruns ComboTypeLabelChanged, which checks the homologation data for the chosen
    /// label.
    /// </summary>
    [Property] [PropertyCallMethod(nameof(ComboTypeLabelChanged))]
    private string _comboTypeLabelSelected = string.Empty;

    [PropertyCallMethod(nameof(SetConditionResult))] [Property]
    private bool _accessibilityIsValid;

    [Property] private LayoutElement _layoutElement = new();

    public Enums.Checkpoint CurrentCheckpoint => Enums.Checkpoint.ConstitutionAndProtocol1;

    /// <summary>
    /// Result must exist before the controller is built, since the controller receives it in its
    /// constructor.
    /// </summary>
    partial void OnInitialize()
    {
        Logger.LogDebug("> init");
        ShowTotalResult = false;
        Result = new CheckpointResult(ResourceLoader.GetString("Checkpoint1b"));
        // Writes the backing field directly, so ShowSelectedItem is not run during initialisation.
        _selectedDevice = TestController.Dut?.DeviceLocation ?? string.Empty;
        _cp1Controller = new Cp1Controller(WelvalixService.PrimaryService, _awnLivestreamController, Result, Logger,
            EventAggregator, ResourceLoader, LiveStreamParser, Infrastructure);
        IsBgMode = Settings.Mode == Mode.AssessingBody;
        IsWpMode = !IsBgMode;
        // Interval in milliseconds; the elapsed handler stops the timer, so each Start gives one
        // check.
        _timer = new Timer(1000d);
        _timer.Elapsed += OnCheckNetmanTimerElapsed;
        Logger.LogDebug("< init");
    }

    /// <summary>
    /// Exceptions are logged and swallowed so that a bad packet does not reach the caller.
    /// </summary>
    public void HandlePrimaryReceive(IAwnSend awnSend)
    {
        try
        {
            // NofData replies carry the network configuration requested by RefreshDevices.
            if (awnSend.Reference.Id == AwnReferenceId.NofData)
            {
                if (awnSend.Data is IAwnFile awnFile)
                {
                    HandleReceiveAwnFile(awnFile);
                }
            }
            else if (awnSend.Reference.Id == AwnReferenceId.Listen)
            {
                // UI-Updates
                _packets.Add(awnSend.Data.Data, null);

                if (_cp1Controller != null)
                {
                    _cp1Controller.HandleReceive(awnSend);
                }
            }
        }
        catch (Exception e)
        {
            Logger.LogError("{e}", e.ToString());
        }
    }

    /// <summary>
    /// Rebuilds the device list from a configuration file and restores the previous selection when
    /// it is still present; the primary and secondary DLoc values are passed to the parser along
    /// with the file.
    /// </summary>
    private void HandleReceiveAwnFile(IAwnFile awnFile)
    {
        string[]? mainDLocs = new[]
        {
            WelvalixService.PrimaryService.DLoc,
            WelvalixService.SecondaryService.DLoc,
        };

        // Clears the backing field without triggering ShowSelectedItem, so the assignment below is
        // a real change from empty and reloads the device even when the same DLoc is chosen again.
        _selectedDevice = string.Empty;
        ObservableCollection<string> dLocs = NetworkConfigParser
            .ParseConfigIntoDeviceDLoc(awnFile, mainDLocs, _deviceInfos);

        // Cleared and refilled in place so the bound collection instance stays the same and raises
        // per-item notifications.
        _foundDLocs.Clear();
        foreach (string dLoc in dLocs)
        {
            _foundDLocs.Add(dLoc);
        }

        if (FoundDLocs.Count > 0)
        {
            // Example: saved "X" and list ["A","X"] selects "X"; saved "Z" falls through to "A",
            // the first entry.
            if (!string.IsNullOrEmpty(_dLocSelectionSave) &&
                FoundDLocs.Contains(_dLocSelectionSave))
            {
                // user may have selected
                SelectedDevice = _dLocSelectionSave;
                return;
            }

            SelectedDevice = FoundDLocs[0];
            // A new default selection means any earlier export no longer matches this device.
            TestController.ResultsExported = false;
            return;
        }

        // No devices found: the Dut is reset, and only if something had been selected before are
        // results cleared and a deselection published.
        TestController.Dut?.Reset();
        if (string.IsNullOrEmpty(_dLocSelectionSave))
        {
            return;
        }

        Result?.Reset();
        EventAggregator.Publish(new DutSelectionChangedEvent(_dLocSelectionSave, false));
    }

    /// <summary>
    /// The secondary service only matters for Listen traffic, which goes to the controller's second
    /// handler.
    /// </summary>
    public void HandleSecondaryReceive(IAwnSend awnSend)
    {
        try
        {
            if (awnSend.Reference.Id == AwnReferenceId.Listen)
            {
                if (_cp1Controller != null)
                {
                    _cp1Controller.HandleReceive2(awnSend);
                }
            }
        }
        catch (Exception e)
        {
            Logger.LogError("{e}", e.ToString());
        }
    }

    /// <summary>
    /// Triggers a rescan when the connected Dut's livestream disappears or when nothing is selected
    /// yet.
    /// </summary>
    public void HandleNotificationReceive(IAwnSend awnSend)
    {
        try
        {
            string data = awnSend.Data.Data;
            Logger.LogDebug("data={Data}", data);
            // Only notifications starting with '-' count as lost connections, and only for a
            // connected Dut; one that does not name this Dut's LIVESTREAM path is ignored.
            if (TestController.Dut != null &&
                data.StartsWith('-') &&
                TestController.Dut.IsConnected)
            {
                // Connection lost
                if (data.Contains("LIVESTREAM/" + TestController.Dut.DeviceLocation, StringComparison.OrdinalIgnoreCase))
                {
                    Logger.LogDebug("Dut connection lost, starting refresh...");
                    RefreshDevices();
                }
            }
            else if (string.IsNullOrEmpty(SelectedDevice))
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
    /// Becomes the checkpoint handler and event subscriber; a second call while already attached
    /// does nothing, which avoids a second registration.
    /// </summary>
    public void Attach()
    {
        Logger.LogDebug("called by OnNavigatingTo");
        if (TestController.CheckpointHandler == this)
        {
            return;
        }

        TestController.CheckpointHandler = this;
        EventAggregator.RegisterSubscriber(this);

        // A DLoc already on the Dut means a rescan is needed to reconnect it; a selection without
        // one waits for the user.
        if (!string.IsNullOrEmpty(TestController.Dut?.DeviceLocation))
        {
            Logger.LogDebug("previously selected DUT {DLoc}, start refresh", TestController.Dut.DeviceLocation);
            RefreshDevices();
        }
        else if (string.IsNullOrEmpty(SelectedDevice))
        {
            Logger.LogDebug("No previously selected DUT, start refresh");
            RefreshDevices();
        }
        else
        {
            Logger.LogDebug("Previously selected DUT {SelectedDevice}, waiting for user action", SelectedDevice);
        }
    }

    /// <summary>
    /// Releases the handler role only if it is still held by this instance, but always unregisters
    /// from events.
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
    /// Updates grace-period information for accepted old implementations and re-evaluates CanStart,
    /// which depends on Dut fields.
    /// </summary>
    public void OnEvent(DutHasChangedEvent _)
    {
        Logger.LogDebug("DutHasChangedEvent");
        DeviceUnderTestViewModel? dut = TestController.Dut;
        if (dut != null)
        {
            // Only accepted old implementations get the note; after the later year they are also
            // marked expired.
            if (dut.IsOldImplementationAccepted)
            {
                if (DateTime.Now > new DateTime(GracePeriodWarningYear, 1, 1))
                {
                    DutComment = string.Format(ResourceLoader.GetString("GracePeriod"));
                    // ExpirationInfo becomes a Note row, or with IsExpired an Error row, in
                    // SetIdentificationData.
                    TestController.Dut.ExpirationInfo = DutComment;
                    if (DateTime.Now > new DateTime(GracePeriodExpiredYear, 1, 1))
                    {
                        TestController.Dut.IsExpired = true;
                    }
                }
            }
        }

        StartProtocolTestCommand.RaiseCanExecuteChanged();
    }

    public void OnEvent(ModeHasChangedEvent _)
    {
        Logger.LogDebug("ModeHasChangedEvent");
        // The two mode flags are always each other's opposite.
        IsBgMode = _.Mode == Mode.AssessingBody;
        IsWpMode = !IsBgMode;
        Logger.LogDebug("******** IsBgMode={IsBgMode}, Mode={Mode} ********", IsBgMode, _.Mode);
    }

    public void OnEvent(DatabaseHasChangedEvent _)
    {
        Logger.LogDebug("DatabaseHasChangedEvent");
        RefreshDevices();
    }

    /// <summary>
    /// Collects the final results once the controller reports completion and publishes the overall
    /// outcome.
    /// </summary>
    public void OnEvent(Cp1FinishedEvent _)
    {
        Logger.LogDebug("Cp1FinishedEvent (Pre-Check) {Result}", _.Result);
        // Reads the controller's own state instead of assuming it has stopped.
        IsRunning = _cp1Controller != null && _cp1Controller.IsRunning;
        ProtocolPassed = _.Result;
        // Example: manufacturer "M", model "X", label "T" gives "M-X-T-" plus the timestamp and
        // ".pdf" before sanitising; without a Dut the first three parts are empty.
        TestController.ResultsFileName = StringExtensions.SanitizeName(
            $"{TestController.Dut?.Manufacturer}-{TestController.Dut?.Model}-{TestController.Dut?.TypeLabel}-{DateTime.Now:yyyy-MM-dd-HH-mm}.pdf");
        Logger.LogDebug("Cp1FinishedEvent file name='{ResultFileName}'", TestController.ResultsFileName);
        // Order matters: both result sets must be filled before SetLivestreamButtonText reads
        // their Passed values.
        SetProtocolData();
        SetIdentificationData();
        SetLivestreamButtonText();
        ShowTotalResult = true;
        // Publishes the Passed value computed just above.
        EventAggregator.Publish(new CheckpointFinishedEvent(ResourceLoader.GetString("Checkpoint1b"),
            Passed, _.Ended));

        if (TestController.Dut != null)
        {
            // This class handles that event type too, so grace-period text and the start command
            // state are refreshed.
            EventAggregator.Publish(new DutHasChangedEvent(TestController.Dut));
        }
    }

    /// <summary>
    /// Disconnects are ignored; a connection triggers a rescan and, one second later, a Netman
    /// version check.
    /// </summary>
    public void OnEvent(NetmanHasChangedEvent _)
    {
        Logger.LogDebug("NetmanHasChangedEvent IsConnected={IsConnected}, NetmanAddress={NetmanAddress}",
            _.IsConnected,
            _.NetmanAddress);

        if (!_.IsConnected)
        {
            return;
        }

        RefreshDevices();
        _timer?.Start();
    }

    /// <summary>
    /// Shows an old-version warning at most once in a row per Netman address; the timer posts it to
    /// the captured context.
    /// </summary>
    private async void CheckNetmanVersion(object? state)
    {
        Logger.LogDebug("NetmanNotificationIsWorking={TestController.NetmanNotificationIsWorking}, {WelvalixService.NotificationService.ServiceState}, Version={NetmanVersion}",
            TestController.NetmanNotificationIsWorking, WelvalixService.NotificationService.ServiceState, TestController.NetmanVersion);

        // Without a connection or a version string there is nothing to judge, which also keeps the
        // index below in range.
        if (!TestController.NetmanConnected ||
            string.IsNullOrEmpty(TestController.NetmanVersion))
        {
            return;
        }

        // Compares the first character as text, e.g. "4.2.1" and "5.0" count as probably working,
        // while "4.1" only works if notifications are reported working; "3.9" fails both.
        bool hasProbablyWorkingNetman = TestController.NetmanVersion.StartsWith("4.2") || TestController.NetmanVersion[0] > '4';
        bool hasWorkingNetman = TestController.NetmanVersion[0] >= '4';

        // Non-short-circuit operators, so both sides are always evaluated; the working address is
        // still saved so a later change to an old Netman warns again.
        if ((TestController.NetmanNotificationIsWorking & hasWorkingNetman) | hasProbablyWorkingNetman)
        {
            _netmanAddressSaved = TestController.NetmanAddress;
            Logger.LogDebug("Notification service is working because service is connected={connected} && hasProbablyWorkingNetman={hasProbablyWorkingNetman} || hasWorkingNetman={hasWorkingNetman}",
                TestController.NetmanNotificationIsWorking, hasProbablyWorkingNetman, hasWorkingNetman);
            return;
        }

        // Same address as the last check means the user has already been warned.
        if (_netmanAddressSaved == TestController.NetmanAddress)
        {
            return;
        }

        _netmanAddressSaved = TestController.NetmanAddress;
        string msg = string.Format(ResourceLoader.GetString("OldNetman"), TestController.NetmanVersion);
        Logger.LogDebug("msg={msg}", msg);
        await MessageService.ShowMessageAsync(ResourceLoader.GetString("Warning"), msg);
    }

    #region private

    /// <summary>
    /// Appends identification rows for the Dut; the third argument carries the validity flag and,
    /// in the new-implementation branch, the fourth carries the matching confirmation flag.
    /// </summary>
    private void SetIdentificationData()
    {
        TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("DUT"),
            TestController.Dut?.DeviceLocation, true, false, true));

        DeviceUnderTestViewModel? dut = TestController.Dut;
        // Old implementations lack database checks, so most rows are fixed as passing; only
        // service type, resolution, type label and acceptance are judged.
        if (dut is { IsOldImplementation: true })
        {
            TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("Manufacturer"),
                TestController.Dut.Manufacturer, true, false, true));
            TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("Model"),
                TestController.Dut.Model, true, false, true));
            TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("ServiceType"),
                TestController.Dut.Type.ToString(), (int)TestController.Dut.Type > 1, false, true));
            TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("MaxResolution"),
                TestController.Dut.MaxResolution.ToString(), TestController.Dut.MaxResolution >= 3, false, true));
            TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("TypeLabel"),
                TestController.Dut.TypeLabel, TestController.Dut.TypeLabelIsValid, false, true));
            TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("SerialNo"),
                TestController.Dut.SerialNo, true, false, false));
            TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("OutdatedVersion"),
                TestController.Dut.GuidelineVersion, TestController.Dut.IsOldImplementationAccepted, false, true));
            TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("ProductVersion"),
                TestController.Dut.ProductVersion, true, false, true));
            TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("NetworkProtocolVersion"),
                TestController.Dut.NetworkProtocolVersion, true, false, true));
            TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("ServInfo"),
                TestController.Dut.ServiceInfo, TestController.Dut.IsOldImplementationAccepted, false, false));
            // "INVALID" is the Id MigrateLsIf11 assigns, so this extra row explains that
            // migration.
            if (TestController.Dut.Id == "INVALID")
            {
                TestController.DutIdentificationResult?.AddItem(new CheckpointItem("",
                    ResourceLoader.GetString("ServInfoWithOld11Text"), TestController.Dut.IsOldImplementationAccepted, true, false));
            }
        }
        else
        {
            TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("Manufacturer"),
                TestController.Dut?.Manufacturer, TestController.Dut is { ManufacturerIsValid: true },
                TestController.Dut is { ManufacturerConfirmation: true }, true));
            TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("Model"),
                TestController.Dut?.Model, TestController.Dut is { ModelIsValid: true },
                TestController.Dut is { ModelConfirmation: true }, true));
            TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("ServiceType"),
                TestController.Dut?.Type.ToString(), TestController.Dut is { TypeIsValid: true },
                TestController.Dut is { TypeConfirmation: true }, true));
            TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("MaxResolution"),
                TestController.Dut?.MaxResolution.ToString(), TestController.Dut is { MaxResolutionIsValid: true },
                TestController.Dut is { MaxResolutionConfirmation: true }, true));
            TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("TypeLabel"),
                TestController.Dut?.TypeLabel, TestController.Dut is { TypeLabelIsValid: true }, false, true));

            // Production date is recorded only in the mode that is not BgMode.
            if (IsWpMode)
            {
                TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("ProductionDate"),
                    $"{TestController.Dut?.ProductionMonth:D2}/{TestController.Dut?.ProductionYear}",
                    TestController.Dut is { TypeLabelIsValid: true }, false, true));
            }

            TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("SerialNo"),
                TestController.Dut?.SerialNo, true, false, false));
            TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("GuidelineVersion"),
                TestController.Dut?.GuidelineVersion, TestController.Dut is { GuidelineVersionIsValid: true }, false, true));
            TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("ProductVersion"),
                TestController.Dut?.ProductVersion, TestController.Dut is { ProductVersionIsValid: true },
                TestController.Dut is { ProductVersionConfirmation: true }, true));
            TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("NetworkProtocolVersion"),
                TestController.Dut?.NetworkProtocolVersion, TestController.Dut is { NetworkProtocolVersionIsValid: true },
                TestController.Dut is { ProductVersionConfirmation: true }, true));
            TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("ServInfo"),
                TestController.Dut?.ServiceInfo, TestController.Dut is { IsValid: true }, false, false));
        }

        // An expired Dut adds a failing Error row; otherwise any expiration text becomes a passing
        // Note.
        if (TestController.Dut is { IsExpired: true })
        {
            TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("Error"),
                TestController.Dut.ExpirationInfo, false, false, true));
        }
        else if (!string.IsNullOrEmpty(TestController.Dut?.ExpirationInfo))
        {
            TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("Note"),
                TestController.Dut.ExpirationInfo, true, false, false));
        }

        // These three rows appear for both implementation kinds; accessibility and labeling come
        // from the user's choices.
        TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("IPAddress"),
            TestController.Dut?.Address, true, false, true));
        TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("Accessibility"),
            ResourceLoader.GetString(AccessibilityIsValid ? "AccessibilityDescription" : "BadAccessibilityDescription"),
            AccessibilityIsValid, false, true));
        TestController.DutIdentificationResult?.AddItem(new CheckpointItem(ResourceLoader.GetString("Labeling"),
            ResourceLoader.GetString(LabelingIsValid ? "LabelingDescription" : "BadLabelingDescription"),
            LabelingIsValid, false, true));
    }

    /// <summary>
    /// Example: brake force and slip seen but no speed passes only for an old implementation; the
    /// old-implementation row is marked passing either way and only its wording changes.
    /// </summary>
    private void SetProtocolData()
    {
        bool transmittedValuesOk = TestController.Dut != null &&
                                   _packets.HasBrakeforce &&
                                   _packets.HasSlip &&
                                   (_packets.HasSpeed || TestController.Dut.IsOldImplementation);

        if (TestController.Dut is { IsOldImplementation: true })
        {
            Result?.AddItem(new CheckpointItem(ResourceLoader.GetString(transmittedValuesOk ? "TransmittedValues" : "TransmittedValuesIncomplete"),
                _packets.GetValueNames(), true, true, false));

            return;
        }

        Result?.AddItem(new CheckpointItem(ResourceLoader.GetString(transmittedValuesOk ? "TransmittedValues" : "TransmittedValuesIncomplete"),
            _packets.GetValueNames(), transmittedValuesOk, false, true));
    }

    /// <summary>
    /// Copies the selected DeviceInfo into the Dut and derives validity flags by exact string
    /// matches; the old-implementation flags are cleared first, so they only come back through
    /// ShowSelectedItem or MigrateLsIf11.
    /// </summary>
    private void ParseCp1Config(DeviceInfo deviceInfo)
    {
        if (TestController.Dut == null)
        {
            return;
        }

        TestController.Dut.Id = deviceInfo.Info?.Id ?? string.Empty;
        TestController.Dut.IdIsValid = TestController.Dut.Id == "LS";
        TestController.Dut.IsOldImplementation = false;
        TestController.Dut.IsOldImplementationAccepted = false;
        TestController.Dut.GuidelineVersion = deviceInfo.Info?.GuidelineVersion ?? string.Empty;
        TestController.Dut.GuidelineVersionIsValid = TestController.Dut.GuidelineVersion == "01.2";

        if (deviceInfo.Info != null)
        {
            TestController.Dut.Type = deviceInfo.Info.ServiceType;
            TestController.Dut.MaxResolution = deviceInfo.Info.MaxResolution;
            // Resolution validity here needs at least 10, while the old-implementation row uses 3.
            TestController.Dut.MaxResolutionIsValid = TestController.Dut.MaxResolution >= 10;
            TestController.Dut.Manufacturer = deviceInfo.Info.Manufacturer ?? string.Empty;
            TestController.Dut.Model = deviceInfo.Info.Model ?? string.Empty;
            TestController.Dut.ProductVersion = deviceInfo.Info.ProductVersion ?? string.Empty;
        }

        TestController.Dut.DeviceLocation = deviceInfo.DLoc ?? string.Empty;

        TestController.Dut.ServiceInfo = deviceInfo.InfoString ?? string.Empty;
        TestController.Dut.Address = deviceInfo.Address ?? string.Empty;

        TestController.Dut.NetworkProtocolVersion = deviceInfo.ProtocolVersion ?? string.Empty;
        // && binds tighter than ||, so "02.00" and "03.00" are valid outright and "01.75" only
        // together with IsOldImplementationAccepted.
        TestController.Dut.NetworkProtocolVersionIsValid = TestController.Dut.NetworkProtocolVersion == "02.00" ||
                                                           TestController.Dut.NetworkProtocolVersion == "03.00" ||
                                                           TestController.Dut.NetworkProtocolVersion == "01.75" &&
                                                           TestController.Dut.IsOldImplementationAccepted;
    }

    /// <summary>
    /// Narrows database entries step by step: manufacturer, then model, then product version; the
    /// type check scans the model matches but does not narrow them.
    /// </summary>
    private void ValidateDutData()
    {
        if (TestController.Dut != null)
        {
            DatabaseItem[] items = DatabaseAccess.Get(TestController.Dut.Manufacturer).ToArray();
            TestController.Dut.ManufacturerIsValid = items.Length != 0;

            // Example: three entries for the manufacturer, one of them with this model, leaves one
            // item for the type and version checks.
            items = items.Where(item => item.Model == TestController.Dut.Model).ToArray();
            TestController.Dut.ModelIsValid = items.Length != 0;

            foreach (DatabaseItem item in items)
            {
                if (item.ServiceType.Equals(TestController.Dut.Type.ToString(),
                        StringComparison.InvariantCultureIgnoreCase))
                {
                    TestController.Dut.TypeIsValid = true;
                    break;
                }
            }

            // Filters the model matches, not only the entries whose type matched.
            items = items.Where(item => item.Version == TestController.Dut.ProductVersion).ToArray();
            TestController.Dut.ProductVersionIsValid = items.Length != 0;
        }

        if (TestController.Dut == null ||
            TestController.Dut.ManufacturerIsValid &&
            TestController.Dut.ModelIsValid &&
            TestController.Dut.ProductVersionIsValid &&
            TestController.Dut.TypeIsValid)
        {
            DutComment = string.Empty;
            return;
        }

        // When some check failed and the database has not been refreshed today, the comment
        // suggests an update with the last access date; otherwise DutComment keeps its earlier
        // text.
        if (Settings.LastInternetAccess.Date < DateTime.Now.Date)
        {
            DutComment = string.Format(ResourceLoader.GetString("CheckDbUpdate"),
                Settings.LastInternetAccess.ToShortDateString());
        }
    }

    /// <summary>
    /// Returns false, after turning the Dut into an old implementation, when it reports the new
    /// format but guideline version "01.0" or "01.1"; the caller then skips the type-label list.
    /// </summary>
    private bool MigrateLsIf11()
    {
        string? guidelineVersion = TestController.Dut?.GuidelineVersion;
        // A missing Dut gives null, which fails both tests and returns true, so the null-forgiving
        // access below only runs with a Dut.
        if (guidelineVersion != "01.0" && guidelineVersion != "01.1")
        {
            return true;
        }

        Logger.LogWarning("Found mismatch: TestController.Dut uses new LiveStream Service-Info but implements old LS Version??");
        TestController.Dut!.IsOldImplementation = true;
        TestController.Dut.IdIsValid = false;
        TestController.Dut.Id = "INVALID";
        TestController.Dut.TypeLabel = string.Empty;
        TestController.Dut.Manufacturer = string.Empty;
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
    /// Offers the distinct type labels stored for this manufacturer, type, model and version and
    /// preselects the not-listed entry.
    /// </summary>
    private void CreateTypeLabelSelection()
    {
        if (TestController.Dut == null)
        {
            return;
        }

        string invalidTypeLabel = ResourceLoader.GetString("TypeLabelNotListed");

        TypeLabels = new ObservableCollection<string>(DatabaseAccess
            .Get(TestController.Dut.Manufacturer, TestController.Dut.Type.ToString(), TestController.Dut.Model,
                TestController.Dut.ProductVersion).DistinctBy(d => d.TypeLabel).Select(d => d.TypeLabel));

        if (!IsBgMode)
        {
            // Only outside BgMode is the not-listed entry offered in the list, but it is still
            // selected below in both modes.
            TypeLabels.Insert(0, invalidTypeLabel);
        }

        // Goes through the generated setter, so ComboTypeLabelChanged runs with the not-listed
        // label.
        ComboTypeLabelSelected = invalidTypeLabel;
        TestController.Dut.InvalidLabel = invalidTypeLabel;
        TestController.Dut.TypeLabel = invalidTypeLabel;
    }

    /// <summary>
    /// Unset values (0) are stored as 1, so a year of 1 never passes the check below and the label
    /// lookup waits for a real year.
    /// </summary>
    private void ProductionDateChanged()
    {
        if (TestController.Dut != null)
        {
            TestController.Dut.ProductionMonth = ProductionMonth > 0 ? ProductionMonth : 1;
            TestController.Dut.ProductionYear = ProductionYear > 0 ? ProductionYear : 1;

            if (TestController.Dut.ProductionYear > 2020)
            {
                ComboTypeLabelChanged();
            }
        }
    }

    /// <summary>
    /// Looks up the newest homologation for the chosen label and sets DutComment and the expired
    /// flag; old implementations are left alone.
    /// </summary>
    private void ComboTypeLabelChanged()
    {
        if (TestController.Dut == null ||
            TestController.Dut.IsOldImplementation)
        {
            return;
        }

        DatabaseItem? exists = DatabaseAccess.Get(TestController.Dut.Manufacturer,
                TestController.Dut.Type.ToString(),
                TestController.Dut.Model,
                TestController.Dut.ProductVersion,
                ComboTypeLabelSelected)
            .OrderByDescending(x => x.HomologationDate)
            .FirstOrDefault();
        // Expiry state is cleared first so a previous label's result cannot remain.
        TestController.Dut.TypeLabel = ComboTypeLabelSelected;
        TestController.Dut.IsExpired = false;
        TestController.Dut.ExpirationInfo = string.Empty;

        if (exists != null)
        {
            // In BgMode any existing homologation is reported as such, without an expiry check.
            if (IsBgMode)
            {
                string invalid = ResourceLoader.GetString("AlreadyHomologated");
                DateTime d = exists.HomologationDate;
                DutComment = string.Format(invalid, d.ToShortDateString(), exists.HomologationNr, exists.HomologationBy);
            }
            else
            {
                DateTime expirationDate = exists.GetExpirationDate();
                if (expirationDate < DateTime.Now)
                {
                    DutComment = string.Format(ResourceLoader.GetString("ApprovalExpired"), expirationDate.ToShortDateString());
                    TestController.Dut.IsExpired = true;
                }
                else if (TestController.Dut.ProductionDate > exists.HomologationDate.AddYears(5).AddDays(1))
                {
                    DutComment = string.Format(ResourceLoader.GetString("ApprovalOutdated"));
                    TestController.Dut.IsExpired = true;
                }
                else
                {
                    DutComment = string.Empty;
                }
            }
        }
        else
        {
            DutComment = string.Empty;
        }

        // Copied so SetIdentificationData can show it as a Note or Error row.
        TestController.Dut.ExpirationInfo = DutComment;
    }

    /// <summary>
    /// Sends a stop command to the Dut's DLoc on the primary service; without a DLoc nothing is
    /// sent.
    /// </summary>
    private void StopDut()
    {
        if (string.IsNullOrEmpty(TestController.Dut?.DeviceLocation))
        {
            return;
        }

        IAwnSend s = AwnLivestreamController.CreateCommand(TestController.Dut.DeviceLocation, "stop",
            TestController.Dut.IsOldImplementation, TestController.Target, 3);
        TestController.SendToNetworkOnPrimary(s, true);
    }

    private void SetConditionResult()
    {
        ConditionPassed = AccessibilityIsValid && LabelingIsValid;
        SetLivestreamButtonText();
    }

    /// <summary>
    /// Passed needs a passing protocol result, a valid Dut and a passing identification result; if
    /// any of the three objects is missing, Passed keeps its old value.
    /// </summary>
    private void SetLivestreamButtonText()
    {
        ITestController? testController = TestController;
        if (testController != null &&
            testController.Dut != null &&
            testController.DutIdentificationResult != null)
        {
            Passed = Result is { Passed: true } && TestController.Dut.IsValid &&
                     TestController.DutIdentificationResult.Passed;
        }
    }

    /// <summary>
    /// Loads the device for a newly chosen DLoc; DLoc values with no DeviceInfo or no Info only
    /// lead to the stop command at the end.
    /// </summary>
    private void ShowSelectedItem(string? value)
    {
        if (string.IsNullOrEmpty(value))
        {
            Logger.LogDebug("Skipped, DLoc is null or empty");
            return;
        }

        Logger.LogDebug("DLoc={DLoc}", value);
        DeviceInfo? deviceInfo = _deviceInfos.FirstOrDefault(d => d.DLoc == value);
        if (deviceInfo is { Info: not null })
        {
            // Switching to another DLoc resets the previous Dut data before the new values are
            // parsed in.
            if (value != TestController.Dut?.DeviceLocation)
            {
                Logger.LogDebug("New selection detected, DUT will be reset, old={oldDLoc}, new={newDLoc}",
                    TestController.Dut?.DeviceLocation, value);
                TestController.Dut?.Reset();
                EventAggregator.Publish(new DutSelectionChangedEvent(value, true));
            }

            Logger.LogDebug("IsValid={IsValid}", deviceInfo.Info.IsValid);
            // Parsing must come before validation, which reads the copied manufacturer, model,
            // type and version.
            ParseCp1Config(deviceInfo);

            if (deviceInfo.Info.IsValid)
            {
                ValidateDutData();
                if (MigrateLsIf11())
                {
                    CreateTypeLabelSelection();
                }
            }
            else if (TestController.Dut != null)
            {
                TestController.Dut.IsOldImplementation = true;
                EventAggregator.Publish(new DutHasChangedEvent(TestController.Dut));
            }
        }

        // Sent for every non-empty selection so the chosen device starts with no stream running.
        StopDut();
    }

    /// <summary>
    /// Runs on a pool thread, so the version check, which may show a dialog, is posted to the
    /// captured context; stopping first limits it to one check per Start.
    /// </summary>
    private void OnCheckNetmanTimerElapsed(object? sender, ElapsedEventArgs _)
    {
        Logger.LogDebug("> CheckNetmanTimerElapsed");
        _timer?.Stop();

        if (_synchronizationContext != null)
        {
            _synchronizationContext.Post(CheckNetmanVersion, null);
        }

        Logger.LogDebug("< CheckNetmanTimerElapsed");
    }

    #endregion private
}
