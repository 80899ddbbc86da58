/*
 * Immutable record announcing the DUT whose data has changed.
 */
using BELVORO.Data.ViewModel;

namespace BELVORO.Data.Events;

public record DutHasChangedEvent(Dut Dut);
