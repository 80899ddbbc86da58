/*
 * Runs a timed connection-break checkpoint for a device under test: it waits for the device to
 * drop its livestream connection, then to reconnect, then to resume sending after a start request.
 * A one-second DispatcherTimer, primary-channel receives and notification receives all feed one
 * state machine, CheckdDLinkConnection, which advances Phase and records CheckpointItems in
 * Result. Attach makes this view model the test controller's handler and starts a run. Detach
 * releases it and stops the timer. Runs that complete go through EvaluateResult, which publishes
 * the outcome through the event aggregator.
 */
using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using BELVORO.Data.Interfaces;
using BELVORO.Data.LiveStream;
using BELVORO.Data.Model;
using BELVORO.Data.Parser;
using CyneRa.AwnCore.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml;
using MvvmGen;
using MvvmGen.ViewModels;
using System;
using Windows.ApplicationModel.Resources;


using WDispatcherTimer = Microsoft.UI.Xaml.DispatcherTimer;

namespace BELVORO.ViewModel
{
    [ViewModel]
    [Inject(typeof(AwnLivestreamController))]
    [Inject(typeof(ITestController))]
    [Inject(typeof(NetworkConfigParser))]
    [Inject(typeof(MvvmGen.Events.IEventAggregator))]
    public partial class Cp4ViewModel : ViewModelBase, ICheckpointHandler
    {
        #region Fields

        private readonly ResourceLoader m_Loader = App.Loader!;
        private ILogger<Cp4ViewModel>? Logger;
        /// <summary>
        /// Drives both countdowns; StartCountDownTimer gives it a one-second interval and each tick
        /// runs CheckCountDowns.
        /// </summary>
        private WDispatcherTimer m_Timer = new WDispatcherTimer();
        /// <summary>
        /// Counts start requests sent in TransmissionRestartPossible while no primary data has
        /// arrived; only RestartCheckpoint_Helper resets it.
        /// </summary>
        private int m_StartRequestCount;
        /// <summary>
        /// Set by any primary-channel receive and cleared only on restart, so once data arrives it
        /// stays true for the rest of the run.
        /// </summary>
        private bool m_TransmissionIsRunning;

        /// <summary>
        /// Both countdowns start at 90 and drop by one per tick, giving about 90 seconds each for
        /// the disconnect and the reconnect.
        /// </summary>
        [Property] private int _countDownUntilDisconnect;
        [Property] private int _countDownUntilReconnect;
        [Property] private string? _disconnectCountDownText;
        [Property] private bool _dutIsConnected;
        [Property] private bool _isRunning;
        [Property] private bool _passed;
        [Property] private ConnectionEstablishmentState _phase;
        [Property] private string? _reconnectCountDownText;
        [Property] private CheckpointResult? _result;
        [Property] private Visibility _showReconnectItems;
        [Property] private Visibility _showTotalResult;

        #endregion



        #region Constructor and Initialization

        /// <summary>
        /// Creates the result container with its localized title and hooks the timer tick once, so
        /// every later restart reuses the same timer and handler.
        /// </summary>
        partial void OnInitialize()
        {
            Logger = App.ServiceProvider.GetService<ILogger<Cp4ViewModel>>();
            if( null != Logger ) Logger.LogDebug( "init", Array.Empty<object>() );

            _result = new CheckpointResult( m_Loader.GetString( "Checkpoint4" ) );
            m_Timer.Tick += CheckCountDowns;
        }

        #endregion



        #region ICheckpointHandler

		public Checkpoint CurrentCheckpoint => Checkpoint.ConnectionEstablishment4;

        /// <summary>
        /// Any primary message counts as the device sending. The state machine treats this as a
        /// failure in the early phases and as success in the restart phase.
        /// </summary>
        public void HandlePrimaryReceive( IAwnSend e )
        {
            m_TransmissionIsRunning = true;
            CheckdDLinkConnection();
        }

        public void HandleSecondaryReceive( IAwnSend e )
        {
            if( null != Logger ) Logger.LogDebug( "UNEXPECTED?? {Data}", e.Data.Data );
        }

        public void HandleNotificationReceive( IAwnSend e )
        {
            CheckConnected( e );
        }

