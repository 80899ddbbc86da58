/*
 * Value-equal record pairing a Netman address string with a connection flag.
 */
namespace BELVORO.Data.Events;

public record NetmanHasChangedEvent(string NetmanAddress, bool IsConnected);
