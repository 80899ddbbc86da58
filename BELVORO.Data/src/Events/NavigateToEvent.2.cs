/*
 * Value-equal record carrying the Checkpoint to navigate to.
 */
using BELVORO.Data.Enums;

namespace BELVORO.Data.Events;

public record NavigateToEvent(Checkpoint Checkpoint);
