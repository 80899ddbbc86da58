/*
 * Works out the application's per-user data folder, settings file path, log folder and schema
 * folder once, in the constructor, and reads the installed NetMan version from the registry. The
 * constructor fills the fields in a fixed order: the app data path comes first, because the
 * settings path and the fallback log folder are built from it. The properties then return these
 * cached values. Only OpenLogFolder does further work, passing the log directory to the shell.
 */
using System.Diagnostics;
using BELVORO.Data.Interfaces;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;

namespace BELVORO.Infrastructure;

public class Infrastructure : IInfrastructure{

    private readonly ILogger<Infrastructure> _logger;
    private readonly string _appDataDirectory;
    private readonly string _documentsFolder;
    private readonly string _settingsFilePath;
    private string _logDirectory;
    private readonly string _xsdSchemaPath;
    private readonly string _localNetmanVersion;

    public Infrastructure(ILogger<Infrastructure> logger){
        _logger = logger;
        _logger.LogInformation(@"Infrastructure");
        
        // Roaming application data plus two fixed subfolders; every other per-user path here is
        // derived from this one.
        _appDataDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),@"CyneRa Software GmbH",@"WELVALIX-LiveStream-Validator");
        _settingsFilePath = Path.Combine(AppDataDirectory!, @"settings.json");
        // Must run after the app data path is set, because the fallback log path in
        // FindLogFolderPackaged is built from AppDataDirectory.
        LogDirectory = FindLogFolderPackaged();
        _documentsFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        var execAssemblyFile = System.Reflection.Assembly.GetExecutingAssembly().Location;
        string dir = null;
        if(execAssemblyFile != null)
            dir = Path.GetDirectoryName(execAssemblyFile);
        
        // If the assembly has no location, this becomes the relative path "Schemas", which is
        // resolved against the current working directory.
        _xsdSchemaPath = Path.Combine(dir ?? string.Empty, @"Schemas");
        
        Directory.CreateDirectory(AppDataDirectory);
        // Creates the log folder even when FindLogFolderPackaged returned a fallback path that did
        // not exist yet.
        Directory.CreateDirectory(LogDirectory);

        _localNetmanVersion = GetNetManVersion();
    }

    public string AppDataDirectory => _appDataDirectory;

    public string DocumentsFolder => _documentsFolder;

    public string SettingsFilePath => _settingsFilePath;

    public string LogDirectory {
        get => _logDirectory;
        private set => _logDirectory = value;
    }

    public string XsdSchemaPath => _xsdSchemaPath;

    public string LocalNetmanVersion => _localNetmanVersion;


    /// <summary>
    /// With UseShellExecute set, a directory path is opened by the shell's default folder handler.
    /// </summary>
    public void OpenLogFolder(){
        var startInfo = new ProcessStartInfo{
            FileName = LogDirectory,
            UseShellExecute = true
        };
        Process.Start(startInfo);
    }

    // When running packaged as AppX Win11
    private string FindLogFolderPackaged(){
        string logPath;
        string appData;
        string familyName;
        familyName = Windows.ApplicationModel.Package.Current.Id.FamilyName;

        appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        _logger.LogInformation(@"appData={appdata}", appData);
        // The package-specific log folder sits under LocalAppData\Packages\<family
        // name>\LocalCache\Roaming; it is used only if it already exists.
        logPath = Path.Combine(appData
            , @"Packages\" + familyName
            , @"LocalCache\Roaming\CyneRa Software GmbH\WELVALIX-LiveStream-Validator\logs");
        _logger.LogInformation(@"Trying package {path}", logPath);
        if(Directory.Exists(logPath)){
            _logger.LogInformation(@"Using package path {path}", logPath);
            return logPath;
        }

        logPath = Path.Combine(AppDataDirectory!, "logs");
        _logger.LogInformation(@"Trying default {path}", logPath);
        // The default path is returned even when it is missing; the constructor creates it
        // afterwards.
        if(!Directory.Exists(logPath)){
            _logger.LogError(@"Can't find log folder!");
            return logPath;
        }

        _logger.LogInformation(@"Using default {path}", logPath);
        return logPath;
    }

    /// <summary>
    ///     Get the installed NetMan version from the Windows Registry
    /// </summary>
    private string GetNetManVersion(){
        // Registry.GetValue returns null when the key is absent, and the empty default when only
        // the value is missing.
        var regValue = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\CyneRa Software GmbH\asanetwork Netman", @"CurrentVersion", string.Empty);
        // A value that is not a string, such as a DWORD, also yields an empty version.
        if(regValue is string version) return version;
        return string.Empty;
    }

}
