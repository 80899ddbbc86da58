/*
 * Runs the router-change checkpoint as a state machine held in Phase, advanced by
 * CheckRouterPhase. Four sources drive it: livestream messages and notifications from the test
 * controller, OS network-address events, NETMAN-change events, and a one-second DispatcherTimer
 * that counts down two timeouts. Flags written by these callbacks (_dataReceived,
 * _addressHasChanged, _duplicateService, DutIsConnected) are read by the next CheckRouterPhase
 * call. Attach starts a run through Execute, and Detach undoes it. Each passed or failed step is
 * added to Result, and StopChecking ends the run and publishes the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using CyneRa.AwnCore;
using CyneRa.AwnCore.Interfaces;
using BELVORO.Data.Events;
using BELVORO.Data.Interfaces;
using BELVORO.Data.LiveStream;
using BELVORO.Data.Model;
using BELVORO.Data.Parser;
using BELVORO.Data.ViewModel;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using MvvmGen;
using MvvmGen.Commands;
using MvvmGen.Events;
using MvvmGen.ViewModels;
using BELVORO.Data.Enums;

namespace BELVORO.ViewModel
{
    [Inject(typeof(IDevice))]
    [Inject(typeof(ITestController))]
    [Inject(typeof(NetworkConfigParser))]
    [Inject(typeof(IMessageService))]
    [Inject(typeof(IEventAggregator))]
    [Inject(typeof(IWelvalixService))]
    [Inject(typeof(AwnLivestreamController))]
    [ViewModel]
    public partial class Cp6ViewModel : ViewModelBase, ICheckpointHandler, IEventSubscriber<NetmanHasChangedEvent>
    {
        /// <summary>
        /// Identifies which checkpoint this handler serves when the test controller routes messages
        /// to it.
        /// </summary>
        public Checkpoint CurrentCheckpoint => Checkpoint.RouterChange6;

        readonly Windows.ApplicationModel.Resources.ResourceLoader _resourcces = new();
        /// <summary>
        /// Shared retry counter used by the Connected, WaitingForNewNetwork and TransmissionRestartPossible
        /// states. It is reset by Execute, by DutDisconnected and by StopTimer, but StopTimer only
        /// resets it when the timer was running.
        /// </summary>
        private int cnt;

        #region Properties

        /// <summary>
        /// MvvmGen generates a bindable property from each [Property] field. Both countdowns are
        /// set in Execute and lowered by one per timer tick.
        /// </summary>
        [Property] private int _countDownUntilReconnect;
        [Property] private int _countDownUntilRouterChange;
        [Property] private DispatcherQueue _dispatcher;
        [Property] private bool _isRunning;
        [Property] private bool _passed;
        [Property] private string _reconnectCountDownText;
        [Property] private CheckpointResult _result;
        [Property] private string _routerChangeCountDownText;
        [Property] private Visibility _showDisconnectDut;
        [Property] private Visibility _showReconnectDut;
        [Property] private Visibility _showReconnectItems;
        [Property] private Visibility _showTotalResult;
        /// <summary>
        /// Marked volatile because NetworkChange and livestream callbacks can write these while the
        /// UI thread reads them.
        /// </summary>
        [Property] private volatile bool _dutIsConnected;
        [Property] private volatile RouterChangeState _phase;

        private DispatcherTimer _timer;
        private ILogger<Cp6ViewModel> _logger;
        #endregion

        #region Init

        /// <summary>
        /// Must run after _timer is created in the constructor, because it subscribes to
        /// _timer.Tick.
        /// </summary>
        private void Init()
        {
            _logger = App.ServiceProvider.GetService<ILogger<Cp6ViewModel>>();
            _logger?.LogDebug("init");
            // Result is the checkpoint's item list. Passed is later read from it, and Execute
            // resets it.
            Result = new CheckpointResult(_resourcces.GetString("Checkpoint6"));
            _timer.Tick += OnTimerTick;
        }

        #endregion

        #region Receive from TestController

        /// <summary>
        /// Only Roamingpolicy replies and Livestream messages are handled. Every livestream message
        /// re-evaluates the state machine right away, instead of waiting for the next tick.
        /// </summary>
        public void HandlePrimaryReceive(IAwnSend e)
        {
            switch (e.Reference.Id)
            {
                case AwnReferenceId.Roamingpolicy when e.Data is IAwnFile f:
                    UpdateDut(f);
                    break;

                case AwnReferenceId.Livestream:
                    // The tick handler clears _dataReceived after each check, so this branch and
                    // its log run on the first message of every one-second window.
                    if (!_dataReceived)
                    {
                        _dataReceived = true;
                        DutIsConnected = true;
                        _logger?.LogDebug("m_DataReceived={DataReceived}", _dataReceived);
                    }

                    CheckRouterPhase();
                    break;
            }
        }

        /// <summary>
        /// _oldAddress and _oldDut hold the host address list and the device address captured by
        /// Execute. The later states compare against them to detect the new network and the
        /// device's new IP.
        /// </summary>
        private string _oldAddress;
        private string _oldDut;
        private volatile string _netmanAddress;
        private volatile bool _dataReceived;
        private volatile bool _addressHasChanged;
        private volatile bool _duplicateService;

        /// <summary>
        /// Messages on the secondary service are only used to refresh the device's connection state
        /// and address. Everything else is just logged.
        /// </summary>
        public void HandleSecondaryReceive(IAwnSend e)
        {
            switch (e.Reference.Id)
            {
                case AwnReferenceId.Roamingpolicy when e.Data is IAwnFile f:
                    UpdateDut(f);
                    break;

                default:
                    _logger?.LogDebug("UNEXPECTED?? {Data}", e.Data.Data);
                    break;
            }
        }

        public void HandleNotificationReceive(IAwnSend e)
        {
            OnDataRecveivedNotification(e);
        }

        #endregion

        #region Attach Detach

        /// <summary>
        /// Attaching twice is a no-op, so subscriptions are not duplicated and a run in progress is
        /// not restarted.
        /// </summary>
        public void Attach()
        {
            if (TestController.CheckpointHandler == this)
            {
                return;
            }

            TestController.CheckpointHandler = this;
            EventAggregator.RegisterSubscriber(this);
            // NetworkChange raises its events on thread-pool threads, which is why
            // OnAddressChanged hands its work to the dispatcher.
            NetworkChange.NetworkAvailabilityChanged += OnNetworkAvailabilityChanged;
            NetworkChange.NetworkAddressChanged += OnAddressChanged;
            Execute();
        }

        /// <summary>
        /// Unsubscribes and stops the timer and the device stream even when another handler is
        /// currently registered. Only the CheckpointHandler slot is guarded. A primary service that
        /// DutDisconnected switched off is switched back on.
        /// </summary>
        public void Detach()
        {
            _logger?.LogDebug("called by OnNavigatingFrom");
            if (TestController.CheckpointHandler == this)
            {
                TestController.CheckpointHandler = null;
                _logger?.LogDebug("detached");
            }

            NetworkChange.NetworkAvailabilityChanged -= OnNetworkAvailabilityChanged;
            NetworkChange.NetworkAddressChanged -= OnAddressChanged;
            EventAggregator.UnregisterSubscriber(this);
            StopTimer();
            StopDut();
            EnablePrimaryService();
        }

        #endregion

        #region OnEvent

        /// <summary>
        /// A NETMAN change is expected while the device disconnects and the network switches, so it
        /// is ignored in those states. In any other state, a connected change to an address that is
        /// neither loopback nor the current host address list fails the checkpoint.
        /// </summary>
        public void OnEvent(NetmanHasChangedEvent e)
        {
            _logger?.LogDebug("NETMAN changed in state={Phase}, NETMAN={NetmanAddress}, connected={IsConnected}", Phase,
                e.NetmanAddress,
                e.IsConnected);

            if (Phase == RouterChangeState.WaitingForDutDisconnect || Phase == RouterChangeState.WaitingForNewNetwork)
            {
                return;
            }

            if (!e.IsConnected)
            {
                return;
            }

            if (e.NetmanAddress == "127.0.0.1" || e.NetmanAddress == _netmanAddress)
            {
                return;
            }

            ShowCheckpointItem(
                new CheckpointItem(_resourcces.GetString("RouterChange"),
                    _resourcces.GetString("LocalNetmanRequired"), false));
            StopChecking();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// GetFirstAddress returns the whole joined list, so any change to the set of IPv4
        /// addresses, not just the first one, counts as a change.
        /// </summary>
        private void OnAddressChanged(object sender, EventArgs e)
        {
            string address = GetFirstAddress(out _);
            if (address == _netmanAddress)
            {
                return;
            }

            var state = Phase;
            _logger?.LogInformation("In state={Phase}, Network changed from '{CurrentAddress}' to '{Address}'",
                state,
                _netmanAddress, address);
            _netmanAddress = address;
            // The flag is raised even when no dispatcher is set yet. The next timer tick then
            // still sees it in CheckRouterPhase.
            _addressHasChanged = true;
            var dispatcher = Dispatcher;
            if (dispatcher == null)
            {
                return;
            }

            // CheckRouterPhase touches bound properties, so it is queued onto the UI dispatcher
            // rather than run on the network event thread.
            dispatcher.TryEnqueue(CheckRouterPhase);
        }

        private void ShowCheckpointItem(CheckpointItem item)
        {
            _logger?.LogDebug("{Title}, {Description}, Valid={Valid}", item.Title, item.Description, item.Valid);
            Result?.AddItem(item);
        }

        /// <summary>
        /// Only logs. Phase changes are driven by address changes, not by availability.
        /// </summary>
        private void OnNetworkAvailabilityChanged(object sender,
            NetworkAvailabilityEventArgs e)
        {
            _logger?.LogInformation("NetworkAvailabilityChanged: In state={Phase}, Network available {IsAvailable}",
                Phase,
                e.IsAvailable);
        }

        /// <summary>
        /// Returns every IPv4 unicast address of the interfaces that are up and not loopback,
        /// joined by ", ", and their number in count. For two addresses A and B the builder holds
        /// "A, B, " and the trailing two characters are removed, giving "A, B". With no address the
        /// result is empty and count is 0.
        /// </summary>
        private string GetFirstAddress(out int count)
        {
            var b = new StringBuilder();
            var cn = 0;
            var intfc = NetworkInterface.GetAllNetworkInterfaces();
            for (var i = 0; i < intfc.Length; i++)
            {
                var intf = intfc[i];
                if (!intf.Supports(NetworkInterfaceComponent.IPv4)) continue;
                if (intf.OperationalStatus != OperationalStatus.Up) continue;
                if (intf.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;

                foreach (var addr in intf.GetIPProperties().UnicastAddresses)
                {
                    if (addr.Address.AddressFamily != AddressFamily.InterNetwork) continue;

                    b.Append(addr.Address);
                    b.Append(", ");
                    cn += 1;
                }
            }

            if (b.Length > 0) b.Remove(b.Length - 2, 2);
            count = cn;
            return b.ToString();
        }

        /// <summary>
        /// MvvmGen re-queries this can-execute check whenever IsRunning changes, so RepeatTest
        /// stays disabled during a run.
        /// </summary>
        [CommandInvalidate(nameof(IsRunning))]
        private bool CanRestart()
        {
            return !IsRunning;
        }

        /// <summary>
        /// Sets Phase to Finished first, then stops the timer and the device stream, and switches a
        /// primary service that DutDisconnected switched off back on. Passed is false when Result is
        /// null or has failed items. The finished event carries that outcome.
        /// </summary>
        private void StopChecking()
        {
            _logger?.LogDebug("!");
            Phase = RouterChangeState.Finished;
            StopTimer();
            StopDut();
            EnablePrimaryService();
            IsRunning = false;
            var r = Result;
            Passed = r is {Passed: true};
            ShowTotalResult = Visibility.Visible;
            EventAggregator.Publish(new CheckpointFinishedEvent(_resourcces.GetString("Checkpoint6"), Passed,
                DateTime.Now));
        }

        /// <summary>
        /// The device counts as connected only if its DLoc is among those parsed from the
        /// roaming-policy file. Its address is then taken from the matching entry, or set to an
        /// empty string when that entry has none. DutChanged later compares this address with
        /// _oldDut.
        /// </summary>
        private void UpdateDut(IAwnFile awnFile)
        {
            var isConnected = false;
            List<DeviceInfo> connectedServices = [];

            var result = NetworkConfigParser.ParseConfigIntoDeviceDLoc(awnFile, [], connectedServices);
            var dut = TestController.Dut;
            if (dut?.DLoc != null && result.Contains(dut.DLoc))
            {
                isConnected = true;
                var info = connectedServices.FirstOrDefault(d => d.DLoc == TestController.Dut?.DLoc);
                _logger?.LogDebug("Found {TestController.Dut.DLoc} in connected services -> Connected",
                    TestController.Dut.DLoc);

                if (info != null)
                {
                    if (info.Address != TestController.Dut.Address)
                    {
                        _logger?.LogDebug("Found new IP-Address {Address}", info.Address);
                        TestController.Dut.Address = info.Address ?? string.Empty;
                    }
                    else
                    {
                        _logger?.LogDebug("Address of Dut has not changed? Still {Address}", info.Address);
                    }
                }
            }
            else
            {
                _logger?.LogDebug("Found no {DLoc} in connected services -> Disconnected",
                    TestController.Dut?.DLoc);
            }

            // Stores the connection state and re-evaluates at once, because WaitingForDutDisconnect and
            // WaitingForDutChange wait for exactly this flag.
            DutIsConnected = isConnected;
            CheckRouterPhase();
        }

        /// <summary>
        /// Notification text begins with '+' or '-' and names a "LIVESTREAM/&lt;DLoc&gt;" stream,
        /// matched without regard to case. For the device's stream, '-' marks it disconnected and
        /// '+' connected. A '+' for the primary service's own stream sets _duplicateService, which
        /// WaitingForDutChange treats as a failure.
        /// </summary>
        private void OnDataRecveivedNotification(IAwnSend e)
        {
            var dutStream = "LIVESTREAM/" + TestController.Dut?.DLoc;
            var primaryStream = "LIVESTREAM/" + WelvalixService.PrimaryService.DLoc;
            var data = e.Data.Data;
            _logger?.LogDebug("data={Data}", data);

            if (data.Contains(dutStream, StringComparison.OrdinalIgnoreCase))
            {
                if (data.StartsWith('-'))
                {
                    DutIsConnected = false;
                    CheckRouterPhase();
                }
                else if (data.StartsWith('+'))
                {
                    DutIsConnected = true;
                    CheckRouterPhase();
                }
            }

            if (data.Contains(primaryStream, StringComparison.OrdinalIgnoreCase) && data.StartsWith('+'))
            {
                _duplicateService = true;
                CheckRouterPhase();
            }
        }

        /// <summary>
        /// Checkpoint 6: Router change
        /// </summary>
        private void CheckRouterPhase()
        {
            _logger?.LogDebug(
                "state={Phase}, DutIsConnected={DutIsConnected}, m_DataReceived={DataReceived}, m_AddressHasChanged={AddressHasChanged}, m_DuplicateService={DuplicateService}",
                Phase, DutIsConnected, _dataReceived, _addressHasChanged, _duplicateService);

            // Each case checks its success condition first, then its countdown for a timeout, and
            // `Phase += 1` moves to the next enum member. States that only advance
            // (TransmissionRunning, DutDisconnected) take effect on the following call, usually the next
            // timer tick.
            switch (Phase)
            {
                case RouterChangeState.Connected:

                    // Execute sets DutIsConnected to true, so this fails only after a notification
                    // or roaming-policy reply has reported the device as disconnected.
                    if (!DutIsConnected)
                    {
                        ShowCheckpointItem(new CheckpointItem(_resourcces.GetString("RouterChange"),
                            _resourcces.GetString("RestoreNotConnected"), false));
                        StopChecking();
                        break;
                    }

                    if (_dataReceived)
                    {
                        ShowDisconnectDut = Visibility.Visible;
                        ShowCheckpointItem(new CheckpointItem(_resourcces.GetString("RouterChange"),
                            _resourcces.GetString("TransmissionRunning"), true));
                        Phase += 1;
                        break;
                    }

                    // No data yet, so the start command is resent on each call. cnt++ compares the
                    // old value: calls with cnt 0 through 5 retry, and the seventh call (cnt 6)
                    // times out.
                    RestartDut();
                    if (cnt++ > 5)
                    {
                        ShowCheckpointItem(new CheckpointItem(_resourcces.GetString("RouterChange"),
                            _resourcces.GetString("TimeoutAfterStart"), false));
                        StopChecking();
                    }

                    break;

                case RouterChangeState.TransmissionRunning:

                    // Restarting the timer here makes the router-change countdown count whole
                    // seconds from this point.
                    RouterChangeCountDownText = string.Format(_resourcces.GetString("WaitForDisconnect"),
                        CountDownUntilRouterChange);
                    StopTimer();
                    StartTimer();
                    Phase += 1;
                    break;

                case RouterChangeState.WaitingForNetworkLoss:

                    if (_addressHasChanged)
                    {
                        ShowCheckpointItem(new CheckpointItem(_resourcces.GetString("RouterChange"),
                            _resourcces.GetString("NetworkLost"), true));
                        // Cleared so that WaitingForNewNetwork needs a second, separate address change.
                        _addressHasChanged = false;
                        Phase += 1;
                    }
                    else if (CountDownUntilRouterChange == 0)
                    {
                        ShowCheckpointItem(new CheckpointItem(_resourcces.GetString("RouterChange"),
                            _resourcces.GetString("NetworkDisconnectFailed"), false));
                        StopChecking();
                    }

                    RouterChangeCountDownText = string.Format(_resourcces.GetString("WaitForDisconnect"),
                        CountDownUntilRouterChange);
                    break;

                case RouterChangeState.WaitingForTransmissionStop:

                    // The tick handler clears _dataReceived after every check, so this is true
                    // when a full one-second window passed without a livestream message.
                    if (!_dataReceived)
                    {
                        ShowCheckpointItem(new CheckpointItem(_resourcces.GetString("RouterChange"),
                            _resourcces.GetString("TransmissionHasStopped"), true));
                        // The stream stop is sent and the timer restarted so the disconnect wait
                        // gets fresh one-second ticks.
                        StopDut();
                        StopTimer();
                        StartTimer();
                        Phase += 1;
                    }
                    else if (CountDownUntilRouterChange == 0)
                    {
                        ShowCheckpointItem(new CheckpointItem(_resourcces.GetString("RouterChange"),
                            _resourcces.GetString("DutDisconnectFailed"), false));
                        StopChecking();
                    }

                    RouterChangeCountDownText = string.Format(_resourcces.GetString("WaitForDisconnect"),
                        CountDownUntilRouterChange);
                    break;

                case RouterChangeState.WaitingForDutDisconnect:

                    if (!DutIsConnected)
                    {
                        ShowCheckpointItem(new CheckpointItem(_resourcces.GetString("RouterChange"),
                            _resourcces.GetString("DisconnectOK"), true));
                        Phase += 1;
                    }
                    else if (CountDownUntilRouterChange == 0)
                    {
                        ShowCheckpointItem(new CheckpointItem(_resourcces.GetString("RouterChange"),
                            _resourcces.GetString("DutDisconnectFailed"), false));
                        StopChecking();
                    }

                    RouterChangeCountDownText = string.Format(_resourcces.GetString("WaitForDisconnect"),
                        CountDownUntilRouterChange);
                    break;

                case RouterChangeState.DutDisconnected:

                    ShowReconnectItems = Visibility.Visible;
                    _logger?.LogDebug("PrimaryService on {Address} disabled", WelvalixService.PrimaryService.Address);
                    // From this state on, the timer counts CountDownUntilReconnect instead,
                    // because OnTimerTick compares Phase against DutDisconnected.
                    WelvalixService.PrimaryService.Active = false;
                    cnt = 0;
                    Phase += 1;
                    break;

                case RouterChangeState.WaitingForNewNetwork:

                    // A change back to the starting address list does not count. The flag stays
                    // set, so each later call adds to cnt until the seventh fails with OldNetwork.
                    if (_addressHasChanged)
                    {
                        if (_oldAddress != _netmanAddress)
                        {
                            ShowCheckpointItem(new CheckpointItem(_resourcces.GetString("RouterChange"),
                                string.Format(_resourcces.GetString("NewNetwork"), _oldAddress, _netmanAddress),
                                true));
                            ShowReconnectDut = Visibility.Visible;
                            Phase += 1;
                        }
                        else if (cnt++ > 5)
                        {
                            ShowCheckpointItem(new CheckpointItem(_resourcces.GetString("RouterChange"),
                                _resourcces.GetString("OldNetwork"), false));
                            StopChecking();
                        }
                    }
                    else if (CountDownUntilReconnect == 0)
                    {
                        ShowCheckpointItem(new CheckpointItem(_resourcces.GetString("RouterChange"),
                            _resourcces.GetString("NewNetworkFailed"), false));
                        StopChecking();
                    }

                    ReconnectCountDownText = string.Format(_resourcces.GetString("WaitForReconnect"),
                        CountDownUntilReconnect);
                    break;

                case RouterChangeState.WaitingForDutChange:

                    // A '+' notification for the primary service's own stream fails the step, and
                    // that stream is stopped on the secondary connection first.
                    if (_duplicateService)
                    {
                        ShowCheckpointItem(new CheckpointItem(_resourcces.GetString("RouterChange"),
                            _resourcces.GetString("StillSendingAfterReconnect"), false));
                        StopPrimaryLivestream();
                        StopChecking();
                    }
                    else if (DutIsConnected)
                    {
                        // The primary service is re-pointed at the current NETMAN address
                        // before being re-enabled.
                        EnablePrimaryService();

                        // Asks for the active services, so that the Roamingpolicy reply runs
                        // UpdateDut and stores the device's new address for DutChanged.
                        QueryConfigOnSecondary();
                        Phase += 1;
                    }
                    else if (CountDownUntilReconnect == 0)
                    {
                        ShowCheckpointItem(new CheckpointItem(_resourcces.GetString("RouterChange"),
                            _resourcces.GetString("ReconnectFailed"), false));
                        StopChecking();
                    }

                    ReconnectCountDownText = string.Format(_resourcces.GetString("WaitForReconnect"),
                        CountDownUntilReconnect);
                    break;

                case RouterChangeState.DutChanged:
                {
                    // _oldDut is the device address captured at Execute, and
                    // TestController.Dut.Address is updated by UpdateDut.
                    var addressChanged = _oldDut != TestController.Dut?.Address;
                    if (_dataReceived)
                    {
                        ShowCheckpointItem(new CheckpointItem(_resourcces.GetString("RouterChange"),
                            _resourcces.GetString("StillSendingAfterReconnect"), false));
                        StopChecking();
                    }
                    else if (addressChanged)
                    {
                        ShowCheckpointItem(new CheckpointItem(_resourcces.GetString("RouterChange"),
                            _resourcces.GetString("ReconnectOK"), true));
                        ShowCheckpointItem(new CheckpointItem(_resourcces.GetString("RouterChange"),
                            _resourcces.GetString("TransmissionStopped"), true));
                        ShowCheckpointItem(new CheckpointItem(_resourcces.GetString("RouterChange"),
                            string.Format(_resourcces.GetString("ReconnectWithNewIP"),
                                _oldDut, TestController.Dut?.Address),
                            true));
                        // StopTimer also resets cnt to 0, so TransmissionRestartPossible starts with a
                        // fresh retry count. RestartDut then starts the timer again.
                        StopTimer();
                        RestartDut();
                        Phase += 1;
                    }
                    else
                    {
                        if (CountDownUntilReconnect == 0)
                        {
                            ShowCheckpointItem(new CheckpointItem(_resourcces.GetString("RouterChange"),
                                string.Format(_resourcces.GetString("NoReconnectWithNewIP"),
                                    _oldDut, TestController.Dut?.Address),
                                false));
                            StopChecking();
                        }

                        ReconnectCountDownText = string.Format(_resourcces.GetString("WaitForReconnect"),
                            CountDownUntilReconnect);
                    }

                    break;
                }

                // Same retry scheme as Connected. The stream start is resent each call until data
                // arrives, and the seventh call without data fails.
                case RouterChangeState.TransmissionRestartPossible:

                    if (_dataReceived)
                    {
                        ShowCheckpointItem(new CheckpointItem(_resourcces.GetString("RouterChange"),
                            _resourcces.GetString("TransmissionRestartPossible"), true));
                        Phase += 1;
                        break;
                    }

                    RestartDut();
                    if (cnt++ > 5)
                    {
                        ShowCheckpointItem(new CheckpointItem(_resourcces.GetString("RouterChange"),
                            _resourcces.GetString("TimeoutAfterStart"), false));
                        StopChecking();
                    }

                    break;

                case RouterChangeState.Finished:

                    // Re-enables the primary service if the run ended before WaitingForDutChange
                    // restored it. The run itself is finished only once.
                    if (IsRunning)
                    {
                        StopChecking();
                    }

                    EnablePrimaryService();
                    break;
            }

            _logger?.LogDebug(
                "CountDownUntilRouterChange={CountDownUntilRouterChange}, CountDownUntilReconnect={CountDownUntilReconnect}",
                CountDownUntilRouterChange, CountDownUntilReconnect);
        }

        /// <summary>
        /// Returns true for zero or one address. With several, it shows a warning listing them and
        /// returns false.
        /// </summary>
        private bool CheckOldIpAddress()
        {
            var addr = GetFirstAddress(out var count);
            if (count <= 1) return true;

            MessageService.ShowMessageAsync(_resourcces.GetString("Warning"),
                string.Format(_resourcces.GetString("MultiAddresses"), addr));
            return false;
        }


        /// <summary>
        /// Sends the livestream start for the device on the primary connection and restarts the
        /// one-second timer. With no device selected it does nothing, and the timer is not started.
        /// </summary>
        private void RestartDut()
        {
            if (TestController.Dut == null)
            {
                return;
            }

            var command = AwnLivestreamController.CreateCommand(TestController.Dut.DLoc!, "start",
                TestController.Dut.IsOldImplementation,
                TestController.Target);


            TestController.SendToNetworkOnPrimary(command, true);

            StartTimer();
        }

        /// <summary>
        /// Sends a stop for the device's stream on the primary connection and a stop for "dummy" on
        /// the secondary one. Does nothing without a device.
        /// </summary>
        private void StopDut()
        {
            if (TestController.Dut == null)
            {
                return;
            }

            IAwnSend command1 = AwnLivestreamController.CreateCommand(TestController.Dut.DLoc!, "stop", false);
            TestController.SendToNetworkOnPrimary(command1, true);

            IAwnSend free = AwnLivestreamController.CreateCommand("dummy", "stop");
            TestController.SendToNetworkOnSecondary(free, true);
        }

        /// <summary>
        /// Switches the primary service back on at the current NETMAN address after DutDisconnected
        /// switched it off. Does nothing while it is on.
        /// </summary>
        private void EnablePrimaryService()
        {
            if (WelvalixService.PrimaryService.Active)
            {
                return;
            }

            _logger?.LogDebug("PrimaryService re-enabled");
            WelvalixService.PrimaryService.Address = Device.NetmanAddress;
            WelvalixService.PrimaryService.Active = true;
        }

        private void StopPrimaryLivestream()
        {
            var command = AwnLivestreamController.CreateCommand(WelvalixService.PrimaryService.DLoc, "stop", false);
            TestController.SendToNetworkOnSecondary(command, true);
        }

        private void QueryConfigOnSecondary()
        {
            _logger?.LogDebug("QueryConfig on secondary service");
            TestController.QueryActiveServices(false);
        }

        #region Timers

        /// <summary>
        /// Before DutDisconnected, the tick counts down the router-change timeout, and from
        /// DutDisconnected on the reconnect timeout. Both stop at 0, which the states read as a
        /// timeout.
        /// </summary>
        private void OnTimerTick(object sender, object e)
        {
            if (Phase >= RouterChangeState.DutDisconnected)
            {
                if (CountDownUntilReconnect > 0)
                {
                    var countDown = CountDownUntilReconnect;
                    CountDownUntilReconnect = countDown - 1;
                }
            }
            else if (CountDownUntilRouterChange > 0)
            {
                var countDown = CountDownUntilRouterChange;
                CountDownUntilRouterChange = countDown - 1;
            }

            CheckRouterPhase();
            // Cleared after the check, so each tick window only sees livestream data that arrived
            // during the last second.
            _dataReceived = false;
        }

        private void StartTimer()
        {
            // Stopping first restarts the interval, so the next tick comes a full second after
            // this call.
            _timer.Stop();
            _timer.Interval = TimeSpan.FromSeconds(1);
            _timer.Start();
            _logger?.LogDebug("Timer started with interval {Interval}", _timer.Interval);
        }

        private void StopTimer()
        {
            // When the timer is already stopped, cnt is left unchanged.
            if (!_timer.IsEnabled)
            {
                return;
            }

            _timer.Stop();
            _logger?.LogDebug("Timer stopped");
            cnt = 0;
        }

        [Command(CanExecuteMethod = nameof(CanRestart))]
        private void RepeatTest()
        {
            Execute();
        }

        #endregion

        /// <summary>
        /// Resets all run state, captures the starting host addresses and device address, and gives
        /// 150 ticks (150 s) for the router change and 120 ticks (120 s) for the reconnect. It then
        /// restarts the device stream and announces the checkpoint start.
        /// </summary>
        private void Execute()
        {
            _logger?.LogDebug("-------- start Cp6 --------");
            _duplicateService = false;
            cnt = 0;
            _dataReceived = false;
            _oldAddress = _netmanAddress = GetFirstAddress(out _);
            _oldDut = TestController.Dut?.Address ?? string.Empty;
            _addressHasChanged = false;
            ShowTotalResult = Visibility.Collapsed;
            Phase = RouterChangeState.Connected;
            CountDownUntilRouterChange = 150;
            CountDownUntilReconnect = 120;
            RouterChangeCountDownText = string.Empty;
            ReconnectCountDownText = string.Empty;
            ShowReconnectItems = Visibility.Collapsed;
            ShowDisconnectDut = Visibility.Collapsed;
            Result?.Reset();
            var r = Result;
            Passed = r is {Passed: true};
            // Assumed connected, so Connected does not fail before the first status arrives.
            DutIsConnected = true;
            ShowReconnectDut = Visibility.Collapsed;
            CheckOldIpAddress();
            IsRunning = true;
            StopDut();
            RestartDut();
            StartTimer();
            _logger?.LogDebug("Old address={OldAddress}, Old DUT={OldDut}, NETMAN={NetmanAddress}", _oldAddress,
                _oldDut, TestController.NetmanAddress);
            EventAggregator.Publish(new CheckpointStartedEvent(_resourcces.GetString("Checkpoint6"), DateTime.Now));
        }

        #endregion

        #region Local bindings

        /// <summary>
        /// Services are resolved from App.ServiceProvider here. _timer must exist before Init,
        /// which subscribes to its Tick event.
        /// </summary>
        public Cp6ViewModel()
        {
            WelvalixService =  App.ServiceProvider.GetRequiredService<IWelvalixService>();
            _timer = new DispatcherTimer();
            AwnLivestreamController = App.ServiceProvider.GetRequiredService<AwnLivestreamController>();
            Init();
            ShowDisconnectDut = Visibility.Visible;
            ShowReconnectDut = Visibility.Collapsed;
            ShowReconnectItems = Visibility.Collapsed;
            IsRunning = false;

            EventAggregator = App.ServiceProvider.GetRequiredService<IEventAggregator>();
            NetworkConfigParser = App.ServiceProvider.GetRequiredService<NetworkConfigParser>();
            TestController = App.ServiceProvider.GetRequiredService<ITestController>();
            MessageService = App.ServiceProvider.GetRequiredService<IMessageService>();
            Device = App.ServiceProvider.GetRequiredService<IDevice>();
        }

        #endregion
    }
}