        /// <summary>
        /// Returns early when already attached, so attaching again does not reset a run in
        /// progress; otherwise it takes the handler slot, subscribes and starts a fresh run.
        /// </summary>
        public void Attach()
        {
            if( TestController.CheckpointHandler == this ) return;

            TestController.CheckpointHandler = this;

			EventAggregator.RegisterSubscriber<Cp4ViewModel>(this);

			RestartCheckpoint_Helper();
		}
		/// <summary>
		/// Clears the handler slot only if this instance still owns it, so a checkpoint that
		/// attached meanwhile keeps it. Unsubscribing and stopping the timer happen either way.
		/// </summary>
		public void Detach()
        {
            if( null != Logger )
            {
                Logger.LogDebug( "called by OnNavigatingFrom", Array.Empty<object>() );
            }

            if( TestController.CheckpointHandler == this )
            {
                TestController.CheckpointHandler = null;

                if( null != Logger )
                {
                    Logger.LogDebug( "detached", Array.Empty<object>() );
                }
            }

            EventAggregator.UnregisterSubscriber<Cp4ViewModel>(this);

            StopCountDownTimer();
        }
        

        #endregion



        #region Event Handler

        private void AddNewCheckpointItem( CheckpointItem e )
        {
			if (null != Logger) Logger.LogDebug("{Title}, {Description}, Valid={Valid}", e.Title, e.Description, e.Valid);
			Result?.AddItem(e);
        }

        /// <summary>
        /// While connected only the disconnect countdown runs, and while disconnected only the
        /// reconnect countdown runs; neither goes below zero. The state machine then runs on every
        /// tick, which advances phases that get no incoming message, such as Disconnected and
        /// Reconnected.
        /// </summary>
        private void CheckCountDowns( object? sender, object e )
        {
            if (true == DutIsConnected)
            {
                if (CountDownUntilDisconnect > 0)
                {
                    CountDownUntilDisconnect = CountDownUntilDisconnect - 1;
                }
            }
            else if (CountDownUntilReconnect > 0)
            {
                CountDownUntilReconnect = CountDownUntilReconnect - 1;
            }

            CheckdDLinkConnection();
        }
		
		#endregion

		

		

		#region Command Handler

        //--------Start--------
		[Command(CanExecuteMethod = nameof(CanRestart))]
        private void RepeatTest()
        {
            RestartCheckpoint_Helper();
        }
        /// <summary>
        /// CanRestart is re-queried whenever IsRunning changes, so repeating is disabled during a
        /// run.
        /// </summary>
        [CommandInvalidate(nameof(IsRunning))]
        private bool CanRestart() => !IsRunning;



        /// <summary>
        /// Ends a run by sending a stream stop, clearing IsRunning so the repeat command becomes
        /// available, and taking Passed from the collected items.
        /// </summary>
        private void EvaluateResult()
        {
            //Auswertung
            _phase = ConnectionEstablishmentState.Finished;
            StopCountDownTimer();
            CheckStreamIsStopped();
            IsRunning = false;
            Passed = Result?.Passed ?? false;
            ShowTotalResult = Visibility.Visible;

            EventAggregator.Publish(new CheckpointFinishedEvent(m_Loader.GetString("Checkpoint4"), Passed, DateTime.Now));
        }



