// Stand-in for AwnCore's service (IAwnService): one TCP link to a NETMAN (see AwnWire.cs for the format).
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using CyneRa.AwnCore.Interfaces;

namespace CyneRa.AwnCore;

/// <summary>
/// Active = true connects to Address:Port, registers with NETMAN and gets the DLoc; while active a lost or
/// failed link is tried again every second. Active = false closes the link. The DLoc is kept for the next
/// connection, so a service comes back under the same DLoc.
/// </summary>
public sealed class AwnService : IAwnService, IDisposable
{
    public const int DefaultPort = 23230;
    public const string LiveStreamService = "LIVESTREAM";
    public const string NotificationService = "NOTIFY";

    private readonly object _lock = new();
    private readonly ConcurrentQueue<AwnSend> _received = new();
    private readonly ConcurrentQueue<IAwnMessage> _messages = new();
    private CancellationTokenSource? _cts;
    private AwnWireConnection? _connection;
    private bool _active;
    private string _dLoc;

    // Events reach the callers on the SynchronizationContext of the thread that created the service (the UI thread
    // in the app), one after another in the order they happened; without a context they come on the link's thread.
    private readonly SynchronizationContext? _context = SynchronizationContext.Current;
    private readonly ConcurrentQueue<EventHandler> _events = new();
    private int _posted;

    /// <param name="serviceType">LIVESTREAM for a live-stream sender/receiver, NOTIFY for a client that gets
    /// "+"/"-" notifications when live-stream services come or go.</param>
    /// <param name="port">NETMAN's port.</param>
    /// <param name="dLoc">The DLoc to ask NETMAN for; empty lets NETMAN choose.</param>
    /// <param name="info">Service info listed by NETMAN's configuration replies.</param>
    /// <param name="protocolVersion">Network protocol version listed by NETMAN's configuration replies.</param>
    public AwnService(string serviceType = LiveStreamService, int port = DefaultPort, string dLoc = "", string info = "",
        string protocolVersion = "")
    {
        ServiceType = serviceType;
        Port = port;
        _dLoc = dLoc;
        Info = info;
        ProtocolVersion = protocolVersion;
    }

    public string ServiceType { get; }
    public int Port { get; set; }
    public string Info { get; set; }
    public string ProtocolVersion { get; set; }
    /// <summary>Local address to connect from (e.g. 127.0.0.2 for a second device on this machine); null: any.</summary>
    public string? LocalAddress { get; set; }

    public string Address { get; set; } = "127.0.0.1";
    public string DLoc => _dLoc;
    public string NetmanVersion { get; private set; } = string.Empty;
    public AwnServiceState ServiceState { get; private set; } = AwnServiceState.New;

    public event EventHandler? ConnectEvent;
    public event EventHandler? DisconnectEvent;
    public event EventHandler? DataWaitingEvent;
    public event EventHandler? MessageWaitingEvent;

    public bool Active
    {
        get => _active;
        set
        {
            if (value)
            {
                lock (_lock)
                {
                    if (_active)
                    {
                        return;
                    }
                    _active = true;
                    _cts = new CancellationTokenSource();
                    var token = _cts.Token;
                    Task.Run(() => RunAsync(token));
                }
                return;
            }

            bool wasConnected;
            lock (_lock)
            {
                if (!_active)
                {
                    return;
                }
                _active = false;
                _cts?.Cancel();
                _cts = null;
                _connection?.Dispose();
                _connection = null;
                wasConnected = ServiceState == AwnServiceState.Connected;
                ServiceState = AwnServiceState.Disabled;
            }
            if (wasConnected)
            {
                Raise(DisconnectEvent);
            }
        }
    }

    public IAwnMessage? Message => _messages.TryDequeue(out var message) ? message : null;

    public AwnSend? Receive(bool remove)
    {
        if (remove)
        {
            return _received.TryDequeue(out var send) ? send : null;
        }
        return _received.TryPeek(out var next) ? next : null;
    }

    public void Send(IAwnSend send, bool directed)
    {
        Write(new AwnWireMessage
        {
            Type = "send",
            To = directed ? send.Header.DLoc : string.Empty,
            Ref = (int)send.Reference.Id,
            Data = send.Data.Data,
            File = (send.Data as IAwnFile)?.FileName,
        });
    }

