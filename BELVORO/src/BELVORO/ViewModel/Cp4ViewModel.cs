/*
 * Runs a timed check that a connected device drops off, comes back and restarts its stream, as a
 * state machine fed by two inputs: a one-second timer and the device data and notifications the
 * test controller routes here once Attach has made this instance its checkpoint handler. Every
 * input ends in onConnectionEstablishmentStateChanged, which reads Phase, adds a pass or fail item
 * at each decision and moves Phase forward with ++. expectAnotherCommandForDisconnection resets
 * all state and publishes the start event. expectAnotherCommandForConnection stops the timer and
 * the stream and publishes the finish event with the overall result.
 */
using CyneRa.AwnCore.Interfaces;
using BELVORO.Data;
using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using BELVORO.Data.Interfaces;
using BELVORO.Data.LiveStream;
using BELVORO.Data.Model;
using BELVORO.Data.Parser;
using BELVORO.View;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml;
using MvvmGen;
using MvvmGen.Commands;
using MvvmGen.Events;
using Windows.ApplicationModel.Resources;
using Windows.UI.Popups;

namespace BELVORO.ViewModel;

/// <summary>
/// CP4 ConnectionEstablishmentView.
/// </summary>
[Inject(typeof(IEventAggregator))]
[Inject(typeof(AwnLivestreamController))]
[Inject(typeof(NetworkConfigParser))]
[Inject(typeof(ITestController))]
[ViewModel]
public partial class Cp4ViewModel : ViewModelBase, ICheckpointHandler
{
    #region Private member

    private readonly ResourceLoader resLoader;
    private ILogger<Cp4ViewModel>? m_Log;
    private DispatcherTimer? m_Timer;
    /// <summary>
    /// Counts evaluations in the CommunicationEstablished phase that found no stream data;
    /// expectAnotherCommandForDisconnection sets it back to 0.
    /// </summary>
    private int m_Counter = 0;

    /// <summary>
    /// Set by any primary data and cleared only when a run starts, so stream data seen before the
    /// restart phase fails the run.
    /// </summary>
    private bool m_TransmissionIsRunning = false;

    #endregion Private member


#pragma warning disable 1591
    [Property] private int m_CountDownUntilDisconnect;
    [Property] private int m_CountDownUntilReconnect;
    [Property] private string m_DisconnectCountDownText;
    [Property] private bool m_DutIsConnected;
    [Property] private bool m_IsRunning;
    [Property] private bool m_Passed;
    [Property] private ConnectionEstablishmentState m_Phase;
    [Property] private string m_ReconnectCountDownText;
    [Property] private CheckpointResult m_Result;
    [Property] private Visibility m_ShowReconnectItems;
    [Property] private Visibility m_ShowTotalResult;

    /// <summary>
    /// Gets the current checkpoint
    /// </summary>
    public Checkpoint CurrentCheckpoint
    {
        get
        {
            return Checkpoint.ConnectionEstablishment;
        }
    }
#pragma warning restore 1591

    #region Method

    #region Public

    /// <summary>
    /// Handle all data received over the primary link, this is DUT-LSV-DAT data over TCP/IP
    /// Any received data marks the transmission as running
    /// </summary>
    /// <param name="e"></param>
    public void HandlePrimaryReceive(IAwnSend e)
    {
        // Re-evaluates at once, so data arriving in an early phase fails the run without waiting
        // for the next tick.
        m_TransmissionIsRunning = true;
        onConnectionEstablishmentStateChanged();
    }

    /// <summary>
    /// Handle data received over secondary, should never happen here!!!
    /// </summary>
    /// <param name="e"></param>
    public void HandleSecondaryReceive(IAwnSend e)
    {
        m_Log?.LogDebug("UNEXPECTED?? {Data}", e.Data.Data);
    }

    /// <summary>
    /// Handle notification message, DUT connected or disconnected
    /// </summary>
    /// <param name="e"></param>
    public void HandleNotificationReceive(IAwnSend e)
    {
        NotificationReceived(e);
    }

    /// <summary>
    /// Register this instance as CheckpointHandler and subscribe to EventAggregator
    /// After that we are the receiver for DUT data.
    /// Start countdown until DUT disconnects
    /// </summary>
    public void Attach()
    {
        // The guard stops a repeated Attach from subscribing twice or restarting a run that is
        // already going.
        if (TestController.CheckpointHandler != this)
        {
            TestController.CheckpointHandler = this;
            EventAggregator.RegisterSubscriber(this);
            expectAnotherCommandForDisconnection();
        }
    }

