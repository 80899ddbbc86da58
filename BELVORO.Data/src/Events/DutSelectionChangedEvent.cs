/*
 * Immutable record announcing the DUT chosen in checkpoint 1 and whether it is connected.
 */
namespace BELVORO.Data.Events;

public record DutSelectionChangedEvent(string DLoc, bool Connected);