		#endregion



		
		/// <summary>
		/// Called from ticks, primary receives and connection notifications. Phase++ moves to the
		/// next ConnectionEstablishmentState value, so the order of phases is the enum's declared
		/// order. Each call handles at most one phase, and the next phase runs on a later call.
		/// </summary>
		private void CheckdDLinkConnection()
		{
			if (null != Logger) Logger.LogDebug("state={Phase}, DutIsConnected={DutIsConnected}, m_TransmissionIsRunning={TransmissionIsRunning}", Phase, DutIsConnected, m_TransmissionIsRunning);

			switch( Phase )
			{
			    case ConnectionEstablishmentState.Connected:
					// The device must stay connected and silent here; data at this point fails the
					// checkpoint.
					if( m_TransmissionIsRunning )
					{
						AddNewCheckpointItem( new CheckpointItem( m_Loader.GetString( "ConnectionEstablishment" ), m_Loader.GetString( "DutIsSending" ), false, false, true ) );
						EvaluateResult();
					}
					else if( false == DutIsConnected )
					{
						// A disconnect before the break test records a failure and stops the
						// timer, but the run is not evaluated, so IsRunning stays true.
						AddNewCheckpointItem( new CheckpointItem( m_Loader.GetString( "ConnectionEstablishment" ), m_Loader.GetString( "RestoreNotConnected" ), false, false, true ) );
						StopCountDownTimer();
						Passed = Result?.Passed ?? false;
					}
					else
					{
						// Normal path: clear earlier items, restart the timer and advance one
						// phase.
						Result?.Reset();
						StartCountDownTimer();
						Phase++;
					}
					DisconnectCountDownText = string.Format( m_Loader.GetString( "WaitForDisconnect" ), CountDownUntilDisconnect );
					break;

			    case ConnectionEstablishmentState.WaitingForDisconnect:
					if( m_TransmissionIsRunning )
					{
						AddNewCheckpointItem( new CheckpointItem( m_Loader.GetString( "ConnectionEstablishment" ), m_Loader.GetString( "DutIsSending" ), false, false, true ) );
						EvaluateResult();
					}
					else if( false == DutIsConnected )
					{
						Phase++;
						// A disconnect notification in this phase is the expected outcome and is
						// recorded as valid.
						AddNewCheckpointItem( new CheckpointItem( m_Loader.GetString( "ConnectionEstablishment" ), m_Loader.GetString( "DisconnectOK" ), true, false, true ) );
					}
					else
					{
						// Resends the stream stop on multiples of ten. The first tick takes the
						// count from 90 to 89 in Connected, so while waiting the stop is resent at
						// 80, 70, …, 10 and 0.
						if( CountDownUntilDisconnect % 10 == 0 )
							CheckStreamIsStopped();

						// The countdown ran out with the device still connected, so the break
						// never happened and the run fails.
						if( CountDownUntilDisconnect == 0 )
						{
							if (null != Logger) Logger.LogDebug("Dut is still connected!");
							IsRunning = false;
							AddNewCheckpointItem( new CheckpointItem( m_Loader.GetString( "ConnectionEstablishment" ), m_Loader.GetString( "StillConnected" ), false, false, true ) );
							EvaluateResult();
						}
					}
					DisconnectCountDownText = string.Format( m_Loader.GetString( "WaitForDisconnect" ), CountDownUntilDisconnect );
					break;

				case ConnectionEstablishmentState.Disconnected:
					// Restarting the timer makes the reconnect wait begin on a whole-second
					// boundary.
					ShowReconnectItems = Visibility.Visible;
					StopCountDownTimer();
					Phase++;
					StartCountDownTimer();
					break;

				case ConnectionEstablishmentState.WaitingForConnection:
					if( true == DutIsConnected )
					{
						DutIsConnected = true;
						Phase++;
						AddNewCheckpointItem( new CheckpointItem( m_Loader.GetString( "ConnectionEstablishment" ), m_Loader.GetString( "ReconnectOK" ), true, false, true ) );
					}
					else if( CountDownUntilReconnect == 0 )
					{
						// No reconnect before the reconnect countdown reaches zero fails the run.
						AddNewCheckpointItem( new CheckpointItem( m_Loader.GetString( "ConnectionEstablishment" ), m_Loader.GetString( "ReconnectFailed" ), false, false, true ) );
						EvaluateResult();
					}
					ReconnectCountDownText = string.Format( m_Loader.GetString( "WaitForReconnect" ), CountDownUntilReconnect );
					break;

			    case ConnectionEstablishmentState.Reconnected:
				    // Requests a stream start and judges the reply in the next phase. The backing
				    // field is incremented here, so no property-change notification is raised.
				    CheckStreamIsRunning();
				    _phase++;
				    break;

				case ConnectionEstablishmentState.TransmissionRestartPossible:
					if( m_TransmissionIsRunning )
					{
						// Primary data after the start request shows transmission can restart; the
						// stream is stopped again before moving on.
						AddNewCheckpointItem( new CheckpointItem( m_Loader.GetString( "ConnectionBreak" ), m_Loader.GetString( "TransmissionRestartPossible" ), true, false, true ) );
						CheckStreamIsStopped();
						_phase++;
					}
					else
					{
						CheckStreamIsRunning();
						// The post-increment compares the old count. Calls with counts 0 to 5
						// resend start and keep waiting; the seventh call without data (count 6)
						// fails. At one call per tick that is about seven seconds.
						if( m_StartRequestCount++ > 5 )
						{
							ReconnectCountDownText = string.Format( m_Loader.GetString( "WaitForReconnect" ), CountDownUntilReconnect );
							AddNewCheckpointItem( new CheckpointItem( m_Loader.GetString( "ConnectionBreak" ), m_Loader.GetString( "TimeoutAfterStart" ), false, false, true ) );
							EvaluateResult();
						}
					}
			        break;

				case ConnectionEstablishmentState.Finished:
					// Once Finished is reached with IsRunning still set, the next call completes
					// the run. After that, further calls do nothing.
					if( IsRunning )
						EvaluateResult();
					break;
			}

			if (null != Logger) Logger.LogDebug("CountDownUntilDisconnect={CountDownUntilDisconnect}, CountDownUntilReconnect={CountDownUntilReconnect}", CountDownUntilDisconnect, CountDownUntilReconnect);
		}

		
		#region Checkpoint and connection logic

