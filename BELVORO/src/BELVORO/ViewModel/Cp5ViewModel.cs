/*
 * Runs the disconnect and reconnect checkpoint as a state machine stepped by Process, which is
 * called from a one-second DispatcherTimer tick and from each incoming stream or notification
 * message. The receive handlers set the shared flags m_DataReceived, DutIsConnected and
 * m_DuplicateService. Each tick counts down the active 90-second window and then clears
 * m_DataReceived, so that flag means data seen since the last tick. Each phase either records a
 * passing CheckpointItem and advances Phase, or records a failure and calls CheckIsFinished, which
 * stops the timer and the Dut and publishes the outcome. Attach must come first, since it installs
 * this handler with the TestController, subscribes to events and calls Restart.
 */
using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using BELVORO.Data.Interfaces;
using BELVORO.Data.LiveStream;
using BELVORO.Data.Model;
using BELVORO.Data.Parser;
using CyneRa.AwnCore;
using CyneRa.AwnCore.Interfaces;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml;

using MvvmGen;
using MvvmGen.Events;
using MvvmGen.ViewModels;

using Windows.ApplicationModel.Resources;

namespace BELVORO.ViewModel;

[ViewModel]
[Inject(typeof(IWelvalixService))]
[Inject(typeof(AwnLivestreamController))]
[Inject(typeof(IEventAggregator))]
[Inject(typeof(NetworkConfigParser))]
[Inject(typeof(ITestController))]
public partial class Cp5ViewModel : ViewModelBase, ICheckpointHandler {
    /// <summary>
    /// Loads the localized titles, messages, countdown formats and the checkpoint name used
    /// throughout.
    /// </summary>
    private readonly ResourceLoader _resourceLoader = new();
    public Checkpoint CurrentCheckpoint => Checkpoint.ConnectionBreak5;

    private ILogger<Cp4ViewModel>? _logger = null;
    /// <summary>
    /// Counts Process calls made while waiting for data, in Connected and again in TransmissionRestartPossible;
    /// Restart and Reconnected reset it, so each wait gets the whole allowance.
    /// </summary>
    private int m_ReceiveCountEcho;
    /// <summary>
    /// One-second tick source; its Tick handler is hooked once in OnInitialize, so repeated Attach
    /// and Restart calls only stop and start it.
    /// </summary>
    private DispatcherTimer m_Timer = new();

    #region Receive handling

    /// <summary>
    /// Set by the receive handlers and cleared after every tick and at some phase changes, so it
    /// means stream data arrived since the last check.
    /// </summary>
    private bool m_DataReceived;
    /// <summary>
    /// Raised when a notification reports the primary service connecting; WaitingForConnection treats
    /// it as a failure.
    /// </summary>
    private bool m_DuplicateService;

    /// <summary>
    /// Only DutData references count, and the guard runs Process only on the first packet after the
    /// flag was cleared, so a burst within one tick causes a single evaluation.
    /// </summary>
    public void HandlePrimaryReceive(IAwnSend e) {
        if (e.Reference.Id == AwnReferenceId.DutData) {
            if (!m_DataReceived) {
                m_DataReceived = true;
                Process();
            }
        }
    }

    /// <summary>
    /// Any secondary message counts as received data and runs Process without the guard used by the
    /// primary handler.
    /// </summary>
    public void HandleSecondaryReceive(IAwnSend e) {
        _logger?.LogDebug("UNEXPECTED! {Data}", e.Data.Data);
        m_DataReceived = true;
        Process();
    }

    public void HandleNotificationReceive(IAwnSend e) {
        CheckReceiveNotification(e);
    }

    #endregion
    #region Navigation

    /// <summary>
    /// Returns early when already the active handler, so a second Attach neither subscribes twice
    /// nor restarts a running checkpoint.
    /// </summary>
    public void Attach() {
        if (TestController.CheckpointHandler == this) {
            return;
        }

        TestController.CheckpointHandler = this;
        EventAggregator.RegisterSubscriber(this);
        Restart();
    }

