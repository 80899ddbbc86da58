/*
 * Immutable record announcing a checkpoint that has finished, with its outcome.
 */
namespace BELVORO.Data.Events;

public record CheckpointFinishedEvent(string CheckPointName, bool Result, DateTime Ended);
