/*
 * NETMAN change stages from Connected to Finished, numbered implicitly in declaration order.
 */
namespace BELVORO.Data.Enums;

public enum NetmanChangeState
{
    Connected,
    TransmissionRunning,
    WaitingForNetmanChange,
    NetmanChanged,
    WaitingForReconnect,
    Reconnected,
    TransmissionRestartPossible,
    Finished,
}
