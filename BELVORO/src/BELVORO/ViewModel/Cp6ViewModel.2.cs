/*
 * Runs checkpoint 6, a router-change test, as a state machine over RouterChangeState. Attach makes
 * this view model the test controller's checkpoint handler, subscribes to NETMAN and local
 * address-change events and calls RunTest. RunTest resets all state, sends a livestream start to
 * the DUT and starts a one-second DispatcherTimer. Hellos, livestream responses, notifications,
 * address changes and each timer tick set shared flags (m_DataReceived, DutIsConnected,
 * m_AddressHasChanged, m_DuplicateService) and then call UpdatePhase. UpdatePhase checks the flags
 * for the current phase, records a passed or failed CheckpointItem, and either advances Phase or
 * ends the run through RunTestFinished.
 */
namespace BELVORO.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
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
    using Microsoft.UI.Dispatching;
    using MvvmGen;
    using MvvmGen.ViewModels;
    using System.Net.NetworkInformation;
    using Windows.ApplicationModel.Resources;

    [Inject(typeof(AwnLivestreamController))]
    [Inject(typeof(BELVORO.Data.Parser.NetworkConfigParser))]
    [Inject(typeof(MvvmGen.Events.IEventAggregator))]
    [ViewModel]
    [Inject(typeof(BELVORO.Data.Interfaces.IMessageService))]
    [Inject(typeof(BELVORO.Data.Interfaces.ITestController))]
    [Inject(typeof(BELVORO.Data.Interfaces.IDevice))]
    [Inject(typeof(BELVORO.Data.Interfaces.IWelvalixService))]
    public partial class Cp6ViewModel : ViewModelBase, ICheckpointHandler, MvvmGen.Events.IEventSubscriber<NetmanHasChangedEvent>
    {
        /// <summary>
        /// Supplies every user-visible string by key; several are format strings filled with
        /// countdowns or addresses.
        /// </summary>
        private readonly ResourceLoader m_resourceLoader = new();
        /// <summary>
        /// Retry counter for the init, NETMAN-wait and restart phases. The check m_attempts++ &gt;
        /// 5 is false while the value is 0 through 5, so the seventh check fails the run.
        /// StopCounter and DisableLocalServicePhase reset it.
        /// </summary>
        private int m_attempts;

        /// <summary>
        /// Drives the countdowns and re-runs UpdatePhase once per second; a DispatcherTimer raises
        /// Tick on the UI thread.
        /// </summary>
        private Microsoft.UI.Xaml.DispatcherTimer m_counter = new();

        private ILogger<Cp6ViewModel>? m_logger;

        /// <summary>
        /// Local IPv4 address string captured at RunTest; NETMANUpdateWait compares the current
        /// address with it to detect a new network.
        /// </summary>
        private string? m_oldAddress;
        /// <summary>
        /// DUT address captured at RunTest; ReconnectTestPhase2 treats any different
        /// TestController.Dut.Address as a reconnection with a new IP.
        /// </summary>
        private string? m_oldDutAddress;
        /// <summary>
        /// Latest result of GetNetworkAddress; volatile because the address-change handler writes
        /// it, possibly off the UI thread.
        /// </summary>
        private volatile string? m_currentAddress;

        /// <summary>
        /// Set by a hello on the primary connection and cleared at the end of every timer tick.
        /// UpdatePhase therefore reads it as "a hello arrived since the last tick".
        /// </summary>
        private volatile bool m_DataReceived;
        /// <summary>
        /// Set by a '+' notification for the primary service's own livestream. Only RunTest clears
        /// it, and only ReconnectTestPhase1 acts on it.
        /// </summary>
        private volatile bool m_DuplicateService;
        /// <summary>
        /// Set on every change of the local address string. NetworkDisconnectPhase clears it, but
        /// NETMANUpdateWait leaves it set.
        /// </summary>
        private volatile bool m_AddressHasChanged;

        /// <summary>
        /// MvvmGen calls this from the generated constructor. Result must exist before RunTest
        /// resets it and AddItem fills it. The tick handler is attached here once, so repeated runs
        /// add no extra handlers.
        /// </summary>
        partial void OnInitialize()
        {
            m_logger = App.ServiceProvider.GetService<ILogger<Cp6ViewModel>>();

            m_logger?.LogDebug("init");

            Result = new(m_resourceLoader.GetString("Checkpoint6"));

            m_counter.Tick += CounterTick;
        }

        #region NotifyingProperties

        /// <summary>
        /// MvvmGen generates a notifying property from each field here, named without the m_
        /// prefix. This one holds the seconds left from DisableLocalServicePhase onward; RunTest
        /// sets it to 120, and that budget is shared by all reconnect phases.
        /// </summary>
        [Property]
        private int m_CountDownUntilReconnect;

        /// <summary>
        /// Seconds left for every phase before DisableLocalServicePhase. Only RunTest sets it (to
        /// 150), so the init, disconnect and zero-data phases draw on one shared budget.
        /// </summary>
        [Property]
        private int m_CountDownUntilRouterChange;

        /// <summary>
        /// Used to marshal UpdatePhase from address-change events. While it is null, an address
        /// change is only recorded in the flags, and the next tick picks it up.
        /// </summary>
        [Property]
        private DispatcherQueue? m_Dispatcher;

        /// <summary>
        /// True from RunTest until RunTestFinished. It drives CanRestart and tells the Finished
        /// case whether the run still needs closing.
        /// </summary>
        [Property]
        private bool m_IsRunning;

        [Property]
        private bool m_Passed;

        [Property]
        private string? m_ReconnectCountDownText;

        [Property]
        private CheckpointResult? m_Result;

        [Property]
        private string? m_RouterChangeCountDownText;

        [Property]
        private Microsoft.UI.Xaml.Visibility m_ShowDisconnectDut;

        [Property]
        private Microsoft.UI.Xaml.Visibility m_ShowReconnectDut;

        [Property]
        private Microsoft.UI.Xaml.Visibility m_ShowReconnectItems;

        [Property]
        private Microsoft.UI.Xaml.Visibility m_ShowTotalResult;

        /// <summary>
        /// Set true by hellos, '+' DUT notifications and livestream responses that list the DUT's
        /// DLoc. Set false by '-' notifications or by responses that do not list it.
        /// </summary>
        [Property]
        private volatile bool m_DutIsConnected;

        /// <summary>
        /// Current test stage. Phase++ moves to the next enum value, and CounterTick compares
        /// phases by their order.
        /// </summary>
        [Property]
        private volatile RouterChangeState m_Phase;

        #endregion NotifyingProperties

        public Checkpoint CurrentCheckpoint => Checkpoint.CP6;

        /// <summary>
        /// A livestream response is parsed for the DUT, and a hello marks data as received. The
        /// flag and DutIsConnected are set only on the first hello after the flag was cleared, but
        /// UpdatePhase runs for every hello.
        /// </summary>
        public void HandlePrimaryReceive(IAwnSend e)
        {
            if (e.Reference.Id == AwnReferenceId.GetLivestreamResponse)
            {
                if (e.Data is IAwnFile ef)
                    HandleFile(ef);
            }
            else if (e.Reference.Id == AwnReferenceId.Hellorequest)
            {
                if (!m_DataReceived)
                {
                    m_DataReceived = true;
                    DutIsConnected = true;

                    m_logger?.LogDebug("m_DataReceived={DataReceived}", m_DataReceived);
                }

                UpdatePhase();
            }
        }

        /// <summary>
        /// Only livestream responses are acted on; any other message is just logged.
        /// </summary>
        public void HandleSecondaryReceive(IAwnSend e)
        {
            if (e.Reference.Id == AwnReferenceId.GetLivestreamResponse && e.Data is IAwnFile ef)
            {
                HandleFile(ef);
            }
            else
            {
                m_logger?.LogDebug("UNEXPECTED?? {Data}", e.Data.Data);
            }

            return;
        }

        public void HandleNotificationReceive(IAwnSend e)
        {
            this.HandleNotification(e);
        }

        /// <summary>
        /// Returns early when already attached, so handlers are not subscribed twice and a running
        /// test is not restarted.
        /// </summary>
        public void Attach()
        {
            if (TestController.CheckpointHandler == this)
                return;

            TestController.CheckpointHandler = this;

            EventAggregator.RegisterSubscriber(this);

            NetworkChange.NetworkAvailabilityChanged += NetworkChange_NetworkAvailabilityChanged;

            NetworkChange.NetworkAddressChanged += NetworkChange_NetworkAddressChanged;

            RunTest();
        }

        /// <summary>
        /// Clears the handler only while it is still this instance, so a handler set by another
        /// checkpoint is kept. It stops the timer and sends stop commands but leaves Phase
        /// unchanged.
        /// </summary>
        public void Detach()
        {
            m_logger?.LogDebug("called by OnNavigatingFrom");

            if (TestController.CheckpointHandler == this)
            {
                TestController.CheckpointHandler = null;

                m_logger?.LogDebug("detached");
            }

            NetworkChange.NetworkAvailabilityChanged -= NetworkChange_NetworkAvailabilityChanged;

            NetworkChange.NetworkAddressChanged -= NetworkChange_NetworkAddressChanged;

            EventAggregator.UnregisterSubscriber(this);

            StopCounter();

            DisconnectTestDut();
        }

        /// <summary>
        /// Ignored during DutDisconnectTest and NETMANUpdateWait, where the NETMAN is expected to
        /// change. Otherwise a connected NETMAN whose address is neither loopback nor equal to
        /// m_currentAddress fails the run. With several local addresses, m_currentAddress holds a
        /// comma-separated list, which no single NETMAN address equals.
        /// </summary>
        public void OnEvent(NetmanHasChangedEvent e)
        {
            m_logger?.LogDebug("NETMAN changed in state={Phase}, NETMAN={NetmanAddress}, connected={IsConnected}",
                Phase, e.NetmanAddress, e.IsConnected);

            if (Phase == RouterChangeState.DutDisconnectTest || Phase == RouterChangeState.NETMANUpdateWait)
                return;

            if (e.IsConnected && e.NetmanAddress != "127.0.0.1" && e.NetmanAddress != m_currentAddress)
            {
                AddItem(new(m_resourceLoader.GetString("RouterChange"), m_resourceLoader.GetString("LocalNetmanRequired"), false, false, true));
                RunTestFinished();
            }
        }

        /// <summary>
        /// Only a change of the joined address string counts. The flag is set before UpdatePhase is
        /// queued, so both the queued call and the next tick see it.
        /// </summary>
        private void NetworkChange_NetworkAddressChanged(object? sender, EventArgs e)
        {
            string address = GetNetworkAddress(out _);

            if (address != m_currentAddress)
            {
                m_logger?.LogInformation("In state={Phase}, Network changed from '{CurrentAddress}' to '{Address}'", Phase, m_currentAddress, address);

                m_currentAddress = address;

                m_AddressHasChanged = true;

                Dispatcher?.TryEnqueue(UpdatePhase);
            }
        }

        private void AddItem(CheckpointItem e)
        {
            m_logger?.LogDebug("{Title}, {Description}, Valid={Valid}", e.Title, e.Description, e.Valid);
            Result?.AddItem(e);
        }

        private void NetworkChange_NetworkAvailabilityChanged(object? sender, NetworkAvailabilityEventArgs e)
        {
            m_logger?.LogInformation("NetworkAvailabilityChanged: In state={Phase}, Network available {IsAvailable}", Phase, e.IsAvailable);
        }

        /// <summary>
        /// MvvmGen re-queries this whenever IsRunning changes, so RepeatTest is disabled while a
        /// run is in progress.
        /// </summary>
        [CommandInvalidate(nameof(IsRunning))]
        private bool CanRestart()
        {
            return !IsRunning;
        }

        /// <summary>
        /// Ends the run: stops the timer, sends stop to the DUT, derives Passed from Result and
        /// publishes CheckpointFinishedEvent. It does not re-enable the primary service; the
        /// Finished case of UpdatePhase does that.
        /// </summary>
        private void RunTestFinished()
        {
            m_logger?.LogDebug("!");

            Phase = RouterChangeState.Finished;

            StopCounter();
            DisconnectTestDut();

            IsRunning = false;

            Passed = Result is not null && Result.Passed;

            ShowTotalResult = Microsoft.UI.Xaml.Visibility.Visible;

            EventAggregator.Publish(new CheckpointFinishedEvent(m_resourceLoader.GetString("Checkpoint6"), Passed, DateTime.Now));
        }

        /// <summary>
        /// Collects IPv4 unicast addresses from interfaces that are up, support IPv4 and are not
        /// loopback, joined with ", ". Two addresses A and B give "A, B" with count 2; no addresses
        /// give an empty string with count 0.
        /// </summary>
        private string GetNetworkAddress(out int count)
        {
            string networkAddresses = string.Empty;
            int addresses = 0;

            foreach (var networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (networkInterface.Supports(NetworkInterfaceComponent.IPv4) &&
                    networkInterface.OperationalStatus == OperationalStatus.Up &&
                    networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    foreach (var address in networkInterface.GetIPProperties().UnicastAddresses)
                    {
                        if (address.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        {
                            ++addresses;

                            string s = address.Address.ToString();
                            networkAddresses += $"{s}, ";
                        }
                    }
                }
            }

            if (networkAddresses.Length > 0)
            {
                // Drops the two characters of the final ", " that the loop leaves behind.
                networkAddresses = networkAddresses.Remove(networkAddresses.Length - 2);
            }

            count = addresses;

            return networkAddresses;
        }

        /// <summary>
        /// Parses the livestream response into device locations and DeviceInfo entries; the DUT
        /// counts as connected only when its DLoc is listed. If the matching device reports a
        /// different address, TestController.Dut.Address is updated. ReconnectTestPhase2 compares
        /// that address with m_oldDutAddress.
        /// </summary>
        private void HandleFile(IAwnFile e)
        {
            bool connected = false;

            var devices = new List<DeviceInfo>();
            var dlocs = NetworkConfigParser.ParseConfigIntoDeviceDLoc(e, Array.Empty<string>(), devices);

            if (TestController.Dut?.DLoc is not null && dlocs.Contains(TestController.Dut.DLoc))
            {
                connected = true;

                var device = devices.FirstOrDefault(d => d.DLoc == TestController.Dut?.DLoc);

                m_logger?.LogDebug("Found {TestController.Dut.DLoc} in connected services -> Connected", TestController.Dut.DLoc);

                if (device is not null)
                {
                    if (device.Address != TestController.Dut.Address)
                    {
                        m_logger?.LogDebug("Found new IP-Address {Address}", device.Address);
                        // A null device address is stored as an empty string.
                        TestController.Dut.Address = device.Address ?? string.Empty;
                    }
                    else
                    {
                        m_logger?.LogDebug("Address of Dut has not changed? Still {Address}", device.Address);
                    }
                }
            }
            else
            {
                m_logger?.LogDebug("Found no {DLoc} in connected services -> Disconnected", TestController.Dut?.DLoc);
            }

            DutIsConnected = connected;

            UpdatePhase();
        }

        /// <summary>
        /// A notification containing the DUT's "LIVESTREAM/&lt;DLoc&gt;" (matched
        /// case-insensitively) that starts with '-' or '+' marks the DUT as disconnected or
        /// connected. If Dut is null, the pattern is just "LIVESTREAM/".
        /// </summary>
        private void HandleNotification(IAwnSend e)
        {
            string dutStream = "LIVESTREAM/" + TestController.Dut?.DLoc;
            string primaryStream = "LIVESTREAM/" + WelvalixService.PrimaryService.DLoc;
            string data = e.Data.Data;

            m_logger?.LogDebug("data={Data}", data);

            if (data.Contains(dutStream, StringComparison.OrdinalIgnoreCase))
            {
                if (data.StartsWith('-'))
                {
                    DutIsConnected = false;
                    UpdatePhase();
                }
                else if (data.StartsWith('+'))
                {
                    DutIsConnected = true;
                    UpdatePhase();
                }
            }

            // A '+' for the primary service's own livestream is recorded as a duplicate service.
            if (data.Contains(primaryStream, StringComparison.OrdinalIgnoreCase) && data.StartsWith('+'))
            {
                m_DuplicateService = true;
                UpdatePhase();
            }
        }

        /// <summary>
        /// Runs on every tick and after every relevant event, so each case must tolerate repeated
        /// calls. Each call either waits (refreshing the countdown text), records a result and
        /// advances Phase, or fails through RunTestFinished. Cases that only prepare the next stage
        /// advance at once, and the new case runs on the following call.
        /// </summary>
        private void UpdatePhase()
        {
            m_logger?.LogDebug("state={Phase}, DutIsConnected={DutIsConnected}, m_DataReceived={DataReceived}, m_AddressHasChanged={AddressHasChanged}, m_DuplicateService={DuplicateService}",
                Phase, DutIsConnected, m_DataReceived, m_AddressHasChanged, m_DuplicateService);

            switch (Phase)
            {
                // RunTest set DutIsConnected true, so this fails only after a '-' notification or
                // a response without the DUT. Without a hello, start is resent on each call, and
                // with one tick per second the seventh call fails, after about seven seconds.
                case RouterChangeState.CheckpointInitPhase:

                    if (!DutIsConnected)
                    {
                        AddItem(new(m_resourceLoader.GetString("RouterChange"), m_resourceLoader.GetString("RestoreNotConnected"), false, false, true));
                        RunTestFinished();
                        break;
                    }

                    if (m_DataReceived)
                    {
                        ShowDisconnectDut = Microsoft.UI.Xaml.Visibility.Visible;
                        AddItem(new(m_resourceLoader.GetString("RouterChange"), m_resourceLoader.GetString("TransmissionRunning"), true, false, true));
                        Phase++;
                        break;
                    }

                    ConnectTestDut();

                    if (m_attempts++ > 5)
                    {
                        AddItem(new(m_resourceLoader.GetString("RouterChange"), m_resourceLoader.GetString("TimeoutAfterStart"), false, false, true));
                        RunTestFinished();
                    }

                    break;

                // Runs once. StopCounter restarts the timer and resets m_attempts, but the
                // 150-second countdown keeps whatever value is left.
                case RouterChangeState.RouterChangeStart:

                    RouterChangeCountDownText = string.Format(m_resourceLoader.GetString("WaitForDisconnect"), CountDownUntilRouterChange);
                    StopCounter();
                    StartCounter();
                    Phase++;
                    break;

                // Waits for the local address string to change, recorded as NetworkLost, while
                // CountDownUntilRouterChange is above zero.
                case RouterChangeState.NetworkDisconnectPhase:

                    if (m_AddressHasChanged)
                    {
                        AddItem(new(m_resourceLoader.GetString("RouterChange"), m_resourceLoader.GetString("NetworkLost"), true, false, true));
                        // Cleared so that NETMANUpdateWait reacts only to a later address change.
                        m_AddressHasChanged = false;
                        Phase++;
                    }
                    else if (CountDownUntilRouterChange == 0)
                    {
                        AddItem(new(m_resourceLoader.GetString("RouterChange"), m_resourceLoader.GetString("NetworkDisconnectFailed"), false, false, true));
                        RunTestFinished();
                    }

                    RouterChangeCountDownText = string.Format(m_resourceLoader.GetString("WaitForDisconnect"), CountDownUntilRouterChange);
                    break;

                // Passes on the first call after a tick with no hello since it. If a hello arrives
                // in every one-second window, this phase waits until the countdown reaches zero.
                case RouterChangeState.ZeroDataPhase:

                    if (!m_DataReceived)
                    {
                        AddItem(new(m_resourceLoader.GetString("RouterChange"), m_resourceLoader.GetString("TransmissionHasStopped"), true, false, true));
                        // Sends stop to the DUT and restarts the timer before waiting for the DUT
                        // to report disconnected.
                        DisconnectTestDut();
                        StopCounter();
                        StartCounter();
                        Phase++;
                    }
                    else if (CountDownUntilRouterChange == 0)
                    {
                        AddItem(new(m_resourceLoader.GetString("RouterChange"), m_resourceLoader.GetString("DutDisconnectFailed"), false, false, true));
                        RunTestFinished();
                    }

                    RouterChangeCountDownText = string.Format(m_resourceLoader.GetString("WaitForDisconnect"), CountDownUntilRouterChange);
                    break;

                // Needs DutIsConnected to be false, from a '-' notification or a response without
                // the DUT's DLoc; OnEvent ignores NETMAN changes in this phase.
                case RouterChangeState.DutDisconnectTest:

                    if (!DutIsConnected)
                    {
                        AddItem(new(m_resourceLoader.GetString("RouterChange"), m_resourceLoader.GetString("DisconnectOK"), true, false, true));
                        Phase++;
                    }
                    else if (CountDownUntilRouterChange == 0)
                    {
                        AddItem(new(m_resourceLoader.GetString("RouterChange"), m_resourceLoader.GetString("DutDisconnectFailed"), false, false, true));
                        RunTestFinished();
                    }

                    RouterChangeCountDownText = string.Format(m_resourceLoader.GetString("WaitForDisconnect"), CountDownUntilRouterChange);
                    break;

                // Runs once: deactivates the primary service and resets m_attempts. From here on,
                // CounterTick decrements CountDownUntilReconnect instead.
                case RouterChangeState.DisableLocalServicePhase:

                    ShowReconnectItems = Microsoft.UI.Xaml.Visibility.Visible;

                    m_logger?.LogDebug("PrimaryService on {Address} disabled", WelvalixService.PrimaryService.Address);

                    WelvalixService.PrimaryService.Active = false;
                    m_attempts = 0;
                    Phase++;
                    break;

                // Waits for an address change. If the new address equals m_oldAddress, the flag
                // stays set, so every later call counts an attempt and the seventh fails as
                // OldNetwork unless a different address appears. With no change at all, the
                // 120-second reconnect countdown decides.
                case RouterChangeState.NETMANUpdateWait:

                    if (m_AddressHasChanged)
                    {
                        if (m_oldAddress != m_currentAddress)
                        {
                            AddItem(new(m_resourceLoader.GetString("RouterChange"), string.Format(m_resourceLoader.GetString("NewNetwork"), m_oldAddress, m_currentAddress), true, false, true));
                            ShowReconnectDut = Microsoft.UI.Xaml.Visibility.Visible;
                            Phase++;
                        }
                        else if (m_attempts++ > 5)
                        {
                            AddItem(new(m_resourceLoader.GetString("RouterChange"), m_resourceLoader.GetString("OldNetwork"), false, false, true));
                            RunTestFinished();
                        }
                    }
                    else if (CountDownUntilReconnect == 0)
                    {
                        AddItem(new(m_resourceLoader.GetString("RouterChange"), m_resourceLoader.GetString("NewNetworkFailed"), false, false, true));
                        RunTestFinished();
                    }

                    ReconnectCountDownText = string.Format(m_resourceLoader.GetString("WaitForReconnect"), CountDownUntilReconnect);
                    break;

                // A duplicate primary livestream fails the run, and stop is sent for it over the
                // secondary connection. Once the DUT is connected again, the primary service is
                // pointed at Device.NetmanAddress and reactivated if needed. Active services are
                // then queried.
                case RouterChangeState.ReconnectTestPhase1:

                    if (m_DuplicateService)
                    {
                        AddItem(new(m_resourceLoader.GetString("RouterChange"), m_resourceLoader.GetString("StillSendingAfterReconnect"), false, false, true));
                        DisconnectTestDut2();
                        RunTestFinished();
                    }
                    else if (DutIsConnected)
                    {
                        if (!WelvalixService.PrimaryService.Active)
                        {
                            m_logger?.LogDebug("PrimaryService re-enabled");

                            WelvalixService.PrimaryService.Address = Device.NetmanAddress;
                            WelvalixService.PrimaryService.Active = true;
                        }

                        QueryConfigOnPrimaryService();
                        Phase++;
                    }
                    else if (CountDownUntilReconnect == 0)
                    {
                        AddItem(new(m_resourceLoader.GetString("RouterChange"), m_resourceLoader.GetString("ReconnectFailed"), false, false, true));
                        RunTestFinished();
                    }

                    ReconnectCountDownText = string.Format(m_resourceLoader.GetString("WaitForReconnect"), CountDownUntilReconnect);
                    break;

                case RouterChangeState.ReconnectTestPhase2:
                {
                    // A hello since the last tick fails here, since no start has been sent since
                    // ZeroDataPhase sent stop. A changed DUT address passes: StopCounter resets
                    // m_attempts, and ConnectTestDut sends start and restarts the timer for the
                    // next phase.
                    bool newAddress = m_oldDutAddress != TestController.Dut?.Address;

                    if (m_DataReceived)
                    {
                        AddItem(new(m_resourceLoader.GetString("RouterChange"), m_resourceLoader.GetString("StillSendingAfterReconnect"), false, false, true));
                        RunTestFinished();
                        break;
                    }

                    if (newAddress)
                    {
                        AddItem(new(m_resourceLoader.GetString("RouterChange"), m_resourceLoader.GetString("ReconnectOK"), true, false, true));
                        AddItem(new(m_resourceLoader.GetString("RouterChange"), m_resourceLoader.GetString("TransmissionStopped"), true, false, true));
                        AddItem(new(m_resourceLoader.GetString("RouterChange"), string.Format(m_resourceLoader.GetString("ReconnectWithNewIP"), m_oldDutAddress, TestController.Dut?.Address), true, false, true));

                        StopCounter();
                        ConnectTestDut();
                        Phase++;
                        break;
                    }

                    if (CountDownUntilReconnect == 0)
                    {
                        AddItem(new(m_resourceLoader.GetString("RouterChange"), string.Format(m_resourceLoader.GetString("NoReconnectWithNewIP"), m_oldDutAddress, TestController.Dut?.Address), false, false, true));
                        RunTestFinished();
                    }

                    ReconnectCountDownText = string.Format(m_resourceLoader.GetString("WaitForReconnect"), CountDownUntilReconnect);
                    break;
                }

                // Resends start on each call until a hello arrives; the seventh call without data
                // fails. On success, Phase advances without RunTestFinished, so IsRunning stays
                // true.
                case RouterChangeState.TransmissionRestartPhase:

                    if (m_DataReceived)
                    {
                        AddItem(new(m_resourceLoader.GetString("RouterChange"), m_resourceLoader.GetString("TransmissionRestartPossible"), true, false, true));
                        Phase++;
                    }
                    else
                    {
                        ConnectTestDut();

                        if (m_attempts++ > 5)
                        {
                            AddItem(new(m_resourceLoader.GetString("RouterChange"), m_resourceLoader.GetString("TimeoutAfterStart"), false, false, true));
                            RunTestFinished();
                        }
                    }

                    break;

                // When Phase was reached by increment and IsRunning is still true, this closes the
                // run and re-enables the primary service in the same call. Runs that failed
                // through RunTestFinished elsewhere get here only on a later event-driven call,
                // because the timer is stopped.
                case RouterChangeState.Finished:

                    if (IsRunning)
                        RunTestFinished();

                    if (!WelvalixService.PrimaryService.Active)
                    {
                        m_logger?.LogDebug("PrimaryService re-enabled after test finished");

                        WelvalixService.PrimaryService.Address = Device.NetmanAddress;
                        WelvalixService.PrimaryService.Active = true;
                    }

                    break;

                default:
                    break;
            }

            m_logger?.LogDebug("CountDownUntilRouterChange={CountDownUntilRouterChange}, CountDownUntilReconnect={CountDownUntilReconnect}",
                CountDownUntilRouterChange, CountDownUntilReconnect);
        }

        /// <summary>
        /// Warns when more than one IPv4 address is found, since m_currentAddress then holds a
        /// list. RunTest ignores the result and continues.
        /// </summary>
        private bool CheckNetworkAddresses()
        {
            string address = GetNetworkAddress(out int count);

            if (count <= 1)
                return true;

            string message = string.Format(m_resourceLoader.GetString("MultiAddresses"), address);
            MessageService.ShowMessageAsync(m_resourceLoader.GetString("Warning"), message);

            return false;
        }

        /// <summary>
        /// Resets flags, countdowns (150 and 120 seconds), visibility and Result before setting
        /// IsRunning, so bindings and CanRestart see a fresh state. Stop is sent before start so
        /// the DUT restarts its stream. ConnectTestDut already starts the timer, and the
        /// StartCounter call restarts it.
        /// </summary>
        private void RunTest()
        {
            m_logger?.LogDebug("-------- start Cp6 --------");

            m_DuplicateService = false;
            m_attempts = 0;
            m_DataReceived = false;

            // Old and current address start out equal, so only a later change can mark a new
            // network.
            m_oldAddress = m_currentAddress = GetNetworkAddress(out _);

            m_oldDutAddress = TestController.Dut?.Address ?? string.Empty;
            m_AddressHasChanged = false;

            ShowTotalResult = Microsoft.UI.Xaml.Visibility.Collapsed;

            Phase = RouterChangeState.CheckpointInitPhase;

            CountDownUntilRouterChange = 150;
            CountDownUntilReconnect = 120;

            RouterChangeCountDownText = string.Empty;
            ReconnectCountDownText = string.Empty;

            ShowReconnectItems = Microsoft.UI.Xaml.Visibility.Collapsed;
            ShowDisconnectDut = Microsoft.UI.Xaml.Visibility.Collapsed;

            Result?.Reset();

            Passed = Result is not null && Result.Passed;

            // Assumed connected so the init phase does not fail before any message arrives.
            DutIsConnected = true;
            ShowReconnectDut = Microsoft.UI.Xaml.Visibility.Collapsed;

            CheckNetworkAddresses();

            IsRunning = true;

            DisconnectTestDut();
            ConnectTestDut();
            StartCounter();

            m_logger?.LogDebug("Old address={OldAddress}, Old DUT={OldDut}, NETMAN={NetmanAddress}",
                m_oldAddress, m_oldDutAddress, TestController.NetmanAddress);

            EventAggregator.Publish(new CheckpointStartedEvent(m_resourceLoader.GetString("Checkpoint6"), DateTime.Now));
        }

        /// <summary>
        /// Called by ReconnectTestPhase1 after the DUT reappears; passes false to
        /// QueryActiveServices.
        /// </summary>
        private void QueryConfigOnPrimaryService()
        {
            if (m_logger is not null) m_logger.LogDebug("QueryConfig on secondary service");
            TestController.QueryActiveServices(false);
        }

        [Command(CanExecuteMethod = nameof(CanRestart))]
        private void RepeatTest()
        {
            RunTest();
        }

        /// <summary>
        /// Sends the "start" livestream command for the DUT over the primary connection, with its
        /// implementation flag and TestController.Target. It then restarts the timer without
        /// resetting m_attempts; nothing happens when Dut is null.
        /// </summary>
        private void ConnectTestDut()
        {
            if (TestController.Dut is not null)
            {
                IAwnSend cmd = AwnLivestreamController.CreateCommand(TestController.Dut.DLoc, "start", TestController.Dut.IsOldImplementation, TestController.Target, 3);
                TestController.SendToNetworkOnPrimary(cmd, true);

                StartCounter();
            }
        }

        /// <summary>
        /// Sends "stop" for the DUT's DLoc on the primary connection and a "stop" for "dummy" on
        /// the secondary; nothing is sent when Dut is null.
        /// </summary>
        private void DisconnectTestDut()
        {
            if (TestController.Dut is not null)
            {
                IAwnSend cmd = AwnLivestreamController.CreateCommand(TestController.Dut.DLoc, "stop", false, "", 3);
                TestController.SendToNetworkOnPrimary(cmd, true);

                IAwnSend cmd2 = AwnLivestreamController.CreateCommand("dummy", "stop", false, "", 3);
                TestController.SendToNetworkOnSecondary(cmd2, true);
            }
        }

        /// <summary>
        /// Stops the primary service's own livestream via the secondary connection, after
        /// ReconnectTestPhase1 sees it as a duplicate.
        /// </summary>
        private void DisconnectTestDut2()
        {
            IAwnSend cmd = AwnLivestreamController.CreateCommand(WelvalixService.PrimaryService.DLoc, "stop", false, "", 3);
            TestController.SendToNetworkOnSecondary(cmd, true);
        }

        /// <summary>
        /// Stopping first makes the one-second interval count from now; m_attempts is kept.
        /// </summary>
        private void StartCounter()
        {
            m_counter.Stop();
            m_counter.Interval = TimeSpan.FromSeconds(1);
            m_counter.Start();

            if (m_logger is not null)
                m_logger.LogDebug("Timer started with interval {Interval}", m_counter.Interval);
        }

        /// <summary>
        /// Resets m_attempts only when the timer was running, so a call on a stopped timer changes
        /// nothing.
        /// </summary>
        private void StopCounter()
        {
            if (!m_counter.IsEnabled)
                return;

            m_counter.Stop();

            m_logger?.LogDebug("Timer stopped");

            m_attempts = 0;
        }

        /// <summary>
        /// Decrements the router-change countdown before DisableLocalServicePhase and the reconnect
        /// countdown from then on, never below zero. It goes through the properties so bindings
        /// update. UpdatePhase sees m_DataReceived as set since the previous tick, and clearing it
        /// afterwards opens the next window. For example, with 1 second left, a tick sets 0 and the
        /// waiting phase fails in the same call.
        /// </summary>
        private void CounterTick(object? sender, object e)
        {
            if (Phase < RouterChangeState.DisableLocalServicePhase)
            {
                if (CountDownUntilRouterChange > 0)
                    CountDownUntilRouterChange = m_CountDownUntilRouterChange - 1;
            }
            else if (CountDownUntilReconnect > 0)
            {
                CountDownUntilReconnect = m_CountDownUntilReconnect - 1;
            }

            UpdatePhase();

            m_DataReceived = false;
        }
    }
}