    /// <summary>
    /// The handler slot is cleared only if it still points here, so another handler that took over
    /// stays installed; unsubscribing, the timer stop and the stop command always run, and a primary
    /// service that Disconnected switched off is switched back on.
    /// </summary>
    public void Detach() {
        _logger?.LogDebug("called by OnNavigatingFrom");

        if (TestController.CheckpointHandler == this) {
            TestController.CheckpointHandler = null;

            _logger?.LogDebug("detached");
        }

        EventAggregator.UnregisterSubscriber(this);
        StopTimer();
        DisableDut();
        EnablePrimaryService();
    }

    #endregion
    #region Checkpoint results

    private void AddResultItem(CheckpointItem item) {
        _logger?.LogDebug("{Title}, {Description}, Valid={Valid}", item.Title, item.Description, item.Valid);

        // Result is created in OnInitialize; without it the item is only logged.
        if (Result is null)
            return;

        Result.AddItem(item);
    }

    /// <summary>
    /// Reevaluated whenever IsRunning changes, so the repeat command is disabled while a run is in
    /// progress.
    /// </summary>
    [CommandInvalidate(nameof(IsRunning))]
    private bool CanRestart() => !IsRunning; // repeat buttion enable state

    private void CheckIsFinished() {
        _logger?.LogDebug("CheckIsFinished in state {Phase}", Phase);
        // Forcing Finished means any later Process call, such as one from a late notification, lands
        // in the Finished case, which runs this method only while the run is still going.
        _phase = ConnectionEstablishmentState.Finished;

        IsRunning = false;

        StopTimer();
        DisableDut();

        // A run that fails after Disconnected switched the primary service off switches it back on.
        EnablePrimaryService();

        // Passes only when a Result exists and reports Passed; a null Result counts as failed.
        Passed = Result is { Passed: true };
        ShowTotalResult = Visibility.Visible;

        // Notify the the end of the test
        EventAggregator.Publish(new CheckpointFinishedEvent(_resourceLoader.GetString("Checkpoint5"), Passed, DateTime.Now));
    }

    /// <summary>
    /// Notifications are matched by text: a message containing LIVESTREAM/ plus the Dut's DLoc
    /// marks it disconnected when it starts with '-' and connected when it starts with '+'. With a
    /// null Dut the prefix is just "LIVESTREAM/", so any livestream notification matches.
    /// </summary>
    private void CheckReceiveNotification(IAwnSend e) {
        string prefix = $"LIVESTREAM/{TestController.Dut?.DLoc}";
        string prefix2 = $"LIVESTREAM/{WelvalixService.PrimaryService.DLoc}";
        string receivedData = e.Data.Data;

        _logger?.LogDebug("data={Data}", receivedData);

        if (receivedData.Contains(prefix, StringComparison.OrdinalIgnoreCase))
        {
            if (receivedData.StartsWith('-'))
            {
                DutIsConnected = false;
                Process();
            }
            else if (receivedData.StartsWith('+'))
            {
                DutIsConnected = true;
                Process();
            }
        }

        // Checked independently of the block above, so one message can both update DutIsConnected
        // and raise the duplicate flag.
        if (receivedData.Contains(prefix2, StringComparison.OrdinalIgnoreCase) &&
            receivedData.StartsWith('+'))
        {
            m_DuplicateService = true;
            Process();
        }
    }
    #endregion
    #region Checkpoint procedure

