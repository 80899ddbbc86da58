/*
 * Drives one plausibility checkpoint by starting a live data stream from the connected device,
 * validating and parsing each packet, and filling two chart lists: axle 0 or 1 goes to the first
 * list and axle 2 to the second. Attach makes this object the controller's checkpoint handler and
 * resets it, and Detach releases it. Start resets state and sends the start command. Each run ends
 * in one of four ways: a packet numbered 0, a manual Stop, an error element, or a connection or
 * parse failure. Every outcome goes into Result as a CheckpointItem, and the user's plausibility
 * answer replaces a single tracked item through SetResult. The Error flags, DataValid and
 * IsFinished are shared by all handlers and cleared only by ResetValues.
 */
using System;
using System.Linq;
using System.Text;
using BELVORO.Data.Checkpoints;
using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using BELVORO.Data.Interfaces;
using BELVORO.Data.LiveStream;
using BELVORO.Data.Model;
using BELVORO.Data.Parser;
using CyneRa.AwnCore.Interfaces;
using MvvmGen;
using MvvmGen.Commands;
using MvvmGen.Events;
using MvvmGen.ViewModels;
using Microsoft.Extensions.Logging;

namespace BELVORO.Data.ViewModel
{
    /// <summary>
    /// Plausibility V2
    /// </summary>
    [ViewModel]
    [Inject(typeof(Microsoft.Extensions.Logging.ILogger<Cp2ViewModel>))]
    [Inject(typeof(IResourceLoader))]
    [Inject(typeof(IInfrastructure))]
    [Inject(typeof(LiveStreamParser))]
    [Inject(typeof(AwnLivestreamController))]
    [Inject(typeof(IEventAggregator))]
    [Inject(typeof(ITestController))]
    public partial class Cp2ViewModel : ViewModelBase, ICheckpointHandler
    {
        /// <summary>
        /// Which Checkpoint 
        /// </summary>
        public Checkpoint CurrentCheckpoint => Checkpoint.Plausibility2;

        /// <summary>
        /// Folder to save data.
        /// </summary>
        public string AppDataFolder => Infrastructure.AppDataDirectory;

        /// <summary>
        /// Null means no schema is loaded, and ValidatePacket then accepts every packet unchecked.
        /// </summary>
        private SchemaValidator? SchemaLiveStream;
        /// <summary>
        /// Bit flags, one per kind of failure already reported in this run, so each kind adds its
        /// result items only once; ResetValues clears them.
        /// </summary>
        private DetectedError Error;
        /// <summary>
        /// Starts true for each run and is cleared by any schema, parse, completeness or
        /// invalid-data failure; it decides whether "ReceivedValidData" is added and whether the
        /// question section opens.
        /// </summary>
        private bool DataValid;
        /// <summary>
        /// Set once a run has ended normally, so a later packet 0 or error element does not finish
        /// the run a second time.
        /// </summary>
        private bool IsFinished;
        /// <summary>
        /// Packet counter that follows the device's own numbers when they are positive and counts
        /// on by one otherwise.
        /// </summary>
        private int RunningNumber;
        /// <summary>
        /// The result item that holds the current plausibility answer, kept so a new answer
        /// replaces it instead of being added beside it.
        /// </summary>
        private CheckpointItem? QuestionItem;

        /// <summary>
        /// Live xml and packet number.
        /// </summary>
        [Property]
        private LiveStreamPacket _currentValues = new LiveStreamPacket();

        /// <summary>
        /// Live xml and packet number.
        /// </summary>
        [Property]
        private LiveStreamPacket _currentValues2 = new LiveStreamPacket();

        /// <summary>
        /// Live xml and packet number.
        /// </summary>
        [Property]
        private LiveStreamPackets _dataList1 = new LiveStreamPackets();

        /// <summary>
        /// Live xml and packet number.
        /// </summary>
        [Property]
        private LiveStreamPackets _dataList2 = new LiveStreamPackets();

        /// <summary>
        /// Column of eather the 1st (static) or 2nd (dynamic) graph
        /// </summary>
        [Property]
        private int _firstAxleColumnSpan;

