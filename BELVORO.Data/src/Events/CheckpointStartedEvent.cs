/*
 * Immutable record announcing a checkpoint that has started.
 */
namespace BELVORO.Data.Events;

public record CheckpointStartedEvent(string CheckPointName, DateTime Started);
