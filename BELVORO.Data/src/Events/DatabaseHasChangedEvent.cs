/*
 * Immutable record announcing a newly loaded type database.
 */
using BELVORO.Data.Model;

namespace BELVORO.Data.Events;

public record DatabaseHasChangedEvent(DatabaseInfo Info);