    /// <summary>
    /// Unregister this instance as CheckpointHandler and unsubscribe from EventAggregator
    /// </summary>
    public void Detach()
    {
        m_Log?.LogDebug("called by OnNavigatingFrom");

        if (TestController.CheckpointHandler == this)
        {
            TestController.CheckpointHandler = null;
            m_Log?.LogDebug("detached");
        }

        // Unsubscribes even when another handler has already taken over. The timer is stopped too,
        // so no tick can change state after leaving.
        EventAggregator.UnregisterSubscriber(this);
        resetTimer();
    }

    /// <summary>
    /// Create command to start the transmission via secondary link
    /// </summary>
    private void startTransmission()
    {
        if (TestController.Dut == null)
        {
            m_Log?.LogDebug("Dut is null");
            return;
        };
        // The start command passes the device's own IsOldImplementation flag and the controller's
        // Target.
        var req = AwnLivestreamController.CreateCommand(TestController.Dut.DLoc, "start", TestController.Dut.IsOldImplementation, TestController.Target);
        TestController.SendToNetworkOnPrimary(req);
    }

    /// <summary>
    /// Create command to stop the transmission via secondary link
    /// </summary>
    private void stopTransmission()
    {
        if (TestController.Dut == null)
        {
            m_Log?.LogDebug("Dut is null");
            return;
        };

        // The stop command always passes false and an empty target, whatever the device reports.
        var stop = AwnLivestreamController.CreateCommand(TestController.Dut.DLoc, "stop", false, "");
        TestController.SendToNetworkOnPrimary(stop);
    }

    #endregion Public

    #region Private

    /// <summary>
    /// Handle notification message of the DUT
    /// </summary>
    /// <param name="e"></param>
    private void NotificationReceived(IAwnSend e)
    {
        // With no Dut the concatenation yields just "LIVESTREAM/", so any notification containing
        // that text is taken as this device's.
        var resetString = "LIVESTREAM/" + TestController.Dut?.DLoc;
        var data = e.Data.Data;
        m_Log?.LogDebug("data={Data}", data);

        if (data.Contains(resetString, StringComparison.OrdinalIgnoreCase))
        {
            // A leading '-' means the device went offline and a leading '+' means it came back.
            // Any other text that still contains the marker changes nothing.
            if (data.StartsWith('-'))
            {
                DutIsConnected = false;
                onConnectionEstablishmentStateChanged();
            }
            else if (data.StartsWith('+'))
            {
                DutIsConnected = true;
                onConnectionEstablishmentStateChanged();
            }
        }
    }

    /// <summary>
    /// Start the timer with an interval of one second
    /// </summary>
    private void startTimer()
    {
        // Stopping first restarts the one-second interval, so the first tick after this call comes
        // a full second later.
        m_Timer.Stop();
        m_Timer.Interval = TimeSpan.FromSeconds(1);
        m_Timer.Start();
        m_Log?.LogDebug("Timer started");
    }

    /// <summary>
    /// Restart the Test (Cp4)
    /// </summary>
    [Command(CanExecuteMethod = nameof(CanRestart))]
    private void RepeatTest()
    {
        expectAnotherCommandForDisconnection();
    }

    /// <summary>
    /// Stop the timer if it is running
    /// </summary>
    private void resetTimer()
    {
        // Stops without touching the countdowns, so the next startTimer continues from the current
        // values.
        var enabled = m_Timer.IsEnabled;
        if (enabled)
        {
            m_Timer.Stop();
            m_Log?.LogDebug("Timer stopped");
        }
    }

    /// <summary>
    /// When Timer tick occured this function is called
    /// Update countdown from 90 to 0
    /// </summary>
    /// <param name="sender"></param>
    void TimerTick(object sender, object e)
    {
        var waitCounter = 0;
        // Only the countdown for the current connection state is decremented, clamped at 0. The
        // reconnect countdown therefore runs only while the device is offline.
        if (DutIsConnected)
        {
            waitCounter = CountDownUntilDisconnect;
            CountDownUntilDisconnect	= (waitCounter > 0) ? waitCounter - 1 : waitCounter;
        }
        else
        {
            waitCounter = CountDownUntilReconnect;
            CountDownUntilReconnect = (waitCounter > 0) ? waitCounter - 1 : waitCounter;
        }

        onConnectionEstablishmentStateChanged();
    }