		/// <summary>
		/// Resets all run state first, then sends a stream stop so the device starts silent, starts
		/// the timer and announces the start. DutIsConnected starts true, so the first tick takes
		/// the Connected normal path unless a disconnect arrives first.
		/// </summary>
		private void RestartCheckpoint_Helper()
		{
			if (null != Logger) Logger.LogDebug("-------- start Cp4 --------");

			Phase = ConnectionEstablishmentState.Connected;
			CountDownUntilDisconnect = 90;
			CountDownUntilReconnect = 90;
			DisconnectCountDownText = string.Empty;
			ReconnectCountDownText = string.Empty;
			ShowReconnectItems = Visibility.Collapsed;
			Result?.Reset();
			Passed = Result?.Passed ?? false;
			DutIsConnected = true;
			m_TransmissionIsRunning = false;
			m_StartRequestCount = 0;
			ShowTotalResult = Visibility.Collapsed;
			IsRunning = true;

			CheckStreamIsStopped();
			StartCountDownTimer();

			//Notify start receiving events!
			var event_data = new CheckpointStartedEvent(m_Loader.GetString("Checkpoint4"), DateTime.Now);
			EventAggregator.Publish(event_data);
		}
		
		/// <summary>
		/// Only logs when no DUT is set. Otherwise it sends a livestream start for the DUT's DLoc
		/// and target on the primary channel; any primary data that comes back sets
		/// m_TransmissionIsRunning.
		/// </summary>
		private void CheckStreamIsRunning()
		{
			if (null == TestController.Dut)
			{
				if (null != Logger) Logger.LogDebug("Dut is null");
				return;
			}
			//Liefert der Livestream
			IAwnSend Send3 = AwnLivestreamController.CreateCommand(TestController.Dut.DLoc, "start", TestController.Dut.IsOldImplementation, TestController.Target, 3);
			TestController.SendToNetworkOnPrimary(Send3, true);
		}
		
		/// <summary>
		/// Like CheckStreamIsRunning, but sends stop with false and an empty target instead of the
		/// DUT's values.
		/// </summary>
		private void CheckStreamIsStopped()
		{
			if (null == TestController.Dut)
			{
				if (null != Logger) Logger.LogDebug("Dut is null");
				return;
			}
			//Liefert der Livestream
			IAwnSend Send4 = AwnLivestreamController.CreateCommand(TestController.Dut.DLoc, "stop", false, "", 3);
			TestController.SendToNetworkOnPrimary(Send4, true);
		}

		/// <summary>
		/// Stopping first restarts the interval, so the next tick comes one full second after this
		/// call.
		/// </summary>
		private void StartCountDownTimer()
		{
			m_Timer.Stop();
			m_Timer.Interval = TimeSpan.FromSeconds(1);
			m_Timer.Start();

			if (null != Logger) Logger.LogDebug("Timer started");
		}

		/// <summary>
		/// Stops and logs only when the timer is enabled, so calls from several paths log once.
		/// </summary>
		private void StopCountDownTimer()
		{
			if (m_Timer.IsEnabled)
			{
				m_Timer.Stop();

				if (null != Logger) Logger.LogDebug("Timer stopped");
			}
		}
		
		

		/// <summary>
		/// Reacts only to notifications containing "LIVESTREAM/" plus the DUT's DLoc, ignoring
		/// case. A leading '+' marks the device connected, '-' marks it disconnected, and anything
		/// else is ignored. With no DUT the search text is just "LIVESTREAM/".
		/// </summary>
		private void CheckConnected(IAwnSend e)
		{
		    string cmd = "LIVESTREAM/" + TestController.Dut?.DLoc;
		    string data = e.Data.Data;

            if (null != Logger) Logger.LogDebug("data={Data}", data);
            if (data.Contains(cmd, StringComparison.OrdinalIgnoreCase))
            {
                if (data.StartsWith('+'))
                {
                    DutIsConnected = true;
                    CheckdDLinkConnection();
                }
                else if (data.StartsWith('-'))
                {
                    DutIsConnected = false;
                    CheckdDLinkConnection();
                }
            }
        }

		#endregion
	}
}
