/*
 * Immutable record holding the newly selected Mode value, compared by value.
 */
using BELVORO.Data.Enums;

namespace BELVORO.Data.Events;

public record ModeHasChangedEvent(
    Mode Mode);