    /// <summary>
    /// Initialize the logger, the result and the timer tick handler
    /// </summary>
    void initTimer()
    {
        // The logger comes from the application's service provider and may be null, which is why
        // every log call uses ?.
        m_Log = App.ServiceProvider.GetService<ILogger<Cp4ViewModel>>();
        m_Log?.LogDebug("init");

        m_Result = new CheckpointResult(resLoader.GetString("Checkpoint4"));

        // Each call adds another handler, so a second call would decrement the countdowns twice
        // per tick.
        m_Timer.Tick += TimerTick;
    }

    /// <summary>
    /// Evaluate the current phase of the connection establishment test
    /// </summary>
    private void onConnectionEstablishmentStateChanged()
    {
        m_Log?.LogDebug("state={Phase}, DutIsConnected={DutIsConnected}, m_TransmissionIsRunning={TransmissionIsRunning}", Phase, DutIsConnected, m_TransmissionIsRunning);

        // Phase++ relies on the enum declaring the states in the order of these cases. A
        // transition is acted on at the next evaluation, which is the next tick or incoming
        // message.
        switch (Phase)
        {
            case ConnectionEstablishmentState.ConnectionEstablishment_Start:
            {
                if (m_TransmissionIsRunning) // DUT is sending before it was disconnected
                {
                    addCheckpointItem(new CheckpointItem(resLoader.GetString("ConnectionEstablishment"), resLoader.GetString("DutIsSending"), false));
                    expectAnotherCommandForConnection();
                }
                else if (!DutIsConnected) // DUT is offline
                {
                    // Phase stays at Start in this branch and IsRunning stays true; only the timer
                    // is stopped.
                    addCheckpointItem(new CheckpointItem(resLoader.GetString("ConnectionEstablishment"), resLoader.GetString("RestoreNotConnected"), false));
                    resetTimer();
                    Passed = Result != null && Result.Passed;
                }
                else
                {
                    // A connected, silent device is the expected starting point: the timer
                    // restarts and the next evaluation waits for the disconnect.
                    Result?.Reset();
                    startTimer();
                    Phase++;
                }

                DisconnectCountDownText = String.Format(resLoader.GetString("WaitForDisconnect"), CountDownUntilDisconnect);
                break;
            }

            case ConnectionEstablishmentState.ConnectionEstablishment_Disconnect:
            {
                if (m_TransmissionIsRunning)
                {
                    addCheckpointItem(new CheckpointItem(resLoader.GetString("ConnectionEstablishment"), resLoader.GetString("DutIsSending"), false));
                    expectAnotherCommandForConnection();
                }
                else if (!DutIsConnected)
                {
                    Phase++;
                    addCheckpointItem(new CheckpointItem(resLoader.GetString("ConnectionEstablishment"), resLoader.GetString("DisconnectOK"), true));
                }
                else
                {
                    // Stop commands are re-sent on every tick whose countdown is a multiple of 10.
                    // The first evaluation here comes at 88, so they go out at 80, 70, down to 0.
                    if (CountDownUntilDisconnect % 10 == 0)
                    {
                        stopTransmission();
                    }

                    // After the 90 second countdown reaches 0 with the device still online, the
                    // run fails.
                    if (CountDownUntilDisconnect == 0)
                    {
                        m_Log?.LogDebug("Dut is still connected!");
                        IsRunning = false;
                        addCheckpointItem(new CheckpointItem(resLoader.GetString("ConnectionEstablishment"), resLoader.GetString("StillConnected"), false));
                        expectAnotherCommandForConnection();
                    }
                }

                DisconnectCountDownText = String.Format(resLoader.GetString("WaitForDisconnect"), CountDownUntilDisconnect);
                break;
            }

            case ConnectionEstablishmentState.ConnectionEstablishment_CommunicationLost:
            {
                // Shows the reconnect countdown and restarts the timer for the reconnect phase.
                ShowReconnectItems = Visibility.Visible;
                resetTimer();
                Phase++;
                startTimer();
                break;
            }

            case ConnectionEstablishmentState.ConnectionEstablishment_Reconnect:
            {
                // The reconnect countdown has been falling since the disconnect; if it reaches 0
                // while the device is still offline, the run fails.
                if (DutIsConnected) //  DUT online again
                {
                    DutIsConnected = true;
                    Phase++;
                    addCheckpointItem(new CheckpointItem(resLoader.GetString("ConnectionEstablishment"), resLoader.GetString("ReconnectOK"), true));
                }
                else if (CountDownUntilReconnect == 0)
                {
                    addCheckpointItem(new CheckpointItem(resLoader.GetString("ConnectionEstablishment"), resLoader.GetString("ReconnectFailed"), false));
                    expectAnotherCommandForConnection();
                }

                ReconnectCountDownText = String.Format(resLoader.GetString("WaitForReconnect"), CountDownUntilReconnect);
                break;
            }

            case ConnectionEstablishmentState.ConnectionEstablishment_StartCommunication:
            {
                startTransmission();
                // Writes the backing field, so no change notification is raised for Phase here.
                m_Phase++;
                break;
            }

            case ConnectionEstablishmentState.ConnectionEstablishment_CommunicationEstablished:
            {
                if (m_TransmissionIsRunning)
                {
                    addCheckpointItem(new CheckpointItem(resLoader.GetString("ConnectionBreak"), resLoader.GetString("TransmissionRestartPossible"), true));
                    stopTransmission();
                    m_Phase++;
                }
                else
                {
                    startTransmission();
                    // The post-increment fails the run on the seventh silent evaluation, because
                    // values 0 through 5 pass the test. The start command is re-sent on each of
                    // them, about once a second while the timer runs.
                    if (m_Counter++ > 5)
                    {
                        ReconnectCountDownText = String.Format(resLoader.GetString("WaitForReconnect"), CountDownUntilReconnect);
                        addCheckpointItem(new CheckpointItem(resLoader.GetString("ConnectionBreak"), resLoader.GetString("TimeoutAfterStart"), false));
                        expectAnotherCommandForConnection();
                    }
                }
                break;
            }

            case ConnectionEstablishmentState.ConnectionEstablishment_Finished:
            {
                // The success path leaves the timer running, so the next tick lands here and ends
                // the run. Later evaluations in this phase change nothing.
                if (IsRunning)
                {
                    expectAnotherCommandForConnection();
                }
                break;
            }
        }

        m_Log?.LogDebug("CountDownUntilDisconnect={CountDownUntilDisconnect}, CountDownUntilReconnect={CountDownUntilReconnect}", CountDownUntilDisconnect, CountDownUntilReconnect);
    }

