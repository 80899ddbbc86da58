/*
 * Runs one plausibility checkpoint: the commands start and stop a live stream on
 * TestController.Dut, and HandlePrimaryReceive checks each XML packet against the schema, parses
 * it, numbers it and passes it to AddStreamData. The first packet numbered 0 ends the run through
 * ProcessConsecutivePacket, which stops the stream, records outcome items and enables the operator
 * question. A notification starting with '-' on the device's channel ends the run as a lost
 * connection. All findings go into the shared Result through AddResult or ReplaceResult, and the
 * _detectedErrors flags keep each kind of error from being reported twice per run.
 */
using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using BELVORO.Data.Interfaces;
using BELVORO.Data.LiveStream;
using BELVORO.Data.Model;
using BELVORO.Data.Parser;
using AxoNet.AwnCore.Interfaces;
using Microsoft.Extensions.Logging;
using MvvmGen.Commands;
using MvvmGen.Events;
using MvvmGen.ViewModels;
using SchemaLoading;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using MvvmGen;

namespace BELVORO.Data.ViewModel;

[ViewModel]
[Inject(typeof(ILogger<Cp3ViewModel>))]
[Inject(typeof(IResourceLoader))]
[Inject(typeof(IInfrastructure))]
[Inject(typeof(LiveStreamParser))]
[Inject(typeof(AwnLivestreamController))]
[Inject(typeof(IEventAggregator))]
[Inject(typeof(ITestController))]
public partial class  Cp3ViewModel : ViewModelBase, ICheckpointHandler
{
    /// <summary>
    /// Flags for error kinds already reported in this run; cleared only by CleanupInternal.
    /// </summary>
    private DetectedError _detectedErrors;
    /// <summary>
    /// Starts true after cleanup and goes false at the first schema or data failure, which
    /// suppresses the success items in ProcessConsecutivePacket.
    /// </summary>
    private bool _dataIsValid;
    /// <summary>
    /// Set once packet 0 has been processed, so later packets numbered 0 cannot finish the run
    /// again.
    /// </summary>
    private bool _gotPacket0;
    /// <summary>
    /// Last running number seen; packets whose own number is not positive are numbered by
    /// incrementing it.
    /// </summary>
    private int _runNumber;
    private CheckpointLoader _checkpointLoader;
    /// <summary>
    /// The single result slot shared by SetEPB and SetResult; each call replaces the item stored
    /// here, so only the latest of those verdicts stays in Result.
    /// </summary>
    private CheckpointItem _posEpb;
    /// <summary>
    /// True when the last packet reported positive brake force; Stop and ProcessConsecutivePacket
    /// branch on it.
    /// </summary>
    private bool _brake;

    [Property]
    private LiveStreamPacket _currentValues;

    [Property]
    private LiveStreamPackets _dataList;

    [Property]
    [PropertyCallMethod(nameof(SetEPB), MethodArgs = "value")]
    private bool _ePBAccepted;

    [Property]
    private bool _isRunning;

    [Property]
    private LayoutElement _layoutElement = new LayoutElement();

    [Property]
    private bool _passed;

    [Property]
    private bool _questionEnabled;

    [Property]
    private CheckpointResult _result;

    [Property]
    private bool _showEPB;

    [Property]
    private ShowInChart _showInChart;

    [Property]
    private bool _showTotalResult;

    [Property]
    [PropertyCallMethod(nameof(SetResult), MethodArgs = "value")]
    private bool _valuesArePlausible;

    public Checkpoint CurrentCheckpoint => Checkpoint.PlausibilityPlateTestStand3;
    public string    AppDataFolder     => Infrastructure.AppDataDirectory;

