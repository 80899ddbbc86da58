/*
 * Runs the second plausibility checkpoint: Start resets state through Setup, sends a "start"
 * command to the device under test, and marks the view model as running. Each primary message is
 * then schema-checked by ValidatePacket, parsed, numbered, and routed by axle into one of two
 * packet lists. A packet numbered 0 ends the run through FinishMeasurement, and errors or a lost
 * connection end it through Abort or StopWithError. Findings collect as CheckpointItems in Result,
 * and the bit flags in _detectedErrors keep each kind of fault to one item per run. SetResult
 * keeps a single plausibility item that is replaced on each answer and publishes
 * CheckpointFinishedEvent. Attach and Detach take and release the controller's handler slot and
 * the event subscription.
 */
using BELVORO.Data;

using System;
using System.Linq;

using AxoNet.AwnCore.Interfaces;
using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using BELVORO.Data.Interfaces;
using BELVORO.Data.LiveStream;
using BELVORO.Data.Model;
using BELVORO.Data.Parser;
using Microsoft.Extensions.Logging;
using MvvmGen;
using MvvmGen.Events;
using MvvmGen.ViewModels;
using SchemaLoading;
using System.Runtime.CompilerServices;

namespace BELVORO.Data.ViewModel
{
    [Inject(typeof(IResourceLoader))]
    [Inject(typeof(IInfrastructure))]
    [Inject(typeof(ILogger<Cp2ViewModel>))]
    [Inject(typeof(ITestController))]
    [Inject(typeof(IEventAggregator))]
    [Inject(typeof(LiveStreamParser))]
    [Inject(typeof(AwnLivestreamController))]
    [ViewModel]
    public partial class Cp2ViewModel : ViewModelBase, ICheckpointHandler
    {
        #region Variables

        /// <summary>
        /// Created in OnInitialize from the schema path. While it is null, ValidatePacket accepts
        /// every packet without checking it.
        /// </summary>
        private CheckpointLoader? _checkpointLoader;
        /// <summary>
        /// Bit flags for the error kinds already reported in the current run. Each report path
        /// tests and then sets its own flag, so a fault that repeats on every packet adds its items
        /// only once. Setup clears the flags.
        /// </summary>
        private DetectedError _detectedErrors;
        /// <summary>
        /// Only Setup sets this to true. The parse, schema, incomplete-values and abort paths clear
        /// it. FinishMeasurement and StopWithError read it to decide whether to add the "valid
        /// data" item and enable the question.
        /// </summary>
        private bool _dataValid;
        /// <summary>
        /// FinishMeasurement and StopWithError set this, and Start clears it. It stops a second
        /// packet 0 from finishing the run again, and it decides whether a livestream error from an
        /// old-implementation device goes to StopWithError.
        /// </summary>
        private bool _finished;
        /// <summary>
        /// Holds the last positive packet number. A packet whose number is zero or negative gets
        /// this value plus one. For example, after packet 7, a packet numbered 0 gets RunningNumber
        /// 8. Setup resets it to 0.
        /// </summary>
        private int _lastPackageNo;
        /// <summary>
        /// Holds the plausibility item currently in Result, so SetResult can replace it instead of
        /// adding another. A null value means none has been added since Setup.
        /// </summary>
        private CheckpointItem? _plausibilityItem;

        #endregion

        #region Properties

        /// <summary>
        /// Holds the latest packet for axle 0 or 1.
        /// </summary>
        [Property]
        private LiveStreamPacket _currentValues = new LiveStreamPacket();

        /// <summary>
        /// Holds the latest packet for axle 2.
        /// </summary>
        [Property]
        private LiveStreamPacket _currentValues2 = new LiveStreamPacket();

        /// <summary>
        /// Stores the axle 0/1 packets together with their raw text. Its HasBrakeforce, HasSlip,
        /// HasSpeed and HasAnyPressure checks drive CheckTransmittedValues and the pressure button.
        /// </summary>
        [Property]
        private LiveStreamPackets _dataList1 = new LiveStreamPackets();

        /// <summary>
        /// Stores the axle 2 packets. It is reported separately only for 4-wheel devices.
        /// </summary>
        [Property]
        private LiveStreamPackets _dataList2 = new LiveStreamPackets();

