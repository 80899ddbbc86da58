// Stand-in programs for NETMAN and a device under test, for a person testing the validator on this machine.
using CyneRa.AwnCore;
using Netman;

var options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
for (var i = 1; i + 1 < args.Length; i += 2)
{
    options[args[i].TrimStart('-')] = args[i + 1];
}
string Option(string name, string fallback) => options.GetValueOrDefault(name, fallback);
int Port() => int.Parse(Option("port", AwnService.DefaultPort.ToString()));

switch (args.FirstOrDefault())
{
    case "netman":
    {
        using var netman = new NetmanServer(Port(), Option("address", "127.0.0.1"), Option("version", "4.2.0"))
        {
            ClockOffset = TimeSpan.FromMinutes(double.Parse(Option("clock-offset", "0"))),
            HeartbeatInterval = TimeSpan.FromSeconds(double.Parse(Option("heartbeat", "5"))),
            Log = Console.WriteLine,
        };
        netman.Start();
        Console.WriteLine("Type 'quit' to stop.");
        while (Console.ReadLine() is { } line && line.Trim() != "quit")
        {
        }
        return 0;
    }
    case "dut":
    {
        using var dut = new DeviceUnderTest(Option("netman", "127.0.0.1"), Port(), Option("dloc", "DUT1"))
        {
            Id = Option("id", "LS"),
            GuidelineVersion = Option("guideline", "01.2"),
            ServiceType = Enum.Parse<DutType>(Option("type", nameof(DutType.Rollerbrake)), true),
            MaxResolution = int.Parse(Option("maxres", "50")),
            Manufacturer = Option("manufacturer", "Stand-in"),
            Model = Option("model", "SIM-1"),
            ProductVersion = Option("version", "1.0"),
            ProtocolVersion = Option("protocol", "02.00"),
            InfoString = options.GetValueOrDefault("info"),
            PacketVersion = Option("packet-version", "1.2"),
            PacketType = options.GetValueOrDefault("packet-type"),
            ErrorValue = options.TryGetValue("error-value", out var error) ? int.Parse(error) : null,
            RunSeconds = double.Parse(Option("run-seconds", "20")),
            ClockOffset = TimeSpan.FromMinutes(double.Parse(Option("clock-offset", "0"))),
            LocalAddress = options.GetValueOrDefault("bind"),
            Log = Console.WriteLine,
        };
        dut.Online = true;
        Console.WriteLine("Type 'off' (unplug), 'on' (plug in), 'end' (end the run with packet 0), 'netman <address>' or 'quit'.");
        while (Console.ReadLine() is { } line && line.Trim() != "quit")
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                case "off":
                    dut.Online = false;
                    break;
                case "on":
                    dut.Online = true;
                    break;
                case "end":
                    dut.EndRun();
                    break;
                case "netman" when words.Length > 1:
                    dut.Online = false;
                    dut.NetmanAddress = words[1];
                    dut.Online = true;
                    break;
            }
            Console.WriteLine($"DLoc={dut.DLoc} connected={dut.IsConnected} streaming={dut.IsStreaming} packets={dut.PacketsSent}");
        }
        return 0;
    }
    default:
        Console.WriteLine("""
            netman [--port N] [--address 127.0.0.1] [--version 4.2.0] [--heartbeat seconds] [--clock-offset minutes]
            dut [--netman 127.0.0.1] [--port N] [--dloc DUT1] [--bind local-address] [--type Rollerbrake|PlateBrake2|PlateBrake4]
                [--maxres 50] [--id LS] [--guideline 01.2] [--manufacturer M] [--model M] [--version V] [--protocol 02.00]
                [--info raw-info-string] [--packet-version 1.2] [--packet-type BRAKE] [--error-value N] [--run-seconds 20]
                [--clock-offset minutes]
            """);
        return 1;
}
