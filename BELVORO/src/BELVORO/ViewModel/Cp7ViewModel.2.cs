/*
 * Runs a checkpoint that starts a livestream on the device under test, waits for the NETMAN
 * address to change, then checks that the device reconnects with its transmission stopped and that
 * the transmission can be started again. Attach registers this object as the controller's
 * checkpoint handler and calls CheckPointStartRequests, which resets all state, sends a start
 * command and starts a one-second timer. Primary messages, notifications, NetmanHasChangedEvent
 * and each timer tick update shared flags and call HandlePhase, a state machine that moves through
 * Phase0 to Phase6. Each outcome is added to Result as a CheckpointItem, and StopFinished ends the
 * run, sends a stop command and publishes CheckpointFinishedEvent.
 */
using System;
using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using BELVORO.Data.Interfaces;
using BELVORO.Data.LiveStream;
using BELVORO.Data.Model;
using BELVORO.Data.Parser;
using AxoNet.AwnCore;
using AxoNet.AwnCore.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml;
using MvvmGen;
using MvvmGen.Events;
using MvvmGen.ViewModels;
using Windows.ApplicationModel.Resources;

namespace BELVORO.ViewModel
{
    [Inject(typeof(ITestController))]
    [Inject(typeof(AwnLivestreamController))]
    [Inject(typeof(NetworkConfigParser))]
    [Inject(typeof(IEventAggregator))]
    [ViewModel]
    public partial class Cp7ViewModel : ViewModelBase, ICheckpointHandler, IEventSubscriber<NetmanHasChangedEvent>
    {
        /// <summary>
        /// Countdown for NETMAN change (90 seconds)
        /// </summary>
        [Property] private int countDownUntilNetmanChange;

        /// <summary>
        /// Countdown used after the NETMAN change (60 seconds)
        /// </summary>
        [Property] private int countDownUntilReconnect;

        /// <summary>
        /// Whether the connection to the DUT exists or not.
        /// </summary>
        [Property] private bool dutIsConnected = true;

        /// <summary>
        /// Indicator if a test run is executed.
        /// Used to disable buttons in the MainPage to avoid starting another test or cancelling current test.
        /// </summary>
        [Property] private bool isRunning;

        /// <summary>
        /// Countdown text for NETMAN change
        /// </summary>
        [Property] private string netmanChangeCountDownText;

        /// <summary>
        /// Whether or not the checkpoint has passed
        /// </summary>
        [Property] private bool passed;

        /// <summary>
        /// Countdown text used while waiting for the reconnect
        /// </summary>
        [Property] private string reconnectCountDownText;

        /// <summary>
        /// Result with Checkpoint item(s)
        /// </summary>
        [Property] private CheckpointResult result;

        /// <summary>
        /// Whether or not to show the timeout for the second NETMAN
        /// </summary>
        [Property] private Visibility showOtherNetman;

        /// <summary>
        /// Whether or not to show the items for the reconnect
        /// </summary>
        [Property] private Visibility showReconnectItems;

        /// <summary>
        /// Whether to show the total result (success/fail)
        /// </summary>
        [Property] private Visibility showTotalResult = Visibility.Collapsed;

        /// <summary>
        /// The current phase of the check point test.
        /// </summary>
        [Property] private NetmanChangeState phase;

        private readonly ResourceLoader resourceLoader = new ResourceLoader();
        private ILogger<Cp7ViewModel> logger;

        /// <summary>
        /// Counts start commands sent while waiting for the transmission in Phase0 and Phase6.
        /// CheckPointStartRequests and Phase5 reset it, and so does StopTimer when the timer was
        /// running.
        /// </summary>
        private int resendCounter;
        /// <summary>
        /// NETMAN address captured at test start. OnEvent compares new addresses against it, and
        /// Phase2 shows it as the old side of the change.
        /// </summary>
        private string oldNetmanAddress;

        /// <summary>
        /// Ticks once per second after StartTimer. Each tick decrements the active countdown and
        /// drives HandlePhase, so phases that wait still advance even when no messages arrive.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer();
        /// <summary>
        /// Set by an Incoming message on the primary channel and cleared after every tick. It
        /// therefore reads true only if traffic arrived since the previous tick. Volatile so writes
        /// from message handlers and the timer are seen by the next read.
        /// </summary>
        private volatile bool transmissionIsRunning;
        /// <summary>
        /// Set only by OnEvent when a connected NETMAN differs from oldNetmanAddress. Cleared when
        /// a run starts.
        /// </summary>
        private volatile bool netmanHasChanged;

