/*
 * Runs checkpoint 8, the connection test: after Start the DUT streams for the number of hours set on
 * the page; the end of a device's run (packet number 0) starts the stream again. A one-second
 * DispatcherTimer counts down the remaining time. The test fails when no data arrives for 5 seconds,
 * when a notification reports the DUT gone, or when it is stopped early; it passes when the time runs
 * out with the stream still flowing.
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
/// View model for checkpoint 8: a stream that must hold for a number of hours.
/// </summary>
[ViewModel]
[Inject(typeof(IEventAggregator))]
[Inject(typeof(ITestController))]
[Inject(typeof(AwnLivestreamController))]
[Inject(typeof(LiveStreamParser))]
[Inject(typeof(IResourceLoader))]
public partial class Cp8ViewModel : ViewModelBase, ICheckpointHandler
{
	/// <summary>
	/// Seconds without data after which the stream counts as broken.
	/// </summary>
	private const int SilenceSeconds = 5;

	private ILogger<Cp8ViewModel>? logger;
	private DispatcherTimer dispatcherTimer = new();
	private DateTime endTime;
	private DateTime lastData;

	public Checkpoint CurrentCheckpoint => Checkpoint.ConnectionTest8;

	/// <summary>
	/// Duration of the test in hours
	/// </summary>
	[Property]
	private double hours = 1;

	/// <summary>
	/// Remaining time while running
	/// </summary>
	[Property]
	private string countDown;

	/// <summary>
	/// Text of the start/stop button
	/// </summary>
	[Property]
	private string startText;

	/// <summary>
	/// True while the checkpoint is running
	/// </summary>
	[Property]
	private bool isRunning;

	/// <summary>
	/// False when the test fails
	/// </summary>
	[Property]
	private bool passed;

	/// <summary>
	/// Results of the test
	/// </summary>
	[Property]
	private CheckpointResult result;

	/// <summary>
	/// XAML visibility when the test is finished
	/// </summary>
	[Property]
	private Visibility showTotalResult;

	public void HandlePrimaryReceive(IAwnSend e)
	{
		if (e.Reference.Id == AwnReferenceId.DutData)
		{
			lastData = DateTime.Now;
			if (IsRunning && LiveStreamParser.Parse(e.Data.Data)?.Data?.No == 0)
			{
				EnableDut();
			}
		}
	}

	public void HandleSecondaryReceive(IAwnSend e)
	{
		logger?.LogDebug("UNEXPECTED?? {Data}", e.Data.Data);
	}

	/// <summary>
	/// "-...LIVESTREAM/&lt;DUT&gt;" while running ends the test as failed.
	/// </summary>
	public void HandleNotificationReceive(IAwnSend e)
	{
		string data = e.Data.Data;
		if (IsRunning && data.StartsWith('-') && data.Contains($"LIVESTREAM/{TestController.Dut?.DLoc}", StringComparison.OrdinalIgnoreCase))
		{
			Finish(new CheckpointItem(ResourceLoader.GetString("ConnectionTest"), ResourceLoader.GetString("DutDisconnected"), false, false, true));
		}
	}

	/// <summary>
	/// Self register; the test starts with the start command
	/// </summary>
	public void Attach()
	{
		if (TestController.CheckpointHandler != this)
		{
			TestController.CheckpointHandler = this;
		}
	}

	/// <summary>
	/// A running test ends as aborted (still as the handler, so its result is recorded), then un register
	/// </summary>
	public void Detach()
	{
		if (IsRunning)
		{
			Finish(new CheckpointItem(ResourceLoader.GetString("ConnectionTest"), ResourceLoader.GetString("TestAborted"), false, false, true));
		}

		if (TestController.CheckpointHandler == this)
		{
			TestController.CheckpointHandler = null;
		}
	}

	[CommandInvalidate(nameof(IsRunning), nameof(Hours))]
	private bool CanStartTest() => IsRunning || Hours > 0;

	/// <summary>
	/// Starts the test, or stops a running one (which fails it)
	/// </summary>
	[Command(CanExecuteMethod = nameof(CanStartTest))]
	private void StartTest()
	{
		if (IsRunning)
		{
			Finish(new CheckpointItem(ResourceLoader.GetString("ConnectionTest"), ResourceLoader.GetString("TestAborted"), false, false, true));
			return;
		}

		logger?.LogDebug("-------- start Cp8 --------");
		Result.Reset();
		Passed = false;
		ShowTotalResult = Visibility.Collapsed;
		endTime = DateTime.Now.AddHours(Hours);
		lastData = DateTime.Now;
		IsRunning = true;
		StartText = ResourceLoader.GetString("Stop");
		UpdateCountDown();
		EnableDut();

		dispatcherTimer.Interval = TimeSpan.FromSeconds(1);
		dispatcherTimer.Start();

		EventAggregator.Publish(new CheckpointStartedEvent(ResourceLoader.GetString("Checkpoint8"), DateTime.Now));
	}

	private void OnTick(object? sender, object e)
	{
		if (DateTime.Now - lastData > TimeSpan.FromSeconds(SilenceSeconds))
		{
			Finish(new CheckpointItem(ResourceLoader.GetString("ConnectionTest"), ResourceLoader.GetString("TransmissionHasStopped"), false, false, true));
		}
		else if (DateTime.Now >= endTime)
		{
			Finish(new CheckpointItem(ResourceLoader.GetString("ConnectionTest"), string.Format(ResourceLoader.GetString("ConnectionHeld"), Hours), true, false, true));
		}
		else
		{
			UpdateCountDown();
		}
	}

	private void EnableDut()
	{
		if (TestController.Dut != null)
		{
			TestController.SendToNetworkOnPrimary(AwnLivestreamController.CreateCommand(TestController.Dut.DLoc, "start", TestController.Dut.IsOldImplementation, TestController.Target, 1), true);
		}
	}

	private void UpdateCountDown()
	{
		TimeSpan left = endTime - DateTime.Now;
		if (left < TimeSpan.Zero)
			left = TimeSpan.Zero;
		CountDown = $"{(int)left.TotalHours}:{left:mm\\:ss}";
	}

	/// <summary>
	/// Ends the run with its last item: stops timer and transmission and publishes the verdict
	/// </summary>
	private void Finish(CheckpointItem item)
	{
		logger?.LogDebug("{Title}, {Description}, Valid={Valid}", item.Title, item.Description, item.Valid);
		dispatcherTimer.Stop();
		if (TestController.Dut != null)
		{
			TestController.SendToNetworkOnPrimary(AwnLivestreamController.CreateCommand(TestController.Dut.DLoc, "stop", false, "", 3), true);
		}

		Result.AddItem(item);
		IsRunning = false;
		StartText = ResourceLoader.GetString("Start");
		CountDown = string.Empty;
		Passed = Result.Passed;
		ShowTotalResult = Visibility.Visible;
		EventAggregator.Publish(new CheckpointFinishedEvent(ResourceLoader.GetString("Checkpoint8"), Passed, DateTime.Now));
	}

	/// <summary>
	/// Setup first time only
	/// </summary>
	partial void OnInitialize()
	{
		logger = App.ServiceProvider?.GetService<ILogger<Cp8ViewModel>>();
		Result = new CheckpointResult(ResourceLoader.GetString("Checkpoint8"));
		StartText = ResourceLoader.GetString("Start");
		CountDown = string.Empty;
		ShowTotalResult = Visibility.Collapsed;
		dispatcherTimer.Tick += OnTick;
	}
}