        /// <summary>
        /// Start/Stop test is running.
        /// </summary>
        [Property]
        private bool _isRunning;

        /// <summary>
        /// Is checkpoint passed.
        /// </summary>
        [Property]
        private bool _passed;

        /// <summary>
        /// Question section enabled.
        /// </summary>
        [Property]
        private bool _questionEnabled;

        /// <summary>
        /// Result of the checkpoint.
        /// </summary>
        [Property]
        private CheckpointResult _result;

        /// <summary>
        /// Second column visible.
        /// </summary>
        [Property]
        private bool _secondAxleVisible;

        /// <summary>
        /// The graphs to be shown.
        /// </summary>
        [Property]
        private ShowInChart _showInChart;

        /// <summary>
        /// Display total result.
        /// </summary>
        [Property]
        private bool _showTotalResult;

        /// <summary>
        /// The weight for the graph.
        /// </summary>
        [Property]
        private int _weightMax;

        /// <summary>
        /// Show 2nd graph for Pressures.
        /// </summary>
        [Property]
        private bool _showPressureButton;

        /// <summary>
        /// Not enough size for both graphs.
        /// </summary>
        [Property]
        private bool _isPhone;

        /// <summary>
        /// Show Pressure panel.
        /// </summary>
        [Property]
        private bool _showPressurePanel;

        /// <summary>
        /// Show brake panel.
        /// </summary>
        [Property]
        private bool _showBrakePanel;

        /// <summary>
        /// Data is plausible.
        /// </summary>
        [PropertyCallMethod(nameof(SetResult), MethodArgs = "value")]
        [Property]
        private bool _valuesArePlausible;

        /// <summary>
        /// The layout element for save process.
        /// </summary>
        [Property]
        private LayoutElement _layoutElement = new LayoutElement();

        /// <summary>
        /// Called by OnNavigatedTo.
        /// </summary>
        public void Attach()
        {
            Logger.LogDebug("called by OnNavigatingTo");
            // Returns early when this object is already the handler, so repeated navigation
            // neither subscribes twice nor wipes a finished run's results.
            if (TestController.CheckpointHandler == this)
            {
                return;
            }

            TestController.CheckpointHandler = this;
            EventAggregator.RegisterSubscriber(this);
            // ResetValues also sends a stop command, so a stream left running from an earlier
            // visit is stopped.
            ResetValues();
        }

        /// <summary>
        /// Called by OnNavigatedFrom.
        /// </summary>
        public void Detach()
        {
            Logger.LogDebug("called by OnNavigatingFrom");
            // Writes the backing field, so the generated setter is skipped: no change notification
            // and no call to SetResult.
            _valuesArePlausible = false;
            // Only clears the handler if it still points here, so it does not detach a different
            // checkpoint that has already attached.
            if (TestController.CheckpointHandler == this)
            {
                TestController.CheckpointHandler = null;
                Logger.LogDebug("detached");
            }

            EventAggregator.UnregisterSubscriber(this);
        }