        /// <summary>
        /// The checkpoint that this ViewModel implements.
        /// </summary>
        public Checkpoint CurrentCheckpoint => Checkpoint.Cp7Netman;

        partial void OnInitialize()
        {
            // The logger comes from the app-wide service provider and may be null, which is why
            // every log call is null-conditional.
            logger = App.ServiceProvider.GetService<ILogger<Cp7ViewModel>>();
            logger?.LogDebug("init");

            Result = new CheckpointResult(resourceLoader.GetString("Checkpoint7"));

            // The handler is attached once here. StartTimer and StopTimer only start and stop the
            // timer, so ticks are never handled twice.
            timer.Tick += OnTimerTick;
        }

        public void HandlePrimaryReceive(IAwnSend e)
        {
            // A data file is a configuration reply to SendQueryConfig. It carries the connected
            // services and decides DutIsConnected.
            if (e.Reference.Id == AwnReferenceId.Data && e.Data is IAwnFile file)
            {
                // Update DUT connection status from the received file
                UpdateConnectionStatus(file);
            }

            // Only the first Incoming message after each tick calls HandlePhase. Later ones are
            // ignored until OnTimerTick clears the flag, which limits phase steps to about one per
            // second of traffic.
            if (e.Reference.Id == AwnReferenceId.Incoming && transmissionIsRunning == false)
            {
                transmissionIsRunning = true;
                logger?.LogDebug("TransmissionIsRunning={TransmissionIsRunning}", transmissionIsRunning);
                HandlePhase();
            }
        }

        public void HandleSecondaryReceive(IAwnSend e)
        {
            logger?.LogDebug("UNEXPECTED?? {Data}", e.Data.Data);
        }

        public void HandleNotificationReceive(IAwnSend e)
        {
            HandleNotification(e);
        }

        public void Attach()
        {
            // Repeated Attach calls while already attached do nothing, so a running test is not
            // restarted.
            if (TestController.CheckpointHandler == this)
            {
                return;
            }

            TestController.CheckpointHandler = this;
            EventAggregator.RegisterSubscriber(this);
            CheckPointStartRequests();
        }

        public void Detach()
        {
            logger?.LogDebug("called by OnNavigatingFrom");

            if (TestController.CheckpointHandler == this)
            {
                TestController.CheckpointHandler = null;
                logger?.LogDebug("detached");
            }

            // The subscription is removed, and a stop command goes out whatever phase the test is
            // in, so leaving the page ends any livestream this test started.
            EventAggregator.UnregisterSubscriber(this);
            StopTimer();
            SendStopCommand();
        }

        private void StopFinished()
        {
            // Phase7 has no case in HandlePhase, so any later input or tick only logs and never
            // changes the result.
            phase = NetmanChangeState.Phase7;

            StopTimer();
            SendStopCommand();

            IsRunning = false;
            // Passed requires a result object. It reflects Result.Passed, which depends on the
            // items added during the run.
            Passed = Result is not null && Result.Passed;
            ShowTotalResult = Visibility.Visible;

            EventAggregator.Publish(new CheckpointFinishedEvent(resourceLoader.GetString("Checkpoint7"), Passed, DateTime.Now));
        }

        /// <summary>
        /// Check whether the DUT is listed in the connected services and update the phase.
        /// </summary>
        /// <param name="e">the .XML file</param>
        private void UpdateConnectionStatus(IAwnFile e)
        {
            // Extracts the device locations listed in the received configuration. If the DUT's
            // DLoc is missing, or no DUT is set, the DUT counts as disconnected.
            var currentDLocs = NetworkConfigParser.ParseConfigIntoDeviceDLoc(e, [], null);

            if (TestController.Dut is not null && currentDLocs.Contains(TestController.Dut.DLoc))
            {
                logger?.LogDebug("Found {DLoc} in connected services -> Connected", TestController.Dut?.DLoc);
                DutIsConnected = true;
            }
            else
            {
                logger?.LogDebug("Found no {DLoc} in connected services -> Disconnected", TestController.Dut?.DLoc);
                DutIsConnected = false;
            }

            // fromQueryResponse stops Phase4 from sending another query in direct answer to this
            // reply. Without it, every reply would trigger a new query immediately.
            HandlePhase(fromQueryResponse: true);
        }

