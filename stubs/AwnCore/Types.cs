// Stand-in for the AwnCore value types (CyneRa.AwnCore) as the validator's callers use them.
using CyneRa.AwnCore.Interfaces;

namespace CyneRa.AwnCore;

/// <summary>
/// The kind of a message. The callers' copies name the same kind differently; such names share one value.
/// </summary>
public enum AwnReferenceId
{
    HeartBeat = 1,
    TimeSync = HeartBeat, // the .2 copies' name for the heartbeat with NETMAN's clock

    RemoteDataWrite = 2, // configuration query and its reply file (Cp1ViewModel)
    NofData = RemoteDataWrite, // the same configuration query in Cp1ViewModel.2

    ActiveServices = 3, // active-services query and its reply file (MainWindowViewModel)
    VigConfig = ActiveServices, // the same query in MainWindowViewModel.2
    QueryConfig = ActiveServices, // its reply as Cp7ViewModel reads it
    Roamingpolicy = ActiveServices, // its reply as Cp6ViewModel reads it
    GetLivestreamResponse = ActiveServices, // its reply as Cp6ViewModel.2 reads it
    Data = ActiveServices, // its reply as Cp7ViewModel.2 reads it

    CurrentValues = 76, // live-stream data (packets from the DUT, commands to it); Cp5ViewModel.2 names it by its number 76
    Listen = CurrentValues, // the same in Cp1ViewModel.2
    DutData = CurrentValues, // the same in Cp5ViewModel
    Livestream = CurrentValues, // the same in Cp6ViewModel
    LivestreamStart = CurrentValues, // the same in Cp7ViewModel
    Incoming = CurrentValues, // the same in Cp7ViewModel.2
    Hellorequest = CurrentValues, // the same in Cp6ViewModel.2
}

public enum AwnServiceState
{
    New,
    Disabled,
    Connected,
    Disconnected,
    Error,
}

public enum AwnMessageSeverity
{
    Message,
    Warning,
    Error,
    Fatal,
}

public sealed class AwnDateTime
{
    public static readonly AwnDateTime NotUsed = new(DateTime.MinValue);

    public AwnDateTime(DateTime time) => Time = time;

    public DateTime Time { get; }
}

public sealed class AwnHeader
{
    public AwnHeader(string dLoc, AwnDateTime time)
    {
        DLoc = dLoc;
        Time = time;
    }

    public string DLoc { get; }
    public AwnDateTime Time { get; }
}

public sealed class AwnReference
{
    public AwnReference(AwnReferenceId id) => Id = id;

    public AwnReferenceId Id { get; }
}

public class AwnData : IAwnData
{
    public AwnData(string data) => Data = data;

    public string Data { get; }
}

public sealed class AwnFile : AwnData, IAwnFile
{
    public AwnFile(string fileName, string data) : base(data) => FileName = fileName;

    public string FileName { get; }
}

public sealed class AwnSend : IAwnSend
{
    public AwnSend(string dLoc, AwnReferenceId reference, IAwnData data, DateTime? time = null)
    {
        Header = new AwnHeader(dLoc, new AwnDateTime(time ?? DateTime.Now));
        Reference = new AwnReference(reference);
        Data = data;
    }

    public AwnSend(string dLoc, AwnReferenceId reference, string data) : this(dLoc, reference, new AwnData(data))
    {
    }

    public AwnHeader Header { get; }
    public AwnReference Reference { get; }
    public IAwnData Data { get; }
}

public sealed class AwnMessage : IAwnMessage
{
    public AwnMessage(int number, AwnMessageSeverity severity, string text)
    {
        Number = number;
        Severity = severity;
        Text = text;
    }

    public int Number { get; }
    public AwnMessageSeverity Severity { get; }
    public string Text { get; }
}