        /// <summary>
        /// Received packet on Primary
        /// </summary>
        /// <param name="receive"></param>
        public void HandlePrimaryReceive(IAwnSend receive)
        {
            LiveStreamPacket LSPacket = default;
            var xml = receive.Data.Data;
            try
            {
                // A packet that fails validation is dropped here; ValidatePacket has already
                // recorded the failure.
                if (ValidatePacket(xml))
                {
                    LSPacket = LiveStreamParser.Parse(xml);
                    // A null parse result counts as a parse error and is reported with the raw
                    // XML.
                    if (LSPacket == null)
                    {
                        HandleXmlErrorDetected(null, xml);
                        return;
                    }

                    // A parsed packet without a data element is taken to be an error element from
                    // the device.
                    if (LSPacket.Data == null)
                    {
                        HandleErrorElement(xml);
                        return;
                    }

                    // Device numbers greater than zero are taken over as they stand; otherwise the
                    // counter goes on from the last one. For example, after packet 7 a packet
                    // numbered 0 gets running number 8.
                    if (LSPacket.Data.No > 0)
                    {
                        RunningNumber = LSPacket.Data.No;
                        LSPacket.RunningNumber = LSPacket.Data.No;
                    }
                    else
                    {
                        RunningNumber++;
                        LSPacket.RunningNumber = RunningNumber;
                    }

                    // Axle numbers other than 0, 1 and 2 are neither shown nor stored, but they
                    // are still logged and a packet numbered 0 still ends the run.
                    switch (LSPacket.Data.Axle)
                    {
                        case 0:
                        case 1:
                            CurrentValues = LSPacket;
                            // The list is changed in place through its field, so only the list's
                            // own change handling can refresh the chart.
                            _dataList1.Add(xml, LSPacket);

                            // reset wieght max if required
                            if (LSPacket.Data.AxleWeight > WeightMax)
                            {
                                WeightMax += 5000;
                            }

                            if (_dataList1.HasAnyPressure)
                            {
                                // The button is offered only on narrow layouts, because on wide
                                // layouts ResetValues already shows the pressure panel beside the
                                // brake panel.
                                ShowPressureButton = IsPhone;
                            }

                            break;
                        case 2:
                            CurrentValues2 = LSPacket;
                            DataList2.Add(xml, LSPacket);
                            if (DataList2.HasAnyPressure)
                            {
                                ShowPressureButton = IsPhone;
                            }

                            break;
                    }

                    Logger.LogDebug("Packet number {No}, Axle {Axle}", LSPacket.Data.No, LSPacket.Data.Axle);
                    // Packet number 0 marks the last packet of the stream; IsFinished stops a
                    // second packet 0 from finishing the run again.
                    if (LSPacket.Data.No == 0 && !IsFinished)
                    {
                        PostProcessPacket(true, LSPacket);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception while handling the packet counts as a parse error and stops the
                // stream without flagging a connection break.
                HandleXmlErrorDetected(e, xml);
                StopAndHandleError(false);
            }
        }

        /// <summary>
        /// Handle exceptions during parse and PostProcess of received packets.
        /// </summary>
        /// <param name="e"></param>
        private void HandleXmlErrorDetected(Exception? e, string? msg)
        {
            // The packet is marked invalid on every call, even when the error has already been
            // reported.
            DataValid = false;
            // The two result items are added only for the first parse error of a run; the
            // exception text below is still logged on every call.
            if (!Error.HasFlag(DetectedError.XmlParseError))
            {
                Error |= DetectedError.XmlParseError;
                // The error details come from the parser's state after its last failed parse.
                string info = $"{LiveStreamParser.ErrorMessage} at {LiveStreamParser.ErrorPosition}, Element {LiveStreamParser.ErrorElement}: ";
                AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                        string.Format(ResourceLoader.GetString("XmlXCheckFailedUnexpected"), info),
                        false, false, true));
                AddResult(new CheckpointItem(ResourceLoader.GetString("FaultyXmlPaket"),
                    msg,
                    false, false, false));
                Logger.LogError("info={Info}", info);
            }

            if (e != null)
            {
                var msg2 = e.ToString();
                Logger.LogError("msg={Msg}", msg2);
            }
        }
        
        #region abstract RxWindow

        /// <summary>
        /// Received packet on Secondary
        /// </summary>
        /// <param name="receive"></param>
        public void HandleSecondaryReceive(IAwnSend receive)
        {
            // Packets on the secondary channel are only logged and never change state.
            Logger.LogDebug("UNEXPECTED?? {receive.Data.Data}", receive.Data.Data);
        }
        
        /// <summary>
        /// Received packet on data
        /// </summary>
        /// <param name="receive"></param>
        public void HandleNotificationReceive(IAwnSend receive)
        {
            try
            {
                // Without a connected DUT there is no stream to watch, so the notification is
                // ignored.
                if (TestController.Dut is null)
                    return;

                if (!TestController.Dut.IsConnected)
                    return;

                // A notification that starts with '-' and contains LIVESTREAM/ followed by the
                // DUT's DLoc, compared without regard to case, is taken as the device's stream
                // going away.
                var rawdata = $"LIVESTREAM/{TestController.Dut.DLoc}";
                var data = receive.Data.Data;
                Logger.LogDebug("data={data}", data);
                if (data.Contains(rawdata, StringComparison.OrdinalIgnoreCase) && data.StartsWith('-'))
                {
                    Logger.LogDebug("Connection lost");
                    EventAggregator.Publish(new DutSelectionChangedEvent(TestController.Dut.DLoc, false));
                    // CanStart depends on the DUT's connection state, so the start button has to
                    // be re-evaluated here.
                    StartCommand.RaiseCanExecuteChanged();

                    if (IsRunning)
                    {
                        // A running test ends with a failing connection-break item; when no test
                        // is running, only a non-failing notice is recorded.
                        StopAndHandleError(true);
                    }
                    else
                    {
                        AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                            ResourceLoader.GetString("ConnectionBreak"),
                            true, true, false));
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError("{e}", e.ToString());
            }
        }

