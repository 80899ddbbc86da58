// Stand-in for NETMAN, the network manager the validator and the DUT connect to (wire format: AwnCore/AwnWire.cs).
using System.Net;
using System.Net.Sockets;
using System.Text;
using CyneRa.AwnCore;

namespace Netman;

/// <summary>
/// Gives each connecting service a DLoc, routes sends to their target DLoc or to all live-stream receivers,
/// answers configuration and active-services queries with a listing of the live-stream services (format:
/// BELVORO.Data.LiveStream.NetworkConfigParser), tells NOTIFY services "+LIVESTREAM/&lt;DLoc&gt;" or
/// "-LIVESTREAM/&lt;DLoc&gt;" when a live-stream service comes or goes, and sends a heartbeat with its clock.
/// </summary>
public sealed class NetmanServer : IDisposable
{
    private readonly object _lock = new();
    private readonly List<Peer> _peers = [];
    private readonly IPAddress _address;
    private TcpListener? _listener;
    private Timer? _heartbeat;
    private int _counter;

    /// <param name="port">Port to listen on; 0 takes a free one (see Port after Start).</param>
    /// <param name="address">Address to listen on.</param>
    /// <param name="version">The NETMAN version told to the services.</param>
    public NetmanServer(int port = AwnService.DefaultPort, string address = "127.0.0.1", string version = "4.2.0")
    {
        Port = port;
        _address = IPAddress.Parse(address);
        Version = version;
    }

    public int Port { get; private set; }
    public string Version { get; }
    /// <summary>Added to this machine's clock for heartbeats and forwarded data (to try the validator's clock check).</summary>
    public TimeSpan ClockOffset { get; set; }
    public TimeSpan HeartbeatInterval { get; set; } = TimeSpan.FromSeconds(5);
    public Action<string>? Log { get; set; }

    /// <summary>The DLocs of the connected live-stream services.</summary>
    public IReadOnlyList<string> LiveStreamServices
    {
        get
        {
            lock (_lock)
            {
                return _peers.Where(p => p.Service == AwnService.LiveStreamService).Select(p => p.DLoc).ToList();
            }
        }
    }

    private DateTime Now => DateTime.Now + ClockOffset;

    public void Start()
    {
        _listener = new TcpListener(_address, Port);
        _listener.Start();
        Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
        _heartbeat = new Timer(_ => SendHeartbeat(), null, HeartbeatInterval, HeartbeatInterval);
        _ = AcceptAsync(_listener);
        Log?.Invoke($"NETMAN {Version} listening on {_address}:{Port}");
    }

    /// <summary>Tells every service with a Fatal message that NETMAN stops, then closes all links.</summary>
    public void Stop()
    {
        _heartbeat?.Dispose();
        _heartbeat = null;
        _listener?.Stop();
        _listener = null;
        List<Peer> peers;
        lock (_lock)
        {
            peers = [.. _peers];
            _peers.Clear();
        }
        foreach (var peer in peers)
        {
            peer.Connection.Write(new AwnWireMessage { Type = "msg", Number = 1, Severity = AwnMessageSeverity.Fatal, Text = "NETMAN stopped" });
            peer.Connection.Dispose();
        }
    }

    public void Dispose() => Stop();

