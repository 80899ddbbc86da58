/*
 * Outcomes of license actions and license states; Ok and NotLicensed are each zero, so they are
 * the defaults.
 */
namespace BELVORO.Data.Enums;

public enum LicenseActionResult
{
    Ok,
    ActivationRequired,
    ActivationKeyInvalid,
    InternetRequired,
    ActivationFailed,
}

public enum LicenseState
{
    NotLicensed,
    Permanent,
    Subscription,
    Expired,
    WrongVersion,
    Invalid,
    TempDisabled,
}