        #endregion abstract RxWindow

        private void CheckForResults()
        {
            // The data counts as complete when brake force and slip are present in the first list
            // and speed is present too, except on old implementations where speed may be missing.
            bool success = TestController.Dut != null &&
                           DataList1 is {HasBrakeforce: true, HasSlip: true} &&
                           (DataList1.HasSpeed || TestController.Dut.IsOldImplementation);
            Dut? dut = TestController.Dut;

            // On four-wheel DUTs one item is added per axle list, and both items use the success
            // computed from the first list.
            if (dut is {Is4Wheel: true})
            {
                // Add results
                string valueNames = DataList1.GetValueNames();
                // These items go straight to Result, so they are not written to the debug log the
                // way items added through AddResult are.
                Result?.AddItem(new CheckpointItem(ResourceLoader.GetString(success ? "TransmittedValues" : "TransmittedValuesIncomplete"),
                    valueNames,
                    success, false, true));

                valueNames = DataList2.GetValueNames();
                Result?.AddItem(new CheckpointItem(ResourceLoader.GetString(success ? "TransmittedValues" : "TransmittedValuesIncomplete"),
                    valueNames,
                    success, false, true));
            }
            else
            {
                // Add Results
                var valueNames = DataList1.GetValueNames();
                Result?.AddItem(new CheckpointItem(ResourceLoader.GetString(success ? "TransmittedValues" : "TransmittedValuesIncomplete"),
                    valueNames,
                    success, false, true));
            }

            // Incomplete data removes the "ReceivedValidData" item and the question section that
            // would otherwise follow.
            if (!success)
            {
                DataValid = false;
            }
        }

        /// <summary>
        /// Add a result.
        /// </summary>
        /// <param name="checkpointItem"></param>
        private void AddResult(CheckpointItem checkpointItem)
        {
            // Items are always logged, even while Result is null and the item is discarded.
            Logger.LogDebug("{item.Title}, {item.Description}, Valid={item.Valid}",
                checkpointItem.Title, checkpointItem.Description, checkpointItem.Valid);
            if (Result != null)
            {
                Result.AddItem(checkpointItem);
            }
        }

        /// <summary>
        /// Show Pressure/slip.
        /// </summary>
        [Command(CanExecuteMethod = nameof(CanShowPressure))]
        private void ShowPressures()
        {
            // On a phone the panels take turns; on wider screens both panels stay visible.
            ShowPressurePanel = true;
            ShowBrakePanel = !IsPhone;
        }

        /// <summary>
        /// Command can execute.
        /// </summary>
        /// <returns></returns>
        [CommandInvalidate(nameof(ShowPressureButton))]
        private bool CanShowPressure()
        {
            // Re-evaluated whenever ShowPressureButton changes, through the CommandInvalidate
            // attribute.
            return ShowPressureButton;
        }

        /// <summary>
        /// Show Brakes/Speed.
        /// </summary>
        [Command]
        private void ShowBrakes()
        {
            // The mirror of ShowPressures: the brake panel is always shown and the pressure panel
            // stays visible only when not on a phone.
            ShowPressurePanel = !IsPhone;
            ShowBrakePanel = true;
        }

