/*
 * Connection establishment stages from Connected to Finished, numbered implicitly in declaration
 * order.
 */
namespace BELVORO.Data.Enums
{
    public enum ConnectionEstablishmentState
    {
        Connected,
        WaitingForDisconnect,
        Disconnected,
        WaitingForConnection,
        Reconnected,
        TransmissionRestartPossible,
        Finished
    }
}
