/*
 * Value-equal record carrying a single Mode value to publish.
 */
using BELVORO.Data.Enums;

namespace BELVORO.Data.Events;

public record ModeHasChangedEvent(Mode Mode);
