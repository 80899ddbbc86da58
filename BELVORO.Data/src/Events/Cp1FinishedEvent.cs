/*
 * Immutable record announcing the outcome and end of checkpoint 1's protocol test.
 */
namespace BELVORO.Data.Events;

public record Cp1FinishedEvent(bool Result, DateTime Ended);