        private void HandleNotification(IAwnSend e)
        {
            // If no DUT is set, the concatenation yields just the prefix. Any livestream
            // notification would then match.
            var livestream = "LIVESTREAM/" + TestController.Dut?.DLoc;
            var data = e.Data.Data;

            logger?.LogDebug("data={Data}", data);

            if (data.Contains(livestream, StringComparison.OrdinalIgnoreCase) == false)
            {
                return;
            }

            // A leading '-' reports that the DUT's livestream service went away, and '+' reports
            // that it appeared. Other notifications for the DUT are ignored.
            if (data.StartsWith('-'))
            {
                DutIsConnected = false;
                HandlePhase();
            }
            else if (data.StartsWith('+'))
            {
                DutIsConnected = true;
                HandlePhase();
            }
        }

        private void HandlePhase(bool fromQueryResponse = false)
        {
            logger?.LogDebug("state={Phase}, DutIsConnected={DutIsConnected}, NetmanHasChanged={NetmanHasChanged}, TransmissionIsRunning={TransmissionIsRunning}", Phase, DutIsConnected, netmanHasChanged, transmissionIsRunning);

            switch (Phase)
            {
                // 0 Start the transmission and wait until it is running
                case NetmanChangeState.Phase0:
                    // DutIsConnected starts as true, so this fails only if a notification or query
                    // reported a disconnect before the transmission was seen.
                    if (DutIsConnected == false)
                    {
                        AddItem(new CheckpointItem(resourceLoader.GetString("NetmanChange"), resourceLoader.GetString("RestoreNotConnected"), false, false, true));
                        StopFinished();
                    }
                    else if (transmissionIsRunning)
                    {
                        // Advances to Phase1, which adds the "running" item on the next call.
                        phase++;
                        ShowOtherNetman = Visibility.Visible;
                    }
                    else
                    {
                        SendStartCommand();

                        // The post-increment compares the old value. Starting from 0, calls six
                        // through seven see 5 and then 6, so the seventh unanswered attempt fails
                        // with a timeout, roughly seven seconds of ticks.
                        if (resendCounter++ > 5)
                        {
                            AddItem(new CheckpointItem(resourceLoader.GetString("NetmanChange"), resourceLoader.GetString("TimeoutAfterStart"), false, false, true));
                            StopFinished();
                        }
                    }
                    break;
                // 1 Transmission is running
                case NetmanChangeState.Phase1:
                    AddItem(new CheckpointItem(resourceLoader.GetString("NetmanChange"), resourceLoader.GetString("TransmissionRunning"), true, false, true));
                    phase++;
                    break;
                // 2 Wait for NETMAN change
                case NetmanChangeState.Phase2:
                    // The countdown is shared with Phase0 and Phase1, so the 90 seconds include
                    // the wait for the initial transmission. When it reaches 0 without a NETMAN
                    // change, the run fails.
                    if (netmanHasChanged)
                    {
                        Phase++;
                        AddItem(new CheckpointItem(resourceLoader.GetString("NetmanChange"), resourceLoader.GetString("NetmanHasChanged") + " " + oldNetmanAddress + " -> " + TestController.NetmanAddress, true, false, true));
                    }
                    else if (CountDownUntilNetmanChange == 0)
                    {
                        logger?.LogDebug("No NETMAN change detected");
                        IsRunning = false;
                        AddItem(new CheckpointItem(resourceLoader.GetString("NetmanChange"), resourceLoader.GetString("NoNetmanChange"), false, false, true));
                        StopFinished();
                    }

                    // update UI
                    NetmanChangeCountDownText = string.Format(resourceLoader.GetString("WaitForNetmanChange"), CountDownUntilNetmanChange);
                    break;
                // 3 NETMAN has changed, show the reconnect items
                case NetmanChangeState.Phase3:
                    ShowReconnectItems = Visibility.Visible;
                    Phase++;
                    break;
                // 4 Wait for the DUT to reconnect, the transmission must have stopped
                case NetmanChangeState.Phase4:
                    // The DUT must come back before CountDownUntilReconnect reaches 0. Reconnect
                    // is reported by a '+' notification or by a query reply listing its DLoc.
                    if (DutIsConnected)
                    {
                        Phase++;

                        // Traffic seen since the last tick means the livestream survived the
                        // NETMAN change. This check expects it to have stopped, so the run fails
                        // here.
                        if (transmissionIsRunning)
                        {
                            AddItem(new CheckpointItem(resourceLoader.GetString("NetmanChange"), resourceLoader.GetString("StillSendingAfterReconnect"), false, false, true));
                            StopFinished();
                        }
                        else
                        {
                            AddItem(new CheckpointItem(resourceLoader.GetString("NetmanChange"), resourceLoader.GetString("ReconnectOK"), true, false, true));
                            AddItem(new CheckpointItem(resourceLoader.GetString("NetmanChange"), resourceLoader.GetString("TransmissionStopped"), true, false, true));
                        }

                        // Passed is refreshed without ending the run, because Phase5 and Phase6
                        // still have to restart the transmission.
                        Passed = Result is not null && Result.Passed;
                    }
                    else
                    {
                        // While disconnected, each tick or notification asks the controller for
                        // active services. The reply comes back through HandlePrimaryReceive.
                        if (fromQueryResponse == false)
                        {
                            SendQueryConfig();
                        }

                        if (CountDownUntilReconnect == 0)
                        {
                            AddItem(new CheckpointItem(resourceLoader.GetString("NetmanChange"), resourceLoader.GetString("ReconnectFailed"), false, false, true));
                            StopFinished();
                        }
                    }

                    // update UI
                    ReconnectCountDownText = string.Format(resourceLoader.GetString("WaitForReconnect"), CountDownUntilReconnect);
                    break;
                // 5 Restart the transmission
                case NetmanChangeState.Phase5:
                    // The timer is stopped, and SendStartCommand then restarts it. Because
                    // StopTimer resets resendCounter only when the timer was running, the explicit
                    // reset below is still needed.
                    StopTimer();
                    SendStartCommand();
                    resendCounter = 0;
                    phase++;
                    break;
                // 6 Wait until the restarted transmission is running
                case NetmanChangeState.Phase6:
                    // No countdown guards this phase. Only the resend limit ends an unanswered
                    // restart.
                    if (transmissionIsRunning)
                    {
                        AddItem(new CheckpointItem(resourceLoader.GetString("NetmanChange"), resourceLoader.GetString("TransmissionRestartPossible"), true, false, true));
                        StopFinished();
                    }
                    else
                    {
                        SendStartCommand();

                        // Same limit as Phase0: the seventh consecutive attempt without traffic
                        // fails.
                        if (resendCounter++ > 5)
                        {
                            AddItem(new CheckpointItem(resourceLoader.GetString("NetmanChange"), resourceLoader.GetString("TimeoutAfterStart"), false, false, true));
                            StopFinished();
                        }
                    }
                    break;
            }

            logger?.LogDebug("CountDownUntilNetmanChange={CountDownUntilNetmanChange}, CountDownUntilReconnect={CountDownUntilReconnect}", CountDownUntilNetmanChange, CountDownUntilReconnect);
        }

