/*
 * Immutable record naming the Checkpoint to navigate to, compared by value.
 */
using BELVORO.Data.Enums;

namespace BELVORO.Data.Events;


public record NavigateToEvent(Checkpoint Checkpoint);
