// Stand-in for QlmLicenseLib's enums, licence-info interface and offline-period event arguments.
// It stands in for a licence server that ALWAYS REFUSES: every validation and activation fails and
// release fails; no key, setting, date or class makes it pass, so no ILicenseInfo is ever handed out.
namespace QlmLicenseLib;

/// <summary>What identifies the computer a licence is bound to.</summary>
public enum ELicenseBinding
{
    ComputerName,
}

/// <summary>Why the licence server turned a request down.</summary>
public enum EServerErrorCode
{
    NoLicenseKey,
    ActivationRequired,
    LicenseInvalid,
    // The two below are never answered here: this server is in process and refuses every key.
    LicenseDisabled,
    ServerNotReachable,
}

/// <summary>The details of a valid licence.</summary>
public interface ILicenseInfo
{
    string Company { get; }
    string FullName { get; }
    DateTime ExpiryDate { get; }
    bool IsTrial { get; }
    IReadOnlyCollection<string> Features { get; }
}

public class OfflinePeriodExceeded_EventArgs : EventArgs
{
    public OfflinePeriodExceeded_EventArgs(string errorMessage)
    {
        ErrorMessage = errorMessage;
    }

    public string ErrorMessage { get; }
}