        private void AddItem(CheckpointItem item)
        {
            logger?.LogDebug("{Title}, {Description}, Valid={Valid}", item.Title, item.Description, item.Valid);

            // Items are dropped when Result is null.
            Result?.AddItem(item);
        }

        [Command(CanExecuteMethod = nameof(CanRestart))]
        private void RepeatTest()
        {
            // Resets and reruns the checkpoint exactly as Attach does, without changing the
            // handler registration.
            CheckPointStartRequests();
        }

        [CommandInvalidate(nameof(IsRunning))]
        private bool CanRestart()
        {
            // CommandInvalidate re-evaluates this whenever IsRunning changes, so the repeat button
            // is disabled during a run.
            return IsRunning == false;
        }

        /// <summary>
        /// Request for the DUT to report its Active Transactions.
        /// </summary>
        private void SendQueryConfig()
        {
            logger?.LogDebug("QueryConfig");

            // Replies arrive on the primary channel as data files and are handled by
            // UpdateConnectionStatus.
            TestController.QueryActiveServices(true);
        }

        private void SendStartCommand()
        {
            if (TestController.Dut is null)
            {
                return;
            }

            // A start command carries the DUT's implementation flag and the controller's target.
            // With no DUT set, nothing is sent and the timer is not restarted.
            var command = AwnLivestreamController.CreateCommand(TestController.Dut.DLoc, "start", TestController.Dut.IsOldImplementation, TestController.Target, 2);
            TestController.SendToNetworkOnPrimary(command, true);

            // Every start restarts the timer, so a full second passes before the next tick checks
            // for traffic.
            StartTimer();
        }

