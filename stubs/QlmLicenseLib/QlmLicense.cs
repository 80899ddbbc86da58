// Stand-in for QlmLicenseLib's QlmLicense. It stands in for a licence server that ALWAYS REFUSES:
// every validation and activation fails and release fails; no key, setting, date or class makes it
// pass. The answers only tell apart why a request was refused. The key store keeps an activation
// key and its computer key in a small file in the user's application data folder; kept keys are
// validated and refused like any other.
namespace QlmLicenseLib;

public class QlmLicense
{
    private static readonly string KeysFile = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "QlmLicenseLib", "keys.txt");

    // Never raised: no licence ever validates here, so none can outlast its offline period.
#pragma warning disable CS0067
    public event EventHandler<OfflinePeriodExceeded_EventArgs>? OfflinePeriodExceeded;
#pragma warning restore CS0067

    public string GetComputerID(ELicenseBinding binding)
    {
        return Environment.MachineName;
    }

    /// <summary>
    /// Checks an activation key and the computer key of its activation for a computer. Returns the
    /// licence's details when it is valid, which it never is here.
    /// </summary>
    public ILicenseInfo? ValidateLicense(string activationKey, string computerKey, string computerId,
        out EServerErrorCode errorCode, out string message)
    {
        if (string.IsNullOrWhiteSpace(activationKey))
        {
            errorCode = EServerErrorCode.NoLicenseKey;
            message = "No licence key.";
        }
        else if (string.IsNullOrWhiteSpace(computerKey))
        {
            errorCode = EServerErrorCode.ActivationRequired;
            message = $"The licence key is not activated on {computerId}.";
        }
        else
        {
            errorCode = EServerErrorCode.LicenseInvalid;
            message = "The licence server refused the licence.";
        }
        return null;
    }

    /// <summary>Asks the server for a computer key for this key and computer; refused.</summary>
    public bool ActivateLicense(string activationKey, string computerId, out string computerKey,
        out EServerErrorCode errorCode, out string message)
    {
        computerKey = string.Empty;
        errorCode = EServerErrorCode.LicenseInvalid;
        message = $"The licence server refused to activate the licence key on {computerId}.";
        return false;
    }

    /// <summary>Asks the server to free the key's activation; refused.</summary>
    public bool ReleaseLicense(string activationKey, string computerKey, out EServerErrorCode errorCode,
        out string message)
    {
        errorCode = EServerErrorCode.LicenseInvalid;
        message = "The licence server refused to release the licence.";
        return false;
    }

    /// <summary>Reads the kept keys; without kept keys both stay as they are.</summary>
    public void ReadKeys(ref string activationKey, ref string computerKey)
    {
        if (File.Exists(KeysFile))
        {
            var keys = File.ReadAllLines(KeysFile);
            activationKey = keys.ElementAtOrDefault(0) ?? string.Empty;
            computerKey = keys.ElementAtOrDefault(1) ?? string.Empty;
        }
    }

    /// <summary>Keeps the keys for the next start.</summary>
    public void StoreKeys(string activationKey, string computerKey)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(KeysFile)!);
        File.WriteAllLines(KeysFile, [activationKey, computerKey]);
    }

    /// <summary>Forgets the kept keys.</summary>
    public void DeleteKeys()
    {
        if (File.Exists(KeysFile))
        {
            File.Delete(KeysFile);
        }
    }

    /// <summary>Sends usage data for a computer to the server; refused.</summary>
    public bool PublishAnalytics(string computerId, string? userName, string? os, string? email, out string message)
    {
        message = "The licence server refused the analytics.";
        return false;
    }
}
