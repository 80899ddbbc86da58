// Stand-in for a device under test: a brake tester with a live-stream service behind NETMAN.
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using CyneRa.AwnCore;

namespace Netman;

/// <summary>The tester types a DUT can be; the names are the validator's LsServiceType names.</summary>
public enum DutType
{
    Rollerbrake,
    PlateBrake2,
    PlateBrake4,
}

/// <summary>
/// Registers a live-stream service with its info, answers "start" commands by streaming packets at the
/// requested resolution (packets per second; a 4-wheel plate tester sends axle 1 and 2 for each number) to
/// the requested target ("" = all receivers), and "stop" by ending the stream at once. A run numbers its
/// packets from 1 and, after RunSeconds, ends with packet number 0. A resolution above MaxResolution is
/// answered to the sender with an error of ErrorValue (default -MaxResolution). Going offline ends the stream.
/// </summary>
public sealed class DeviceUnderTest : IDisposable
{
    private readonly AwnService _service;
    private readonly object _lock = new();
    private int _generation;
    private bool _endNow;

    /// <param name="netmanAddress">NETMAN's address.</param>
    /// <param name="port">NETMAN's port.</param>
    /// <param name="dLoc">The DLoc the DUT asks NETMAN for.</param>
    public DeviceUnderTest(string netmanAddress = "127.0.0.1", int port = AwnService.DefaultPort, string dLoc = "DUT1")
    {
        // A device is a machine of its own: its link raises its events on the link's thread, not on the context of
        // the thread that creates it (in the tests, the validator's).
        var context = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(null);
        _service = new AwnService(AwnService.LiveStreamService, port, dLoc) { Address = netmanAddress };
        SynchronizationContext.SetSynchronizationContext(context);
        _service.DataWaitingEvent += OnDataWaiting;
        _service.DisconnectEvent += (_, _) => StopStream();
    }

    public string Id { get; set; } = "LS";
    public string GuidelineVersion { get; set; } = "01.2";
    public DutType ServiceType { get; set; } = DutType.Rollerbrake;
    public int MaxResolution { get; set; } = 50;
    public string Manufacturer { get; set; } = "Stand-in";
    public string Model { get; set; } = "SIM-1";
    public string ProductVersion { get; set; } = "1.0";
    public string ProtocolVersion { get; set; } = "02.00";
    /// <summary>The service info string NETMAN lists; null builds it from the properties above.</summary>
    public string? InfoString { get; set; }
    /// <summary>The packets' version attribute.</summary>
    public string PacketVersion { get; set; } = "1.2";
    /// <summary>The packets' type; null: BRAKE for a roller tester, BRAKE_PLATE for a plate tester.</summary>
    public string? PacketType { get; set; }
    /// <summary>The error value for a too high resolution; null: -MaxResolution.</summary>
    public int? ErrorValue { get; set; }
    /// <summary>Length of a run before packet number 0; 0: no end.</summary>
    public double RunSeconds { get; set; } = 20;
    /// <summary>Added to this machine's clock for the packets' time.</summary>
    public TimeSpan ClockOffset { get; set; }
    /// <summary>Local address to connect from, so that the DUT has its own address (e.g. 127.0.0.2).</summary>
    public string? LocalAddress { get => _service.LocalAddress; set => _service.LocalAddress = value; }
    public string NetmanAddress { get => _service.Address; set => _service.Address = value; }
    public Action<string>? Log { get; set; }

    public string DLoc => _service.DLoc;
    public bool IsConnected => _service.ServiceState == AwnServiceState.Connected;
    public bool IsStreaming { get; private set; }
    public int PacketsSent { get; private set; }

    /// <summary>Connects (true) or leaves the network (false, as if unplugged).</summary>
    public bool Online
    {
        get => _service.Active;
        set
        {
            if (value)
            {
                _service.Info = InfoString ?? $"id={Id};guideline={GuidelineVersion};type={ServiceType};maxres={MaxResolution};" +
                                $"manufacturer={Manufacturer};model={Model};version={ProductVersion}";
                _service.ProtocolVersion = ProtocolVersion;
            }
            else
            {
                StopStream();
            }
            _service.Active = value;
        }
    }

    public void Dispose()
    {
        Online = false;
    }

    /// <summary>Ends the running stream with packet number 0 now.</summary>
    public void EndRun()
    {
        lock (_lock)
        {
            if (IsStreaming)
            {
                _endNow = true;
            }
        }
    }