        private void SendStopCommand()
        {
            if (TestController.Dut is null)
            {
                return;
            }

            // A stop command always uses the new-implementation flag and an empty target, unlike
            // the start command.
            var command = AwnLivestreamController.CreateCommand(TestController.Dut.DLoc, "stop", false, "", 3);
            TestController.SendToNetworkOnPrimary(command, true);
        }

        private void CheckPointStartRequests()
        {
            logger?.LogDebug("-------- start Cp7 --------");

            resendCounter = 0;
            transmissionIsRunning = false;
            // The address is captured before the start command so that any later NETMAN with a
            // different address counts as a change.
            oldNetmanAddress = TestController.NetmanAddress;

            Phase = NetmanChangeState.Phase0;
            // With one tick per second, these allow about 90 seconds until the NETMAN change and
            // 60 seconds for the reconnect.
            CountDownUntilNetmanChange = 90;
            CountDownUntilReconnect = 60;

            NetmanChangeCountDownText = string.Empty;
            ReconnectCountDownText = string.Empty;

            ShowReconnectItems = Visibility.Collapsed;
            ShowOtherNetman = Visibility.Collapsed;

            Result?.Reset();
            Passed = Result is not null && Result.Passed;

            // The DUT is assumed connected until a notification, query reply or disconnect event
            // says otherwise.
            DutIsConnected = true;
            IsRunning = true;
            netmanHasChanged = false;

            ShowTotalResult = Visibility.Collapsed;

            SendStartCommand();
            // SendStartCommand already started the timer, or it returned early when there is no
            // DUT. This call makes sure ticks run in both cases.
            StartTimer();

            logger?.LogDebug("Old NETMAN={OldNetman}", oldNetmanAddress);

            EventAggregator.Publish(new CheckpointStartedEvent(resourceLoader.GetString("Checkpoint7"), DateTime.Now));
        }

        private void StartTimer()
        {
            // Stopping first restarts the one-second interval from now, even when the timer was
            // already running.
            timer.Stop();
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Start();
            logger?.LogDebug("Timer started");
        }

        private void StopTimer()
        {
            if (timer.IsEnabled)
            {
                timer.Stop();
                logger?.LogDebug("Timer stopped");
                resendCounter = 0;
            }
        }

        private void OnTimerTick(object? sender, object e)
        {
            // Decrease the CountDown of the current phase
            int current;

            // Phase0 to Phase2 consume the NETMAN countdown, and Phase3 onward consume the
            // reconnect countdown. This relies on the enum's phase order.
            if (Phase < NetmanChangeState.Phase3)
            {
                current = CountDownUntilNetmanChange;
                // The countdown stops at 0 rather than going negative, so the checks for 0 in
                // Phase2 and Phase4 keep matching on later ticks.
                if (current > 0)
                {
                    CountDownUntilNetmanChange = current - 1;
                }
            }
            else
            {
                current = CountDownUntilReconnect;
                if (current > 0)
                {
                    CountDownUntilReconnect = current - 1;
                }
            }

            HandlePhase();

            // Cleared after HandlePhase has read it, so the next tick sees true only if an
            // Incoming message arrives in between.
            transmissionIsRunning = false;
        }

        public void OnEvent(NetmanHasChangedEvent e)
        {
            logger?.LogDebug("NETMAN={NetmanAddress}, connected={IsConnected}", e.NetmanAddress, e.IsConnected);

            if (e.IsConnected)
            {
                // A connected event that repeats the original address does nothing. Only a
                // different address counts as a change, and the next phase step is taken at once.
                if (e.NetmanAddress != oldNetmanAddress)
                {
                    netmanHasChanged = true;
                    HandlePhase();
                }
            }
            else
            {
                // A disconnected NETMAN marks the DUT as gone and the transmission as stopped.
                // HandlePhase is not called here, so the next tick or message acts on it.
                DutIsConnected = false;
                transmissionIsRunning = false;
                logger?.LogDebug("TransmissionIsRunning={TransmissionIsRunning}", transmissionIsRunning);
            }
        }
    }
}
