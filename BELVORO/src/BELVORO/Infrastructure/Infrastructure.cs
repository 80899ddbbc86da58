/*
 * Works out the app's folders once, in the constructor, and exposes them as read-only properties.
 * These are a roaming app-data root holding the settings file path, a log folder taken from a
 * packaged cache path or a fallback, the user's Documents folder, and a Schemas folder next to
 * this assembly. The constructor also creates the app-data and log folders and caches the client
 * version read from the registry, so later reads cost nothing. OpenLogFolder hands the chosen log
 * folder to the shell.
 */
using System.Diagnostics;
using System.Reflection;
using BELVORO.Data.Interfaces;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using Windows.ApplicationModel;

namespace BELVORO.Infrastructure;

public class Infrastructure : IInfrastructure
{
    private readonly ILogger<Infrastructure> _logger;

    /// <summary>
    /// This field initializer runs before the constructor body, so AppDataDirectory is already
    /// usable there.
    /// </summary>
    private readonly string _appDataDirectory = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
        "CyneRa Software GmbH",
        "WELVALIX-LiveStream-Validator");

    private readonly string _settingsFilePath;
    private readonly string _documents;
    private readonly string _xsdSchemaPath;
    private readonly string _localNetmanVersion;

    private const string RegistryKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\CyneRa Software GmbH\asanetwork Netman";
    private const string RegistryValueName = "CurrentVersion";

    public Infrastructure(ILogger<Infrastructure> logger)
    {
        _logger = logger;
        _logger.LogInformation($"{nameof(Infrastructure)}");
        _settingsFilePath = Path.Combine(AppDataDirectory, "settings.json");
        // This only picks a path; on a first run neither candidate exists, so the fallback is
        // returned and created further down.
        LogDirectory = CreateLogFolder();
        _documents = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        string? executablePath = null;

        var entryAssembly = Assembly.GetExecutingAssembly();
        if (entryAssembly != null && entryAssembly.Location != null)
        {
            executablePath = Path.GetDirectoryName(entryAssembly.Location);
        }

        // If no directory was found, the result is the relative path "Schemas", which resolves
        // against the current working directory.
        _xsdSchemaPath = Path.Combine(executablePath ?? string.Empty, "Schemas");

        // CreateDirectory does nothing for folders that already exist, and it must run after
        // CreateLogFolder so a fallback log path is made.
        Directory.CreateDirectory(AppDataDirectory);
        Directory.CreateDirectory(LogDirectory);
        _localNetmanVersion = GetLocalNetmanVersion();
    }


    public string AppDataDirectory => _appDataDirectory;

    public string DocumentsFolder => _documents;

    public string SettingsFilePath => _settingsFilePath;

    public string LogDirectory { get; private set; }

    public string XsdSchemaPath => _xsdSchemaPath;

    public string LocalNetmanVersion => _localNetmanVersion;

    /// <summary>
    /// UseShellExecute makes the shell open the folder in the file manager instead of trying to run
    /// it as a program.
    /// </summary>
    public void OpenLogFolder()
    {
        var psi = new ProcessStartInfo
        {
            FileName = LogDirectory,
            UseShellExecute = true,
        };
        Process.Start(psi);
    }

    private string CreateLogFolder()
    {
        string path;
        var currentPackage = Package.Current;
        var packageFamilyName = currentPackage.Id.FamilyName;
        var appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        _logger.LogInformation("appData={appdata}", appData);
        // Packaged apps have their roaming app-data writes redirected under LocalCache\Roaming, so
        // this path is checked first.
        path = Path.Combine(appData, $"Packages\\{packageFamilyName}\\LocalCache\\Roaming\\CyneRa Software GmbH\\WELVALIX-LiveStream-Validator\\logs");
        _logger.LogInformation("Trying package {path}", path);
        if (Directory.Exists(path))
        {
            _logger.LogInformation("Using package path {path}", path);
            return path;
        }

        path = Path.Combine(_appDataDirectory, "logs");
        _logger.LogInformation("Trying default {path}", path);
        if (Directory.Exists(path))
        {
            _logger.LogInformation("Using default {path}", path);
            return path;
        }

        // Even here the fallback path is returned, so logging still gets a folder once the
        // constructor creates it.
        _logger.LogError("Can't find log folder!");
        return path;
    }

    private string GetLocalNetmanVersion()
    {
        // A missing key gives null, a missing value gives the empty default, and a non-string
        // value turns to null through the as cast; all of these end up as an empty string.
        string? localVersion = Registry.GetValue(RegistryKey, RegistryValueName, string.Empty) as string;
        if (localVersion != null)
        {
            return localVersion;
        }
        
        return string.Empty;
    }
}
