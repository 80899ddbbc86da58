/*
 * Immutable record announcing the culture name of the newly chosen language.
 */
namespace BELVORO.Data.Events;

public record LanguageHasChangedEvent(string Culture);