    private async Task AcceptAsync(TcpListener listener)
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = await listener.AcceptTcpClientAsync().ConfigureAwait(false);
            }
            catch (Exception ex) when (ex is SocketException or ObjectDisposedException or InvalidOperationException)
            {
                return;
            }
            _ = Task.Run(() => ServeAsync(new AwnWireConnection(client)));
        }
    }

    private async Task ServeAsync(AwnWireConnection connection)
    {
        Peer? peer = null;
        try
        {
            var hello = await connection.ReadAsync(CancellationToken.None).ConfigureAwait(false);
            if (hello?.Type != "hello")
            {
                return;
            }

            string? warning = null;
            lock (_lock)
            {
                var dLoc = hello.DLoc ?? string.Empty;
                if (dLoc.Length > 0 && _peers.Any(p => p.DLoc == dLoc))
                {
                    warning = $"DLoc {dLoc} is in use";
                    dLoc = string.Empty;
                }
                while (dLoc.Length == 0 || _peers.Any(p => p.DLoc == dLoc))
                {
                    dLoc = $"S{++_counter:D4}";
                }
                peer = new Peer(connection, dLoc, hello.Service ?? AwnService.LiveStreamService, hello.Info ?? string.Empty,
                    hello.Protocol ?? string.Empty);
                _peers.Add(peer);
            }

            connection.Write(new AwnWireMessage { Type = "welcome", DLoc = peer.DLoc, Version = Version });
            if (warning != null)
            {
                connection.Write(new AwnWireMessage { Type = "msg", Number = 2, Severity = AwnMessageSeverity.Warning, Text = $"{warning}, given {peer.DLoc}" });
            }
            connection.Write(Heartbeat());
            Log?.Invoke($"+{peer.Service}/{peer.DLoc} from {peer.Address}");
            if (peer.Service == AwnService.LiveStreamService)
            {
                Notify($"+{AwnService.LiveStreamService}/{peer.DLoc}");
            }

            while (await connection.ReadAsync(CancellationToken.None).ConfigureAwait(false) is { } message)
            {
                switch (message.Type)
                {
                    case "send":
                        Route(peer, message);
                        break;
                    case "query":
                        connection.Write(new AwnWireMessage
                        {
                            Type = "data", DLoc = "NETMAN", Ref = message.Ref, Time = Now,
                            File = (AwnReferenceId)message.Ref == AwnReferenceId.RemoteDataWrite ? "config.ini" : "services.ini",
                            Data = Listing((AwnReferenceId)message.Ref == AwnReferenceId.RemoteDataWrite ? "configuration" : "active services"),
                        });
                        break;
                }
            }
        }
        catch (Exception ex) when (ex is IOException or SocketException or ObjectDisposedException or System.Text.Json.JsonException)
        {
        }
        finally
        {
            connection.Dispose();
            bool removed;
            lock (_lock)
            {
                removed = peer != null && _peers.Remove(peer);
            }
            if (removed)
            {
                Log?.Invoke($"-{peer!.Service}/{peer.DLoc}");
                if (peer.Service == AwnService.LiveStreamService)
                {
                    Notify($"-{AwnService.LiveStreamService}/{peer.DLoc}");
                }
            }
        }
    }

    /// <summary>To a DLoc (any service), or with an empty target to every other live-stream service. An unknown DLoc is dropped.</summary>
    private void Route(Peer from, AwnWireMessage message)
    {
        List<Peer> targets;
        lock (_lock)
        {
            targets = string.IsNullOrEmpty(message.To)
                ? _peers.Where(p => p != from && p.Service == AwnService.LiveStreamService).ToList()
                : _peers.Where(p => p.DLoc == message.To).ToList();
        }
        var forward = new AwnWireMessage { Type = "data", DLoc = from.DLoc, Ref = message.Ref, Time = Now, Data = message.Data, File = message.File };
        foreach (var target in targets)
        {
            target.Connection.Write(forward);
        }
    }

    private void Notify(string text)
    {
        List<Peer> targets;
        lock (_lock)
        {
            targets = _peers.Where(p => p.Service == AwnService.NotificationService).ToList();
        }
        var message = new AwnWireMessage { Type = "data", DLoc = "NETMAN", Ref = (int)AwnReferenceId.ActiveServices, Time = Now, Data = text };
        foreach (var target in targets)
        {
            target.Connection.Write(message);
        }
    }

    private string Listing(string title)
    {
        var text = new StringBuilder();
        text.Append("# NETMAN ").Append(Version).Append(' ').Append(title).Append('\n');
        lock (_lock)
        {
            foreach (var peer in _peers.Where(p => p.Service == AwnService.LiveStreamService))
            {
                text.Append('[').Append(peer.Service).Append('/').Append(peer.DLoc).Append("]\n");
                text.Append("address=").Append(peer.Address).Append('\n');
                text.Append("protocol=").Append(peer.Protocol).Append('\n');
                text.Append("info=").Append(peer.Info).Append('\n');
            }
        }
        return text.ToString();
    }

    private AwnWireMessage Heartbeat() => new() { Type = "data", DLoc = "NETMAN", Ref = (int)AwnReferenceId.HeartBeat, Time = Now, Data = string.Empty };

    private void SendHeartbeat()
    {
        List<Peer> peers;
        lock (_lock)
        {
            peers = [.. _peers];
        }
        var message = Heartbeat();
        foreach (var peer in peers)
        {
            peer.Connection.Write(message);
        }
    }

    private sealed class Peer(AwnWireConnection connection, string dLoc, string service, string info, string protocol)
    {
        public AwnWireConnection Connection { get; } = connection;
        public string DLoc { get; } = dLoc;
        public string Service { get; } = service;
        public string Info { get; } = info;
        public string Protocol { get; } = protocol;
        public string Address { get; } = connection.RemoteAddress;
    }
}