    /// <summary>
    /// Phase++ moves to the next declared value of ConnectionEstablishmentState, so the step order
    /// depends on the enum declaring its values in the order of these cases.
    /// </summary>
    private void Process() {
        _logger?.LogDebug("state={Phase}, DutIsConnected={DutIsConnected}, m_DataReceived={DataReceived}, m_DuplicateService={DuplicateService}", Phase, DutIsConnected, m_DataReceived, m_DuplicateService);

        switch (Phase) {
            case ConnectionEstablishmentState.Connected:
                // DutIsConnected starts true after Restart, so this fails only when a '-'
                // notification arrived before any stream data.
                if (!DutIsConnected) {
                    AddResultItem(new CheckpointItem(
                                      _resourceLoader.GetString("ConnectionBreak"),
                                      _resourceLoader.GetString("RestoreNotConnected"),
                                      false,
                                      false,
                                      userRelevant: true));
                    CheckIsFinished();
                }
                else if (m_DataReceived) {
                    Result?.Reset();

                    AddResultItem(new CheckpointItem(
                                      _resourceLoader.GetString("ConnectionBreak"),
                                      _resourceLoader.GetString("TransmissionRunning"),
                                      true,
                                      false,
                                      userRelevant: true));
                    // Restarting the timer gives a full second before the next tick; from now on
                    // each tick counts down CountDownUntilDisconnect while the Dut stays
                    // connected.
                    StartTimer();
                    ShowDisconnectDut = Visibility.Visible;
                    Phase++;
                }
                else {
                    _logger?.LogDebug("Waiting for transmission to start");
                    EnableDut();

                    // The post-increment compares the old value: counts 0 through 5 keep waiting,
                    // so the seventh call without data fails, about seven seconds when only ticks
                    // call Process.
                    if (m_ReceiveCountEcho++ > 5) {
                        AddResultItem(new CheckpointItem(_resourceLoader.GetString("ConnectionBreak"), _resourceLoader.GetString("TimeoutAfterStart"), false, false, userRelevant: true));
                        CheckIsFinished();
                    }
                }

                DisconnectCountDownText = string.Format(_resourceLoader.GetString("WaitForDisconnect"), CountDownUntilDisconnect);
                break;
            case ConnectionEstablishmentState.WaitingForDisconnect:
                if (DutIsConnected) {
                    // Resends start at 90, 80 and so on down to 0 remaining; Process can run
                    // several times per second, so one value may resend more than once.
                    if (CountDownUntilDisconnect % 10 == 0) {
                        EnableDut();
                    }

                    if (CountDownUntilDisconnect == 0) {
                        _logger?.LogDebug("Dut is still connected!");
                        AddResultItem(new CheckpointItem(
                                          _resourceLoader.GetString("ConnectionBreak"),
                                          _resourceLoader.GetString("StillConnected"),
                                          false,
                                          false,
                                          userRelevant: true));
                        CheckIsFinished();
                    }
                }
                else {
                    // Cleared so data from before the drop is not mistaken for sending during the
                    // outage.
                    m_DataReceived = false;
                    Phase++;
                    AddResultItem(new CheckpointItem(
                        _resourceLoader.GetString("ConnectionBreak"),
                        _resourceLoader.GetString("DisconnectOK"),
                        true,
                        false,
                        userRelevant: true)
                    );
                }

                DisconnectCountDownText = string.Format(_resourceLoader.GetString("WaitForDisconnect"), CountDownUntilDisconnect);
                break;
            case ConnectionEstablishmentState.Disconnected:
                ShowReconnectItems = Visibility.Visible;
                _logger?.LogDebug("PrimaryService disabled");
                // Runs on the first call after the disconnect was seen; Reconnected switches the
                // service back on.
                WelvalixService.PrimaryService.Active = false;
                Phase++;
                break;
            case ConnectionEstablishmentState.WaitingForConnection:
                if (m_DuplicateService) {
                    AddResultItem(new CheckpointItem(
                                      _resourceLoader.GetString("ConnectionBreak"),
                                      _resourceLoader.GetString("StillSendingAfterReconnect"),
                                      false,
                                      false,
                                      userRelevant: true));
                    // The stop command for the primary service goes out on the secondary network
                    // before the run ends.
                    StopPrimaryService();
                    CheckIsFinished();
                }
                else if (DutIsConnected) {
                    // Advances before deciding; the failure branch calls CheckIsFinished, which
                    // overrides Phase with Finished.
                    Phase++;
                    // Data since the last tick, before the reconnect was reported, means the Dut
                    // kept sending while it was reported disconnected.
                    if (m_DataReceived) {
                        AddResultItem(new CheckpointItem(
                                          _resourceLoader.GetString("ConnectionBreak"),
                                          _resourceLoader.GetString("StillSendingAfterReconnect"),
                                          false,
                                          false,
                                          userRelevant: true));
                        CheckIsFinished();
                    }
                    else {
                        AddResultItem(new CheckpointItem(
                                          _resourceLoader.GetString("ConnectionBreak"),
                                          _resourceLoader.GetString("ReconnectOK"),
                                          true,
                                          false,
                                          userRelevant: true));
                    }
                }
                else if (CountDownUntilReconnect == 0) {
                    AddResultItem(new CheckpointItem(
                                      _resourceLoader.GetString("ConnectionBreak"),
                                      _resourceLoader.GetString("ReconnectFailed"),
                                      false,
                                      false,
                                      userRelevant: true));
                    CheckIsFinished();
                }

                ReconnectCountDownText = string.Format(_resourceLoader.GetString("WaitForReconnect"), CountDownUntilReconnect);
                break;
            case ConnectionEstablishmentState.Reconnected:
                // Takes two calls: the first reactivates the primary service, the next sees it
                // active, clears the data flag and the wait counter, sends start and moves on to
                // TransmissionRestartPossible.
                if (WelvalixService.PrimaryService.Active) {
                    m_DataReceived = false;
                    m_ReceiveCountEcho = 0;
                    EnableDut();
                    Phase++;
                }
                else {
                    _logger?.LogDebug("PrimaryService re-enabled");
                    WelvalixService.PrimaryService.Active = true;
                }

                ReconnectCountDownText = string.Format(_resourceLoader.GetString("WaitForReconnect"), CountDownUntilReconnect);
                break;
            case ConnectionEstablishmentState.TransmissionRestartPossible:
                // Any data after the start command passes; the Dut is stopped and Phase moves to
                // Finished, whose next Process call ends the run.
                if (m_DataReceived) {
                    AddResultItem(new CheckpointItem(
                                      _resourceLoader.GetString("ConnectionBreak"),
                                      _resourceLoader.GetString("TransmissionRestartPossible"),
                                      true,
                                      false,
                                      userRelevant: true));
                    DisableDut();
                    _phase++;
                }
                else {
                    EnableDut();

                    // Same limit and counter as Connected; Reconnected reset the counter.
                    if (m_ReceiveCountEcho++ > 5) {
                        ReconnectCountDownText = string.Format(_resourceLoader.GetString("WaitForReconnect"), CountDownUntilReconnect);
                        AddResultItem(new CheckpointItem(_resourceLoader.GetString("ConnectionBreak"), _resourceLoader.GetString("TimeoutAfterStart"), false, false, userRelevant: true));
                        CheckIsFinished();
                    }
                }
                break;
            case ConnectionEstablishmentState.Finished:
                // Reactivates the primary service if it is still inactive before finishing.
                EnablePrimaryService();

                if (IsRunning) {
                    CheckIsFinished();
                }
                break;
        }

        _logger?.LogDebug("CountDownUntilDisconnect={CountDownUntilDisconnect}, CountDownUntilReconnect={CountDownUntilReconnect}", CountDownUntilDisconnect, CountDownUntilReconnect);
    }