    public void DoSimpleQuery(AwnReferenceId reference, string? argument = null, AwnDateTime? time = null, int count = 0)
    {
        Write(new AwnWireMessage { Type = "query", Ref = (int)reference, Argument = argument, Time = time?.Time, Count = count });
    }

    public void Dispose() => Active = false;

    private void Write(AwnWireMessage message)
    {
        AwnWireConnection? connection;
        lock (_lock)
        {
            connection = ServiceState == AwnServiceState.Connected ? _connection : null;
        }
        // Like a closed socket, an unconnected service drops what it is given.
        connection?.Write(message);
    }

    private async Task RunAsync(CancellationToken ct)
    {
        while (!ct.IsCancellationRequested)
        {
            var wasConnected = false;
            try
            {
                var client = LocalAddress == null
                    ? new TcpClient()
                    : new TcpClient(new IPEndPoint(IPAddress.Parse(LocalAddress), 0));
                await client.ConnectAsync(Address, Port, ct).ConfigureAwait(false);
                var connection = new AwnWireConnection(client);
                lock (_lock)
                {
                    if (ct.IsCancellationRequested)
                    {
                        connection.Dispose();
                        return;
                    }
                    _connection = connection;
                }

                connection.Write(new AwnWireMessage
                {
                    Type = "hello", DLoc = _dLoc, Service = ServiceType, Info = Info, Protocol = ProtocolVersion,
                });
                var welcome = await connection.ReadAsync(ct).ConfigureAwait(false);
                if (welcome?.Type != "welcome" || string.IsNullOrEmpty(welcome.DLoc))
                {
                    throw new IOException("NETMAN did not answer the registration");
                }

                lock (_lock)
                {
                    if (ct.IsCancellationRequested)
                    {
                        return;
                    }
                    _dLoc = welcome.DLoc;
                    NetmanVersion = welcome.Version ?? string.Empty;
                    ServiceState = AwnServiceState.Connected;
                    wasConnected = true;
                }
                Raise(ConnectEvent);

                while (await connection.ReadAsync(ct).ConfigureAwait(false) is { } message)
                {
                    Dispatch(message);
                }
            }
            catch (Exception) when (ct.IsCancellationRequested)
            {
                // Active = false has closed the link and told the callers.
                return;
            }
            catch (Exception ex) when (ex is SocketException or IOException or System.Text.Json.JsonException or ObjectDisposedException)
            {
            }

            lock (_lock)
            {
                if (ct.IsCancellationRequested)
                {
                    return;
                }
                _connection?.Dispose();
                _connection = null;
                ServiceState = wasConnected ? AwnServiceState.Disconnected : AwnServiceState.Error;
            }
            if (wasConnected)
            {
                Raise(DisconnectEvent);
            }

            try
            {
                await Task.Delay(1000, ct).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                return;
            }
        }
    }

    private void Dispatch(AwnWireMessage message)
    {
        switch (message.Type)
        {
            case "data":
                IAwnData data = message.File != null
                    ? new AwnFile(message.File, message.Data ?? string.Empty)
                    : new AwnData(message.Data ?? string.Empty);
                _received.Enqueue(new AwnSend(message.DLoc ?? string.Empty, (AwnReferenceId)message.Ref, data, message.Time));
                Raise(DataWaitingEvent);
                break;
            case "msg":
                _messages.Enqueue(new AwnMessage(message.Number, message.Severity ?? AwnMessageSeverity.Message, message.Text ?? string.Empty));
                Raise(MessageWaitingEvent);
                break;
        }
    }

    private void Raise(EventHandler? handler)
    {
        if (handler == null)
        {
            return;
        }
        if (_context == null)
        {
            handler(this, EventArgs.Empty);
            return;
        }
        _events.Enqueue(handler);
        if (Interlocked.Exchange(ref _posted, 1) == 0)
        {
            _context.Post(_ => RaisePosted(), null);
        }
    }

    private void RaisePosted()
    {
        do
        {
            while (_events.TryDequeue(out var handler))
            {
                handler(this, EventArgs.Empty);
            }
            Volatile.Write(ref _posted, 0);
        }
        while (!_events.IsEmpty && Interlocked.Exchange(ref _posted, 1) == 0);
    }
}
