/*
 * Immutable record holding a Netman address and its current connection flag.
 */
namespace BELVORO.Data.Events;

public record NetmanHasChangedEvent(
    string NetmanAddress,
    bool IsConnected);