        /// <summary>
        /// Set to 1 when the device is 4-wheel, so the second axle gets a column, and to 2
        /// otherwise. Setup and OnInitialize set it.
        /// </summary>
        [Property]
        private int _firstAxleColumnSpan;

        /// <summary>
        /// True between SendStart and SendStop. CanStart and CanStop depend on it and are
        /// re-queried whenever it changes, through CommandInvalidate.
        /// </summary>
        [Property]
        private bool _isRunning;

        /// <summary>
        /// Mirrors Result.Passed, recomputed in Setup and SetResult.
        /// </summary>
        [Property]
        private bool _passed;

        /// <summary>
        /// Set to true only when a run ends with _dataValid still true, and reset by Setup.
        /// </summary>
        [Property]
        private bool _questionEnabled;

        [Property]
        private CheckpointResult? _result;

        [Property]
        private bool _secondAxleVisible;

        /// <summary>
        /// Selects the chart series. Setup turns the rear series off and turns some back on for
        /// 4-wheel plate testers.
        /// </summary>
        [Property]
        private ShowInChart? _showInChart;

        /// <summary>
        /// Set to true by SetResult. Setup and a manual Stop that ends without packet 0 set it to
        /// false.
        /// </summary>
        [Property]
        private bool _showTotalResult;

        /// <summary>
        /// The upper bound of the weight scale. It starts at 5000 and rises by one step of 5000 for
        /// each packet that exceeds it. For example, with a bound of 5000, a packet at 12000 moves
        /// it to 10000, and the next such packet moves it to 15000.
        /// </summary>
        [Property]
        private int _weightMax;

        /// <summary>
        /// On a phone, the pressure and brake panels take turns through the ShowPressures and
        /// ShowBrakes commands. Elsewhere both panels stay visible.
        /// </summary>
        [Property]
        private bool _isPhone;

        /// <summary>
        /// Becomes true only on a phone, once either packet list holds any pressure value.
        /// CanShowPressure returns it.
        /// </summary>
        [Property]
        private bool _showPressureButton;

        [Property]
        private bool _showPressurePanel;

        [Property]
        private bool _showBrakePanel;

        /// <summary>
        /// Setting this through the generated property calls SetResult with the new value. The
        /// user's answer therefore adds or replaces the plausibility item and republishes
        /// CheckpointFinishedEvent.
        /// </summary>
        [Property]
        [PropertyCallMethod("SetResult", MethodArgs = "value")]
        private bool _valuesArePlausible;

        [Property]
        private LayoutElement _layoutElement = new LayoutElement();

        #endregion

        #region Live

        /// <summary>
        /// Reports which checkpoint this handler serves.
        /// </summary>
        public Checkpoint CurrentCheckpoint => Checkpoint.Plausibility2;

