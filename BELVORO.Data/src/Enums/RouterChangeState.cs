/*
 * Router change stages from Connected to Finished; values are implicit, so reordering members
 * renumbers them.
 */
namespace BELVORO.Data.Enums;

public enum RouterChangeState
{
    Connected,
    TransmissionRunning,
    WaitingForNetworkLoss,
    WaitingForTransmissionStop,
    WaitingForDutDisconnect,
    DutDisconnected,
    WaitingForNewNetwork,
    WaitingForDutChange,
    DutChanged,
    TransmissionRestartPossible,
    Finished,
}