    #region Lifecycle

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Attach()
    {
        Logger.LogDebug("called by OnNavigatingTo");
        // Re-attaching the current handler is a no-op, so a repeated navigation does not clear a
        // run in progress.
        if (TestController.CheckpointHandler == this) return;

        TestController.CheckpointHandler = this;
        EventAggregator.RegisterSubscriber(this);
        // Cleanup comes after registration, so the stop command it sends already goes out with
        // this object as the handler.
        CleanupInternal();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Detach()
    {
        Logger.LogDebug("called by OnNavigatingFrom");

        // Writes the field, not the property, so no result item is added and no finished event is
        // published on leaving.
        _valuesArePlausible = false;
        // Clears the handler only if it is still this object, leaving one installed by another
        // view untouched.
        if (TestController.CheckpointHandler == this)
        {
            TestController.CheckpointHandler = null;
            Logger.LogDebug("detached");
        }

        EventAggregator.UnregisterSubscriber(this);
    }

    #endregion


    #region ICheckpointHandler

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void HandlePrimaryReceive(IAwnSend packet)
    {
        var data = packet.Data.Data;

        try
        {
            // A schema failure drops the packet without parsing; ValidateXmlSchema has already
            // recorded the error.
            if (!ValidateXmlSchema(data)) return;

            var parsedData = LiveStreamParser.Parse(data);
            if (parsedData?.Data == null)
            {
                AddStreamData(data, parsedData);
                return;
            }

            // Packet numbers above zero reset the counter; zero or negative ones continue it.
            // Example: packets numbered 5, then 0, get running numbers 5 and 6.
            if (parsedData.Data.No > 0)
            {
                _runNumber = parsedData.Data.No;
                parsedData.RunningNumber = parsedData.Data.No;
            }
            else
            {
                parsedData.RunningNumber = ++_runNumber;
            }

            CurrentValues = parsedData;
            // The raw XML and the parsed packet are stored together; ProcessConsecutivePacket
            // later reads the value names from DataList.
            DataList?.Add(data, parsedData);
            AddStreamData(data, parsedData);
        }
        catch (Exception e)
        {
            // Any exception from parsing or processing is recorded once as an XML error and then
            // ends the run.
            SetError(e, data);
            StopWithError();
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void HandleSecondaryReceive(IAwnSend packet)
    {
        Logger.LogDebug("UNEXPECTED?? {Data}", packet.Data.Data);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void HandleNotificationReceive(IAwnSend packet)
    {
        try
        {
            var dut = TestController.Dut;
            if (dut == null) return;
            if (!dut.IsConnected) return; // ignore when not connected

            // Notifications are matched to this device by a case-insensitive substring test for
            // its livestream channel.
            var channel = "LIVESTREAM/" + TestController.Dut.DeviceLocation;

            var data = packet.Data.Data;
            Logger.LogDebug("data={Data}", data);
            if (!data.Contains(channel, StringComparison.OrdinalIgnoreCase)) return;

            // A leading '-' in a matching notification is handled as loss of the connection.
            if (data.StartsWith('-'))
            {
                // Connection lost
                Logger.LogDebug("Connection lost");
                EventAggregator.Publish(new DutSelectionChangedEvent(TestController.Dut.DeviceLocation ,false));
                StartCommand.RaiseCanExecuteChanged();

                // A break during streaming ends the run with a failing item; a break while idle
                // only adds an item and leaves the run state alone.
                if (IsRunning)
                    StopWithError(true);
                else
                    AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("ConnectionBreak"), true, true, false));
            }
        }
        catch (Exception e)
        {
            Logger.LogError("{e}", e.ToString());
        }
    }

    #endregion

    #region Initialization


    /// <summary>
    /// MvvmGen calls this from the generated constructor, after the injected services are set.
    /// </summary>
    partial void OnInitialize()
    {
        Logger.LogDebug("init");
        ShowTotalResult = false;
        ShowInChart = new ShowInChart
        {
            ResourceLoader = ResourceLoader
        };
        // Sets the field directly, so no property change is raised during construction.
        _dataList = new LiveStreamPackets();
        Result = new CheckpointResult(ResourceLoader.GetString("Checkpoint3"));
        // The loader reads the XSD schemas from the infrastructure path and is used by
        // ValidateXmlSchema for every packet.
        _checkpointLoader = new CheckpointLoader(Infrastructure.XsdSchemaPath);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CleanupInternal()
    {
        // Sends a stop to the device first, so no packet from an earlier run arrives after the
        // state is reset.
        StopStream();

        Result?.Reset();
        ShowEPB = false;
        QuestionEnabled = false;

        CheckpointResult r = Result;
        // Read after Reset, so Passed reflects the emptied result.
        Passed = r != null && r.Passed;
        DataList?.Reset();

        _dataIsValid = true;
        // Field write without change notification; Start sets CurrentValues again through the
        // property afterwards.
        _currentValues = new LiveStreamPacket().Init();
        _posEpb = null;
        _brake = false;
        ShowInChart.Slip = false;
        ShowTotalResult = false;

        _runNumber = 0;
        _detectedErrors = DetectedError.None;
    }

    #endregion

    #region Commands

    /// <summary>
    /// RelayCommand StartCommand
    /// </summary>
    [Command(CanExecuteMethod = nameof(CanStart))]
    private void Start()
    {
        // These assignments run their property callbacks, so clearing ValuesArePlausible and
        // EPBAccepted adds verdict items that CleanupInternal then discards through Result.Reset.
        ValuesArePlausible = false;
        ShowTotalResult = false;
        ShowEPB = false;
        EPBAccepted = false;
        CleanupInternal();
        CurrentValues = new LiveStreamPacket();
        // IsRunning goes false and then true again in StartStream, so CanStart and CanStop are
        // re-evaluated through CommandInvalidate.
        IsRunning = false;
        _gotPacket0 = false;
        StartStream();
        EventAggregator.Publish(new CheckpointStartedEvent(ResourceLoader.GetString("Checkpoint3"), DateTime.Now));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [CommandInvalidate(nameof(IsRunning))]
    private bool CanStart()
    {
        return (TestController.Dut != null && !IsRunning && TestController.Dut.IsConnected);
    }

    /// <summary>
    /// RelayCommand StopCommand
    /// </summary>
    [Command(CanExecuteMethod = nameof(CanStop))]
    private void Stop()
    {
        StopStream();

        // Without brake force in the last packet the operator is asked about the parking brake and
        // a not-accepted item is recorded until the operator answers.
        if (!_brake)
        {
            ShowEPB = true;
            SetEPB(false);
        }
        else
        {
            DeviceUnderTestViewModel t = TestController.Dut;
            // The manual-stop item is added when there is no device or when the device is not an
            // old implementation.
            if (t == null || !t.IsOldImplementation)
            {
                AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                    ResourceLoader.GetString("NoPacket0StoppedManually"), false, false, true));
            }
        }

        MvvmGen.Events.IEventAggregator x = EventAggregator;
        string                          c = ResourceLoader.GetString("Checkpoint3");
        CheckpointResult                d = Result;
        x.Publish(new CheckpointFinishedEvent(c, d != null && d.Passed, DateTime.Now));

        ShowTotalResult = false;
    }

    private void SetEPB(bool accepted)
    {
        // The EPB verdict goes into the shared _posEpb slot, replacing any earlier verdict from
        // SetEPB or SetResult.
        CheckpointItem newItem = accepted
            ? new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("EPBAccepted"),
                true, false, false)
            : new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("EPBNotAccepted"),
                false, false, true);

        if (_posEpb == null)
            AddResult(newItem);
        else
            ReplaceResult(_posEpb, newItem);
        _posEpb = newItem;

        CheckpointResult r = Result;
        // Passed and the finished event are refreshed after every operator answer, so the total
        // result follows the latest choice.
        Passed          = r != null && r.Passed;
        ShowTotalResult = true;

        MvvmGen.Events.IEventAggregator x = EventAggregator;
        string                          c = ResourceLoader.GetString("Checkpoint3");
        CheckpointResult                d = Result;
        x.Publish(new CheckpointFinishedEvent(c, d != null && d.Passed, DateTime.Now));
    }


