/*
 * Value-equal record with licensed flag, licensee name and valid-until time.
 */
using System;

namespace BELVORO.Data.Events;

public record LicenseHasChangedEvent(bool IsLicensed, string Licensee, DateTime ValidUntil);