    private void OnDataWaiting(object? sender, EventArgs e)
    {
        while (_service.Receive(true) is { } received)
        {
            if (received.Reference.Id != AwnReferenceId.Livestream)
            {
                continue;
            }
            XElement command;
            try
            {
                command = XElement.Parse(received.Data.Data);
            }
            catch (XmlException)
            {
                continue;
            }
            var name = (string?)command.Element("command");
            Log?.Invoke($"{received.Header.DLoc}: {received.Data.Data}");
            if (name == "stop")
            {
                StopStream();
            }
            else if (name == "start")
            {
                var resolution = int.TryParse((string?)command.Element("resolution"), out var r) ? Math.Max(r, 1) : 1;
                var target = (string?)command.Element("target") ?? string.Empty;
                if (resolution > MaxResolution)
                {
                    StopStream();
                    var error = new XElement("livestream", new XAttribute("version", PacketVersion),
                        new XElement("error", new XElement("value", ErrorValue ?? -MaxResolution)));
                    _service.Send(new AwnSend(received.Header.DLoc, AwnReferenceId.Livestream, error.ToString(SaveOptions.DisableFormatting)), true);
                }
                else
                {
                    StartStream(resolution, target);
                }
            }
        }
    }

    private void StopStream()
    {
        lock (_lock)
        {
            _generation++;
            IsStreaming = false;
        }
    }

    private void StartStream(int resolution, string target)
    {
        int generation;
        lock (_lock)
        {
            generation = ++_generation;
            IsStreaming = true;
            _endNow = false;
        }
        _ = Task.Run(() => StreamAsync(generation, resolution, target));
    }

    private async Task StreamAsync(int generation, int resolution, string target)
    {
        var clock = Stopwatch.StartNew();
        var period = 1000.0 / resolution;
        for (var number = 1; ; number++)
        {
            var wait = (number - 1) * period - clock.Elapsed.TotalMilliseconds;
            if (wait > 0)
            {
                await Task.Delay(TimeSpan.FromMilliseconds(wait)).ConfigureAwait(false);
            }

            lock (_lock)
            {
                if (generation != _generation)
                {
                    return;
                }
                var seconds = clock.Elapsed.TotalSeconds;
                var last = _endNow || (RunSeconds > 0 && seconds >= RunSeconds);
                var no = last ? 0 : number;
                if (ServiceType == DutType.PlateBrake4)
                {
                    SendPacket(no, 1, seconds, target);
                    SendPacket(no, 2, seconds, target);
                }
                else
                {
                    SendPacket(no, 0, seconds, target);
                }
                if (last)
                {
                    _generation++;
                    IsStreaming = false;
                    return;
                }
            }
        }
    }

    /// <summary>One packet with values of a brake test: the brake force rises over the first 60 % of the run
    /// and then holds, with slip and pedal force following it; a rear axle brakes with 60 % of the front.</summary>
    private void SendPacket(int no, int axle, double seconds, string target)
    {
        var length = RunSeconds > 0 ? RunSeconds : 20;
        var ramp = Math.Min(1.0, seconds / (0.6 * length));
        var share = axle == 2 ? 0.6 : 1.0;
        var plate = ServiceType != DutType.Rollerbrake;
        var slip = 2 + 18 * ramp;
        var speed = plate ? 8.0 * Math.Max(0.0, 1 - seconds / length) : 5.0 * (1 - slip / 100);

        XElement Wheel(string side, double force, double weight) => new(side,
            new XElement("brakeforce", Number(force * share * ramp)),
            new XElement("slip", Number(slip)),
            new XElement("speed", Number(speed)),
            new XElement("wheel_weight", Number(weight * share)));

        var packet = new XElement("livestream", new XAttribute("version", PacketVersion),
            new XElement("data",
                new XElement("no", no),
                new XElement("type", PacketType ?? (plate ? "BRAKE_PLATE" : "BRAKE")),
                new XElement("axle", axle),
                new XElement("time", XmlConvert.ToString(DateTime.Now + ClockOffset, XmlDateTimeSerializationMode.Local)),
                new XElement("equipment",
                    new XElement("manufacturer", Manufacturer),
                    new XElement("model", Model),
                    new XElement("version", ProductVersion)),
                new XElement("axle_weight", Number((3200 + 3150) * share)),
                new XElement("pedalforce", Number(450 * ramp)),
                Wheel("left", 3500, 3200),
                Wheel("right", 3300, 3150)));

        _service.Send(new AwnSend(target, AwnReferenceId.Livestream, packet.ToString(SaveOptions.DisableFormatting)), target.Length > 0);
        PacketsSent++;
    }

    private static string Number(double value) => Math.Round(value, 1).ToString(CultureInfo.InvariantCulture);
}
