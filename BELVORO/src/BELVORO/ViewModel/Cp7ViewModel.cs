/*
 * Runs checkpoint 7 as a state machine over Phase, fed by a one-second DispatcherTimer, network
 * replies, notifications and NetmanHasChangedEvent, all of which end up in ProcessForNetmanChange.
 * Setup resets the flags, countdowns and Result, sends a livestream start and starts the timer.
 * Each tick counts down the countdown for the current phase and runs one state step. The shared
 * flags transmisssionIsRunning, netmanHasChanged and DutIsConnected carry what the callbacks saw
 * between steps. EvaluateIsRunning ends the run by stopping the timer and the transmission,
 * setting Passed from Result and publishing CheckpointFinishedEvent.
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

namespace BELVORO.ViewModel;

/// <summary>
/// View model for checkpoint 7: transmission behaviour while the NETMAN changes.
/// </summary>
[ViewModel]
[Inject(typeof(IEventAggregator))]
[Inject(typeof(ITestController))]
[Inject(typeof(AwnLivestreamController))]
[Inject(typeof(NetworkConfigParser))]
public partial class Cp7ViewModel : ViewModelBase,
	ICheckpointHandler,
	IEventSubscriber<NetmanHasChangedEvent>
{
	private readonly Windows.ApplicationModel.Resources.ResourceLoader resourceLoader = new();
	private ILogger<Cp7ViewModel> logger;
	/// <summary>
	/// Counts start attempts in the Connected and TransmissionRestartPossible phases. The post-increment
	/// compares the old value, so the values 0 to 5 pass and the seventh attempt, seeing 6, fails.
	/// TimerStop also sets it back to 0.
	/// </summary>
	private int timeoutCounter;
	/// <summary>
	/// Captured in Setup; a connected event with a different address counts as the NETMAN change.
	/// </summary>
	private string oldNetman;
	private DispatcherTimer dispatcherTimer = new();
	/// <summary>
	/// Set only by a LivestreamStart reply and cleared on disconnect and after every tick. In
	/// practice it means a start reply arrived since the last tick.
	/// </summary>
	private volatile bool transmisssionIsRunning = false;
	private volatile bool netmanHasChanged = false;

	public Checkpoint CurrentCheckpoint => Checkpoint.NetmanChange7;

	/// <summary>
	/// Count down seconds between start and NETMAN change
	/// </summary>
	[Property]
	private int countDownUntilNetmanChange;

	/// <summary>
	/// Count down seconds until DUT reconnect
	/// </summary>
	[Property]
	private int countDownUntilReconnect;

	/// <summary>
	/// DUT is connected
	/// </summary>
	[Property]
	private bool dutIsConnected;

	/// <summary>
	/// True while the checkpoint is running
	/// </summary>
	[Property]
	private bool isRunning;

	/// <summary>
	/// Text showing count down timer until NETMAN change
	/// </summary>
	[Property]
	private string netmanChangeCountDownText;

	/// <summary>
	/// False when an episode step fails
	/// </summary>
	[Property]
	private bool passed;

	/// <summary>
	/// Text showing count down timer reconnect
	/// </summary>
	[Property]
	private string reconnectCountDownText;

	/// <summary>
	/// Results of all steps placed in sub-items
	/// </summary>
	[Property]
	private CheckpointResult result;

	/// <summary>
	/// XAML visibility once the transmission is running
	/// </summary>
	[Property]
	private Visibility showOtherNetman;

	/// <summary>
	/// XAML visibility after the NETMAN change
	/// </summary>
	[Property]
	private Visibility showReconnectItems;

	/// <summary>
	/// XAML visibility when episode is finished
	/// </summary>
	[Property]
	private Visibility showTotalResult;

	/// <summary>
	/// Tracks progress of connect/disconnect
	/// </summary>
	[Property]
	private NetmanChangeState phase;

	/// <summary>
	/// Response from NETWORK to the config query and the transmission start
	/// </summary>
	/// <param name="e">
	/// IAwnSend instance
	/// </param>
	public void HandlePrimaryReceive(IAwnSend e)
	{
		// A config query reply decides whether the DUT is connected; see FillDataViewModel.
		if (e.Reference.Id == AwnReferenceId.QueryConfig && e.Data is IAwnFile fileService)
		{
			FillDataViewModel(fileService);
		}

		// The flag check lets only the first start reply per tick drive a state step, so repeated
		// replies do not advance the phase twice.
		if (e.Reference.Id == AwnReferenceId.LivestreamStart && !transmisssionIsRunning)
		{
			transmisssionIsRunning = true;
			if (logger is not null)
				logger.LogDebug("TransmissionIsRunning={TransmissionIsRunning}", transmisssionIsRunning);
			ProcessForNetmanChange();
		}
	}

	/// <summary>
	/// Response from NETTOOL when transmission status is requested => [primary via NETMAN only]
	/// </summary>
	/// <param name="e">
	/// IAwnSend instance
	/// </param>
	public void HandleSecondaryReceive(IAwnSend e)
	{
		if (logger is not null)
			logger.LogDebug("UNEXPECTED?? {Data}", e.Data.Data);
	}

	/// <summary>
	/// Response from NETWORK watching NETWORK/DUN etc. => [primary only]
	/// </summary>
	/// <param name="e">
	/// IAwnSend instance
	/// </param>
	public void HandleNotificationReceive(IAwnSend e)
	{
		// Notifications only matter while their text names this DUT's livestream;
		// ProcessAfterReconnect filters them.
		ProcessAfterReconnect(e);
	}

	/// <summary>
	/// Self register and keep info/status in sync
	/// </summary>
	public void Attach()
	{
		// If this instance is already the handler, nothing happens, so a second Attach does not
		// restart a running test. Otherwise Setup starts the checkpoint from the beginning.
		if (TestController.CheckpointHandler != this)
		{
			TestController.CheckpointHandler = this;

			// register-/unregister subscribers - for messaging
			EventAggregator.RegisterSubscriber(this);

			Setup();
		}
	}

	/// <summary>
	/// Un register -important when view model is swapped
	/// </summary>
	public void Detach()
	{
		logger?.LogDebug("called by OnNavigatingFrom");

		// Unregistering, stopping the timer and sending stop run even when another handler has
		// already taken over.
		if (TestController.CheckpointHandler == this)
		{
			TestController.CheckpointHandler = null;
			logger?.LogDebug("detached");
		}

		// register-/unregister subscribers - for messaging
		EventAggregator.UnregisterSubscriber(this);

		TimerStop();

		// stop transmission after this checkpoint
		TransmissionStop();
	}

	/// <summary>
	/// NETMAN connection has changed
	/// </summary>
	/// <param name="e">
	/// NetmanHasChangedEvent instance
	/// </param>
	public void OnEvent(NetmanHasChangedEvent e)
	{
		logger?.LogDebug("NETMAN={NetmanAddress}, connected={IsConnected}", e.NetmanAddress, e.IsConnected);

		// A disconnect drops both the connection state and the running flag, so the WaitingForReconnect
		// phase waits for a fresh connection.
		if (!e.IsConnected)
		{
			DutIsConnected = false;
			transmisssionIsRunning = false;
			logger?.LogDebug("TransmissionIsRunning={TransmissionIsRunning}", transmisssionIsRunning);
		}

		// A reconnect to the same address as oldNetman is ignored; only a different address
		// advances the test.
		if (e.IsConnected && e.NetmanAddress != oldNetman)
		{
			netmanHasChanged = true;
			ProcessForNetmanChange();
		}
	}

	/// <summary>
	/// When Result is null the item is only logged and does not affect Passed.
	/// </summary>
	private void AddItemToResult(CheckpointItem e)
	{
		if (logger is not null)
			logger.LogDebug("{Title}, {Description}, Valid={Valid}", e.Title, e.Description, e.Valid);
		if (Result is not null)
		{
			Result.AddItem(e);
		}
	}

	/// <summary>
	/// Enabled when NOT isRunning
	/// </summary>
	[CommandInvalidate(nameof(IsRunning))]
	private bool CanRestart()
	{
		// RepeatTest is enabled only after the run has ended, because the command is invalidated
		// whenever IsRunning changes.
		return !IsRunning;
	}

	/// <summary>
	/// Command to start the episode again from the beginning
	/// </summary>
	[Command(CanExecuteMethod = nameof(CanRestart))]
	private void RepeatTest()
	{
		Setup();
	}

	private void EvaluateIsRunning()
	{
		// Finished has no case in the switch, so replies or events after the end fall through to
		// default and change nothing. Assigning the field bypasses the generated Phase setter.
		phase = NetmanChangeState.Finished;
		TimerStop();
		TransmissionStop();
		IsRunning = false;

		if (Result is { } checkpointResult)
		{
			Passed = checkpointResult.Passed;
		}
		else
		{
			Passed = false;
		}

		ShowTotalResult = Visibility.Visible;
		// Passed is read after it is set, so the event carries the final verdict.
		EventAggregator.Publish(new CheckpointFinishedEvent(resourceLoader.GetString("Checkpoint7"), Passed, DateTime.Now));
	}

	private void FillDataViewModel(IAwnFile e)
	{
		// The DUT counts as connected only if its DLoc appears among the parsed connected
		// services; a null Dut always counts as disconnected.
		var allDLocs = NetworkConfigParser.ParseConfigIntoDeviceDLoc(e, Array.Empty<string>(), null);

		if (TestController.Dut is not null && allDLocs.Contains(TestController.Dut.DLoc))
		{
			if (logger is not null)
				logger.LogDebug("Found {DLoc} in connected services -> Connected", TestController.Dut?.DLoc);
			DutIsConnected = true;
		}
		else
		{
			if (logger is not null)
				logger.LogDebug("Found no {DLoc} in connected services -> Disconnected", TestController.Dut?.DLoc);
			DutIsConnected = false;
		}

		// skipReconnectQuery is true here, so handling a config reply never sends another config
		// query from inside that reply.
		ProcessForNetmanChange(true);
	}

	private void ProcessAfterReconnect(IAwnSend e)
	{
		// With a null Dut the pattern becomes "LIVESTREAM/", which matches any livestream
		// notification.
		string dataSta = $"LIVESTREAM/{TestController.Dut?.DLoc}";
		string data = e.Data.Data;

		if (logger is not null)
			logger.LogDebug("data={Data}", data);

		if (data.Contains(dataSta, StringComparison.OrdinalIgnoreCase))
		{
			// Only a leading '-' or '+' counts; other matching notifications leave DutIsConnected
			// unchanged and trigger no step.
			if (data.StartsWith('-'))
			{
				// NOK - no reply
				DutIsConnected = false;
				ProcessForNetmanChange();
			}
			else if (data.StartsWith('+'))
			{
				// OK - reply
				DutIsConnected = true;
				ProcessForNetmanChange();
			}
		}
	}

	/// <summary>
	/// Handle data from NETMAN and NETWORK
	/// </summary>
	private void ProcessForNetmanChange(bool skipReconnectQuery = false)
	{
		if (logger is not null)
			logger.LogDebug("state={Phase}, DutIsConnected={DutIsConnected}, NetmanHasChanged={NetmanHasChanged}, TransmissionIsRunning={TransmissionIsRunning}", Phase, DutIsConnected, netmanHasChanged, transmisssionIsRunning);

		switch (Phase)
		{
			// DutIsConnected is true after Setup, so this phase fails only if a config reply or
			// disconnect has reported the DUT as gone.
			case NetmanChangeState.Connected:
				if (!DutIsConnected)
				{
					AddItemToResult(new CheckpointItem(resourceLoader.GetString("NetmanChange"), resourceLoader.GetString("RestoreNotConnected"), false, false, true));
					EvaluateIsRunning();
				}
				else if (transmisssionIsRunning)
				{
					phase = NetmanChangeState.TransmissionRunning;
					ShowOtherNetman = Visibility.Visible;
				}
				else
				{
					// start transmission until it reports running
					TransmissionStart();
					// Retries once per call until a start reply sets the flag. Example: with no
					// reply, calls see 0 to 5 and retry, and the seventh call fails the step.
					if (timeoutCounter++ > 5)
					{
						AddItemToResult(new CheckpointItem(resourceLoader.GetString("NetmanChange"), resourceLoader.GetString("TimeoutAfterStart"), false, false, true));
						EvaluateIsRunning();
					}
				}
				break;
			// Records the running transmission as a pass on the step after it was detected, then
			// starts waiting for the change.
			case NetmanChangeState.TransmissionRunning:
				AddItemToResult(new CheckpointItem(resourceLoader.GetString("NetmanChange"), resourceLoader.GetString("TransmissionRunning"), true, false, true));
				phase = NetmanChangeState.WaitingForNetmanChange;
				break;
			case NetmanChangeState.WaitingForNetmanChange:
				// Up to 90 ticks of CountDownUntilNetmanChange are allowed. When it reaches 0
				// without a change, the checkpoint fails.
				if (netmanHasChanged)
				{
					Phase = NetmanChangeState.NetmanChanged;
					AddItemToResult(new CheckpointItem(resourceLoader.GetString("NetmanChange"), resourceLoader.GetString("NetmanHasChanged") + " " + oldNetman + " -> " + TestController.NetmanAddress, true, false, true));
				}
				else if (CountDownUntilNetmanChange == 0)
				{
					logger?.LogDebug("No NETMAN change detected");
					IsRunning = false;
					AddItemToResult(new CheckpointItem(resourceLoader.GetString("NetmanChange"), resourceLoader.GetString("NoNetmanChange"), false, false, true));
					EvaluateIsRunning();
				}
				NetmanChangeCountDownText = string.Format(resourceLoader.GetString("WaitForNetmanChange"), CountDownUntilNetmanChange);
				break;
			case NetmanChangeState.NetmanChanged:
				// Showing the reconnect items and entering WaitingForReconnect take one step, so
				// reconnect checks begin on the next call.
				ShowReconnectItems = Visibility.Visible;
				Phase = NetmanChangeState.WaitingForReconnect;
				break;
			case NetmanChangeState.WaitingForReconnect:
				if (DutIsConnected)
				{
					Phase = NetmanChangeState.Reconnected;
					// After the DUT reconnects the transmission must not be running, because the
					// NETMAN change should have stopped it. A start reply seen since the last tick
					// means a fail.
					if (transmisssionIsRunning)
					{
						// transmission is still sending after reconnect; fail
						AddItemToResult(new CheckpointItem(resourceLoader.GetString("NetmanChange"), resourceLoader.GetString("StillSendingAfterReconnect"), false, false, true));
						EvaluateIsRunning();
					}
					else
					{
						AddItemToResult(new CheckpointItem(resourceLoader.GetString("NetmanChange"), resourceLoader.GetString("ReconnectOK"), true, false, true));
						AddItemToResult(new CheckpointItem(resourceLoader.GetString("NetmanChange"), resourceLoader.GetString("TransmissionStopped"), true, false, true));
					}
					// Passed is updated at once here, while the final verdict is set later in
					// EvaluateIsRunning.
					Passed = Result?.Passed ?? false;
				}
				else
				{
					// Each tick sends a config query until the DUT is reported connected. The
					// reply returns through FillDataViewModel with the query suppressed.
					if (!skipReconnectQuery)
					{
						// - do reconnect
						AskForReconnect();
					}
					// The reconnect window is 60 ticks; at 0 the checkpoint fails.
					if (CountDownUntilReconnect == 0)
					{
						AddItemToResult(new CheckpointItem(resourceLoader.GetString("NetmanChange"), resourceLoader.GetString("ReconnectFailed"), false, false, true));
						EvaluateIsRunning();
					}
				}
				ReconnectCountDownText = string.Format(resourceLoader.GetString("WaitForReconnect"), CountDownUntilReconnect);
				break;
			case NetmanChangeState.Reconnected:
				// restart transmission to check if still possible after reconnect
				TimerStop();
				TransmissionStart();
				timeoutCounter = 0;
				phase = NetmanChangeState.TransmissionRestartPossible;
				break;
			case NetmanChangeState.TransmissionRestartPossible:
				// Reaching this state after a start reply ends the checkpoint as passed. Otherwise
				// the same seven-attempt limit as in Connected applies.
				if (transmisssionIsRunning)
				{
					AddItemToResult(new CheckpointItem(resourceLoader.GetString("NetmanChange"), resourceLoader.GetString("TransmissionRestartPossible"), true, false, true));
					EvaluateIsRunning();
				}
				else
				{
					TransmissionStart();
					if (timeoutCounter++ > 5)
					{
						AddItemToResult(new CheckpointItem(resourceLoader.GetString("NetmanChange"), resourceLoader.GetString("TimeoutAfterStart"), false, false, true));
						EvaluateIsRunning();
					}
				}
				break;
			default:
				break;
		}

		if (logger is not null)
			logger.LogDebug("CountDownUntilNetmanChange={CountDownUntilNetmanChange}, CountDownUntilReconnect={CountDownUntilReconnect}", CountDownUntilNetmanChange, CountDownUntilReconnect);
	}

	/// <summary>
	/// Reset UI binding controls and start the checkpoint
	/// </summary>
	private void Setup()
	{
		if (logger is not null)
			logger.LogDebug("-------- start Cp7 --------");

		// oldNetman is captured before the first start command so that any later address change is
		// measured against the NETMAN in use at the start.
		timeoutCounter = 0;
		transmisssionIsRunning = false;
		oldNetman = TestController.NetmanAddress;

		Phase = NetmanChangeState.Connected;
		// At one tick per second these counts give about 90 seconds for the NETMAN change and 60
		// for the reconnect.
		CountDownUntilNetmanChange = 90;
		CountDownUntilReconnect = 60;
		NetmanChangeCountDownText = string.Empty;
		ReconnectCountDownText = string.Empty;
		ShowReconnectItems = Visibility.Collapsed;
		ShowOtherNetman = Visibility.Collapsed;

		if (Result is not null)
		{
			Result.Reset();
		}
		Passed = Result?.Passed ?? false;
		// Assumes the DUT is connected until a config reply says otherwise; without this the Connected
		// phase would fail at once.
		DutIsConnected = true;

		IsRunning = true;
		netmanHasChanged = false;
		ShowTotalResult = Visibility.Collapsed;

		// TransmissionStart already starts the timer when a Dut is set; TimerStart also runs the
		// ticks when it is not.
		TransmissionStart();
		TimerStart();

		if (logger is not null)
			logger.LogDebug("Old NETMAN={OldNetman}", oldNetman);

		EventAggregator.Publish(new CheckpointStartedEvent(resourceLoader.GetString("Checkpoint7"), DateTime.Now));
	}

	private void AskForReconnect()
	{
		if (logger is not null)
			logger.LogDebug("QueryConfig");

		// The reply arrives through HandlePrimaryReceive as a QueryConfig response.
		TestController.QueryActiveServices(true);
	}

	private void TimerStart()
	{
		// Stopping first makes every call restart the one-second interval from now.
		dispatcherTimer.Stop();

		dispatcherTimer.Interval = TimeSpan.FromSeconds(1);
		dispatcherTimer.Start();

		if (logger is not null)
			logger.LogDebug("Timer started");
	}

	private void TimerStop()
	{
		// When the timer is already stopped, timeoutCounter keeps its value.
		if (!dispatcherTimer.IsEnabled)
			return;

		dispatcherTimer.Stop();

		if (logger is not null)
			logger.LogDebug("Timer stopped");

		timeoutCounter = 0;
	}

	/// <summary>
	/// Start new NETMAN service using Multistream/Recorder command
	/// </summary>
	private void TransmissionStart()
	{
		// Does nothing without a Dut. Each send restarts the timer, which delays the next tick.
		if (TestController.Dut != null)
		{
			IAwnSend message = AwnLivestreamController.CreateCommand(TestController.Dut.DLoc, "start", TestController.Dut.IsOldImplementation, TestController.Target, 2);
			TestController.SendToNetworkOnPrimary(message, true);
			TimerStart();
		}
	}

	/// <summary>
	/// Exit checkpoint => stop transmission => NETMAN Multistream/Recorder command does a restart/reinitialization - independent of target path
	/// </summary>
	private void TransmissionStop()
	{
		// Stop can be sent more than once, for example by EvaluateIsRunning and again by Detach.
		if (TestController.Dut != null)
		{
			IAwnSend message = AwnLivestreamController.CreateCommand(TestController.Dut.DLoc, "stop", false, "", 3);
			TestController.SendToNetworkOnPrimary(message, true);
		}
	}

	#region Timer

	/// <summary>
	/// Handles CountDownUntilNetmanChange and CountDownUntilReconnect
	/// </summary>
	/// <param name="sender">
	/// DispatcherTimer instance
	/// </param>
	/// <param name="e">
	/// Not used
	/// </param>
	private void OnTick(object? sender, object e)
	{
		// Phases ordered before NetmanChanged in the enum count down the NETMAN countdown; all
		// later ones count down the reconnect countdown. Both stop at 0.
		if (Phase < NetmanChangeState.NetmanChanged)
		{
			int startm = CountDownUntilNetmanChange;
			if (CountDownUntilNetmanChange > 0)
			{
				CountDownUntilNetmanChange = startm - 1;
			}
		}
		else
		{
			int reconnect = CountDownUntilReconnect;
			if (CountDownUntilReconnect > 0)
			{
				CountDownUntilReconnect = reconnect - 1;
			}
		}
		ProcessForNetmanChange();
		// Cleared after the step, so each tick only sees start replies that arrived during the
		// previous second.
		transmisssionIsRunning = false;
	}

	/// <summary>
	/// Setup first time only
	/// </summary>
	partial void OnInitialize()
	{
		// The logger may be null, which is why every log call is guarded.
		logger = App.ServiceProvider.GetService<ILogger<Cp7ViewModel>>();
		if (logger is not null)
			logger.LogDebug("init");

		// Result is created once and reused; Setup only resets it.
		Result = new CheckpointResult(resourceLoader.GetString("Checkpoint7"));

		// The handler is attached once here, so the repeated TimerStart calls never add duplicate
		// tick handlers.
		dispatcherTimer.Tick += OnTick;
	}

	#endregion Timer
}
