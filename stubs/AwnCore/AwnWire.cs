// Stand-in wire format between AwnCore services and the NETMAN stand-in: one JSON object per line over TCP.
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CyneRa.AwnCore;

/// <summary>
/// One line on the link. "t" says what it is:
/// hello (service -> NETMAN: dLoc wanted or "", service "LIVESTREAM"|"NOTIFY", info, protocol),
/// welcome (NETMAN -> service: dLoc given, version),
/// send (service -> NETMAN: to = DLoc or "" for all live-stream receivers, ref, data, file),
/// query (service -> NETMAN: ref, argument, count),
/// data (NETMAN -> service: dLoc = sender, ref, time, data, file = file name when the data is a file),
/// msg (NETMAN -> service: number, severity, text).
/// </summary>
public sealed class AwnWireMessage
{
    [JsonPropertyName("t")]
    public string Type { get; set; } = string.Empty;
    public string? DLoc { get; set; }
    public string? Service { get; set; }
    public string? Info { get; set; }
    public string? Protocol { get; set; }
    public string? Version { get; set; }
    public string? To { get; set; }
    public int Ref { get; set; }
    public DateTime? Time { get; set; }
    public string? Data { get; set; }
    public string? File { get; set; }
    public string? Argument { get; set; }
    public int Count { get; set; }
    public int Number { get; set; }
    public AwnMessageSeverity? Severity { get; set; }
    public string? Text { get; set; }

    private static readonly JsonSerializerOptions Options = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        Converters = { new JsonStringEnumConverter() },
    };

    public string ToLine() => JsonSerializer.Serialize(this, Options);

    public static AwnWireMessage? FromLine(string line) => JsonSerializer.Deserialize<AwnWireMessage>(line, Options);
}

/// <summary>Reads and writes wire lines on one TCP connection; writes may come from several threads.</summary>
public sealed class AwnWireConnection : IDisposable
{
    private readonly TcpClient _client;
    private readonly StreamReader _reader;
    private readonly StreamWriter _writer;
    private readonly object _writeLock = new();

    public AwnWireConnection(TcpClient client)
    {
        _client = client;
        var stream = client.GetStream();
        _reader = new StreamReader(stream, new UTF8Encoding(false));
        _writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
    }

    public string RemoteAddress =>
        (_client.Client.RemoteEndPoint as System.Net.IPEndPoint)?.Address.ToString() ?? string.Empty;

    /// <summary>Returns false when the connection is gone.</summary>
    public bool Write(AwnWireMessage message)
    {
        try
        {
            lock (_writeLock)
            {
                _writer.WriteLine(message.ToLine());
            }
            return true;
        }
        catch (Exception ex) when (ex is IOException or ObjectDisposedException or InvalidOperationException)
        {
            return false;
        }
    }

    /// <summary>The next message, or null when the other side has closed the connection.</summary>
    public async Task<AwnWireMessage?> ReadAsync(CancellationToken ct)
    {
        while (true)
        {
            var line = await _reader.ReadLineAsync(ct).ConfigureAwait(false);
            if (line == null)
            {
                return null;
            }
            if (line.Length > 0)
            {
                return AwnWireMessage.FromLine(line);
            }
        }
    }

    public void Dispose()
    {
        _client.Dispose();
    }
}