    /// <summary>
    /// Clears flags, counters, countdowns and panels, turns the Dut's stream on, starts the timer
    /// and publishes the start event.
    /// </summary>
    private void Restart() {
        _logger?.LogDebug("-------- start Cp5 --------");

        m_ReceiveCountEcho = 0;
        m_DataReceived = false;
        m_DuplicateService = false;

        ShowTotalResult = Visibility.Collapsed;
        Phase = ConnectionEstablishmentState.Connected;

        // Both windows are 90 ticks of one second each.
        CountDownUntilDisconnect = 90;
        CountDownUntilReconnect = 90;

        DisconnectCountDownText = string.Empty;
        ReconnectCountDownText = string.Empty;

        ShowReconnectItems = Visibility.Collapsed;
        ShowDisconnectDut = Visibility.Collapsed;

        if (Result is not null)
        {
            Result.Reset();
        }

        // Evaluated after the reset, so Passed reflects the cleared result at the start of the
        // run.
        Passed = Result is { Passed: true };
        // Assumed connected at start; only a '-' notification changes this before the phases do.
        DutIsConnected = true;
        IsRunning = true;

        EnableDut();
        StartTimer();

        EventAggregator.Publish(new CheckpointStartedEvent(_resourceLoader.GetString("Checkpoint5"), DateTime.Now));
    }

    #endregion
    #region Utilities

    /// <summary>
    /// Switches the primary service back on after Disconnected switched it off; does nothing while it is on.
    /// </summary>
    private void EnablePrimaryService() {
        if (!WelvalixService.PrimaryService.Active) {
            _logger?.LogDebug("PrimaryService re-enabled");
            WelvalixService.PrimaryService.Active = true;
        }
    }