        public string AppDataFolder => Infrastructure.AppDataDirectory;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Attach()
        {
            Logger.LogDebug("called by OnNavigatingTo");
            // The early return keeps a repeated navigation from subscribing twice and from
            // resetting a run through Setup.
            if (TestController.CheckpointHandler == this)
            {
                return;
            }
            TestController.CheckpointHandler = this;
            EventAggregator.RegisterSubscriber(this);
            // Setup runs after registration and starts by sending a stop to the device.
            Setup();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Detach()
        {
            Logger.LogDebug("called by OnNavigatingFrom");
            // Writing the field instead of the property skips the SetResult call attached to the
            // property setter, and raises no change notification.
            _valuesArePlausible = false;
            // The slot is cleared only while this instance still holds it, so a handler that
            // attached since then keeps its slot.
            if (TestController.CheckpointHandler == this)
            {
                TestController.CheckpointHandler = null;
                Logger.LogDebug("detached");
            }
            EventAggregator.UnregisterSubscriber(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void HandlePrimaryReceive(IAwnSend receive)
        {
            LiveStreamPacket? liveStreamPacket = null;
            string data = receive.Data.Data;
            try
            {
                // A packet rejected here is dropped. ValidatePacket has already recorded the fault
                // and cleared _dataValid.
                if (ValidatePacket(data))
                {
                    liveStreamPacket = LiveStreamParser.Parse(data);
                    // A null parse result is reported like an exception, but without details and
                    // without Abort.
                    if (liveStreamPacket == null)
                    {
                        HandleParseError(null, data);
                        return;
                    }
                    // A packet that parses but has no Data is handled as a device error message
                    // and decoded by HandleLivestreamError.
                    if (liveStreamPacket.Data == null)
                    {
                        HandleLivestreamError(data);
                        return;
                    }
                    // Positive numbers are used as they are and become the new base. Zero or
                    // negative numbers get a number counted on from the last one.
                    if (liveStreamPacket.Data.No > 0)
                    {
                        _lastPackageNo = liveStreamPacket.Data.No;
                        liveStreamPacket.RunningNumber = liveStreamPacket.Data.No;
                    }
                    else
                    {
                        liveStreamPacket.RunningNumber = ++_lastPackageNo;
                    }
                    // Axles 0 and 1 both feed the first list and axle 2 the second. A packet with
                    // any other axle value is numbered and logged but stored nowhere.
                    if (liveStreamPacket.Data.Axle == 0 || liveStreamPacket.Data.Axle == 1)
                    {
                        CurrentValues = liveStreamPacket;
                        _dataList1.Add(data, liveStreamPacket);
                        if (liveStreamPacket.Data.AxleWeight > WeightMax)
                        {
                            WeightMax += 5000;
                        }
                        if (_dataList1.HasAnyPressure)
                        {
                            // The button mirrors IsPhone because only phones switch between the
                            // panels.
                            ShowPressureButton = IsPhone;
                        }
                    }
                    if (liveStreamPacket.Data.Axle == 2)
                    {
                        CurrentValues2 = liveStreamPacket;
                        DataList2.Add(data, liveStreamPacket);
                        if (DataList2.HasAnyPressure)
                        {
                            ShowPressureButton = IsPhone;
                        }
                    }
                    Logger.LogDebug("Packet number {No}, Axle {Axle}", liveStreamPacket.Data.No, liveStreamPacket.Data.Axle);
                    // A packet numbered 0 ends the stream. The check uses the device's own number,
                    // not the counted RunningNumber, and _finished stops a second 0 from finishing
                    // the run again.
                    if (liveStreamPacket.Data.No == 0 && !_finished)
                    {
                        FinishMeasurement(true, liveStreamPacket);
                    }
                }
            }
            catch (Exception ex)
            {
                // HandleParseError clears _dataValid first, so the following Abort adds no
                // ReceivedInvalidData item. It only sends stop and publishes the finished event.
                HandleParseError(ex, data);
                Abort(false);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleParseError(Exception? ex, string originalMessage)
        {
            // This runs before the flag check, so every parse failure invalidates the data even
            // when its items were already added.
            _dataValid = false;
            if (!_detectedErrors.HasFlag(DetectedError.XmlParseError))
            {
                _detectedErrors |= DetectedError.XmlParseError;
                // Built from the parser's last error state.
                string info = $"{LiveStreamParser.ErrorMessage} at {LiveStreamParser.ErrorPosition}, Element {LiveStreamParser.ErrorElement}: ";
                // Adds a summary item followed by an item holding the raw packet text.
                AddItem(new CheckpointItem(ResourceLoader.GetString("Plausibility"), string.Format(ResourceLoader.GetString("XmlXCheckFailedUnexpected"), info), false, false, true));
                AddItem(new CheckpointItem(ResourceLoader.GetString("FaultyXmlPaket"), originalMessage, false, false, false));
                Logger.LogError("info={Info}", info);
            }
            // Exception details are logged on every failure, regardless of the flag.
            if (ex != null)
            {
                string msg = ex.ToString();
                Logger.LogError("msg={Msg}", msg);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void HandleSecondaryReceive(IAwnSend receive)
        {
            // Data on the secondary channel is only logged.
            Logger.LogDebug("UNEXPECTED?? {receive.Data.Data}", receive.Data.Data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void HandleNotificationReceive(IAwnSend receive)
        {
            try
            {
                // Without a connected device there is no location to match, so the notification is
                // ignored.
                if (TestController.Dut == null || !TestController.Dut.IsConnected)
                {
                    return;
                }
                string text = "LIVESTREAM/" + TestController.Dut.DeviceLocation;
                string text2 = receive.Data.Data;
                Logger.LogDebug("data={data}", text2);
                // A message that starts with '-' and names this device's livestream, in any letter
                // case, is handled as a lost connection.
                if (text2.Contains(text, StringComparison.OrdinalIgnoreCase) && text2.StartsWith('-'))
                {
                    Logger.LogDebug("Connection lost");
                    EventAggregator.Publish(new DutSelectionChangedEvent(TestController.Dut.DeviceLocation, false));
                    // Makes the Start command query CanStart again.
                    StartCommand.RaiseCanExecuteChanged();
                    // During a run this becomes an abort with a ConnectionBreak item. When idle,
                    // only a ConnectionBreak item with different flags is added.
                    if (IsRunning)
                    {
                        Abort(true);
                    }
                    else
                    {
                        AddItem(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("ConnectionBreak"), true, true, false));
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions here are logged and go no further.
                Logger.LogError("{e}", ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckTransmittedValues()
        {
            // Complete needs a device, plus brake force and slip in the first list, plus speed
            // unless the device is an old implementation. For example, an old-implementation
            // device with brake force and slip but no speed counts as complete.
            bool complete;
            if (TestController.Dut != null && DataList1 != null && DataList1.HasBrakeforce && DataList1.HasSlip)
            {
                complete = DataList1.HasSpeed || TestController.Dut.IsOldImplementation;
            }
            else
            {
                complete = false;
            }
            DeviceUnderTestViewModel? dut = TestController.Dut;
            // For 4-wheel devices both lists are reported, but both items use the same flag, which
            // is derived from the first list only.
            if (dut != null && dut.Is4Wheel)
            {
                string valueNames = DataList1!.GetValueNames();
                Result?.AddItem(new CheckpointItem(ResourceLoader.GetString(complete ? "TransmittedValues" : "TransmittedValuesIncomplete"), valueNames, complete, false, true));
                string valueNames2 = DataList2.GetValueNames();
                Result?.AddItem(new CheckpointItem(ResourceLoader.GetString(complete ? "TransmittedValues" : "TransmittedValuesIncomplete"), valueNames2, complete, false, true));
            }
            else
            {
                string valueNames3 = DataList1!.GetValueNames();
                Result?.AddItem(new CheckpointItem(ResourceLoader.GetString(complete ? "TransmittedValues" : "TransmittedValuesIncomplete"), valueNames3, complete, false, true));
            }
            // Incomplete values clear _dataValid, so FinishMeasurement and StopWithError skip the
            // "valid data" item and the question.
            if (!complete)
            {
                _dataValid = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddItem(CheckpointItem item)
        {
            // The item is logged even when Result is null, in which case it is dropped.
            Logger.LogDebug("{item.Title}, {item.Description}, Valid={item.Valid}", item.Title, item.Description, item.Valid);
            Result?.AddItem(item);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReplaceItem(CheckpointItem item, CheckpointItem newItem)
        {
            Logger.LogDebug("{item.Title}, {item.Description}, Valid={item.Valid}", newItem.Title, newItem.Description, newItem.Valid);
            Result?.ReplaceItem(item, newItem);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FinishMeasurement(bool packageReceived, LiveStreamPacket? packet)
        {
            // The stop is sent before the check, and the check runs before the _dataValid test,
            // because CheckTransmittedValues may clear that flag.
            SendStop();
            CheckTransmittedValues();
            if (_dataValid)
            {
                AddItem(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("ReceivedValidData"), true, false, true));
                if (packageReceived)
                {
                    AddItem(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("ReceivedPacket0"), true, false, true));
                    // The left wheel's speed is checked when present. The right wheel's is used
                    // only when the left is missing.
                    if (packet?.Data?.Left != null)
                    {
                        CheckSpeed(packet.Data.Left);
                    }
                    else if (packet?.Data?.Right != null)
                    {
                        CheckSpeed(packet.Data.Right);
                    }
                }
                else
                {
                    AddItem(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("ManualStop"), true, false, true));
                }
                QuestionEnabled = true;
            }
            _finished = true;
            // Adds or replaces a not-plausible item as the provisional answer, then publishes the
            // finished event. ValuesArePlausible itself is left unchanged.
            SetResult(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StopWithError(int? errorCode)
        {
            SendStop();
            CheckTransmittedValues();
            if (_dataValid)
            {
                AddItem(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("ReceivedValidData"), true, false, true));
                QuestionEnabled = true;
            }
            // A missing error code is formatted as 0.
            AddItem(new CheckpointItem(ResourceLoader.GetString("Plausibility"), string.Format(ResourceLoader.GetString("WStoppedWithError"), errorCode.GetValueOrDefault()), true, true, false));
            _finished = true;
            SetResult(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckSpeed(Values values)
        {
            // Only the sentinel speeds -1, -2 and -3 add an item. Every other value adds nothing.
            switch ((int)values.Speed)
            {
                case -1:
                    AddItem(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("NoSpeed"), true, true, false));
                    break;
                case -2:
                    AddItem(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("DriveUpSpeed8"), true, true, false));
                    break;
                case -3:
                    AddItem(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("DriveUpSpeed12"), true, true, false));
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Setup()
        {
            // Any stream still running is stopped before the state is reset.
            SendStop();
            QuestionEnabled = false;
            Result?.Reset();
            // Passed is computed from the freshly reset Result.
            Passed = Result != null && Result.Passed;
            _dataList1.Reset();
            _dataList2.Reset();
            _dataValid = true;
            CurrentValues = new LiveStreamPacket();
            CurrentValues2 = new LiveStreamPacket();
            // Forgetting the item makes the next SetResult add a new one instead of replacing one
            // in the reset Result.
            _plausibilityItem = null;
            WeightMax = 5000;
            _lastPackageNo = 0;
            ShowTotalResult = false;
            ShowBrakePanel = true;
            ShowPressurePanel = !IsPhone;
            ShowPressureButton = false;
            // Clearing the flags lets every fault be reported again in the new run.
            _detectedErrors = DetectedError.None;
            DeviceUnderTestViewModel? dut = TestController.Dut;
            if (dut != null && dut.Is4Wheel)
            {
                FirstAxleColumnSpan = 1;
                SecondAxleVisible = true;
            }
            else
            {
                FirstAxleColumnSpan = 2;
                SecondAxleVisible = false;
            }
            // OnInitialize normally creates this, so it is only recreated here when missing.
            if (ShowInChart == null)
            {
                ShowInChart = new ShowInChart
                {
                    ResourceLoader = ResourceLoader
                };
            }
            // The rear series start off. Plate testers also lose slip, and 4-wheel plate testers
            // get rear brake force and rear speed.
            ShowInChart.BrakeForceRear = false;
            ShowInChart.SpeedRear = false;
            ShowInChart.SlipRear = false;
            dut = TestController.Dut;
            if (dut != null && dut.IsPlateTester)
            {
                ShowInChart.Slip = false;
                ShowInChart.SlipRear = false;
                // Dut was checked for null just above.
                if (TestController.Dut!.Is4Wheel)
                {
                    ShowInChart.BrakeForceRear = true;
                    ShowInChart.SpeedRear = true;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SendStart()
        {
            if (TestController.Dut == null)
            {
                return;
            }
            int resolution = TestController.Dut.MaxResolution;
            // A MaxResolution of 0 is sent, and reported, as 1.
            if (resolution == 0)
            {
                resolution = 1;
            }
            IAwnSend command = AwnLivestreamController.CreateCommand(TestController.Dut.DeviceLocation, "start", TestController.Dut.IsOldImplementation, TestController.Target, resolution);
            TestController.SendToNetworkOnPrimary(command, true);
            // Set only after the command is sent. Without a device the method returns earlier and
            // IsRunning stays false.
            IsRunning = true;
            AddItem(new CheckpointItem(ResourceLoader.GetString("Plausibility"), string.Format(ResourceLoader.GetString("ResolutionMaxValue"), resolution), true, false, true));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SendStop()
        {
            // Stop is sent only when the device location is non-empty, but IsRunning is cleared
            // either way.
            if (!string.IsNullOrEmpty(TestController.Dut?.DeviceLocation))
            {
                IAwnSend command = AwnLivestreamController.CreateCommand(TestController.Dut.DeviceLocation, "stop", TestController.Dut.IsOldImplementation, TestController.Target, 3);
                TestController.SendToNetworkOnPrimary(command, true);
            }
            IsRunning = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetResult(bool valuesArePlausible)
        {
            CheckpointItem item;
            // Checked before the item is built, so the first call adds the item and later calls
            // replace it.
            bool isNew = _plausibilityItem == null;
            if (valuesArePlausible)
            {
                item = new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("DisplayedValuesArePlausible"), true, false, true);
            }
            else
            {
                item = new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("DisplayedValuesAreNotPlausible"), false, false, true);
            }
            if (!isNew)
            {
                ReplaceItem(_plausibilityItem!, item);
            }
            else
            {
                AddItem(item);
            }
            _plausibilityItem = item;
            // Recomputed after the item change, because the plausibility item counts towards
            // Result.Passed.
            Passed = Result != null && Result.Passed;
            ShowTotalResult = true;
            // Publishes on every call, so each new answer republishes the finished state.
            EventAggregator.Publish(new CheckpointFinishedEvent(ResourceLoader.GetString("Checkpoint2"), (Result != null && Result.Passed), DateTime.Now));
        }

        [Command(CanExecuteMethod = "CanShowPressure")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowPressures()
        {
            // On a phone, showing pressures hides the brake panel. Elsewhere both stay visible.
            ShowPressurePanel = true;
            ShowBrakePanel = !IsPhone;
        }

        [Command]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowBrakes()
        {
            // The reverse of ShowPressures. The brake panel is always shown and the pressure panel
            // is hidden only on a phone.
            ShowPressurePanel = !IsPhone;
            ShowBrakePanel = true;
        }

        [Command(CanExecuteMethod = "CanStart")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Start()
        {
            Setup();
            // Goes through the generated setter, so the SetResult call attached to this property
            // applies.
            ValuesArePlausible = false;
            // One initialised packet is shared by both current-value displays until real packets
            // arrive.
            LiveStreamPacket liveStreamPacket = new LiveStreamPacket().Init();
            CurrentValues = liveStreamPacket;
            CurrentValues2 = liveStreamPacket;
            IsRunning = false;
            // Cleared so that packet 0 can finish this run.
            _finished = false;
            SendStart();
            // Published after the start command, even if no device was present to send it to.
            EventAggregator.Publish(new CheckpointStartedEvent(ResourceLoader.GetString("Checkpoint2"), DateTime.Now));
        }

        [Command(CanExecuteMethod = "CanStop")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Stop()
        {
            DeviceUnderTestViewModel? dut = TestController.Dut;
            // Devices whose old implementation is accepted, and that are not plate testers, treat
            // a manual stop as a normal finish without packet 0.
            if (dut != null && dut.IsOldImplementationAccepted && !dut.IsPlateTester)
            {
                FinishMeasurement(false, null);
                // FinishMeasurement publishes through SetResult, so the return skips the second
                // publish below.
                return;
            }
            else
            {
                SendStop();
                CheckTransmittedValues();
                // Any other device gets a failing NoPacket0StoppedManually item, and the total
                // result stays hidden.
                AddItem(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("NoPacket0StoppedManually"), false, false, true));
                ShowTotalResult = false;
            }
            EventAggregator.Publish(new CheckpointFinishedEvent(ResourceLoader.GetString("Checkpoint2"), (Result != null && Result.Passed), DateTime.Now));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Abort(bool connectionLost = false)
        {
            SendStop();
            // A lost connection is always reported. Otherwise the ReceivedInvalidData item is
            // added only while the data is still valid, and the data is then invalidated so the
            // item appears once.
            if (connectionLost)
            {
                AddItem(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("ConnectionBreak"), false, false, true));
            }
            else if (_dataValid)
            {
                AddItem(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("ReceivedInvalidData"), false, false, true));
                _dataValid = false;
            }
            EventAggregator.Publish(new CheckpointFinishedEvent(ResourceLoader.GetString("Checkpoint2"), (Result != null && Result.Passed), DateTime.Now));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleLivestreamError(string xml)
        {
            // Decodes the device error out of the packet text, which may yield null or no error
            // value.
            var livestreamError = LiveStreamParser.ParseError(xml);
            if (livestreamError?.Error != null)
            {
                Logger.LogError("Error: {Value} in {xml}", livestreamError.Error.Value, xml);
            }
            // Old-implementation devices that have not finished stop with a W-type item and keep
            // their valid-data result. All others get an E-type item and an abort.
            if (!_finished && TestController.Dut != null && TestController.Dut.IsOldImplementation)
            {
                StopWithError(livestreamError?.Error?.Value);
                return;
            }
            int? errorCode = livestreamError?.Error?.Value;
            AddItem(new CheckpointItem(ResourceLoader.GetString("Plausibility"), string.Format(ResourceLoader.GetString("EStoppedWithError"), errorCode.GetValueOrDefault()), false, false, true));
            // _dataValid may still be true here, so Abort can add ReceivedInvalidData as well.
            Abort(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ValidatePacket(string xml)
        {
            // Without a loader or a device, no validation takes place.
            if (_checkpointLoader == null || TestController.Dut == null)
            {
                return true;
            }
            if (_checkpointLoader.ValidateSide(TestController.Dut.IsOldImplementation, TestController.Dut.IsPlateTester, xml))
            {
                // A valid packet is also checked for data from only one side.
                CheckSingleSide(_checkpointLoader.GetWheels());
                return true;
            }
            // An old-implementation device that sends no wheel data is accepted with a one-time
            // EmptyDataStartM item, and the packet is still parsed.
            if (TestController.Dut.IsOldImplementation && _checkpointLoader.GetWheels() == Wheels.None)
            {
                if (!_detectedErrors.HasFlag(DetectedError.NoData))
                {
                    _detectedErrors |= DetectedError.NoData;
                    AddItem(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("EmptyDataStartM"), false, true, false));
                }
                return true;
            }
            _dataValid = false;
            if (!_detectedErrors.HasFlag(DetectedError.SchemaValidation))
            {
                _detectedErrors |= DetectedError.SchemaValidation;
                // The number reported is the previous packet's, because this packet has not been
                // parsed yet.
                string message = string.Format(ResourceLoader.GetString("ErrorWithPacketNumber"), _lastPackageNo, _checkpointLoader.Error);
                AddItem(new CheckpointItem(ResourceLoader.GetString("Plausibility"), message, false, false, true));
                AddItem(new CheckpointItem(ResourceLoader.GetString("FaultyXmlPaket"), xml, false, false, false));
            }
            // Returning false makes HandlePrimaryReceive drop the packet.
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckSingleSide(Wheels wheels)
        {
            // Both sides present adds nothing. Left-only and right-only each warn once per run,
            // and any other value adds nothing.
            if (wheels == Wheels.Both)
            {
                return;
            }
            if (wheels == Wheels.Left && !_detectedErrors.HasFlag(DetectedError.OnlyLeft))
            {
                _detectedErrors |= DetectedError.OnlyLeft;
                AddItem(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("SingleLeft"), true, true, false));
            }
            if (wheels == Wheels.Right && !_detectedErrors.HasFlag(DetectedError.OnlyRight))
            {
                _detectedErrors |= DetectedError.OnlyRight;
                AddItem(new CheckpointItem(ResourceLoader.GetString("Plausibility"), ResourceLoader.GetString("SingleRight"), true, true, false));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        partial void OnInitialize()
        {
            Logger.LogDebug("init");
            // Creates the chart selection, result, loader and panel layout, then sets the axle
            // layout from the device known at this point.
            ShowInChart = new ShowInChart
            {
                ResourceLoader = ResourceLoader
            };
            // The field is written directly, so no change notification is raised.
            _result = new CheckpointResult(ResourceLoader.GetString("Checkpoint2"));
            // The loader checks later packets against the schema at this path.
            _checkpointLoader = new CheckpointLoader(Infrastructure.XsdSchemaPath);
            ShowBrakePanel = true;
            ShowPressurePanel = !IsPhone;
            ShowPressureButton = false;
            DeviceUnderTestViewModel? dut = TestController.Dut;
            if (dut != null && dut.Is4Wheel)
            {
                FirstAxleColumnSpan = 1;
                SecondAxleVisible = true;
                return;
            }
            FirstAxleColumnSpan = 2;
            SecondAxleVisible = false;
        }
        #endregion

        #region View

        [CommandInvalidate("ShowPressureButton")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanShowPressure()
        {
            // Keeps the pressure command's availability tied to the button's visibility.
            return ShowPressureButton;
        }

        [CommandInvalidate("IsRunning")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanStart()
        {
            DeviceUnderTestViewModel? dut = TestController.Dut;
            // A missing or disconnected device disables Start even when idle.
            if (dut == null || !dut.IsConnected)
                return false;
            return !IsRunning;
        }

        [CommandInvalidate("IsRunning")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanStop()
        {
            // Stop is available only while a run is in progress.
            return IsRunning;
        }

        #endregion
    }
}
