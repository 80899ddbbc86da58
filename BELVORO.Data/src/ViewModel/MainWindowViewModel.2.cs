/*
 * Keeps the main window's test state in step with application events and with three network
 * services. Events from the aggregator (license, mode, DUT, checkpoint start and finish, clear)
 * rebuild or update the Results array and DutIdentificationResult, and most handlers then refresh
 * CheckpointNavigation with the current license, mode, DUT and network flags. Once licensed,
 * EnableCommunication hooks handlers onto the primary, secondary and notification services and
 * activates the primary; its connect handler then points the other two at the same address and
 * activates them. Incoming data goes either to a once-per-connection clock check or to the current
 * CheckpointHandler, and a lost primary connection deactivates all services and retries through a
 * one-second timer.
 */
using AxoNet.AwnCore;
using AxoNet.AwnCore.Interfaces;
using MvvmGen;
using MvvmGen.Events;
using MvvmGen.ViewModels;
using Microsoft.Extensions.Logging;
using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Timers;

namespace BELVORO.Data.ViewModel
{
    [ViewModel]
    [Inject(typeof(ILogger<MainWindowViewModel>))]
    [Inject(typeof(ICheckpointNavigation), PropertyAccessModifier = AccessModifier.Public)]
    [Inject(typeof(IResourceLoader))]
    [Inject(typeof(IEventAggregator))]
    [Inject(typeof(IDatabaseAccess))]
    [Inject(typeof(IMessageService))]
    [Inject(typeof(ISettingsProvider))]
    [Inject(typeof(IInfrastructure))]
    [Inject(typeof(IDatabaseUpdate))]
    [Inject(typeof(SettingsViewModel))]
    [Inject(typeof(IWelvalixService))]
    public partial class MainWindowViewModel :
    IEventSubscriber<LicenseHasChangedEvent, DutHasChangedEvent, ModeHasChangedEvent, CheckpointStartedEvent, CheckpointFinishedEvent, ClearResultsEvent, DutSelectionChangedEvent>,
    ITestController
    {
        [Property]
        private string about = string.Empty;

        [Property]
        private ICheckpointHandler? checkpointHandler;

        [Property]
        private int databaseVersion;

        [Property]
        private DeviceUnderTestViewModel? dut;

        [Property]
        private CheckpointResult? dutIdentificationResult;

        [Property]
        private CustomerViewModel? customer;

        [Property]
        private bool isLicensed;

        [Property]
        private string licensee = string.Empty;

        [Property]
        private string licenseWarning = string.Empty;

        [Property]
        private string lsVersion = string.Empty;

        [Property]
        private string netmanAddress = string.Empty;

        [Property]
        private string netmanVersion = string.Empty;

        [Property]
        private string netmanDisplayVersion = string.Empty;

        [Property]
        private bool netmanConnected;

        [Property]
        private bool netmanNotificationIsWorking;

        /// <summary>
        /// True only for a plate tester while licensed; when false, an empty CP3 result gets a
        /// placeholder item in the DUT change handler.
        /// </summary>
        [Property]
        private bool showCp3;

        /// <summary>
        /// One slot per checkpoint, indexed by the Checkpoint value cast to int. OnInitialize
        /// replaces this ten-slot array with one sized to the Checkpoint enum before anything is
        /// stored.
        /// </summary>
        [Property]
        private CheckpointResult[] results = new CheckpointResult[10];

        [Property]
        private bool resultsExported;

        [Property]
        private string resultsFileName = string.Empty;

        /// <summary>
        /// Makes CheckTimeSync act once per connection; reset when the secondary service
        /// disconnects.
        /// </summary>
        private bool timeSyncChecked = false;
        /// <summary>
        /// Fires one second after StartReconnect starts it; CheckToRestartPrimary is attached in
        /// OnInitialize and stops it again.
        /// </summary>
        private Timer reconnectTime = new(1000);

        /// <summary>
        /// Set to the primary service's DLoc when communication is enabled; empty until then.
        /// </summary>
        public string Target { get; private set; } = string.Empty;

        public void OnEvent(DutHasChangedEvent e)
        {
            Logger.LogDebug("DutHasChangedEvent dLoc='{DLoc}', type='{Type}', manufacturer='{Manufacturer}', model='{Model}', version='{ProductVersion}', address='{Address}, type label='{TypeLabel}', oldImplementation={IsOldImplementation}'"
                , e.Dut.DeviceLocation, e.Dut.Type, e.Dut.Manufacturer, e.Dut.Model, e.Dut.ProductVersion, e.Dut.Address, e.Dut.TypeLabel, e.Dut.IsOldImplementation);

            // Both conditions are needed: an unlicensed plate tester also hides CP3.
            ShowCp3 = e.Dut.IsPlateTester && IsLicensed;

            // Index 2 is the CP3 slot, since InitResults loads slot i with the resource
            // "Checkpoint{i + 1}".
            if (!ShowCp3 && Results[2] != null)
            {
                // Adding only to an empty result keeps repeated DUT change events from stacking
                // placeholder items.
                if (Results[2]?.Items.Count == 0)
                {
                    Logger.LogDebug("Add valid CP3 dummy item for non plate test stand");
                    var cp3Valid = new CheckpointItem("n/a", "", true, true, false);
                    Results[2]?.AddItem(cp3Valid);
                }
            }
        }

        public void OnEvent(DutSelectionChangedEvent e)
        {
            Logger.LogDebug("DutSelectionChangedEvent connected={connected} dLoc='{DLoc}'", e.Connected, e.DLoc);

            // A newly connected DUT starts from fresh results, deleted chart images and an
            // unexported state. A disconnect only clears the DUT data and keeps the results on
            // screen.
            if (e.Connected)
            {
                Logger.LogInformation("Connected: Resetting DUT protocol results and all test results");

                DutIdentificationResult?.Reset();

                InitResults();
                ResetCharts();

                ResultsExported = false;
            }
            else
            {
                Logger.LogInformation("Disconnected: Resetting DUT info");

                Dut?.Reset();
            }
        }

        public void OnEvent(LicenseHasChangedEvent e)
        {
            Logger.LogDebug("LicenseHasChangedEvent {IsLicensed}/{ValidUntil}, {Licensee}", e.IsLicensed, e.ValidUntil, e.Licensee);

            // UpdateLicense may enable network communication, so it runs before the navigation
            // refresh that reads IsLicensed.
            UpdateLicense();

            CheckpointNavigation.UpdateNavigation(IsLicensed, SettingsViewModel.IsBgMode, Dut?.IsPlateTester == true, Dut?.IsConnected == true, !string.IsNullOrEmpty(NetmanAddress));
        }

        public void OnEvent(ModeHasChangedEvent e)
        {
            Logger.LogDebug("ModeHasChangedEvent {Mode}", e.Mode);

            // The set of result slots depends on the mode, because InitResults creates slots 3 to
            // 7 only in BG mode.
            InitResults();

            CheckpointNavigation.UpdateNavigation(IsLicensed, SettingsViewModel.IsBgMode, Dut?.IsPlateTester == true, Dut?.IsConnected == true, !string.IsNullOrEmpty(NetmanAddress));
        }

        public void OnEvent(CheckpointStartedEvent e)
        {
            if (CheckpointHandler == null)
            {
                return;
            }

            // The slot can be null for a checkpoint that InitResults left empty outside BG mode,
            // so it is only marked as running again when it exists.
            if (Results[(int)CheckpointHandler.CurrentCheckpoint] != null)
            {
                Results[(int)CheckpointHandler.CurrentCheckpoint].Finished = false;
            }

            CheckpointNavigation.UpdateNavigation(IsLicensed, SettingsViewModel.IsBgMode, Dut?.IsPlateTester == true, Dut?.IsConnected == true, !string.IsNullOrEmpty(NetmanAddress));

            Logger.LogDebug("Started '{CheckPointName}'", e.CheckPointName);
        }

        public void OnEvent(CheckpointFinishedEvent e)
        {
            if (CheckpointHandler == null)
            {
                return;
            }

            // The handler's result object itself is marked finished and stored in the slot,
            // replacing whatever the slot held before.
            if (CheckpointHandler.Result != null)
            {
                CheckpointHandler.Result.Finished = true;
                Results[(int)CheckpointHandler.CurrentCheckpoint] = CheckpointHandler.Result;
            }

            Logger.LogDebug("Finished '{CheckPointName}', Result={Result}", e.CheckPointName, e.Result);

            CheckpointNavigation.UpdateNavigation(IsLicensed, SettingsViewModel.IsBgMode, Dut?.IsPlateTester == true, Dut?.IsConnected == true, !string.IsNullOrEmpty(NetmanAddress));
        }

        public void OnEvent(ClearResultsEvent e)
        {
            Logger.LogDebug("ClearResults");

            DutIdentificationResult?.Reset();

            // The customer is cleared only on request; results and chart images are cleared in
            // every case.
            if (e.ClearCustomer)
            {
                Customer?.ClearCommand.Execute(this);
            }

            InitResults();
            ResetCharts();

            ResultsExported = false;

            CheckpointNavigation.UpdateNavigation(IsLicensed, SettingsViewModel.IsBgMode, Dut?.IsPlateTester == true, Dut?.IsConnected == true, !string.IsNullOrEmpty(NetmanAddress));
        }

        public void SendToNetworkOnPrimary(IAwnSend? awnSend, bool sendToTargetOnly)
        {
            // The target is either the header's DLoc or "all", following sendToTargetOnly.
            Logger.LogDebug("Sending on primary service '{Data}' to {Target}", awnSend.Data.Data, sendToTargetOnly ? awnSend.Header.DLoc : "all");

            // Sending on an inactive service is not attempted; it is only logged as a warning.
            if (!WelvalixService.PrimaryService.Active)
            {
                Logger.LogWarning("Primary Service is not active!");
                return;
            }

            WelvalixService.PrimaryService.Send(awnSend, sendToTargetOnly);
        }

        public void SendToNetworkOnSecondary(IAwnSend? awnSend, bool sendToTargetOnly)
        {
            Logger.LogDebug("Sending on secondary service: '{Data}' to {Target}", awnSend.Data.Data, sendToTargetOnly ? awnSend.Header.DLoc : "all");

            if (!WelvalixService.SecondaryService.Active)
                {
                Logger.LogWarning("Secondary Service is not active!");
                return;
            }

             WelvalixService.SecondaryService.Send(awnSend, sendToTargetOnly);
        }

        /// <summary>
        /// Asks the chosen service for its VigConfig data, doing nothing but logging when that
        /// service is inactive.
        /// </summary>
        public void QueryActiveServices(bool onPrimary)
        {
            if (onPrimary)
            {
                if (!WelvalixService.PrimaryService.Active)
                {
                    Logger.LogWarning("Service is not active!");
                    return;
                }

                Logger.LogDebug("Sending config query for active services on primary service");

                WelvalixService.PrimaryService.DoSimpleQuery(AwnReferenceId.VigConfig);
            }
            else
            {
                if (!WelvalixService.SecondaryService.Active)
                {
                    Logger.LogWarning("Service is not active!");
                    return;
                }

                Logger.LogDebug("Sending config query for active services on secondary service");

                WelvalixService.SecondaryService.DoSimpleQuery(AwnReferenceId.VigConfig);
            }
        }

        /// <summary>
        /// Copies the version numbers from the settings and recomputes the license warning each
        /// time it is called.
        /// </summary>
        public void Loaded()
        {
            DatabaseVersion = SettingsViewModel.DatabaseVersion;
            LsVersion = SettingsViewModel.LsVersion;

            CheckLicenseWarning();
        }

        /// <summary>
        /// All three services are deactivated before the timer starts; the primary is reactivated
        /// by CheckToRestartPrimary and then brings the other two back through its connect handler.
        /// </summary>
        public void StartReconnect()
        {
            Logger.LogDebug("Disable services and then start reconnect timer for {startAddress}", WelvalixService.StartAddress);
            WelvalixService.PrimaryService.Active = false;
            WelvalixService.SecondaryService.Active = false;
            WelvalixService.NotificationService.Active = false;
            reconnectTime.Start();
        }

        /// <summary>
        /// Delete the generated chart images
        /// </summary>
        private void ResetCharts()
        {
            // Only these two chart files are removed; a failed delete is logged and does not stop
            // the reset.
            string fileName1 = Path.Combine(Infrastructure.AppDataDirectory, "chart2.png");
            string fileName2 = Path.Combine(Infrastructure.AppDataDirectory, "chart3.png");

            if (File.Exists(fileName1))
            {
                try { File.Delete(fileName1); } catch (Exception ex) { Logger.LogError("Can't delete {File}, {Message}", fileName1, ex.Message); }
            }

            if (File.Exists(fileName2))
            {
                try { File.Delete(fileName2); } catch (Exception ex) { Logger.LogError("Can't delete {File}, {Message}", fileName2, ex.Message); }
            }
        }

        /// <summary>
        /// Reset all WELVALIX datasources except the Settings and the Customer
        /// </summary>
        private void InitResults()
        {
            // Slot 0 uses the same "Checkpoint1a" resource title as DutIdentificationResult.
            Results[0] = new CheckpointResult(ResourceLoader.GetString("Checkpoint1a"));

            // Slots 1 and 2 are always created. Slots 3 to 7 exist only in BG mode and are set to
            // null otherwise, so a mode change also drops old results. For example, i = 4 outside
            // BG mode gives null, and in BG mode a result titled from "Checkpoint5".
            for (int i = 1; i < 8; i++)
            {
                if (i < 3 || SettingsViewModel.IsBgMode)
                {
                    Results[i] = new CheckpointResult(ResourceLoader.GetString($"Checkpoint{i + 1}"));
                }
                else
                {
                    Results[i] = null;
                }
            }

            // Clearing the file name goes with the fresh results, so no earlier export file stays
            // linked to them.
            ResultsFileName = string.Empty;

            Logger.LogInformation("Results initialized");
        }
        #region implementation details

        #region init
        partial void OnInitialize()
        {
            CheckpointResult[] results;

            Logger.LogDebug("> Init");

            // Must run before InitResults, which writes into Results by index.
            results = new CheckpointResult[Enum.GetNames<Checkpoint>().Length];
#pragma warning disable MVVMGEN002 // Ignored: This initialization causes no side effects; unnecessary notification avoided.
            Results = results;
#pragma warning restore MVVMGEN002

            InitResults();
            DutIdentificationResult = new CheckpointResult(ResourceLoader.GetString("Checkpoint1a"));
            timeSyncChecked = false;
            Customer = new CustomerViewModel(EventAggregator);

            // Navigation receives the same array instance that Results holds. This file's code
            // only replaces its elements, so navigation sees every later InitResults and
            // finished-checkpoint update.
            CheckpointNavigation.Init(results);
            NetmanAddress = ResourceLoader.GetString("NotConnected");

            // InitLogo, the DUT view model and UpdateLicense come before the navigation refresh
            // below, which reads Dut and IsLicensed.
            InitLogo();
            Dut = new DeviceUnderTestViewModel(EventAggregator);
            UpdateLicense();

            CheckpointNavigation.UpdateNavigation(IsLicensed, SettingsViewModel.Mode == Mode.AssessingBody, Dut?.IsPlateTester == true, Dut?.IsConnected == true, !string.IsNullOrEmpty(NetmanAddress));

            ResetCharts();

            // The handler is attached last, after all services and view models exist.
            reconnectTime.Elapsed += CheckToRestartPrimary;

            Logger.LogDebug("< Init");
        }
        #endregion

        /// <summary>
        /// Copies license state from the settings and enables communication only when licensed and
        /// the primary service is not already active.
        /// </summary>
        private void UpdateLicense()
        {
            Licensee = SettingsViewModel.Licensee;
            IsLicensed = SettingsViewModel.IsLicensed;

            if (IsLicensed && !WelvalixService.PrimaryService.Active)
            {
                EnableCommunication();
            }

            Logger.LogDebug("Licensee={Licensee}, Islicensed={IsLicensed}, Mode={Mode}", SettingsViewModel.Licensee, SettingsViewModel.IsLicensed, SettingsViewModel.Mode);
        }

        /// <summary>
        /// Attaches connect, disconnect, data and message handlers to all three services. Only the
        /// primary is activated here; the secondary and notification services follow from the
        /// primary connect handler.
        /// </summary>
        private void EnableCommunication()
        {
            Logger.LogDebug("enable asanetwork services");
            WelvalixService.PrimaryService.ConnectEvent += WelvalixService_PrimaryService_ConnectEvent;
            WelvalixService.PrimaryService.DisconnectEvent += WelvalixService_PrimaryService_DisconnectEvent;
            WelvalixService.PrimaryService.MessageWaitingEvent += ReceiveMessageOnPrimaryService;
            WelvalixService.PrimaryService.DataWaitingEvent += ReceiveOnPrimaryService;
            WelvalixService.SecondaryService.MessageWaitingEvent += ReceiveMessageOnSecondaryService;
            WelvalixService.SecondaryService.ConnectEvent += WelvalixService_SecondaryService_ConnectEvent;
            WelvalixService.SecondaryService.DisconnectEvent += WelvalixService_SecondaryService_DisconnectEvent;
            WelvalixService.SecondaryService.DataWaitingEvent += ReceiveOnSecondaryService;
            WelvalixService.NotificationService.ConnectEvent += WelvalixService_NotificationService_ConnectEvent;
            WelvalixService.NotificationService.DisconnectEvent += NotificationService_SecondaryService_DisconnectEvent;
            WelvalixService.NotificationService.DataWaitingEvent += ReceiveOnNotificationService;
            WelvalixService.NotificationService.MessageWaitingEvent += ReceiveMessageOnNotificationService;
            WelvalixService.PrimaryService.Active = true;
            Logger.LogDebug("Enabled primary service");
            Target = WelvalixService.PrimaryService.DLoc;
        }

        private void EnableConnectingStatusEvents()
        {
            // Both services use the address the primary actually connected to, which after a
            // reconnect is StartAddress.
            WelvalixService.SecondaryService.Address = WelvalixService.PrimaryService.Address;
            WelvalixService.NotificationService.Address = WelvalixService.PrimaryService.Address;
            WelvalixService.SecondaryService.Active = true;
            WelvalixService.NotificationService.Active = true;
        }

        private void UpdateNetmanInfo(bool connected)
        {
            // The version comes from a local lookup for a loopback address, is "?" when no address
            // is known, and otherwise comes from the primary service; the display form wraps it in
            // brackets, for example "[x]".
            if (connected)
            {
                NetmanAddress = WelvalixService.PrimaryService.Address;

                if (WelvalixService.PrimaryService.Address == "127.0.0.1")
                {
                    NetmanVersion = Infrastructure.LocalNetmanVersion;
                }
                else if (string.IsNullOrEmpty(NetmanAddress))
                {
                    NetmanVersion = "?";
                }
                else
                {
                    NetmanVersion = WelvalixService.PrimaryService.NetmanVersion;
                }

                NetmanDisplayVersion = "[" + NetmanVersion + "]";
            }
            else
            {
                // All three are cleared first; then the address is replaced with the localized
                // not-connected text.
                NetmanAddress = NetmanVersion = NetmanDisplayVersion = string.Empty;
                NetmanAddress = ResourceLoader.GetString("NotConnected");
            }

            // The connected flag shown also requires a license, so an unlicensed session never
            // shows as connected.
            NetmanConnected = connected && IsLicensed;

            Logger.LogDebug("UpdateNetmanInfo connected={connected}, address={address}", connected, NetmanAddress);
        }

        private async Task SendMessageDialogAsync(string serviceName, IAwnMessage message)
        {
            Logger.LogWarning("{serviceName} Received message {Number}/{Severity} {Text}", serviceName, message.Number, message.Severity, message.Text);

            // Each severity maps to its own localized dialog title; an unlisted severity uses
            // "Information".
            switch (message.Severity)
            {
                case AwnMessageSeverity.Message:
                    // Present the dialog if it's a Message
                    await MessageService.ShowMessageAsync(ResourceLoader.GetString("Message"), message.Text);
                    break;
                case AwnMessageSeverity.Warning:
                    // Present the dialog if it's an Warning message
                    await MessageService.ShowMessageAsync(ResourceLoader.GetString("Warning"), message.Text);
                    break;
                case AwnMessageSeverity.Error:
                    // Present the dialog if it's an Error message
                    await MessageService.ShowMessageAsync(ResourceLoader.GetString("Error"), message.Text);
                    break;
                case AwnMessageSeverity.Fatal:
                    // Present the dialog if it's a Fatal message
                    await MessageService.ShowMessageAsync(ResourceLoader.GetString("FatalError"), message.Text);
                    break;
                default:
                    // Present any other message as Information
                    await MessageService.ShowMessageAsync(ResourceLoader.GetString("Information"), message.Text);
                    break;
            }
        }

        /// <summary>
        /// Check the time sent by the network service once per connection and warn about a deviating local clock.
        /// </summary>
        private async void CheckTimeSync(IAwnSend receive)
        {
            // The flag is set before any awaited dialog, so data arriving while the dialog is open
            // does not start a second check.
            if (timeSyncChecked)
            {
                return;
            }

            timeSyncChecked = true;

            DateTime time = receive.Header.Time.Time;

            // A difference over two hours is an error and shows the received time. A difference
            // over one minute but within two hours is a warning in minutes; for example, local
            // 10:00 and received 09:57:30 gives 2.5, and a positive value means the local clock is
            // ahead.
            if (time > DateTime.Now.AddHours(2) || time < DateTime.Now.AddHours(-2))
            {
                string message = string.Format(ResourceLoader.GetString("TimeSync"), time.ToString("g"));
                Logger.LogError("NotificationService: Received time sync, {message}", message);
                await MessageService.ShowMessageAsync(ResourceLoader.GetString("Error"), message);
            }
            else if (time > DateTime.Now.AddMinutes(1) || time < DateTime.Now.AddMinutes(-1))
            {
                TimeSpan diff = DateTime.Now - time;
                string message = string.Format(ResourceLoader.GetString("TimeDiff"), Math.Round(diff.TotalMinutes, 1));
                Logger.LogWarning("NotificationService: Received time sync, {message}", message);
                await MessageService.ShowMessageAsync(ResourceLoader.GetString("Warning"), message);
            }
        }

        private void CheckToRestartPrimary(object? sender, ElapsedEventArgs e)
        {
            Logger.LogDebug("Reconnect timer elapsed, enable primary service on {startAddress}", WelvalixService.StartAddress);

            // System.Timers.Timer repeats by default, so it is stopped first to restart the
            // primary only once per StartReconnect.
            reconnectTime.Stop();

            // Reconnecting always goes back to StartAddress, not to the last address used.
            WelvalixService.PrimaryService.Address = WelvalixService.StartAddress;
            WelvalixService.PrimaryService.Active = true;
        }

        private void InitLogo()
        {
            About = $"Validator {SettingsViewModel.LsVersion}, {ResourceLoader.GetString("Database")} {SettingsViewModel.DatabaseVersion}";
            Logger.LogDebug("About={About}", About);
        }

        /// <summary>
        /// Show a license warning if the last internet access is more than 30 days ago.
        /// </summary>
        private void CheckLicenseWarning()
        {
            TimeSpan diff = DateTime.Now - SettingsViewModel.LastInternetAccess;

            // Above 30 days the warning shows the rounded days since the last access and 60 minus
            // that count. For example, 45.4 days gives 45 and 15; at or under 30 days the warning
            // is cleared.
            if (diff.TotalDays > 30)
            {
                double days = Math.Round(diff.TotalDays);
                string msg = string.Format(ResourceLoader.GetString("LicenseWarning"), days, 60 - days);
                Logger.LogWarning("msg={Msg}", msg);
                LicenseWarning = msg;
            }
            else
            {
                LicenseWarning = string.Empty;
            }

            Logger.LogDebug("Done - diff={diff}, LicenseWarning={LicenseWarning}, ", diff.TotalDays, LicenseWarning);
        }

        #region event handlers
        private void WelvalixService_PrimaryService_ConnectEvent(object? sender, EventArgs e)
        {
            Logger.LogInformation("PrimaryService: Connected to {WelvalixService.PrimaryService.Address}", WelvalixService.PrimaryService.Address);

            // Netman info is updated first, so the secondary and notification services are
            // activated after NetmanAddress holds the primary address.
            UpdateNetmanInfo(true);
            EnableConnectingStatusEvents();
        }

        private void WelvalixService_NotificationService_ConnectEvent(object? sender, EventArgs e)
        {
            NetmanNotificationIsWorking = true;

            Logger.LogInformation("NotificationService: Connected to {Address}", WelvalixService.NotificationService.Address);

            // Other view models learn of the network address through this event; the secondary
            // disconnect handler publishes the matching empty, false event.
            EventAggregator.Publish(new NetmanHasChangedEvent(WelvalixService.NotificationService.Address, true));
            Logger.LogInformation("NotificationService: NetmanHasChangedEvent published");
        }

        private void WelvalixService_PrimaryService_DisconnectEvent(object? sender, EventArgs e)
        {
            // An active service means the connection was lost, which starts the reconnect cycle.
            // Once StartReconnect has set Active to false, later disconnects are only logged.
            if (WelvalixService.PrimaryService.Active)
            {
                Logger.LogWarning("PrimaryService: Lost connection while active, disable services");
                StartReconnect();
                UpdateNetmanInfo(false);
            }
            else
            {
                Logger.LogWarning("PrimaryService: Disconnected");
            }
        }

        private void NotificationService_SecondaryService_DisconnectEvent(object? sender, EventArgs e)
        {
            NetmanNotificationIsWorking = false;

            Logger.LogWarning("NotificationService: {reason}", WelvalixService.NotificationService.Active ? "Lost connection while active" : "Disconnected");
        }

        private void WelvalixService_SecondaryService_ConnectEvent(object? sender, EventArgs e)
        {
            Logger.LogInformation("SecondaryService: Connected to {Address}", WelvalixService.SecondaryService.Address);

            CheckpointNavigation.UpdateNavigation(IsLicensed, SettingsViewModel.Mode == Mode.AssessingBody, Dut?.IsPlateTester == true, Dut?.IsConnected == true, !string.IsNullOrEmpty(NetmanAddress));
        }

        private void WelvalixService_SecondaryService_DisconnectEvent(object? sender, EventArgs e)
        {
            Logger.LogWarning("SecondaryService: {reason}", WelvalixService.SecondaryService.Active ? "Lost connection while active" : "Disconnected");

            // Clearing the flag makes the next connection check the clock again.
            timeSyncChecked = false;

            EventAggregator.Publish(new NetmanHasChangedEvent(string.Empty, false));
            CheckpointNavigation.UpdateNavigation(IsLicensed, SettingsViewModel.Mode == Mode.AssessingBody, Dut?.IsPlateTester == true, Dut?.IsConnected == true, !string.IsNullOrEmpty(NetmanAddress));
        }

        private async void ReceiveMessageOnPrimaryService(object? sender, EventArgs e)
        {
            IAwnMessage? message = WelvalixService.PrimaryService.Message;

            if (message != null)
            {
                await SendMessageDialogAsync("PrimaryService:", message);
            }
        }

        private void ReceiveOnPrimaryService(object? sender, EventArgs e)
        {
            // Time sync data is handled here for every service. All other data goes to the current
            // CheckpointHandler, and with no handler it is only logged.
            AwnSend? receive = WelvalixService.PrimaryService.Receive(true);

            if (receive == null)
            {
                return;
            }

            Logger.LogDebug("PrimaryService: ref={Reference}, data={Data}", receive.Reference.Id, receive.Data.Data);

            if (receive.Reference.Id == AwnReferenceId.TimeSync)
            {
                CheckTimeSync(receive);
            }
            else if (CheckpointHandler == null)
            {
                Logger.LogWarning("PrimaryService: DataWaiting, no receiver?");
            }
            else
            {
                CheckpointHandler.HandlePrimaryReceive(receive);
            }
        }

        private async void ReceiveMessageOnSecondaryService(object? sender, EventArgs e)
        {
            IAwnMessage? message = WelvalixService.SecondaryService.Message;

            if (message != null)
            {
                await SendMessageDialogAsync("SecondaryService:", message);
            }
        }

        private void ReceiveOnSecondaryService(object? sender, EventArgs e)
        {
            AwnSend? receive = WelvalixService.SecondaryService.Receive(true);

            if (receive == null)
            {
                return;
            }

            Logger.LogDebug("SecondaryService: ref={Reference}, data={Data}", receive.Reference.Id, receive.Data.Data);

            if (receive.Reference.Id == AwnReferenceId.TimeSync)
            {
                CheckTimeSync(receive);
            }
            else if (CheckpointHandler == null)
            {
                Logger.LogWarning("SecondaryService: DataWaiting - no receiver yet?");
            }
            else
            {
                CheckpointHandler.HandleSecondaryReceive(receive);
            }
        }

        private void ReceiveMessageOnNotificationService(object? sender, EventArgs e)
        {
            IAwnMessage? message = WelvalixService.NotificationService.Message;

            // Only a fatal message marks notifications as not working; lower severities are
            // ignored, unlike the primary and secondary services, which show a dialog.
            if (message != null && message.Severity == AwnMessageSeverity.Fatal)
            {
                NetmanNotificationIsWorking = false;
            }
        }

        private void ReceiveOnNotificationService(object? sender, EventArgs e)
        {
            AwnSend? receive = WelvalixService.NotificationService.Receive(true);

            if (receive == null)
            {
                return;
            }

            Logger.LogDebug("NotificationService: ref={Reference}, data={Data}", receive.Reference.Id, receive.Data.Data);

            // Time sync data returns early, so it does not count as proof that notifications are
            // working.
            if (receive.Reference.Id == AwnReferenceId.TimeSync)
            {
                CheckTimeSync(receive);
                return;
            }

            // Any other data received marks the notification channel as working, even when no
            // handler is there to take it.
            NetmanNotificationIsWorking = true;

            if (CheckpointHandler == null)
            {
                Logger.LogDebug("NotificationService: DataWaiting - no receiver yet?");
            }
            else
            {
                CheckpointHandler.HandleNotificationReceive(receive);
            }
        }
        #endregion event handlers
        #endregion implementation details
    }
}
