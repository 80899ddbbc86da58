/*
 * Runs one plausibility checkpoint as a view model. Start resets the state and sends a start
 * command for the selected device. Each live-stream packet that reaches HandlePrimaryReceive is
 * checked against the schema, parsed, numbered, stored and handed to ProcessPacket. The first
 * packet numbered 0 ends the run through ValidationCallBack, which stops the stream, records
 * findings and enables the operator question. A manual Stop with no brake force seen instead asks
 * about the parking brake. Findings collect in Result, each operator answer fills one replaceable
 * item, and connection loss or a parse exception ends the run through the one-argument
 * ValidationCallBack.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using CyneRa.AwnCore.Interfaces;
using Microsoft.Extensions.Logging;
using MvvmGen;
using MvvmGen.Events;
using MvvmGen.ViewModels;
using BELVORO.Data.Checkpoints;
using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using BELVORO.Data.Interfaces;
using BELVORO.Data.LiveStream;
using BELVORO.Data.Model;
using BELVORO.Data.Parser;

namespace BELVORO.Data.ViewModel
{
    [Inject(typeof(ILogger<Cp3ViewModel>), PropertyName = "Logger")]
    [Inject(typeof(IResourceLoader))]
    [Inject(typeof(IInfrastructure))]
    [Inject(typeof(LiveStreamParser))]
    [Inject(typeof(AwnLivestreamController))]
    [Inject(typeof(IEventAggregator))]
    [Inject(typeof(ITestController))]
    [ViewModel]
    public partial class Cp3ViewModel : ViewModelBase, ICheckpointHandler
    {
        #region Private fields

        #region Status

        /// <summary>
        /// Bit flags for findings already reported in the current run. Each check tests its flag
        /// before adding an item and then sets it, so a fault that repeats in later packets is
        /// recorded once. InitStartStop clears them.
        /// </summary>
        private DetectedError _ERROR_NUMBER = DetectedError.None;

        /// <summary>
        /// Set to true by InitStartStop and dropped at the first schema failure or invalid-data
        /// report. While it is false, the positive end-of-run findings in ValidationCallBack are
        /// skipped and invalid data is not reported again.
        /// </summary>
        private bool _DATA_INDICATED_AS_VALID;

        /// <summary>
        /// Set once packet 0 has been evaluated, so ProcessPacket ignores any later packet numbered
        /// 0. Start clears it for the next run.
        /// </summary>
        private bool _READ_DATA;

        #endregion
        #region Other

        /// <summary>
        /// Number of the last accepted packet. HandlePrimaryReceive takes a positive packet number
        /// as it is and otherwise increments this value; ValidateData quotes it in its error text.
        /// </summary>
        private int _MAX_PACKET_NO;

        private SchemaValidator _XML_SCHEMA;

        /// <summary>
        /// The single answer item shared by SetEPB and SetResult(bool). While it is null the next
        /// answer is added; after that each answer replaces it, so a later answer never adds a
        /// second item.
        /// </summary>
        private CheckpointItem _ADDITIONAL_ITEM;

        /// <summary>
        /// Whether the most recent parsed packet showed brake force. Stop uses it to choose between
        /// the parking-brake question and a missing-packet failure.
        /// </summary>
        private bool _BRAKING;

        #endregion

        #endregion

        #region Properties

        #region Properties


        [Property]
        private LiveStreamPacket _CurrentValues;

        [Property]
        private LiveStreamPackets _DataList;

        /// <summary>
        /// The generated setter passes the new value to SetEPB, so the operator's parking-brake
        /// answer rewrites the answer item.
        /// </summary>
        [Property]
        [PropertyCallMethod("SetEPB", MethodArgs = "value")]
        private bool _EPBAccepted;

        [Property]
        private bool _IsRunning;

        [Property]
        private LayoutElement _LayoutElement = new();

        [Property]
        private bool _Passed;

        [Property]
        private bool _QuestionEnabled;

        [Property]
        private CheckpointResult _Result;

        [Property]
        private bool _ShowEPB;

        [Property]
        private ShowInChart _ShowInChart;

        [Property]
        private bool _ShowTotalResult;

        [Property]
        [PropertyCallMethod("SetResult", MethodArgs = "value")]
        private bool _ValuesArePlausible;

        public Checkpoint CurrentCheckpoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Checkpoint.PlausibilityPlateTestStand3;
            }
        }

        public string AppDataFolder
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Infrastructure.AppDataDirectory;
            }
        }

        #endregion

        #endregion

        #region Private methods

        [Command(CanExecuteMethod = nameof(CanStart))]
        private void Start()
        {
            // These go through generated setters, which can call SetResult(bool) or SetEPB.
            // InitStartStop runs afterwards, resetting Result and clearing the answer slot before
            // the run begins.
            ValuesArePlausible = false;
            ShowTotalResult = false;
            ShowEPB = false;
            EPBAccepted = false;

            InitStartStop();

            CurrentValues = new();
            // Forced to false before SendStart, which sets it to true only when a device is
            // selected. Without a device the run never counts as running, so Stop stays disabled.
            IsRunning = false;

            _READ_DATA = false;

            SendStart();

            EventAggregator.Publish(new CheckpointStartedEvent(ResourceLoader.GetString("Checkpoint3"), DateTime.Now));
        }

        [Command(CanExecuteMethod = nameof(CanStop))]
        private void Stop()
        {
            SendStop();

            // Stop can execute only while IsRunning is true, and ValidationCallBack clears that
            // once packet 0 arrives. Reaching here therefore means this run ended without packet
            // 0. With no brake force in the last packet, the parking-brake question is shown and
            // the default "not accepted" answer is recorded until the operator confirms.
            if (!_BRAKING)
            {
                ShowEPB = true;

                SetEPB(false);
            }
            else
            {
                var dut = TestController.Dut;

                // With brake force present, the manual stop counts as a failure unless the device
                // uses the old implementation.
                if (dut is null || !dut.IsOldImplementation)
                {
                    SetResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("NoPacket0StoppedManually"), false, false, true));
                }
            }

            EventAggregator.Publish(new CheckpointFinishedEvent(ResourceLoader.GetString("Checkpoint3"), Result is not null && Result.Passed, DateTime.Now));

            // Hides the total result again, even after SetEPB above turned it on. It is shown
            // again when the operator's answer runs SetEPB.
            ShowTotalResult = false;
        }

        private void SetResult(CheckpointItem r)
        {
            // Every item is logged, but it is only stored when Result exists; OnInitialize creates
            // Result.
            Logger.LogDebug("{Title}, {Description}, Valid={Valid}", r.Title, r.Description, r.Valid);

            if (Result is not null)
            {
                Result.AddItem(r);
            }
        }

        private void ReplaceResult(CheckpointItem old, CheckpointItem item)
        {
            Logger.LogDebug("{Title}, {Description}, Valid={Valid}", item.Title, item.Description, item.Valid);

            if (Result is not null)
            {
                Result.ReplaceItem(old, item);
            }
        }

        /// <summary>
        /// Builds the parking-brake answer (passing when r is true), puts it in the answer slot,
        /// recomputes Passed and publishes a finished event so listeners see the current verdict.
        /// Example: a first call with false adds a failed item, and a later call with true replaces
        /// it rather than adding a second item.
        /// </summary>
        private void SetEPB(bool r)
        {
            CheckpointItem item;

            var inner = _ADDITIONAL_ITEM == null;

            if (r)
            {
                item = new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("EPBAccepted"), true, false, false);
            }
            else
            {
                item = new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("EPBNotAccepted"), false, false, true);
            }

            if (inner)
            {
                SetResult(item);
            }
            else
            {
                ReplaceResult(_ADDITIONAL_ITEM, item);
            }

            _ADDITIONAL_ITEM = item;

            Passed = Result is not null && Result.Passed;
            ShowTotalResult = true;

            EventAggregator.Publish(new CheckpointFinishedEvent(ResourceLoader.GetString("Checkpoint3"), Result is not null && Result.Passed, DateTime.Now));
        }

        /// <summary>
        /// Same pattern for the plausibility answer. Because it shares the slot with SetEPB,
        /// whichever answer comes last replaces the other.
        /// </summary>
        private void SetResult(bool r)
        {
            CheckpointItem item;

            var inner = _ADDITIONAL_ITEM == null;

            if (r)
            {
                item = new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("DisplayedValuesArePlausible"), true, false, true);
            }
            else
            {
                item = new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("DisplayedValuesAreNotPlausible"), false, false, true);
            }

            if (inner)
            {
                SetResult(item);
            }
            else
            {
                ReplaceResult(_ADDITIONAL_ITEM, item);
            }

            _ADDITIONAL_ITEM = item;

            Passed = Result is not null && Result.Passed;
            ShowTotalResult = true;

            EventAggregator.Publish(new CheckpointFinishedEvent(ResourceLoader.GetString("Checkpoint3"), Result is not null && Result.Passed, DateTime.Now));
        }

        /// <summary>
        /// Re-evaluated whenever IsRunning changes. IsConnected is not observed here, so
        /// HandleNotificationReceive raises CanExecuteChanged itself after a connection loss.
        /// </summary>
        [CommandInvalidate(nameof(IsRunning))]
        private bool CanStart()
        {
            return TestController.Dut is not null && !IsRunning && TestController.Dut.IsConnected;
        }

        [CommandInvalidate(nameof(IsRunning))]
        private bool CanStop()
        {
            return IsRunning;
        }

        private void ProcessPacket(string t, LiveStreamPacket packet)
        {
            // The do-while(false) block acts as a breakable block: each break skips the rest of
            // the processing.
            do
            {
                // A missing packet or packet body is treated as a device error report. The error
                // is logged if it parses, and the run ends through the one-argument
                // ValidationCallBack as invalid data.
                if (packet is null || packet.Data is null)
                {
                    var err = LiveStreamParser.ParseError(t);

                    if (err is not null && err.Error is not null)
                    {
                        Logger.LogError("Error: {Value} in {xml}", err.Error.Value, t);
                    }

                    ValidationCallBack(false);

                    break;
                }

                Logger.LogDebug("Packet number {No}, Axle {Axle}", packet.Data.No, packet.Data.Axle);

                if (packet.Data.Left is not null)
                {
                    _BRAKING = packet.Data.Left.Brakeforce > 0;
                }

                // When both sides are present, brake force on either wheel counts.
                // Example: left brake force 120 and right 0 give _BRAKING true.
                if (packet.Data.Right is not null)
                {
                    _BRAKING = packet.Data.Right.Brakeforce > 0 || (packet.Data.Left is not null && packet.Data.Left.Brakeforce > 0);
                }

                // Only the first packet numbered 0 in a run reaches ValidationCallBack and ends
                // it.
                if (packet.Data.No != 0 || _READ_DATA)
                {
                    break;
                }

                ValidationCallBack(true, packet);

            } while (false);
        }

        private void DisplayPacket(Values c)
        {
            // The speed is cast to int. The values -1, -2 and -3 each add a non-failing item
            // chosen by resource key; any other speed adds nothing.
            switch ((int)c.Speed)
            {
                case -1:
                    SetResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("NoSpeed"), true, true, false));

                    break;
                case -2:
                    SetResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("DriveUpSpeed8"), true, true, false));

                    break;
                case -3:
                    SetResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("DriveUpSpeed12"), true, true, false));

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Ends a run when packet 0 arrives. It sends stop first. While no invalid data has been
        /// seen, it records the brake-force and packet-0 findings and enables the question. In
        /// every case it then records the transmitted value names and the default answer.
        /// </summary>
        private void ValidationCallBack(bool c, LiveStreamPacket d)
        {
            SendStop();

            if (_DATA_INDICATED_AS_VALID)
            {
                if (_BRAKING)
                {
                    SetResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("ReceivedValidData"), true, false, true));
                }

                if (c)
                {
                    SetResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("ReceivedPacket0"), true, false, true));

                    // Left-wheel values are shown when present; the right wheel is used only when
                    // the left is missing. With neither present, nothing is shown.
                    do
                    {
                        Values w = null;

                        if (d is not null && d.Data is not null)
                        {
                            w = d.Data.Left;
                        }

                        if (w is not null)
                        {
                            DisplayPacket(d.Data.Left);
                            break;
                        }

                        Values p = null;

                        if (d is not null && d.Data is not null)
                        {
                            p = d.Data.Right;
                        }

                        if (p is null)
                        {
                            break;
                        }

                        DisplayPacket(d.Data.Right);

                    } while (false);
                }
                else
                {
                    SetResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("ManualStop"), true, false, true));
                }

                QuestionEnabled = true;
            }

            // Marks packet 0 as handled, so later packets numbered 0 are ignored.
            _READ_DATA = true;

            if (Result is not null)
            {
                Result.AddItem(new CheckpointItem(ResourceLoader.GetString("TransmittedValues"), DataList?.GetValueNames(), true, false, true));
            }

            // Records the default "not plausible" answer in the answer slot. It stays in place
            // until the operator sets ValuesArePlausible to true, which replaces it.
            SetResult(false);
        }

        /// <summary>
        /// With c true (connection lost) a failure is always recorded. With c false (bad data) a
        /// failure is recorded only while data still counts as valid, and the flag is then cleared
        /// so repeated failures add a single item. A finished event is published in both cases.
        /// </summary>
        private void ValidationCallBack(bool c = false)
        {
            SendStop();

            if (c)
            {
                SetResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("ConnectionBreak"), false, false, true));
            }
            else if (_DATA_INDICATED_AS_VALID)
            {
                SetResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("ReceivedInvalidData"), false, false, true));

                _DATA_INDICATED_AS_VALID = false;
            }

            EventAggregator.Publish(new CheckpointFinishedEvent(ResourceLoader.GetString("Checkpoint3"), Result is not null && Result.Passed, DateTime.Now));
        }

        /// <summary>
        /// Records a one-sided data note at most once per side per run. Both wheels, or a value not
        /// listed, add nothing.
        /// </summary>
        private void SetWheel(Wheels w)
        {
            switch (w)
            {
                case Wheels.Right:

                    if ((_ERROR_NUMBER & DetectedError.OnlyRight) != DetectedError.OnlyRight)
                    {
                        _ERROR_NUMBER |= DetectedError.OnlyRight;

                        SetResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("SingleRight"), true, true, false));
                    }

                    break;
                case Wheels.Left:

                    if ((_ERROR_NUMBER & DetectedError.OnlyLeft) != DetectedError.OnlyLeft)
                    {
                        _ERROR_NUMBER |= DetectedError.OnlyLeft;

                        SetResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("SingleLeft"), true, true, false));
                    }

                    break;
                case Wheels.Both:

                    break;
            }
        }

        /// <summary>
        /// The first parse failure of a run adds a failure item with the parser's message, position
        /// and element, plus the raw packet text. An exception, when given, is logged on every
        /// call.
        /// </summary>
        private void ShowXmlError(Exception e, string c)
        {
            if ((_ERROR_NUMBER & DetectedError.XmlParseError) != DetectedError.XmlParseError)
            {
                _ERROR_NUMBER |= DetectedError.XmlParseError;

                var info = $"{LiveStreamParser.ErrorMessage} at {LiveStreamParser.ErrorPosition}, Element {LiveStreamParser.ErrorElement}: ";

                SetResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"), string.Format(ResourceLoader.GetString("XmlXCheckFailedUnexpected"), info), false, false, true));

                Logger.LogError("info={info}", info);

                SetResult(new CheckpointItem(ResourceLoader.GetString("FaultyXmlPaket"), c, false, false, false));
            }

            if (e is not null)
            {
                var msg = e.ToString();

                Logger.LogError("msg={msg}", msg);
            }
        }

        private void InitStartStop()
        {
            // The stream is stopped before any state is cleared, so packets from the previous run
            // do not mix into the reset state.
            SendStop();

            if (Result is not null)
            {
                Result.Reset();
            }

            ShowEPB = false;
            QuestionEnabled = false;

            Passed = Result is not null && Result.Passed;

            DataList?.Reset();

            // Every run starts with data counted as valid until ValidateData or ValidationCallBack
            // says otherwise.
            _DATA_INDICATED_AS_VALID = true;

            // Written to the backing field, so no change notification is raised here. Start
            // replaces CurrentValues through the property right after.
            _CurrentValues = new LiveStreamPacket().Init();

            _ADDITIONAL_ITEM = null;
            _BRAKING = false;

            ShowInChart.Slip = false;

            ShowTotalResult = false;

            _MAX_PACKET_NO = 0;
            _ERROR_NUMBER = DetectedError.None;
        }

        private void SendStart()
        {
            if (TestController.Dut is not null)
            {
                int maxResolution;

                maxResolution = TestController.Dut.MaxResolution;

                // A reported resolution of 0 is replaced by 1. Example: MaxResolution 0 sends 1 in
                // the command and shows 1 in the result item.
                if (maxResolution == 0)
                {
                    maxResolution = 1;
                }

                var c = AwnLivestreamController.CreateCommand(TestController.Dut.DLoc, "start", TestController.Dut.IsOldImplementation, TestController.Target, maxResolution);

                TestController.SendToNetworkOnPrimary(c, true);

                IsRunning = true;

                SetResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"), string.Format(ResourceLoader.GetString("ResolutionMaxValue"), maxResolution), true, false, true));
            }
        }

        private void SendStop()
        {
            // A stop command is sent only when a device location is known. IsRunning is cleared in
            // every case, so both commands re-evaluate.
            var dLoc = TestController.Dut?.DLoc;

            if (!string.IsNullOrEmpty(dLoc))
            {
                var c = AwnLivestreamController.CreateCommand(TestController.Dut.DLoc, "stop", TestController.Dut.IsOldImplementation, TestController.Target, 3);

                TestController.SendToNetworkOnPrimary(c, true);
            }

            IsRunning = false;
        }

        private bool ValidateData(string c)
        {
            // Returns true to let the packet go on to parsing when no schema or device is present,
            // when the packet is valid, or when an old-implementation packet carries no wheel data
            // (reported once as empty).
            do
            {
                if (_XML_SCHEMA is null)
                {
                    break;
                }

                if (TestController.Dut is null)
                {
                    break;
                }

                if (_XML_SCHEMA.ValidateSchema(TestController.Dut.IsOldImplementation, TestController.Dut.IsPlateTester, c))
                {
                    SetWheel(_XML_SCHEMA.Wheels);

                    break;
                }

                if (TestController.Dut.IsOldImplementation && _XML_SCHEMA.Wheels == Wheels.None)
                {
                    if ((_ERROR_NUMBER & DetectedError.NoData) != DetectedError.NoData)
                    {
                        _ERROR_NUMBER |= DetectedError.NoData;

                        SetResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("EmptyDataStartM"), false, true, false));
                    }

                    break;
                }

                // A schema failure marks the run's data invalid. Only the first failure is
                // reported, quoting the last accepted number: if packets 1 to 4 pass and packet 5
                // fails, the text shows 4, because the counter is updated only after validation.
                // Later failures just return false.
                _DATA_INDICATED_AS_VALID = false;

                if ((_ERROR_NUMBER & DetectedError.SchemaValidation) == DetectedError.SchemaValidation)
                {
                    return false;
                }

                _ERROR_NUMBER |= DetectedError.SchemaValidation;

                SetResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"), string.Format(ResourceLoader.GetString("ErrorWithPacketNumber"), _MAX_PACKET_NO, _XML_SCHEMA.Error), false, false, true));

                SetResult(new CheckpointItem(ResourceLoader.GetString("FaultyXmlPaket"), c, false, false, false));

                return false;
            } while (false);

            return true;
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Runs from the generated constructor. It sets up the chart flags, the packet list, the
        /// result container and the schema, which every run then shares.
        /// </summary>
        partial void OnInitialize()
        {
            Logger.LogDebug("init");

            ShowTotalResult = false;

            ShowInChart = new ShowInChart()
            {
                ResourceLoader = ResourceLoader
            };

            // Assigned to the backing field, so no change notification is raised during
            // construction.
            _DataList = new();

            Result = new CheckpointResult(ResourceLoader.GetString("Checkpoint3"));

            _XML_SCHEMA = new SchemaValidator(Infrastructure.XsdSchemaPath);
        }

        #endregion

        #region Attach and Detach Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Attach()
        {
            Logger.LogDebug("called by OnNavigatingTo");

            do
            {
                // Already being the active handler means the subscription and reset are already in
                // place. Skipping them avoids a second registration and a reset of a running
                // checkpoint.
                var a = TestController.CheckpointHandler is not null && TestController.CheckpointHandler == this;

                if (a)
                {
                    break;
                }   
                
                TestController.CheckpointHandler = this;

                EventAggregator.RegisterSubscriber(this);

                InitStartStop();

            } while (false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Detach()
        {
            Logger.LogDebug("called by OnNavigatingFrom");

            // Written to the backing field so the setter's call to SetResult(bool) does not record
            // a new answer while leaving.
            _ValuesArePlausible = false;

            do
            {
                // The handler is cleared only if it is still this instance. The unsubscribe after
                // the block always runs.
                var a = TestController.CheckpointHandler is not null && TestController.CheckpointHandler == this;

                if (!a)
                {
                    break;
                }

                TestController.CheckpointHandler = null;

                Logger.LogDebug("detached");
            } while (false);

            EventAggregator.UnregisterSubscriber(this);
        }

        #endregion

        #region Call Back Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void HandlePrimaryReceive(IAwnSend c)
        {
            var d = c.Data.Data;
            LiveStreamPacket p = null;

            try
            {
                // A packet that fails validation is neither parsed nor stored.
                do
                {
                    var xvr = ValidateData(d);

                    if (!xvr)
                    {
                        break;
                    }

                    p = LiveStreamParser.Parse(d);

                    if (p is null || p.Data is null)
                    {
                        ShowXmlError(null, d);
                        break;
                    }

                    // Numbering example: after a reset, two packets numbered 0 get running numbers
                    // 1 and 2. A packet numbered 7 sets the counter to 7, and the next packet
                    // numbered 0 gets 8.
                    if (p.Data.No > 0)
                    {
                        _MAX_PACKET_NO = p.Data.No;
                        p.RunningNumber = p.Data.No;
                    }
                    else
                    {
                        _MAX_PACKET_NO++;
                        p.RunningNumber = _MAX_PACKET_NO;
                    }

                    CurrentValues = p;

                    var list = DataList;

                    if (list is not null)
                    {
                        list.Add(d, p);
                    }

                    ProcessPacket(d, p);

                } while (false);
            }
            catch (Exception ex)
            {
                // Any exception while validating, parsing or processing records the XML error once
                // and ends the run as invalid data.
                ShowXmlError(ex, d);

                ValidationCallBack(false);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void HandleSecondaryReceive(IAwnSend c)
        {
            // Traffic on this channel is only logged.
            Logger.LogDebug("UNEXPECTED?? {Data}", c.Data.Data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void HandleNotificationReceive(IAwnSend c)
        {
            string cpData = default, cpPayload = default;

            try
            {
                var dut = TestController.Dut;

                do
                {
                    if (dut is null || !dut.IsConnected)
                    {
                        break;
                    }

                    cpData = $"LIVESTREAM/{TestController.Dut.DLoc}";
                    cpPayload = c.Data.Data;

                    Logger.LogDebug("data={Data}", cpPayload);

                    // A connection loss is recognised only when the payload mentions "LIVESTREAM/"
                    // with this device's location (case-insensitive) and starts with '-'. Any
                    // other notification is ignored.
                    if (!cpPayload.Contains(cpData, StringComparison.OrdinalIgnoreCase))
                    {
                        break;
                    }

                    if (!cpPayload.StartsWith('-'))
                    {
                        break;
                    }

                    Logger.LogDebug("Connection lost");

                    // Announces the device as disconnected and refreshes Start, whose condition
                    // depends on IsConnected.
                    EventAggregator.Publish(new DutSelectionChangedEvent(TestController.Dut.DLoc, false));
                    StartCommand.RaiseCanExecuteChanged();

                    // During a run the loss is recorded as a failure and the stream is stopped.
                    // When idle, only a non-failing note is added.
                    if (IsRunning)
                    {
                        ValidationCallBack(true);
                    }
                    else
                    {
                        SetResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("ConnectionBreak"), true, true, false));
                    }
                }
                while (false);
            }
            catch (Exception ex)
            {
                // Errors in notification handling are logged only and never end the run.
                Logger.LogError("{e}", ex.ToString());
            }
        }

        #endregion
    }
}
