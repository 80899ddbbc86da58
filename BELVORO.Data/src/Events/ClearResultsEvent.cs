/*
 * Immutable record announcing all results are to be cleared, the customer too if asked.
 */
namespace BELVORO.Data.Events;

public record ClearResultsEvent(bool ClearCustomer);