    /// <summary>
    /// Start the test, after total 180 seconds result should be created
    /// There are 2 steps within 180 seconds
    /// 1. Wait until DUT is disconnected (90 seconds)
    /// 2. Transmission should be started by DUT within 90 seconds
    /// </summary>
    private void expectAnotherCommandForDisconnection()
    {
        m_Log?.LogDebug("-------- start Cp4 --------");

        Phase = ConnectionEstablishmentState.ConnectionEstablishment_Start;
        // Both waits start at 90 ticks of one second.
        CountDownUntilDisconnect = 90;
        CountDownUntilReconnect = 90;
        DisconnectCountDownText = string.Empty;
        ReconnectCountDownText = string.Empty;
        ShowReconnectItems = Visibility.Collapsed;
        Result?.Reset();
        Passed = Result != null && Result.Passed;
        // The run assumes the device starts out online. Any stream still running is stopped before
        // the timer starts, so only data sent later counts.
        DutIsConnected = true;
        m_TransmissionIsRunning = false;
        m_Counter = 0;
        ShowTotalResult = Visibility.Collapsed;
        IsRunning = true;

        stopTransmission();
        startTimer();
        EventAggregator.Publish(new CheckpointStartedEvent(resLoader.GetString("Checkpoint4"), DateTime.Now));
    }

    /// <summary>
    /// Stop the test, stop the timer and the transmission and publish the result
    /// </summary>
    private void expectAnotherCommandForConnection()
    {
        // Setting the field rather than Phase raises no change notification for the phase.
        m_Phase = ConnectionEstablishmentState.ConnectionEstablishment_Finished;
        resetTimer();
        stopTransmission();

        IsRunning = false;
        // Passed reflects the items collected in Result, or false when there is no Result.
        Passed = Result != null && Result.Passed;
        ShowTotalResult = Visibility.Visible;
        EventAggregator.Publish(new CheckpointFinishedEvent(resLoader.GetString("Checkpoint4"), Passed, DateTime.Now));
    }

    private void addCheckpointItem(CheckpointItem item)
    {
        m_Log?.LogDebug("{Title}, {Description}, Valid={Valid}", item.Title, item.Description, item.Valid);
        // When Result is null the item is only logged.
        Result?.AddItem(item);
    }

    /// <summary>
    /// Re-queries the restart command whenever IsRunning changes, so RepeatTest is enabled only
    /// while no run is active.
    /// </summary>
    [CommandInvalidate(nameof(IsRunning))]
    private bool CanRestart()
    {
        return !IsRunning;
    }

    #endregion Private
    #endregion Method
}