    private void SetResult(bool valid)
    {
        // Same slot logic as SetEPB: a plausibility verdict replaces whatever verdict the slot
        // held.
        CheckpointItem newItem = valid
            ? new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                ResourceLoader.GetString("DisplayedValuesArePlausible"), true, false, true)
            : new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                ResourceLoader.GetString("DisplayedValuesAreNotPlausible"), false, false, true);

        if (_posEpb == null)
            AddResult(newItem);
        else
            ReplaceResult(_posEpb, newItem);

        _posEpb = newItem;

        CheckpointResult r = Result;
        Passed          = r != null && r.Passed;
        ShowTotalResult = true;

        MvvmGen.Events.IEventAggregator x = EventAggregator;
        string                          c = ResourceLoader.GetString("Checkpoint3");
        CheckpointResult                d = Result;
        x.Publish(new CheckpointFinishedEvent(c, d != null && d.Passed, DateTime.Now));
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    [CommandInvalidate(nameof(IsRunning))]
    private bool CanStop()
    {
        return IsRunning;
    }

    #endregion

    #region Stream

    private void StartStream()
    {
        if (TestController.Dut == null) return;

        int resolution = TestController.Dut.MaxResolution;
        // A resolution of zero is raised to 1 before it goes into the start command and into the
        // result text.
        if (resolution == 0) resolution = 1;

        var command = AwnLivestreamController.CreateCommand(TestController.Dut.DeviceLocation, "start",
            TestController.Dut.IsOldImplementation, TestController.Target, resolution);
        // Sends on the primary channel; packets of the stream come back through
        // HandlePrimaryReceive.
        TestController.SendToNetworkOnPrimary(command, true);

        IsRunning = true;
        AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
            string.Format(ResourceLoader.GetString("ResolutionMaxValue"), resolution), true, false, true));
    }

    private void StopStream()
    {
        if (!string.IsNullOrEmpty(TestController.Dut?.DeviceLocation))
        {
            // The stop command passes a fixed value of 3 instead of the device's resolution, and
            // is sent only when the device has a location.
            var command = AwnLivestreamController.CreateCommand(TestController.Dut.DeviceLocation, "stop",
                TestController.Dut.IsOldImplementation, TestController.Target, 3);
            TestController.SendToNetworkOnPrimary(command, true);
        }

        // Cleared even when no command was sent, so the commands are re-enabled in every case.
        IsRunning = false;
    }

    #endregion

    #region Data-Handling

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AddResult(CheckpointItem c)
    {
        Logger.LogDebug("{Title}, {Description}, Valid={Valid}", c.Title, c.Description, c.Valid);
        // With no Result the item is only logged and then discarded.
        if (Result != null)
        {
            Result.AddItem(c);
        }
    }

    private void ReplaceResult(CheckpointItem item, CheckpointItem c)
    {
        Logger.LogDebug("{Title}, {Description}, Valid={Valid}", c.Title, c.Description, c.Valid);
        Result?.ReplaceItem(item, c);
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AddStreamData(string data, LiveStreamPacket packet)
    {
        // A packet without data is parsed again as an error document; the error is logged when
        // present and the run stops either way.
        if (packet?.Data == null)
        {
            var error = LiveStreamParser.ParseError(data);
            if (error?.Error != null)
            {
                Logger.LogError("Error: {Value} in {xml}", error.Error.Value, data);
            }

            StopWithError();
            return;
        }

        Logger.LogDebug("Packet number {No}, Axle {Axle}", packet.Data.No, packet.Data.Axle);
        // The right wheel overrides the left when both are present. Example: left force 120 and
        // right force 0 give _brake false.
        if (packet.Data.Left != null)
            _brake = packet.Data.Left.Brakeforce > 0;
        if (packet.Data.Right != null)
            _brake = packet.Data.Right.Brakeforce > 0;

        // Only the first packet numbered 0 finishes the run; _gotPacket0 blocks any later ones.
        if (packet.Data.No == 0 && !_gotPacket0)
            ProcessConsecutivePacket(true, packet);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CheckPlausibility(Values v)
    {
        // The speed is truncated to int, and only the codes -1, -2 and -3 add an item with their
        // resource text; any other speed adds nothing.
        switch ((int)v.Speed)
        {
            case -1:
                AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                    ResourceLoader.GetString("NoSpeed"), true, true, false));
                break;
            case -2:
                AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                    ResourceLoader.GetString("DriveUpSpeed8"), true, true, false));
                break;
            case -3:
                AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                    ResourceLoader.GetString("DriveUpSpeed12"), true, true, false));
                break;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ProcessConsecutivePacket(bool b, LiveStreamPacket packet)
    {
        // The stream is stopped before results are recorded, so no further packets change the
        // outcome.
        StopStream();

        if (_dataIsValid)
        {
            if (_brake)
            {
                AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                    ResourceLoader.GetString("ReceivedValidData"), true, false, true));
            }

            if (b)
            {
                AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                    ResourceLoader.GetString("ReceivedPacket0"), true, false, true));

                // Only one side is checked: the left when present, otherwise the right.
                if (packet?.Data?.Left != null)
                    CheckPlausibility(packet.Data.Left);
                else if (packet?.Data?.Right != null)
                    CheckPlausibility(packet.Data.Right);
            }
            else
            {
                AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                    ResourceLoader.GetString("ManualStop"), true, false, true));
            }

            QuestionEnabled = true;
        }

        // Set even when the data was invalid, so packet 0 is handled only once per run.
        _gotPacket0 = true;

        Result?.AddItem(new CheckpointItem(ResourceLoader.GetString("TransmittedValues"), DataList?.GetValueNames(), true, false,
            true));

        // Records a not-plausible verdict in the _posEpb slot; the operator's confirmation through
        // ValuesArePlausible replaces it.
        SetResult(false);
    }

    private void SetInvalidXml(Wheels wheel)
    {
        switch (wheel)
        {
            case Wheels.Left:
                // Each side's single-wheel finding is recorded at most once per run; a Wheels
                // value other than Left or Right adds nothing.
                if (!_detectedErrors.HasFlag(DetectedError.OnlyLeft))
                {
                    _detectedErrors |= DetectedError.OnlyLeft;
                    AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                        ResourceLoader.GetString("SingleLeft"), true,
                        true, false));
                }
                break;
            case Wheels.Right:
                if (!_detectedErrors.HasFlag(DetectedError.OnlyRight))
                {
                    _detectedErrors |= DetectedError.OnlyRight;
                    AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                        ResourceLoader.GetString("SingleRight"), true,
                        true, false));
                }
                break;
        }
    }

    private void StopWithError(bool connectionLost = false)
    {
        StopStream();

        // A lost connection always adds an item; invalid data is reported only the first time,
        // because _dataIsValid then stays false.
        if (connectionLost)
        {
            AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                ResourceLoader.GetString("ConnectionBreak"), false,
                false, true));
        }
        else if (_dataIsValid)
        {
            AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                ResourceLoader.GetString("ReceivedInvalidData"), false,
                false, true));
            _dataIsValid = false;
        }

        MvvmGen.Events.IEventAggregator x = EventAggregator;
        string                          c = ResourceLoader.GetString("Checkpoint3");
        CheckpointResult                d = Result;
        x.Publish(new CheckpointFinishedEvent(c, d != null && d.Passed, DateTime.Now));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetError(Exception e, string wire)
    {
        // The parser's error details and the faulty XML are recorded only for the first parse
        // error of a run; later ones are just logged.
        if (!_detectedErrors.HasFlag(DetectedError.XmlParseError))
        {
            _detectedErrors |= DetectedError.XmlParseError;

            var info = $"{LiveStreamParser.ErrorMessage} at {LiveStreamParser.ErrorPosition}, Element {LiveStreamParser.ErrorElement}: ";

            AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                string.Format(ResourceLoader.GetString("XmlXCheckFailedUnexpected"), info), false, false, true));
            Logger.LogError("info={info}", info);
            AddResult(new CheckpointItem(ResourceLoader.GetString("FaultyXmlPaket"), wire, false, false, false));
        }

        // Null when no exception is passed, in which case there is no exception text to
        // log.
        if (e != null)
        {
            var msg = e.ToString();
            Logger.LogError("msg={msg}", msg);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool ValidateXmlSchema(string realData)
    {
        // With no loader or no device the packet is accepted without validation.
        if (_checkpointLoader == null) return true;

        var dut = TestController.Dut;
        if (dut == null) return true;

        // A packet that validates may still report a single wheel side, which is recorded as a
        // warning before the packet is accepted.
        if (_checkpointLoader.ValidateSide(dut.IsOldImplementation, dut.IsPlateTester, realData))
        {
            SetInvalidXml(_checkpointLoader.GetWheels());
            return true;
        }

        // For old implementations a packet showing no wheels is accepted after a one-time
        // empty-data item.
        if (dut.IsOldImplementation && _checkpointLoader.GetWheels() == Wheels.None)
        {
            if (!_detectedErrors.HasFlag(DetectedError.NoData))
            {
                _detectedErrors |= DetectedError.NoData;
                AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                    ResourceLoader.GetString("EmptyDataStartM"), false, true, false));
            }

            return true;
        }

        // Any other failure marks the run invalid on every occurrence, while the error items are
        // added only the first time.
        _dataIsValid = false;
        if (_detectedErrors.HasFlag(DetectedError.SchemaValidation))
            return false;

        _detectedErrors |= DetectedError.SchemaValidation;
        // _runNumber still holds the previous packet's number here, since numbering happens only
        // after validation.
        var error = string.Format(ResourceLoader.GetString("ErrorWithPacketNumber"), _runNumber, _checkpointLoader.Error);

        AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"), error, false, false, true));
        AddResult(new CheckpointItem(ResourceLoader.GetString("FaultyXmlPaket"), realData, false, false, false));
        return false;
    }

    #endregion
}