    private void StopPrimaryService() {
        // Unlike the Dut commands, this one is sent on the secondary network.
        IAwnSend sendMessage = AwnLivestreamController.CreateCommand(WelvalixService.PrimaryService.DLoc, "stop", false, "", 3);
        TestController.SendToNetworkOnSecondary(sendMessage, true);
    }

    private void EnableDut() {
        if (TestController.Dut is null) {
            _logger?.LogDebug("Dut is null");
            return;
        }

        // Passes the Dut's IsOldImplementation flag and the controller's Target; a null Dut makes
        // this a logged no-op.
        IAwnSend sendMessage = AwnLivestreamController.CreateCommand(TestController.Dut.DLoc, "start", TestController.Dut.IsOldImplementation, TestController.Target, 3);
        TestController.SendToNetworkOnPrimary(sendMessage, true);
    }

    private void DisableDut() {
        if (TestController.Dut is null) {
            _logger?.LogDebug("Dut is null");
            return;
        }

        IAwnSend sendMessage = AwnLivestreamController.CreateCommand(TestController.Dut.DLoc, "stop", false, "", 3);
        TestController.SendToNetworkOnPrimary(sendMessage, true);
    }

    /// <summary>
    /// Stopping first restarts the interval, so the next tick is a full second away even if the
    /// timer was already running.
    /// </summary>
    private void StartTimer() {
        m_Timer.Stop();
        m_Timer.Interval = TimeSpan.FromSeconds(1);
        m_Timer.Start();
        _logger?.LogDebug("Timer started");
    }

    [Command(CanExecuteMethod = "CanRestart")]
    private void RepeatTest() => Restart();

    private void StopTimer() {
        if (m_Timer.IsEnabled) {
            m_Timer.Stop();
            _logger?.LogDebug("Timer stopped");
        }
    }

    /// <summary>
    /// Counts down only the window that applies, disconnect while connected and reconnect
    /// otherwise, stopping at zero. Clearing m_DataReceived after Process makes each tick judge
    /// only data from the preceding second.
    /// </summary>
    private void TimerEventProcessor(object? myObject,
                                      object myEventArgs) {
        if (DutIsConnected) {
            if (CountDownUntilDisconnect > 0) {
                CountDownUntilDisconnect--;
            }
        }
        else if (CountDownUntilReconnect > 0) {
            CountDownUntilReconnect--;
        }

        Process();
        m_DataReceived = false;
    }
    #endregion
    #region Initialization
    /// <summary>
    /// MvvmGen calls this during construction; the result object and the single Tick subscription
    /// are created here.
    /// </summary>
    partial void OnInitialize() {
        _logger = App.ServiceProvider.GetService<ILogger<Cp4ViewModel>>();

        _logger?.LogDebug("init");

        _result = new CheckpointResult(_resourceLoader.GetString("Checkpoint5"));

        m_Timer.Tick += TimerEventProcessor;
    }
    #endregion
    #region DependencyProperties

    /// <summary>
    /// Seconds left before a still-connected Dut fails the checkpoint; Restart sets it to 90.
    /// </summary>
    [Property]
    private int _countDownUntilDisconnect = 0;

    /// <summary>
    /// Seconds left for the reconnect; reaching zero in WaitingForConnection fails the run.
    /// </summary>
    [Property]
    private int _countDownUntilReconnect = 0;

    [Property]
    private string _disconnectCountDownText = string.Empty;

    [Property]
    private bool _dutIsConnected;

    [Property]
    private bool _isRunning = false;

    [Property]
    private bool _passed;

    /// <summary>
    /// Current step; advanced with ++, so its values follow the enum's declaration order.
    /// </summary>
    [Property]
    private ConnectionEstablishmentState _phase;

    [Property]
    private string _reconnectCountDownText = string.Empty;

    [Property]
    private CheckpointResult? _result;

    [Property]
    private Visibility _showDisconnectDut;

    [Property]
    private Visibility _showReconnectItems;

    [Property]
    private Visibility _showTotalResult;
    #endregion
}