        /// <summary>
        /// Start the test.
        /// </summary>
        [Command(CanExecuteMethod = nameof(CanStart))]
        private void Start()
        {
            // ResetValues stops any stream that is still running and clears the results before the
            // new start command is sent.
            ResetValues();
            // Writes the backing field, so SetResult is not called, and notifies the view itself.
            _valuesArePlausible = false;
            OnPropertyChanged(nameof(ValuesArePlausible));

            // Both axle displays get the same initialised packet as placeholder values until data
            // arrives.
            LiveStreamPacket value = new LiveStreamPacket().Init();
            CurrentValues = value;
            CurrentValues2 = value;
            // Stays false if StartResolution returns early because there is no DUT, so Stop stays
            // disabled and Start stays available.
            IsRunning = false;
            IsFinished = false;
            StartResolution();

            EventAggregator.Publish(new CheckpointStartedEvent(ResourceLoader.GetString("Checkpoint2"),
                DateTime.Now));
        }

        /// <summary>
        /// Reset values, results and charts.
        /// </summary>
        private void ResetValues()
        {
            // Sends a stop command first, so packets from an earlier run do not mix into the
            // cleared lists.
            StopResolution();
            QuestionEnabled = false;
            Result?.Reset();
            // Reads Passed back from the freshly reset Result; it falls back to false when there
            // is no Result.
            Passed = Result?.Passed ?? false;
            _dataList1.Reset();
            _dataList2.Reset();
            DataValid = true;
            // These assignments go to backing fields, which skips the generated change
            // notification for these values.
            _currentValues = new LiveStreamPacket();
            _currentValues2 = new LiveStreamPacket();
            QuestionItem = null;
            // The chart's weight limit starts at 5000, and HandlePrimaryReceive raises it in steps
            // of 5000.
            _weightMax = 5000;
            RunningNumber = 0;
            ShowTotalResult = false;
            ShowBrakePanel = true;
            ShowPressurePanel = !IsPhone;
            ShowPressureButton = false;
            Error = DetectedError.None;

            var d = TestController.Dut;
            // Four-wheel DUTs get two half-width charts; all others get one chart across both
            // columns with the second hidden.
            if (d != null && d.Is4Wheel)
            {
                FirstAxleColumnSpan = 1;
                SecondAxleVisible = true;
            }
            else
            {
                FirstAxleColumnSpan = 2;
                SecondAxleVisible = false;
            }

            // OnInitialize normally creates the chart settings already; this covers the case where
            // they are missing.
            if (ShowInChart == null)
            {
                ShowInChart = new ShowInChart() { ResourceLoader = ResourceLoader };
            }

            // The rear series start hidden; on a plate tester slip is hidden as well, and rear
            // brake force and speed are shown only on four-wheel plate testers.
            ShowInChart.BrakeForceRear = false;
            ShowInChart.SpeedRear = false;
            ShowInChart.SlipRear = false;
            d = TestController.Dut;
            if (d != null && d.IsPlateTester)
            {
                ShowInChart.Slip = false;
                ShowInChart.SlipRear = false;
                if (TestController.Dut.Is4Wheel)
                {
                    ShowInChart.BrakeForceRear = true;
                    ShowInChart.SpeedRear = true;
                }
            }
        }

        /// <summary>
        /// Stop the test.
        /// </summary>
        [Command(CanExecuteMethod = nameof(CanStop))]
        private void Stop()
        {
            Dut? dut = TestController.Dut;
            // For DUTs whose old implementation is accepted, and which are not plate testers, a
            // manual stop finishes the run like the last packet does, but with a "ManualStop" item
            // instead of the packet-0 checks.
            if (dut != null && dut.IsOldImplementationAccepted && !dut.IsPlateTester)
            {
                PostProcessPacket(false, null);
                return;
            }
            else
            {
                // Any other DUT records a failing item because packet 0 never arrived, and the
                // total result stays hidden.
                StopResolution();
                CheckForResults();
                AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                    ResourceLoader.GetString("NoPacket0StoppedManually"),
                    false, false, true));
                ShowTotalResult = false;
            }

