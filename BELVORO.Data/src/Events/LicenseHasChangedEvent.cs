/*
 * Immutable record holding licence state, licensee name and expiry moment.
 */
namespace BELVORO.Data.Events;

public record LicenseHasChangedEvent(
    bool IsLicensed,
    string Licensee,
    DateTime ValidUntil);
