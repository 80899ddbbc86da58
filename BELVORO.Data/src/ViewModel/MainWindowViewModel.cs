/*
 * Tracks one test-network connection and the checkpoint results for the connected device under
 * test, and reacts to events from the event aggregator and the network services. Startup runs
 * OnInitialize and then Loaded. When licensed, CreateConnections attaches handlers to the primary,
 * secondary and notification services and activates the primary service. A primary connect then
 * activates the other two services on the same address. A primary drop while still active starts
 * the one-second reconnect timer. Incoming data goes to the current CheckpointHandler, and
 * heartbeats trigger a one-time clock check. Checkpoint events write into the shared Results
 * array, which CheckpointNavigation also holds.
 */
using System.IO;
using System.Timers;
using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using CyneRa.AwnCore;
using CyneRa.AwnCore.Interfaces;
using Microsoft.Extensions.Logging;
using MvvmGen;
using MvvmGen.Events;
using MvvmGen.ViewModels;
#pragma warning disable CA1812

namespace BELVORO.Data.ViewModel;

[ViewModel]
[Inject(typeof(ILogger<MainWindowViewModel>))]
[Inject(typeof(ICheckpointNavigation), PropertyAccessModifier = AccessModifier.Public)]
[Inject(typeof(IResourceLoader))]
[Inject(typeof(MvvmGen.Events.IEventAggregator))]
[Inject(typeof(IDatabaseAccess))]
[Inject(typeof(IMessageService))]
[Inject(typeof(ISettingsProvider))]
[Inject(typeof(IInfrastructure))]
[Inject(typeof(IDatabaseUpdate))]
[Inject(typeof(SettingsViewModel))]
[Inject(typeof(IWelvalixService))]
public partial class MainWindowViewModel : ITestController,
                                           IEventSubscriber<LicenseHasChangedEvent, DutHasChangedEvent, ModeHasChangedEvent, CheckpointStartedEvent, CheckpointFinishedEvent, ClearResultsEvent, DutSelectionChangedEvent>
{
  [Property] private string _about = string.Empty;
  [Property] private ICheckpointHandler? _checkpointHandler;
  [Property] private int _databaseVersion;
  [Property] private Dut? _dut;
  [Property] private CheckpointResult? _dutIdentificationResult;
  [Property] private CustomerViewModel? _customer;
  [Property] private bool _isLicensed;
  [Property] private string _licensee = string.Empty;
  [Property] private string _licenseWarning = string.Empty;
  [Property] private string _lsVersion = string.Empty;
  [Property] private string _netmanAddress = string.Empty;
  [Property] private string _netmanVersion = string.Empty;
  [Property] private string _netmanDisplayVersion = string.Empty;
  [Property] private bool _netmanConnected;
  [Property] private bool _netmanNotificationIsWorking;
  [Property] private bool _showCp3;
  /// <summary>
  /// Replaced in OnInitialize by an array sized to the Checkpoint enum, so this initial length of
  /// 10 is never used for results.
  /// </summary>
  [Property] private CheckpointResult?[] _results = new CheckpointResult?[10];
  [Property] private bool _resultsExported;
  [Property] private string _resultsFileName = string.Empty;

  /// <summary>
  /// Fires 1000 ms after StartReconnect. The handler stops it first, so each StartReconnect gives
  /// exactly one reconnect attempt.
  /// </summary>
  private readonly System.Timers.Timer _reconnectTimer = new(1000);
  private bool _handlersAttached;
  /// <summary>
  /// Set to the primary service's DLoc each time EnableConnections activates the primary service.
  /// </summary>
  public string Target { get; private set; } = string.Empty;

  public void OnEvent(LicenseHasChangedEvent e)
  {
    // Re-reads the license from settings and connects if the license is now valid, so the
    // navigation update below sees the new IsLicensed value.
    CreateConnections();

    CheckpointNavigation.UpdateNavigation(IsLicensed,
                                          SettingsViewModel.Mode == Mode.AssessingBody,
                                          Dut?.IsPlateTester == true,
                                          Dut?.IsConnected == true,
                                          !string.IsNullOrEmpty(NetmanAddress));
    Logger.LogDebug("LicenseHasChangedEvent {IsLicensed}/{ValidUntil}, {Licensee}", e.IsLicensed, e.ValidUntil, e.Licensee);
  }

  public void OnEvent(ModeHasChangedEvent e)
  {
    // Results are rebuilt because the slot layout depends on the mode: in BG mode slots 1 to 7 are
    // used, otherwise only slots 1 and 2.
    InitializeResults();

    CheckpointNavigation.UpdateNavigation(IsLicensed,
                                          SettingsViewModel.Mode == Mode.AssessingBody,
                                          Dut?.IsPlateTester == true,
                                          Dut?.IsConnected == true,
                                          !string.IsNullOrEmpty(NetmanAddress));
    Logger.LogDebug("ModeHasChangedEvent {Mode}", e.Mode);
  }

  public void OnEvent(DutHasChangedEvent e)
  {
    Logger.LogDebug("DutHasChangedEvent dLoc='{DLoc}', type='{Type}', manufacturer='{Manufacturer}', model='{Model}', version='{ProductVersion}', address='{Address}, type label='{TypeLabel}', oldImplementation={IsOldImplementation}'",
                    e.Dut.DLoc, e.Dut.Type, e.Dut.Manufacturer, e.Dut.Model, e.Dut.ProductVersion, e.Dut.Address, e.Dut.TypeLabel, e.Dut.IsOldImplementation);

    // Checkpoint 3 is shown only when the device is a plate tester and a license is present;
    // either condition false hides it.
    ShowCp3 = e.Dut.IsPlateTester && IsLicensed;
    if (!ShowCp3)
    {
      // Add a valid item for cp3 anyway
      if (Results[2] != null && Results[2]?.Items?.Count == 0)
      {
        Logger.LogDebug("Add valid CP3 dummy item for non plate test stand");
        var item = new CheckpointItem("n/a", "", true, true);
        Results[2]?.AddItem(item);
      }
    }
  }

  public void OnEvent(DutSelectionChangedEvent e)
  {
    Logger.LogDebug("DutSelectionChangedEvent connected={connected} dLoc='{DLoc}'", e.Connected, e.DLoc);
    // On connect, earlier results are discarded so they cannot mix with the new device's results.
    // On disconnect only the device info is cleared and the results stay.
    if (e.Connected)
    {
      // we have a DUT connection, make sure to reset all test results
      Logger.LogInformation("Connected: Resetting DUT protocol results and all test results");

      // when a DUT is connected, clear protocol of DUT
      DutIdentificationResult?.Reset();
      InitializeResults();
      DeleteCharts();
      ResultsExported = false;
    }
    else
    {
      Logger.LogInformation("Disconnected: Resetting DUT info");
      Dut?.Reset();
    }
  }

  public void OnEvent(CheckpointStartedEvent e)
  {
    if (CheckpointHandler == null)
    {
      return;
    }

    // The current checkpoint's enum value is the slot index, so the enum order must match the
    // Results layout built in InitializeResults.
    int index = (int)CheckpointHandler.CurrentCheckpoint;
    if (Results[index] is { } result)
    {
      // An existing slot is marked unfinished while the checkpoint runs. A null slot, such as an
      // unused one outside BG mode, is left null.
      result.Finished = false;
    }

    CheckpointNavigation.UpdateNavigation(IsLicensed,
                                          SettingsViewModel.IsBgMode,
                                          Dut?.IsPlateTester == true,
                                          Dut?.IsConnected == true,
                                          !string.IsNullOrEmpty(NetmanAddress));
    Logger.LogDebug("Started '{CheckPointName}'", e.CheckPointName);
  }

  public void OnEvent(CheckpointFinishedEvent e)
  {
    if (CheckpointHandler == null)
    {
      return;
    }

    int index = (int)CheckpointHandler.CurrentCheckpoint;
    // The handler's result object replaces the slot and is marked finished. If the handler has no
    // result, the slot keeps its previous content.
    if (CheckpointHandler.Result != null)
    {
      CheckpointHandler.Result.Finished = true;
      Results[index] = CheckpointHandler.Result;
    }

    Logger.LogDebug("Finished '{CheckPointName}', Result={Result}", e.CheckPointName, e.Result);
    CheckpointNavigation.UpdateNavigation(IsLicensed,
                                          SettingsViewModel.IsBgMode,
                                          Dut?.IsPlateTester == true,
                                          Dut?.IsConnected == true,
                                          !string.IsNullOrEmpty(NetmanAddress));
  }

  public void OnEvent(ClearResultsEvent e)
  {
    Logger.LogDebug("ClearResults");
    DutIdentificationResult?.Reset();
    // The customer data is cleared through its own command only on request, so a plain clear keeps
    // the entered customer.
    if (e.ClearCustomer)
    {
      Customer?.ClearCommand.Execute(this);
    }

    InitializeResults();
    DeleteCharts();
    ResultsExported = false;
    CheckpointNavigation.UpdateNavigation(IsLicensed,
                                          SettingsViewModel.IsBgMode,
                                          Dut?.IsPlateTester == true,
                                          Dut?.IsConnected == true,
                                          !string.IsNullOrEmpty(NetmanAddress));
  }

  /// <summary>
  /// Sends data on the primary service, if it is active
  /// </summary>
  public void SendToNetworkOnPrimary(IAwnSend send, bool directed)
  {
    // A directed send logs the header DLoc as the target, otherwise "all".
    Logger.LogDebug("Sending on primary service '{Data}' to {Target}", send.Data.Data, directed ? send.Header.DLoc : "all");
    // An inactive service drops the data after a warning. It is neither queued nor sent on the
    // other service.
    if (WelvalixService.PrimaryService.Active)
    {
      WelvalixService.PrimaryService.Send(send, directed);
    }
    else
    {
      Logger.LogWarning("Primary Service is not active!");
    }
  }

  /// <summary>
  /// Sends data on the secondary service, if it is active
  /// </summary>
  public void SendToNetworkOnSecondary(IAwnSend send, bool directed)
  {
    Logger.LogDebug("Sending on secondary service: '{Data}' to {Target}", send.Data.Data, directed ? send.Header.DLoc : "all");
    if (WelvalixService.SecondaryService.Active)
    {
      WelvalixService.SecondaryService.Send(send, directed);
    }
    else
    {
      Logger.LogWarning("Secondary Service is not active!");
    }
  }

  /// <summary>
  /// Queries the active services on the primary or the secondary service
  /// </summary>
  /// <param name="primary">True to query on the primary service</param>
  public void QueryActiveServices(bool primary)
  {
    // The flag selects the service. When the selected one is inactive, only a warning is logged
    // and the other service is not tried.
    if (primary && WelvalixService.PrimaryService.Active)
    {
      Logger.LogDebug("Sending config query for active services on primary service");
      WelvalixService.PrimaryService.DoSimpleQuery(AwnReferenceId.ActiveServices, null, AwnDateTime.NotUsed, 0);
    }
    else if (!primary && WelvalixService.SecondaryService.Active)
    {
      Logger.LogDebug("Sending config query for active services on secondary service");
      WelvalixService.SecondaryService.DoSimpleQuery(AwnReferenceId.ActiveServices, null, AwnDateTime.NotUsed, 0);
    }
    else
    {
      Logger.LogWarning("Service is not active!");
    }
  }

  /// <summary>
  /// Disables all network services and starts the reconnect timer
  /// </summary>
  public void StartReconnect()
  {
    Logger.LogDebug("Disable services and then start reconnect timer for {startAddress}", WelvalixService.StartAddress);
    // Deactivating the primary service first means the disconnect event that may follow sees
    // Active false and only logs, so it does not restart the timer.
    WelvalixService.PrimaryService.Active = false;
    WelvalixService.SecondaryService.Active = false;
    WelvalixService.NotificationService.Active = false;
    _reconnectTimer.Start();
  }

  /// <summary>
  /// Should be called after loading, can not do it in constructor
  /// </summary>
  public void Loaded()
  {
    // Copies the versions and computes the license warning from the current settings once they are
    // available.
    DatabaseVersion = SettingsViewModel.DatabaseVersion;
    LsVersion = SettingsViewModel.LsVersion;
    FillLicenseInfo();
  }

  partial void OnInitialize()
  {
    Logger.LogDebug("> Init");
    // The array gets one slot per Checkpoint value. The same array instance is passed to
    // CheckpointNavigation.Init below, so later element writes are visible there without a new
    // Init.
    var results = new CheckpointResult?[Enum.GetNames<Checkpoint>().Length];
    Results = results;
    // InitializeResults writes slots 0 to 7, so it needs at least eight Checkpoint values.
    InitializeResults();
    DutIdentificationResult = new CheckpointResult(ResourceLoader.GetString("Checkpoint1a"));
    // A false flag lets the first heartbeat after startup run the clock check in ReceiveWaiting.
    _timeChecked = false;
    Customer = new CustomerViewModel(EventAggregator);
    CheckpointNavigation.Init(results);
    // Shows the not-connected text until UpdateNetmanInfo reports a primary connection.
    NetmanAddress = ResourceLoader.GetString("NotConnected");
    SetupData();
    // The device object must exist before the navigation update below reads its plate-tester and
    // connected flags.
    Dut = new Dut(EventAggregator);
    CreateConnections();
    CheckpointNavigation.UpdateNavigation(IsLicensed,
                                          SettingsViewModel.Mode == Mode.AssessingBody,
                                          Dut?.IsPlateTester == true,
                                          Dut?.IsConnected == true,
                                          !string.IsNullOrEmpty(NetmanAddress));
    DeleteCharts();
    // The handler is attached only here, once per instance, so StartReconnect never adds a
    // duplicate handler.
    _reconnectTimer.Elapsed += OnReconnectTimerElapsed;
    Logger.LogDebug("< Init");
  }

  /// <summary>
  /// General init of view data. Called from startup
  /// </summary>
  private void SetupData()
  {
    About = $"Validator {SettingsViewModel.LsVersion}, {ResourceLoader.GetString("Database")} {SettingsViewModel.DatabaseVersion}";
    Logger.LogDebug("About={About}", About);
  }

  /// <summary>
  /// Start sequence when update has finished an license was valid. Connects to network services
  /// </summary>
  private void CreateConnections()
  {
    Licensee = SettingsViewModel.Licensee;
    IsLicensed = SettingsViewModel.IsLicensed;
    Logger.LogDebug("Licensee={Licensee}, Islicensed={IsLicensed}, Mode={Mode}", SettingsViewModel.Licensee, SettingsViewModel.IsLicensed, SettingsViewModel.Mode);

    // Connecting only when the primary service is inactive prevents a second setup while a
    // connection is already running.
    if (IsLicensed && !WelvalixService.PrimaryService.Active)
    {
      Logger.LogDebug("enable asanetwork services");
      // Handlers are attached before the primary service is activated, so its first connect event
      // is not missed.
      if (!_handlersAttached)
      {
        SetupNetworkConnections();
        _handlersAttached = true;
      }

      EnableConnections();
    }
  }

  /// <summary>
  /// Remove old plots, if present
  /// </summary>
  private void DeleteCharts()
  {
    // Each chart file is deleted in its own try block, so a failure on one file is logged and does
    // not stop deletion of the other. A missing file is skipped.
    string sChart2 = Path.Combine(Infrastructure.AppDataDirectory, "chart2.png");
    try
    {
      if (File.Exists(sChart2))
      {
        File.Delete(sChart2);
      }
    }
    catch (Exception e)
    {
      Logger.LogError("Can't delete {File}, {Message}", sChart2, e.Message);
    }

    string sChart3 = Path.Combine(Infrastructure.AppDataDirectory, "chart3.png");
    try
    {
      if (File.Exists(sChart3))
      {
        File.Delete(sChart3);
      }
    }
    catch (Exception e)
    {
      Logger.LogError("Can't delete {File}, {Message}", sChart3, e.Message);
    }
  }

  /// <summary>
  /// Initialize view for results
  /// </summary>
  private void InitializeResults()
  {
    int i;

    // Slot 0 always holds the identification result, titled with the same resource as
    // DutIdentificationResult but a separate object.
    this.Results[0] = new CheckpointResult(ResourceLoader.GetString("Checkpoint1a"));
    if (SettingsViewModel.IsBgMode)
    {
      // In BG mode slots 1 to 7 get the titles Checkpoint2 to Checkpoint8, so slot i uses the
      // resource for i + 1.
      for (i = 1; i <= 7; ++i)
      {
        this.Results[i] = new CheckpointResult(ResourceLoader.GetString($"Checkpoint{i + 1}"));
      }
    }
    else
    {
      // Outside BG mode only slots 1 and 2 are created (Checkpoint2 and Checkpoint3). The loop
      // leaves i at 3 for the next loop.
      for (i = 1; i < 3; ++i)
      {
        this.Results[i] = new CheckpointResult(ResourceLoader.GetString($"Checkpoint{i + 1}"));
      }

      // unused items for hipro are null 
      for (; i <= 7; ++i)
      {
        Results[i] = null;
      }
    }

    // A new result set has no export file yet.
    this.ResultsFileName = string.Empty;
    Logger.LogInformation("Results initialized");
  }

  /// <summary>
  /// Sets up WelvalixService network services
  /// </summary>
  private void SetupNetworkConnections()
  {
    this.WelvalixService.PrimaryService.ConnectEvent += this.OnConnectEventPrimary;
    this.WelvalixService.PrimaryService.DisconnectEvent += this.OnDisconnectEventPrimary;
    this.WelvalixService.PrimaryService.DataWaitingEvent += this.OnDataWaitingPrimary;
    this.WelvalixService.PrimaryService.MessageWaitingEvent += OnMessageWaitingPrimary;

    this.WelvalixService.SecondaryService.MessageWaitingEvent += OnMessageWaitingSecondary;
    this.WelvalixService.SecondaryService.ConnectEvent += this.OnConnectEventSecondary;
    this.WelvalixService.SecondaryService.DisconnectEvent += this.OnDisconnectEventSecondary;
    this.WelvalixService.SecondaryService.DataWaitingEvent += this.OnDataWaitingSecondary;

    this.WelvalixService.NotificationService.ConnectEvent += this.OnConnectEventNotification;
    this.WelvalixService.NotificationService.DisconnectEvent += this.OnDisconnectEventNotification;
    this.WelvalixService.NotificationService.DataWaitingEvent += this.OnDataWaitingNotification;
    this.WelvalixService.NotificationService.MessageWaitingEvent += OnMessageWaitingNotification;
  }

  /// <summary>
  /// Enables primary connection
  /// </summary>
  private void EnableConnections()
  {
    this.WelvalixService.PrimaryService.Active = true;
    // Target follows the primary service's DLoc at the moment of activation.
    Target = WelvalixService.PrimaryService.DLoc;
    Logger.LogDebug("Enabled primary service");
  }

  /// <summary>
  /// Enables secondary and notification services
  /// </summary>
  private void SetupExtraNetworks()
  {
    // Secondary and notification services always use the address the primary service has just
    // connected to, so all three talk to the same endpoint.
    this.WelvalixService.NotificationService.Address = this.WelvalixService.PrimaryService.Address;
    this.WelvalixService.NotificationService.Active = true;
    this.WelvalixService.SecondaryService.Address = this.WelvalixService.PrimaryService.Address;
    this.WelvalixService.SecondaryService.Active = true;
  }

  /// <summary>
  /// Updates properties with relevant info
  /// </summary>
  /// <param name="connected">True if event was connect</param>
  private void UpdateNetmanInfo(bool connected)
  {
    // The address is taken from the primary service on both connect and disconnect. On disconnect
    // it is replaced below by the not-connected text.
    NetmanAddress = this.WelvalixService.PrimaryService.Address;
    if (connected)
    {
      if (string.IsNullOrEmpty(NetmanAddress))
      {
        // An empty address gives "?" as the version, shown as "[?]".
        NetmanVersion = "?";
      }
      // Handle localnetman case when no netman is installed separately
      else if (this.WelvalixService.PrimaryService.Address == "127.0.0.1")
      {
        // For the loopback address the version comes from the local installation rather than from
        // the service.
        NetmanVersion = Infrastructure.LocalNetmanVersion;
      }
      else
      {
        NetmanVersion = this.WelvalixService.PrimaryService.NetmanVersion;
      }

      NetmanDisplayVersion = "[" + NetmanVersion + "]";
    }
    else
    {
      // Clears all three values first, then sets the address to the not-connected text so the
      // display is not left empty.
      NetmanAddress = NetmanVersion = NetmanDisplayVersion = string.Empty;
      NetmanAddress = ResourceLoader.GetString("NotConnected");
    }

    // A live connection shows as connected only with a license, so an unlicensed connect leaves
    // this false.
    NetmanConnected = connected && IsLicensed;
    Logger.LogDebug("UpdateNetmanInfo connected={connected}, address={address}", connected, NetmanAddress);
  }

  /// <summary>
  /// Message handler of a prepared message
  /// </summary>
  /// <param name="serviceName">Identifier only used for logging</param>
  /// <param name="message"></param>
  private async Task HandleMessageService(string serviceName, IAwnMessage message)
  {
    Logger.LogWarning("{serviceName} Received message {Number}/{Severity} {Text}", serviceName, message.Number, message.Severity, message.Text);
    // Severity picks only the dialog title. Every message text is shown, and an unknown severity
    // gets the Information title.
    switch (message.Severity)
    {
      case AwnMessageSeverity.Message:
        await MessageService.ShowMessageAsync(ResourceLoader.GetString("Message"), message.Text);
        break;
      case AwnMessageSeverity.Warning:
        await MessageService.ShowMessageAsync(ResourceLoader.GetString("Warning"), message.Text);
        break;
      case AwnMessageSeverity.Error:
        await MessageService.ShowMessageAsync(ResourceLoader.GetString("Error"), message.Text);
        break;
      case AwnMessageSeverity.Fatal:
        await MessageService.ShowMessageAsync(ResourceLoader.GetString("FatalError"), message.Text);
        break;
      default:
        await MessageService.ShowMessageAsync(ResourceLoader.GetString("Information"), message.Text);
        break;
    }
  }

  /// <summary>
  /// Check if there are warnings about LS license.
  /// </summary>
  private void FillLicenseInfo()
  {
    // Check if more than 30 days have passed since the last internet access
    var diff = DateTime.Now - SettingsViewModel.LastInternetAccess;

    // Example: 45.6 days since the last internet access rounds to d = 46, so the text is formatted
    // with 46 and 60 - 46 = 14.
    if (diff.TotalDays > 30)
    {
      var d = Math.Round(diff.TotalDays);
      string msg = string.Format(ResourceLoader.GetString("LicenseWarning"), d, 60 - d);
      LicenseWarning = msg;
      Logger.LogWarning("msg={Msg}", msg);
    }
    else
    {
      LicenseWarning = string.Empty;
    }

    Logger.LogDebug("Done - diff={diff}, LicenseWarning={LicenseWarning}, ", diff.TotalDays, LicenseWarning);
  }

  /// <summary>
  /// Reconnect timer has elapsed, enables the primary service on the start address
  /// </summary>
  private void OnReconnectTimerElapsed(object? sender, ElapsedEventArgs e)
  {
    Logger.LogDebug("Reconnect timer elapsed, enable primary service on {startAddress}", WelvalixService.StartAddress);
    // The timer is stopped before reactivating, so a failed attempt does not retry by itself. A
    // new retry only starts when another active-state disconnect calls StartReconnect.
    _reconnectTimer.Stop();
    // Each attempt goes back to the start address rather than the last connected address.
    WelvalixService.PrimaryService.Address = WelvalixService.StartAddress;
    WelvalixService.PrimaryService.Active = true;
  }

  #region network handling

  /// <summary>
  /// Event when primary service is connecting. Sets properties and enables secondary and notification services
  /// </summary>
  private void OnConnectEventPrimary(object? sender, EventArgs e)
  {
    this.Logger.LogInformation("PrimaryService: Connected to {WelvalixService.PrimaryService.Address}", this.WelvalixService.PrimaryService.Address);
    UpdateNetmanInfo(true);
    // Secondary and notification services are enabled only after the primary service connects, so
    // they get its resolved address.
    SetupExtraNetworks();
  }

  /// <summary>
  /// Event when primary service is disconnecting. Disable other networks
  /// </summary>
  private void OnDisconnectEventPrimary(object? sender, EventArgs e)
  {
    // Active still true means the connection dropped without being deactivated. That case disables
    // all services, schedules a reconnect and resets the displayed connection info, in that order.
    if (this.WelvalixService.PrimaryService.Active)
    {
      Logger.LogWarning("PrimaryService: Lost connection while active, disable services");
      StartReconnect();
      UpdateNetmanInfo(false);
      return;
    }

    Logger.LogWarning("PrimaryService: Disconnected");
  }

  /// <summary>
  /// Event when secondary service is connecting. Primarily sets info
  /// </summary>
  private void OnConnectEventSecondary(object? sender, EventArgs e)
  {
    this.Logger.LogInformation("SecondaryService: Connected to {Address}", this.WelvalixService.SecondaryService.Address);
    CheckpointNavigation.UpdateNavigation(IsLicensed,
                                          SettingsViewModel.Mode == Mode.AssessingBody,
                                          Dut?.IsPlateTester == true,
                                          Dut?.IsConnected == true,
                                          !string.IsNullOrEmpty(NetmanAddress));
  }

  /// <summary>
  /// Event when notification service is connecting. Primarily sets info and signals the connection
  /// </summary>
  private void OnConnectEventNotification(object? sender, EventArgs e)
  {
    NetmanNotificationIsWorking = true;
    this.Logger.LogInformation("NotificationService: Connected to {Address}", this.WelvalixService.NotificationService.Address);
    EventAggregator.Publish(new NetmanHasChangedEvent(WelvalixService.NotificationService.Address, true));
    Logger.LogInformation("NotificationService: NetmanHasChangedEvent published");
  }

  /// <summary>
  /// Event when secondary service is disconnecting. Primarily sets info
  /// </summary>
  private void OnDisconnectEventSecondary(object? sender, EventArgs e)
  {
    Logger.LogWarning("SecondaryService: {reason}", this.WelvalixService.SecondaryService.Active ? "Lost connection while active" : "Disconnected");
    CheckpointNavigation.UpdateNavigation(IsLicensed,
                                          SettingsViewModel.Mode == Mode.AssessingBody,
                                          Dut?.IsPlateTester == true,
                                          Dut?.IsConnected == true,
                                          !string.IsNullOrEmpty(NetmanAddress));
    // Subscribers are told the netman is gone. Resetting _timeChecked makes the next heartbeat
    // after reconnecting check the clock again.
    EventAggregator.Publish(new NetmanHasChangedEvent(string.Empty, false));
    _timeChecked = false;
  }

  /// <summary>
  /// Event when notification service is disconnecting. Primarily sets info
  /// </summary>
  private void OnDisconnectEventNotification(object? sender, EventArgs e)
  {
    NetmanNotificationIsWorking = false;
    Logger.LogWarning("NotificationService: {reason}", this.WelvalixService.NotificationService.Active ? "Lost connection while active" : "Disconnected");
  }

  /// <summary>
  /// Event when primary service is receiving data messages
  /// </summary>
  private void OnDataWaitingPrimary(object? sender, EventArgs e)
  {
    // Receive(true) returns null when nothing is waiting, in which case the event is ignored.
    if (WelvalixService.PrimaryService.Receive(true) is { } receive)
    {
      Logger.LogDebug("PrimaryService: ref={Reference}, data={Data}", receive.Reference.Id, receive.Data.Data);
      // Heartbeats go only to the clock check and never reach the checkpoint handler.
      if (receive.Reference.Id == AwnReferenceId.HeartBeat)
      {
        ReceiveWaiting(receive);
        return;
      }

      // Data that arrives while no checkpoint handler is set is logged and dropped.
      if (CheckpointHandler == null)
      {
        Logger.LogWarning("PrimaryService: DataWaiting, no receiver?");
        return;
      }

      CheckpointHandler.HandlePrimaryReceive(receive);
    }
  }

  /// <summary>
  /// Event when secondary service is receiving data messages
  /// </summary>
  private void OnDataWaitingSecondary(object? sender, EventArgs e)
  {
    if (WelvalixService.SecondaryService.Receive(true) is { } receive)
    {
      Logger.LogDebug("SecondaryService: ref={Reference}, data={Data}", receive.Reference.Id, receive.Data.Data);
      if (receive.Reference.Id == AwnReferenceId.HeartBeat)
      {
        ReceiveWaiting(receive);
        return;
      }

      if (CheckpointHandler == null)
      {
        Logger.LogWarning("SecondaryService: DataWaiting - no receiver yet?");
        return;
      }

      CheckpointHandler.HandleSecondaryReceive(receive);
    }
  }

  /// <summary>
  /// Event when notification service is receiving data messages
  /// </summary>
  private void OnDataWaitingNotification(object? sender, EventArgs e)
  {
    if (WelvalixService.NotificationService.Receive(true) is { } receive)
    {
      Logger.LogDebug("NotificationService: ref={Reference}, data={Data}", receive.Reference.Id, receive.Data.Data);
      if (receive.Reference.Id == AwnReferenceId.HeartBeat)
      {
        ReceiveWaiting(receive);
        return;
      }

      // Any non-heartbeat notification data marks the notification channel as working, even when
      // no handler is set to process it.
      NetmanNotificationIsWorking = true;
      if (CheckpointHandler == null)
      {
        Logger.LogDebug("NotificationService: DataWaiting - no receiver yet?");
        return;
      }

      CheckpointHandler.HandleNotificationReceive(receive);
    }
  }

  /// <summary>
  /// Event when primary service own message queue in receiving messages
  /// </summary>
  private async void OnMessageWaitingPrimary(object? sender, EventArgs e)
  {
    if (WelvalixService.PrimaryService.Message is { } msg)
    {
      // The label is only a prefix for the log line.
      await HandleMessageService("PrimaryService:", msg);
    }
  }

  /// <summary>
  /// Event when secondary service own message queue in receiving messages
  /// </summary>
  private async void OnMessageWaitingSecondary(object? sender, EventArgs e)
  {
    if (WelvalixService.SecondaryService.Message is { } msg)
    {
      await HandleMessageService("SecondaryService:", msg);
    }
  }

  /// <summary>
  /// Event when notification own message queue in receiving messages
  /// </summary>
  private void OnMessageWaitingNotification(object? sender, EventArgs e)
  {
    var msg = WelvalixService.NotificationService.Message;
    // Only a Fatal message on the notification service is acted on. Other severities from this
    // service are ignored and never shown to the user.
    if (msg is { Severity: AwnMessageSeverity.Fatal })
    {
      // When backend stops, we won't get anymore notification messages!
      NetmanNotificationIsWorking = false;
    }
  }
  #endregion

  /// <summary>
  /// Limits the clock check to the first heartbeat after startup or after a secondary disconnect.
  /// </summary>
  private bool _timeChecked;

  /// <summary>
  /// Receive time sync notification.
  /// </summary>
  private async void ReceiveWaiting(IAwnSend receive)
  {
    if (!_timeChecked)
    {
      // The flag is set before any await, so heartbeats that arrive while a dialog is open do not
      // start a second check.
      _timeChecked = true;
      var time = receive.Header.Time.Time;
      // A difference of more than two hours in either direction is an error. Example: a device
      // time three hours behind shows the error with the device time in the general date/time
      // format.
      if ((time > DateTime.Now.AddHours(2)) || (time < DateTime.Now.AddHours(-2)))
      {
        string msgTime = time.ToString("g");
        string message = string.Format(ResourceLoader.GetString("TimeSync"), msgTime);
        Logger.LogError("NotificationService: Received time sync, {message}", message);
        await MessageService.ShowMessageAsync(ResourceLoader.GetString("Error"), message);
      }
      else if ((time > DateTime.Now.AddMinutes(1)) || (time < DateTime.Now.AddMinutes(-1)))
      {
        var diff = DateTime.Now - time;
        string message = string.Format(ResourceLoader.GetString("TimeDiff"), Math.Round(diff.TotalMinutes, 1));
        Logger.LogWarning("NotificationService: Received time sync, {message}", message);
        await MessageService.ShowMessageAsync(ResourceLoader.GetString("Warning"), message);
      }
    }
  }
}
