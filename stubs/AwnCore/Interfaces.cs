// Stand-in for the AwnCore interfaces (CyneRa.AwnCore.Interfaces) as the validator's callers use them.
namespace CyneRa.AwnCore.Interfaces;

/// <summary>One link to NETMAN. Setting Active connects to Address; events come on a background thread.</summary>
public interface IAwnService
{
    bool Active { get; set; }
    string Address { get; set; }
    /// <summary>The service's location in the network, given by NETMAN when it connects.</summary>
    string DLoc { get; }
    AwnServiceState ServiceState { get; }
    string NetmanVersion { get; }
    /// <summary>Takes the next message of NETMAN (null when none is waiting).</summary>
    IAwnMessage? Message { get; }

    event EventHandler? ConnectEvent;
    event EventHandler? DisconnectEvent;
    event EventHandler? DataWaitingEvent;
    event EventHandler? MessageWaitingEvent;

    /// <summary>The next received data; remove=false only looks at it.</summary>
    AwnSend? Receive(bool remove);
    /// <summary>directed: only to send.Header.DLoc; otherwise to all live-stream receivers.</summary>
    void Send(IAwnSend send, bool directed);
    /// <summary>Asks NETMAN for a file (configuration or active services); the reply comes as data with the same reference.
    /// Callers pass null, NotUsed and 0 for the rest; this stand-in sends them along but NETMAN does not use them.</summary>
    void DoSimpleQuery(AwnReferenceId reference, string? argument = null, AwnDateTime? time = null, int count = 0);
}

public interface IAwnSend
{
    /// <summary>DLoc: the receiver of an outgoing send, the sender of a received one.</summary>
    AwnHeader Header { get; }
    AwnReference Reference { get; }
    IAwnData Data { get; }
}

public interface IAwnData
{
    /// <summary>The text carried (XML for live-stream data, the file text for a file).</summary>
    string Data { get; }
}

public interface IAwnFile : IAwnData
{
    string FileName { get; }
}

public interface IAwnMessage
{
    int Number { get; }
    AwnMessageSeverity Severity { get; }
    string Text { get; }
}