            // PostProcessPacket has published its own event; this one ends the other path.
            EventAggregator.Publish(new CheckpointFinishedEvent(ResourceLoader.GetString("Checkpoint2"),
                Result?.Passed ?? false,
                DateTime.Now));
        }

        /// <summary>
        /// Start live view before test.
        /// </summary>
        private void StartResolution()
        {
            if (TestController.Dut is null) return;
            // A maximum resolution of 0 is sent as 1; any other value is sent unchanged and shown
            // in the result item.
            int deviceNo = TestController.Dut.MaxResolution;
            if (deviceNo == 0)
            {
                deviceNo = 1;
            }

            var raw = AwnLivestreamController.CreateCommand(TestController.Dut.DLoc, "start", TestController.Dut.IsOldImplementation, TestController.Target, deviceNo);
            TestController.SendToNetworkOnPrimary(raw, true);
            // Set only after the start command has gone out, which enables Stop and disables Start
            // through their CanExecute methods.
            IsRunning = true;
            AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                string.Format(ResourceLoader.GetString("ResolutionMaxValue"), deviceNo),
                true, false, true));
        }

        /// <summary>
        /// Stop live transmission
        /// </summary>
        private void StopResolution()
        {
            // The stop command goes out only when the DUT has a non-empty DLoc, but IsRunning is
            // cleared in every case.
            if (!string.IsNullOrEmpty(TestController.Dut?.DLoc))
            {
                var livestream = AwnLivestreamController.CreateCommand(TestController.Dut.DLoc, "stop", TestController.Dut.IsOldImplementation,
                    TestController.Target,
                    3);
                TestController.SendToNetworkOnPrimary(livestream, true);
            }

            IsRunning = false;
        }

        /// <summary>
        /// Handle error tag from live transmission
        /// </summary>
        /// <param name="xml"></param>
        private void HandleErrorElement(string xml)
        {
            LivestreamError? err = null;
            // The error value is logged when present and later shown as 0 when missing.
            err = LiveStreamParser.ParseError(xml);
            if (err is {Error: not null})
            {
                Logger.LogError("Error: {Value} in {xml}", err.Error.Value, xml);
            }

            if (!IsFinished)
            {
                var dut = TestController.Dut;
                // For old-implementation DUTs an error element before the end acts as the end of
                // the stream: the data received so far is evaluated and the error is shown only as
                // a notice.
                if ((dut is {IsOldImplementation: true}))
                {
                    DisplayLastPackets(err?.Error?.Value);
                    return;
                }
            }

            // In all other cases the error element fails the checkpoint with its error number and
            // stops the stream.
            AddResult(new CheckpointItem(
                ResourceLoader.GetString("Plausibility"),
                string.Format(ResourceLoader.GetString("EStoppedWithError"), err?.Error?.Value ?? 0),
                false, false, true));
            StopAndHandleError(false);
        }

        /// <summary>
        /// Called by an error element. (Only old dut.)
        /// </summary>
        /// <param name="err"></param>
        private void DisplayLastPackets(int? err)
        {
            // Follows the same steps as PostProcessPacket without the packet-0 checks, adding the
            // error number as a non-failing notice.
            StopResolution();
            CheckForResults();
            if (DataValid)
            {
                AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                    ResourceLoader.GetString("ReceivedValidData"),
                    true, false, true));
                QuestionEnabled = true;
            }

            AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                string.Format(ResourceLoader.GetString("WStoppedWithError"), err ?? 0),
                true, true, false));
            IsFinished = true;
            // Records "not plausible" as the default answer until the user confirms the values
            // through ValuesArePlausible.
            SetResult(false);
        }

        /// <summary>
        /// Validate received packet.
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        private bool ValidatePacket(string xml)
        {
            // With no schema or no DUT, packets are accepted without checks.
            if (SchemaLiveStream is null) return true;
            if (TestController.Dut is null) return true;
            // Once a packet passes the schema, its wheel data is checked for left-only or
            // right-only transmission.
            if (SchemaLiveStream.ValidateSchema(TestController.Dut.IsOldImplementation, TestController.Dut.IsPlateTester, xml))
            {
                CheckSingleWheel(SchemaLiveStream.Wheels);
                return true;
            }

            // An old-implementation packet that fails validation and has no wheels is accepted as
            // empty, and a notice is recorded once per run.
            if (TestController.Dut.IsOldImplementation && SchemaLiveStream.Wheels == 0)
            {
                if (!Error.HasFlag(DetectedError.NoData))
                {
                    Error |= DetectedError.NoData;
                    AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                        ResourceLoader.GetString("EmptyDataStartM"),
                        false, true, false));
                }

                return true;
            }

            // From here the packet is rejected; only the first schema failure of a run adds result
            // items, and later ones just return false.
            DataValid = false;
            if (Error.HasFlag(DetectedError.SchemaValidation))
            {
                return false;
            }

            Error |= DetectedError.SchemaValidation;
            // RunningNumber has not been updated for this packet yet, so the message carries the
            // previous packet's number: after packet 41, a faulty packet is reported as 41.
            var msg = string.Format(ResourceLoader.GetString("ErrorWithPacketNumber"), RunningNumber, SchemaLiveStream.Error);
            AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                msg,
                false, false, true));
            AddResult(new CheckpointItem(ResourceLoader.GetString("FaultyXmlPaket"),
                xml,
                false, false, false));
            return false;
        }


        /// <summary>
        /// Check for wheels.
        /// </summary>
        /// <param name="wheelsFound"></param>
        private void CheckSingleWheel(Wheels wheelsFound)
        {
            // Each single-wheel case is reported once per run as a non-failing notice, tracked by
            // its own error flag.
            if (wheelsFound == Wheels.Left &&
                !Error.HasFlag(DetectedError.OnlyLeft))
            {
                Error |= DetectedError.OnlyLeft;
                AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                    ResourceLoader.GetString("SingleLeft"),
                    true, true, false));
                return;
            }

            if (wheelsFound == Wheels.Right &&
                !Error.HasFlag(DetectedError.OnlyRight))
            {
                Error |= DetectedError.OnlyRight;
                AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                    ResourceLoader.GetString("SingleRight"),
                    true, true, false));
            }
        }

        /// <summary>
        /// Finish after the last packet or a manual stop.
        /// </summary>
        private void PostProcessPacket(bool ok, LiveStreamPacket? msg)
        {
            // The stream is stopped and completeness is checked before DataValid is read, because
            // CheckForResults may still clear it.
            StopResolution();
            CheckForResults();

            if (DataValid)
            {
                AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                    ResourceLoader.GetString("ReceivedValidData"),
                    true, false, true));
                // ok is true when packet 0 arrived and false for a manual stop, which adds
                // "ManualStop" instead.
                if (ok)
                {
                    AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                        ResourceLoader.GetString("ReceivedPacket0"),
                        true, false, true));

                    // Speed codes are read from the left wheel when present, otherwise from the
                    // right wheel.
                    if ((msg?.Data?.Left) != null)
                    {
                        CheckSpeed(msg.Data.Left);
                    }
                    else if ((msg?.Data?.Right) != null)
                    {
                        CheckSpeed(msg.Data.Right);
                    }
                }
                else
                {
                    AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                        ResourceLoader.GetString("ManualStop"),
                        true, false, true));
                }

                // The question section opens only for valid data, so the user can confirm
                // plausibility only then.
                QuestionEnabled = true;
            }

            IsFinished = true;
            // Starts from "not plausible" and publishes the finished event; the user's answer
            // later replaces that item.
            SetResult(false);
        }

        /// <summary>
        /// Check speed.
        /// </summary>
        /// <param name="peek"></param>
        private void CheckSpeed(Values peek)
        {
            // The speed is truncated to an integer and compared against the codes -1, -2 and -3,
            // each of which adds a non-failing notice; any other speed adds nothing. For example,
            // -1.4 truncates to -1.
            if ((int) peek.Speed == -1)
            {
                AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                    ResourceLoader.GetString("NoSpeed"),
                    true, true, false));
                return;
            }

            if ((int) peek.Speed == -2)
            {
                AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                    ResourceLoader.GetString("DriveUpSpeed8"),
                    true, true, false));
                return;
            }
            if ((int) peek.Speed == -3)
            {
                AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                    ResourceLoader.GetString("DriveUpSpeed12"),
                    true, true, false));
            }
        }

        /// <summary>
        /// Invalidate start button
        /// </summary>
        /// <returns></returns>
        [CommandInvalidate(nameof(IsRunning))]
        private bool CanStart()
        {
            Dut? dut = TestController.Dut;
            if (dut == null)
                return false;

            // Needs a connected DUT and no running test; it is re-evaluated whenever IsRunning
            // changes, and HandleNotificationReceive re-evaluates it after a connection loss.
            return dut.IsConnected && (!IsRunning);
        }

        /// <summary>
        /// Invalidate stop button
        /// </summary>
        /// <returns></returns>
        [CommandInvalidate(nameof(IsRunning))]
        private bool CanStop()
        {
            // Re-evaluated whenever IsRunning changes.
            return IsRunning;
        }

        /// <summary>
        /// Called by a connection break and parse errors.
        /// </summary>
        /// <param name="connectionBreak"></param>
        private void StopAndHandleError(bool connectionBreak = false)
        {
            StopResolution();
            // A connection break always adds its failing item; otherwise "ReceivedInvalidData" is
            // added only while DataValid is still true, so repeated failures add it once.
            if (connectionBreak)
            {
                AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                    ResourceLoader.GetString("ConnectionBreak"),
                    false, false, true));
            }
            else if (DataValid)
            {
                AddResult(new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                    ResourceLoader.GetString("ReceivedInvalidData"),
                    false, false, true));
                DataValid = false;
            }

            // Does not set IsFinished, so a later packet 0 could still run PostProcessPacket.
            EventAggregator.Publish(new CheckpointFinishedEvent(ResourceLoader.GetString("Checkpoint2"),
                Result?.Passed ?? false,
                DateTime.Now));
        }

        /// <summary>
        /// Sets values-plausible/implausibel.
        /// </summary>
        /// <param name="value"></param>
        private void SetResult(bool value)
        {
            // The first answer of a run is added to Result, and later answers replace the tracked
            // item, so only one plausibility answer is kept.
            var item = QuestionItem;

            CheckpointItem newItem = value
                ? new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                    ResourceLoader.GetString("DisplayedValuesArePlausible"),
                    true, false, true)
                : new CheckpointItem(ResourceLoader.GetString("Plausibility"),
                    ResourceLoader.GetString("DisplayedValuesAreNotPlausible"),
                    false, false, true);

            if (item != null)
            {
                ReplaceResult(item, newItem);
            }
            else
            {
                AddResult(newItem);
            }

            QuestionItem = newItem;
            // Passed is read back from Result after the change, so every earlier failing item
            // still counts against the total.
            Passed = Result?.Passed ?? false;
            ShowTotalResult = true;
            // Published on every answer, so listeners always see the latest pass/fail state.
            EventAggregator.Publish(new CheckpointFinishedEvent(ResourceLoader.GetString("Checkpoint2"),
                Result?.Passed ?? false,
                DateTime.Now));
        }

        /// <summary>
        /// Replace a results.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="c"></param>
        private void ReplaceResult(CheckpointItem item, CheckpointItem c)
        {
            // Only the new item is logged; the replaced item is not.
            Logger.LogDebug("{item.Title}, {item.Description}, Valid={item.Valid}",
                c.Title, c.Description, c.Valid);
            if (Result != null)
            {
                // The replacement is lost when Result is null, yet SetResult still tracks the new
                // item.
                Result.ReplaceItem(item, c);
            }
        }

        partial void OnInitialize()
        {
            // MvvmGen calls this during construction after the injected services are set; Result
            // is assigned through its field before any view binds to it.
            Logger.LogDebug("init");
            ShowInChart = new ShowInChart() { ResourceLoader = ResourceLoader };
            _result = new CheckpointResult(ResourceLoader.GetString("Checkpoint2"));
            // Loads the live stream schema from the path the infrastructure provides;
            // ValidatePacket uses it for every packet.
            SchemaLiveStream = new SchemaValidator(Infrastructure.XsdSchemaPath);
            ShowBrakePanel = true;
            ShowPressurePanel = !IsPhone;
            ShowPressureButton = false;

            // Uses the same layout rule as ResetValues, so the layout is correct before the first
            // Attach.
            var dut = TestController.Dut;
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
        }
    }
}
