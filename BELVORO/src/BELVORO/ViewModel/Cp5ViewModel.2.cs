/*
 * Runs a connection-break checkpoint as a step-by-step state machine. It asks the device under
 * test (Dut) to start a live stream, waits for the Dut to disconnect, and then disables the
 * primary service. After that it waits for the Dut to reconnect, re-enables the service and checks
 * that transmission can start again. Attach registers the view model with TestController, which
 * then calls the three receive handlers; a one-second DispatcherTimer also ticks. Each of these
 * calls ConnectionEstablish, which advances Phase one step using the shared flags DutIsConnected,
 * m_DataReceived and _duplicateService. Each outcome adds a CheckpointItem to Result, and
 * CheckIsFinished stops the timer and stream and publishes the finished event.
 */
namespace BELVORO.ViewModel;

using AxoNet.AwnCore;
using AxoNet.AwnCore.Interfaces;

using MvvmGen;
using MvvmGen.Commands;
using MvvmGen.Events;
using MvvmGen.ViewModels;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using BELVORO.Data.Interfaces;
using BELVORO.Data.LiveStream;
using BELVORO.Data.Model;
using BELVORO.Data.Parser;

using Windows.ApplicationModel.Resources;

using System;

using Microsoft.UI.Xaml;


    [Inject(typeof(ITestController))]
    [Inject(typeof(AwnLivestreamController))]
    [ViewModel]
    [Inject(typeof(IWelvalixService))]
    [Inject(typeof(NetworkConfigParser))]
    [Inject(typeof(IEventAggregator))]
    public partial class Cp5ViewModel : ViewModelBase, ICheckpointHandler
    {
        /// <summary>
        /// Only primary sends carrying this reference id count as stream data; HandlePrimaryReceive
        /// ignores every other id.
        /// </summary>
        private const AwnReferenceId PrimaryDataReferenceId = (AwnReferenceId)76;

        private readonly ResourceLoader _localizer = new ResourceLoader();
        /// <summary>
        /// Assigned in OnInitialize from the application's service provider; it may stay null, so
        /// every use goes through the null-conditional operator.
        /// </summary>
        private ILogger<Cp4ViewModel>? Logger;
        /// <summary>
        /// Counts start attempts made without data. It is reset only in Restart, so attempts in
        /// Waiting_for_transmission_start also count toward the Send_STOP limit.
        /// </summary>
        private int counter = 0;
        /// <summary>
        /// Ticks once per second after StartTimer and drives both countdowns through OnTimerTick.
        /// </summary>
        Microsoft.UI.Xaml.DispatcherTimer disconnectTimer = new Microsoft.UI.Xaml.DispatcherTimer();
        /// <summary>
        /// Set when stream data arrives and cleared by OnTimerTick after each step, so it means
        /// "data since the last tick".
        /// </summary>
        private bool m_DataReceived = false;

        /// <summary>
        /// Set by a '+' notification for the primary service's own location and cleared only by
        /// Restart.
        /// </summary>
        private bool _duplicateService = false;

        [Property]
        private int _countDownUntilDisconnect = 0;

        [Property]
        private int _countDownUntilReconnect = 0;

        [Property]
        private string _disconnectCountDownText;

        [Property]
        private bool _dutIsConnected = false;

        [Property]
        private bool _isRunning = false;

        [Property]
        private bool _passed = false;

        [Property]
        private ConnectionEstablishmentState _phase;

        [Property]
        private string _reconnectCountDownText;

        [Property]
        private CheckpointResult? _result;

        [Property]
        private Visibility _showDisconnectDut;

        [Property]
        private Visibility _showReconnectItems;

        [Property]
        private Visibility _showTotalResult;


        public Checkpoint CurrentCheckpoint => Checkpoint.Cp5_ConnectionBreak;

        /// <summary>
        /// The first matching send within a tick window steps the machine at once rather than
        /// waiting for the timer; later sends in the same window are dropped by the flag check.
        /// </summary>
        public void HandlePrimaryReceive(IAwnSend e)
        {
            if (e.Reference.Id != PrimaryDataReferenceId)
                return;
            if (m_DataReceived)
                return;
            m_DataReceived = true;
            ConnectionEstablish();
        }

        /// <summary>
        /// Secondary data is logged as unexpected but still counts as received data for the current
        /// phase.
        /// </summary>
        public void HandleSecondaryReceive(IAwnSend e)
        {
            Logger?.LogDebug("UNEXPECTED! {Data}", e.Data.Data);
            m_DataReceived = true;
            ConnectionEstablish();
        }

        public void HandleNotificationReceive(IAwnSend e)
        {
            Dut_NotificationReceived(e);
        }

        /// <summary>
        /// Guards against re-registering and restarting a run while this instance is already the
        /// active handler.
        /// </summary>
        public void Attach()
        {
            if (TestController.CheckpointHandler == this)
                return;
            TestController.CheckpointHandler = this;
            EventAggregator.RegisterSubscriber(this);
            Restart();
        }

        /// <summary>
        /// Clears the handler only if no other handler has replaced it. It re-enables the primary
        /// service in case the run was left between Disable_PrimaryService and
        /// Restore_Primary_Service.
        /// </summary>
        public void Detach()
        {
            Logger?.LogDebug("called by OnNavigatingFrom");
            if (TestController.CheckpointHandler == this) {
                TestController.CheckpointHandler = null;
                Logger?.LogDebug("detached");
            }
            EventAggregator.UnregisterSubscriber(this);
            StopTimer();
            HandleIpcStopSending();
            if (!WelvalixService.PrimaryService.Active) {
                Logger?.LogDebug("PrimaryService re-enabled");
                WelvalixService.PrimaryService.Active = true;
            }
        }

        private void AddCheckpointItem(CheckpointItem item)
        {
            Logger?.LogDebug("{Title}, {Description}, Valid={Valid}", item.Title, item.Description, item.Valid);
            Result?.AddItem(item);
        }

        /// <summary>
        /// CommandInvalidate re-evaluates the RepeatTest command whenever IsRunning changes, so a
        /// repeat is possible only between runs.
        /// </summary>
        [CommandInvalidate(nameof(IsRunning))]
        private bool CanRestart()
        {
            return !IsRunning;
        }

        private void CheckIsFinished()
        {
            Logger?.LogDebug("CheckIsFinished in state {Phase}", Phase);

            // Moves to the final state, so any later ConnectionEstablish call takes the
            // Checkpoint_is_finished branch.
            _phase = ConnectionEstablishmentState.Checkpoint_is_finished;
            IsRunning = false;
            StopTimer();
            HandleIpcStopSending();
            // Passed is true only if Result exists and reports passed; a null Result gives false.
            Passed = Result is { Passed:true };
            ShowTotalResult = Visibility.Visible;

            EventAggregator.Publish(new CheckpointFinishedEvent(_localizer.GetString("Checkpoint5"), Passed, DateTime.Now));
        }

        private void Dut_NotificationReceived(IAwnSend e)
        {
            string dutConnUrl = "LIVESTREAM/" + TestController.Dut?.DLoc;
            string connUrl = "LIVESTREAM/" + WelvalixService.PrimaryService.DLoc;
            string data = e.Data.Data;
            Logger?.LogDebug("data={Data}", data);

            // The Dut's location is matched case-insensitively. A leading '-' marks a disconnect
            // and a leading '+' marks a connect, and either one steps the machine at once.
            if (data.Contains(dutConnUrl, StringComparison.OrdinalIgnoreCase)) {
                if (data.StartsWith('-')) {
                    DutIsConnected = false;
                    ConnectionEstablish();
                }
                if (data.StartsWith('+')) {
                    DutIsConnected = true;
                    ConnectionEstablish();
                }
            }

            // A connect notification naming the primary service's own location sets the duplicate
            // flag, which fails the Wait_for_dut_connect phase.
            if (data.Contains(connUrl, StringComparison.OrdinalIgnoreCase) && data.StartsWith('+')) {
                _duplicateService = true;
                ConnectionEstablish();
            }
        }

        /// <summary>
        /// Performs one step per call. Phase++ moves to the next enum value, so the flow depends on
        /// the enum's member order.
        /// </summary>
        private void ConnectionEstablish()
        {
            Logger?.LogDebug("state={Phase}, DutIsConnected={DutIsConnected}, m_DataReceived={DataReceived}, m_DuplicateService={DuplicateService}", Phase , DutIsConnected, m_DataReceived, _duplicateService);

            switch (Phase) {
                case ConnectionEstablishmentState.Waiting_for_transmission_start:
                    // DutIsConnected starts true in Restart, so this fails only if a '-'
                    // notification arrives before any data.
                    if (!DutIsConnected) {
                        AddCheckpointItem(new CheckpointItem(_localizer.GetString("ConnectionBreak"), _localizer.GetString("RestoreNotConnected"), false, silent: true));
                        CheckIsFinished();
                    } else if (m_DataReceived) {
                        // Clears Result before recording the first pass item, so the run's items
                        // begin here.
                        Result?.Reset();
                        AddCheckpointItem(new CheckpointItem(_localizer.GetString("ConnectionBreak"), _localizer.GetString("TransmissionRunning"), true, silent: true));
                        // Restarts the timer so the disconnect countdown starts from a full
                        // one-second interval.
                        StartTimer();
                        ShowDisconnectDut = Visibility.Visible;
                        Phase++;
                    } else {
                        Logger?.LogDebug("Waiting for transmission to start");
                        HandleStartSending();
                        // The post-increment compares the old value: values 0 to 5 retry, and the
                        // seventh call without data (old value 6) times out.
                        if (counter++ > 5) {
                            AddCheckpointItem(new CheckpointItem(_localizer.GetString("ConnectionBreak"), _localizer.GetString("TimeoutAfterStart"), false, silent: true));
                            CheckIsFinished();
                        }
                    }
                    DisconnectCountDownText = string.Format(_localizer.GetString("WaitForDisconnect"), CountDownUntilDisconnect);
                    break;

                case ConnectionEstablishmentState.Wait_for_dut_disconnect:
                    if (!DutIsConnected) {
                        // Drops data seen before the disconnect, so only data arriving after it
                        // can fail the reconnect check.
                        m_DataReceived = false;
                        Phase++;
                        AddCheckpointItem(new CheckpointItem(_localizer.GetString("ConnectionBreak"), _localizer.GetString("DisconnectOK"), true, silent: true));
                    } else {
                        // With the countdown starting at 90, start is re-sent at 90, 80 and so on
                        // down to 0. At 0 the step fails because the Dut never disconnected.
                        if (CountDownUntilDisconnect % 10 == 0) {
                            HandleStartSending();
                        }
                        if (CountDownUntilDisconnect == 0) {
                            Logger?.LogDebug("Dut is still connected!");
                            AddCheckpointItem(new CheckpointItem(_localizer.GetString("ConnectionBreak"), _localizer.GetString("StillConnected"), false, silent: true));
                            CheckIsFinished();
                        }
                    }
                    DisconnectCountDownText = string.Format(_localizer.GetString("WaitForDisconnect"), CountDownUntilDisconnect);
                    break;

                case ConnectionEstablishmentState.Disable_PrimaryService:
                    // Runs on the first call after the disconnect, usually the next tick, and
                    // advances unconditionally.
                    ShowReconnectItems = Visibility.Visible;
                    Logger?.LogDebug("PrimaryService disabled");
                    WelvalixService.PrimaryService.Active = false;
                    Phase++;
                    break;

                case ConnectionEstablishmentState.Wait_for_dut_connect:
                    // The primary service is told to stop over the secondary network before the
                    // checkpoint fails.
                    if (_duplicateService) {
                        AddCheckpointItem(new CheckpointItem(_localizer.GetString("ConnectionBreak"), _localizer.GetString("StillSendingAfterReconnect"), false, silent: true));
                        HandleIpcStop();
                        CheckIsFinished();
                    } else if (DutIsConnected) {
                        Phase++;
                        // Data arriving in the same tick window as the reconnect, while the
                        // primary service is still disabled, counts as a failure.
                        if (m_DataReceived) {
                            AddCheckpointItem(new CheckpointItem(_localizer.GetString("ConnectionBreak"), _localizer.GetString("StillSendingAfterReconnect"), false, silent: true));
                            CheckIsFinished();
                        } else {
                            AddCheckpointItem(new CheckpointItem(_localizer.GetString("ConnectionBreak"), _localizer.GetString("ReconnectOK"), true, silent: true));
                        }
                    } else if (CountDownUntilReconnect == 0) {
                        AddCheckpointItem(new CheckpointItem(_localizer.GetString("ConnectionBreak"), _localizer.GetString("ReconnectFailed"), false, silent: true));
                        CheckIsFinished();
                    }
                    ReconnectCountDownText = string.Format(_localizer.GetString("WaitForReconnect"), CountDownUntilReconnect);
                    break;

                case ConnectionEstablishmentState.Restore_Primary_Service:
                    // This step may take two calls: the first re-enables the service, and the next
                    // sees it active, clears the data flag and sends start.
                    if (WelvalixService.PrimaryService.Active) {
                        m_DataReceived = false;
                        HandleStartSending();
                        Phase++;
                    } else {
                        Logger?.LogDebug("PrimaryService re-enabled");
                        WelvalixService.PrimaryService.Active = true;
                    }
                    ReconnectCountDownText = string.Format(_localizer.GetString("WaitForReconnect"), CountDownUntilReconnect);
                    break;

                case ConnectionEstablishmentState.Send_STOP:
                    // Data received since the last tick proves the stream restarted. The stream is
                    // stopped, and the next call finishes the checkpoint.
                    if (m_DataReceived) {
                        AddCheckpointItem(new CheckpointItem(_localizer.GetString("ConnectionBreak"), _localizer.GetString("TransmissionRestartPossible"), true, silent: true));
                        HandleIpcStopSending();
                        _phase++;
                    } else {
                        HandleStartSending();
                        // Shares the seven-call limit with the first phase because counter is not
                        // reset between them.
                        if (counter++ > 5) {
                            ReconnectCountDownText = string.Format(_localizer.GetString("WaitForReconnect"), CountDownUntilReconnect);
                            AddCheckpointItem(new CheckpointItem(_localizer.GetString("ConnectionBreak"), _localizer.GetString("TimeoutAfterStart"), false, silent: true));
                            CheckIsFinished();
                        }
                    }
                    break;

                case ConnectionEstablishmentState.Checkpoint_is_finished:
                    // Makes sure the primary service ends the run enabled before the result is
                    // published again.
                    if (!WelvalixService.PrimaryService.Active) {
                        Logger?.LogDebug("PrimaryService re-enabled");
                        WelvalixService.PrimaryService.Active = true;
                    }
                    CheckIsFinished();
                    break;

                default:
                    break;
            }

            Logger?.LogDebug("CountDownUntilDisconnect={CountDownUntilDisconnect}, CountDownUntilReconnect={CountDownUntilReconnect}", CountDownUntilDisconnect, CountDownUntilReconnect);
        }

        private void HandleIpcStop()
        {
            // Addresses the primary service's own location and sends over the secondary network.
            var ncNew = AwnLivestreamController.CreateCommand(WelvalixService.PrimaryService.DLoc, "stop", false, "");
            TestController.SendToNetworkOnSecondary(ncNew, true);
        }

        private void HandleIpcStopSending()
        {
            if (TestController.Dut is not null) {
                // Addresses the Dut's location over the primary network; with no Dut, only a log
                // entry is written.
                var ncNew = AwnLivestreamController.CreateCommand(TestController.Dut.DLoc, "stop", false, "");
                TestController.SendToNetworkOnPrimary(ncNew, true);
            } else {
                Logger?.LogDebug("Dut is null");
            }
        }

        partial void OnInitialize()
        {
            // MvvmGen's initialize hook runs once per instance, so the Tick handler below is
            // attached only once.
            Logger = App.ServiceProvider.GetService<ILogger<Cp4ViewModel>>();
            Logger?.LogDebug("init");
            // Writes the backing field directly, and Result keeps this instance; Restart and Reset
            // only clear its items.
            _result = new CheckpointResult(_localizer.GetString("Checkpoint5"));
            disconnectTimer.Tick += OnTimerTick;
        }

        /// <summary>
        /// Only one countdown runs per tick, chosen by DutIsConnected, and it stops at 0. Example:
        /// connected with 1 left gives 0, and ConnectionEstablish then sees 0.
        /// </summary>
        private void OnTimerTick(object? sender, object e)
        {
            if (DutIsConnected) {
                if (CountDownUntilDisconnect > 0) {
                    CountDownUntilDisconnect--;
                }
            } else if (CountDownUntilReconnect > 0) {
                CountDownUntilReconnect--;
            }

            ConnectionEstablish();
            // Cleared after the step so each tick judges only data that arrived since the previous
            // tick.
            m_DataReceived = false;
        }

        [Command(CanExecuteMethod = nameof(CanRestart))]
        private void RepeatTest()
        {
            Restart();
        }

        /// <summary>
        /// Resets every flag, countdown and visibility before sending start and starting the timer,
        /// so no stale state reaches the first step.
        /// </summary>
        private void Restart()
        {
            Logger?.LogDebug("-------- start Cp5 --------");
            counter = 0;

            m_DataReceived = false;
            _duplicateService = false;
            ShowTotalResult = Visibility.Collapsed;
            Phase = ConnectionEstablishmentState.Waiting_for_transmission_start;

            // With the one-second interval these give 90 seconds each for the disconnect and the
            // reconnect.
            CountDownUntilDisconnect = 90;
            CountDownUntilReconnect = 90;
            DisconnectCountDownText = string.Empty;
            ReconnectCountDownText = string.Empty;
            ShowReconnectItems = Visibility.Collapsed;
            ShowDisconnectDut = Visibility.Collapsed;

            Result?.Reset();
            Passed = Result is { Passed: true };
            DutIsConnected = true;
            IsRunning = true;

            // The first start request goes out immediately; later retries come from
            // ConnectionEstablish.
            HandleStartSending();
            StartTimer();

            EventAggregator.Publish(new CheckpointStartedEvent(_localizer.GetString("Checkpoint5"), DateTime.Now));
        }

        private void HandleStartSending()
        {
            if (TestController.Dut is not null) {
                // The start command carries the Dut's IsOldImplementation flag and
                // TestController.Target.
                var ncNew = AwnLivestreamController.CreateCommand(TestController.Dut.DLoc, "start", TestController.Dut.IsOldImplementation, TestController.Target);
                TestController.SendToNetworkOnPrimary(ncNew, true);
            } else {
                Logger?.LogDebug("Dut is null");
            }
        }

        private void StartTimer()
        {
            // Stopping first makes a repeated call restart the one-second interval from zero
            // instead of keeping the old phase.
            disconnectTimer.Stop();
            disconnectTimer.Interval = TimeSpan.FromSeconds(1);
            disconnectTimer.Start();
            Logger?.LogDebug("Timer started");
        }

        private void StopTimer()
        {
            // Stops and logs only when the timer is running, so repeated calls from
            // CheckIsFinished and Detach stay quiet.
            if (!disconnectTimer.IsEnabled) return;
            disconnectTimer.Stop();
            Logger?.LogDebug("Timer stopped");
        }

}
