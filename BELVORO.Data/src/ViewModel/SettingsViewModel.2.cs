/*
 * Backs the settings dialog: it loads and saves a Settings object, checks the license, updates the
 * local database and lists usable certificates, reporting each outcome through bindable text
 * properties and published events. OnInitialize loads settings, the database file and the
 * certificate list; Update then runs the license check and the database update in that order.
 * Changes made by property setters, license checks and database updates set the m_Save flag, and
 * SaveSettings writes the file only when that flag is set or a save is forced. Frontend delegates
 * (OpenLicenseDialog, ShowPdf, LanguageHasChanged) are optional and skipped when unset.
 */
namespace BELVORO.Data.ViewModel;

using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using Microsoft.Extensions.Logging;
using MvvmGen;
using MvvmGen.Events;
using MvvmGen.ViewModels;
using Syncfusion.Pdf;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

/// <summary>
/// Properties and commands for the settings dialog.
/// </summary>
[Inject(typeof(ILogger<SettingsViewModel>))]
[Inject(typeof(IMessageService))]
[Inject(typeof(IResourceLoader))]
[Inject(typeof(IEventAggregator))]
[Inject(typeof(Interfaces.IDevice), PropertyAccessModifier = AccessModifier.Public)]
[Inject(typeof(ISettingsProvider))]
[Inject(typeof(ILicensing), PropertyAccessModifier = AccessModifier.Public)]
[Inject(typeof(IDatabaseUpdate))]
[Inject(typeof(IDatabaseAccess))]
[Inject(typeof(IInfrastructure), PropertyAccessModifier = AccessModifier.Public)]
[ViewModel(typeof(Settings))]
[Inject(typeof(Settings), PropertyAccessModifier = AccessModifier.Public)]
public partial class SettingsViewModel
{
    /// <summary>
    /// Reports the description of the framework the process is running on, read from
    /// RuntimeInformation at each access.
    /// </summary>
    public string Runtime => RuntimeInformation.FrameworkDescription;

    /// <summary>
    /// property created by source generator from [PropertyAttribute]
    /// </summary>
    [Property]
    private bool m_CanChangeLicense;
    /// <summary>
    /// property created by source generator from [PropertyAttribute]
    /// </summary>
    [Property]
    private string m_DatabaseUpdateResult = string.Empty;
    /// <summary>
    /// property created by source generator from [PropertyAttribute]
    /// </summary>
    [Property]
    private string m_LicenseState = string.Empty;
    /// <summary>
    /// property created by source generator from [PropertyAttribute]
    /// </summary>
    [Property]
    private string m_LicenseValidUntilAsString = string.Empty;

    /// <summary>
    /// property created by source generator from [PropertyAttribute]
    /// </summary>
    [Property]
    private List<CertificateWrapper> m_MyCerts = new List<CertificateWrapper>();

    /// <summary>
    /// Expiration last published in a LicenseHasChangedEvent; CheckLicenseChanged compares against
    /// it to decide whether to publish again.
    /// </summary>
    DateTime m_OldExpiration;
    /// <summary>
    /// Pending-save flag set by setters and license or database changes, and cleared only after a
    /// successful SaveSettings write.
    /// </summary>
    bool m_Save;

    /// <summary>
    /// Setting this property makes the generated setter call SaveSelectedCert with the new value,
    /// so a selection is copied into CertificateThumbprint.
    /// </summary>
    [Property]
    [PropertyCallMethod("SaveSelectedCert", MethodArgs = "value")]
    private string m_SelectedCert = string.Empty;

    /// <summary>
    /// property created by source generator from [PropertyAttribute]
    /// </summary>
    [Property]
    private LayoutElement m_LayoutElement = new LayoutElement();

    /// <summary>
    /// Action to change language and invalidate layout.
    /// </summary>
    public Action<string> LanguageHasChanged { get; set; }

    /// <summary>
    /// Integer view of the Language enum for an index-based selector; the cast relies on enum
    /// values matching selector positions.
    /// </summary>
    public int LanguageIndex
    {
        get => (int)Language;
        set
        {
            // Assigning the current index is a no-op, so no save is marked and no language change
            // is published.
            if ((int)Language != value)
            {
                Language = (Language)value;
                m_Save = true;
                OnPropertyChanged(nameof(LanguageIndex));
                OnPropertyChanged(nameof(Language));
                // Runs after both notifications, so listeners see the new Language before the
                // culture event fires.
                ChangeLanguage();
            }
        }
    }

    public int ModeIndex
    {
        get => (int)Mode;
        set
        {
            // Same guard as LanguageIndex; only a real change marks a save and publishes
            // ModeHasChangedEvent with the new Mode.
            if ((int)Mode != value)
            {
                Mode = (Mode)value;
                m_Save = true;
                OnPropertyChanged(nameof(ModeIndex));
                OnPropertyChanged(nameof(Mode));
                EventAggregator.Publish(new ModeHasChangedEvent(Mode));
            }
        }
    }

    /// <summary>
    /// true, if Mode == AssessingBody
    /// </summary>
    public bool IsBgMode => Mode == Mode.AssessingBody;

    /// <summary>
    /// Async function that must be implemented in frontend
    /// </summary>
    public Func<bool, Task>? OpenLicenseDialog { get; set; }
    /// <summary>
    /// Async function that must be implemented in frontend
    /// </summary>
    public Func<string, Task>? ShowPdf { get; set; }

    /// <summary>
    /// Checks enabled state of OpenLicensing command.
    /// </summary>
    /// <returns>true, if licensing dialog may be opened</returns>
    [CommandInvalidate(nameof(LastName))]
    [CommandInvalidate(nameof(FirstName))]
    [CommandInvalidate(nameof(Organization))]
    public bool CanOpenLicensing()
    {
        // A licensed user may always open the dialog; an unlicensed user needs first name, last
        // name and organization all non-empty, e.g. an empty Organization disables it.
        if (IsLicensed)
        {
            return true;
        }
        if (string.IsNullOrEmpty(FirstName)
            || string.IsNullOrEmpty(LastName)
            || string.IsNullOrEmpty(Organization))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Checks enabled state of Save command.
    /// </summary>
    [CommandInvalidate(nameof(LastName))]
    [CommandInvalidate(nameof(FirstName))]
    [CommandInvalidate(nameof(Organization))]
    public bool CanSave() => !string.IsNullOrEmpty(FirstName) && !string.IsNullOrEmpty(LastName) && !string.IsNullOrEmpty(Organization);


    /// <summary>
    /// Saves the settings to file.
    /// </summary>
    [Command(CanExecuteMethod = nameof(CanSave))]
    public async Task SaveSettings()
    {
        // Forces the write even when m_Save is false, so an explicit save always reaches the file.
        await SaveSettings(true);
    }

    [Command]
    private async void OpenLogFolder()
    {
        // Any failure opening the folder is shown to the user as an error message instead of
        // propagating.
        try
        {
            Infrastructure!.OpenLogFolder();
        }
        catch (Exception e)
        {
            await MessageService.ShowMessageAsync(ResourceLoader.GetString("Error"), e.Message);
        }
    }

    /// <summary>
    /// Checks license and updates database.
    /// </summary>
    public async void Update()
    {
        // License is checked before the database update; both are awaited in sequence, and each
        // ends with a SaveSettings(false) that writes only if something was marked changed.
        Logger.LogDebug("Update - license");
        await CheckLicense();
        Logger.LogDebug("Update - db");
        await UpdateDatabase(false);
    }

    /// <summary>
    /// Validates the license and updates license related properties.
    /// </summary>
    private async Task CheckLicense()
    {
        // Without a licensing service the method returns before touching any license property or
        // saving.
        if (Licensing is null)
        {
            Logger.LogWarning("Licensing is null??");
            return;
        }
        bool wasLicensed = IsLicensed;
        Logger.LogDebug("wasLicensed={WasLicensed}, Licensee={Licensee}", wasLicensed, Licensee);
        await Licensing.ValidateLicense();
        // Only Permanent and Subscription states count as licensed; every other state leaves
        // IsLicensed false.
        IsLicensed = Licensing.LicenseState == Enums.LicenseState.Permanent || Licensing.LicenseState == Enums.LicenseState.Subscription;
        LicenseValidUntil = Licensing.ValidUntil;
        LicenseValidUntilAsString = GetLicenseValidUntilAsString();
        CheckLicenseChanged(wasLicensed);
        Logger.LogDebug("IsLicensed={IsLicensed}, Licensee={Licensee}", IsLicensed, Licensee);
        // A licensed user whose license does not allow the mode keeps the selector disabled state
        // and is moved to index 1; an unlicensed user also loses the Licensee name and the mode
        // selector is disabled.
        if (IsLicensed)
        {
            ModeIsEnabled = Licensing.IsBgMode;
            if (!ModeIsEnabled)
            {
                // Goes through the ModeIndex setter, so a save is marked and ModeHasChangedEvent
                // is published only if the index was not already 1.
                ModeIndex = 1;
            }
        }
        else
        {
            Licensee = string.Empty;
            ModeIndex = 1;
            ModeIsEnabled = false;
        }
        // Shows the last message of the licensing service as the license status text.
        LicenseState = Licensing.LastMessage;
        await SaveSettings(false);
        // Checked again after Licensee and Mode may have been adjusted; m_OldExpiration was
        // already updated by the first call, so only a difference in licensed state from
        // wasLicensed can satisfy the condition here.
        CheckLicenseChanged(wasLicensed);
    }

    /// <summary>
    /// Publishes a license changed event, when license state or expiration has changed.
    /// </summary>
    /// <param name="wasLicensed">license state before validation</param>
    private void CheckLicenseChanged(bool wasLicensed)
    {
        // Publishes when the licensed state flipped or the expiration moved, e.g. a renewal from
        // one date to a later one with IsLicensed unchanged.
        if (wasLicensed != IsLicensed || m_OldExpiration != LicenseValidUntil)
        {
            Logger.LogDebug("Licensed={WasLicensed}/{IsLicensed}, Licensee={Licensee}/{Licensing.Licensee}, Expiration={OldExpiration}/{LicenseValidUntil}",
                wasLicensed, IsLicensed, Licensee, Licensing.Licensee, m_OldExpiration, LicenseValidUntil);
            m_OldExpiration = LicenseValidUntil;
            // The name from the licensing service replaces the stored Licensee only when licensed
            // and non-empty; otherwise the current value is kept.
            if (IsLicensed && Licensing.Licensee.Length > 0)
            {
                Licensee = Licensing.Licensee;
            }
            m_Save = true;
            EventAggregator.Publish(new LicenseHasChangedEvent(IsLicensed, Licensee, LicenseValidUntil));
        }
    }

    [Command]
    private async void ForceDatabaseUpdate()
    {
        // Passes force=true so the update service is asked to update regardless of the normal
        // check.
        await UpdateDatabase(true);
    }

    /// <summary>
    /// Returns the expiration date of the license as text.
    /// </summary>
    private string GetLicenseValidUntilAsString()
    {
        // An expiration within one day of DateTime.MaxValue is treated as no expiry when licensed,
        // e.g. DateTime.MaxValue shows the "Unlimited" text; otherwise the short date is shown.
        if (IsLicensed && LicenseValidUntil >= DateTime.MaxValue.AddDays(-1))
        {
            return ResourceLoader.GetString("Unlimited");
        }
        return LicenseValidUntil.ToShortDateString();
    }

    /// <summary>
    /// Publishes the culture of the selected language.
    /// </summary>
    private void ChangeLanguage()
    {
        // Culture comes from the Settings object, which already holds the new Language set by
        // LanguageIndex.
        string culture = Settings.GetCulture();
        EventAggregator.Publish(new LanguageHasChangedEvent(culture));
        LanguageHasChanged?.Invoke(culture);
    }

    [Command(CanExecuteMethod = nameof(CanOpenLicensing))]
    async void OpenLicensing()
    {
        // Only logging differs by state; the dialog itself receives IsLicensed to choose its
        // behavior.
        if (IsLicensed)
        {
            Logger.LogDebug("open DeactivationDialog");
        }
        else
        {
            Logger.LogDebug("{FirstName} {LastName},{Environment},{Email}", FirstName, LastName, Environment.OSVersion.VersionString, Email);
        }

        if (OpenLicenseDialog is not null)
        {
#pragma warning disable CS8602 // Dereference of a possibly null reference.
            await OpenLicenseDialog(IsLicensed);
#pragma warning restore CS8602 // Dereference of a possibly null reference.
        }
        // License is rechecked after the dialog closes, and also when no dialog delegate is set.
        await CheckLicense();
    }

    [Command]
    private async void OpenQuickReference()
    {
        // Without a ShowPdf delegate the command does nothing.
        if (ShowPdf is not null)
        {
            try
            {
#pragma warning disable CS8602
                await ShowPdf("3301.pdf");
#pragma warning restore CS8602
            }
            catch (UnauthorizedAccessException)
            {
                // Access denial is reported as a storage permission problem; any other exception
                // shows its type name and message.
                await MessageService.ShowMessageAsync(ResourceLoader.GetString("Error"), ResourceLoader.GetString("StoragePermissionRequired"));
            }
            catch (Exception e)
            {
                await MessageService.ShowMessageAsync(ResourceLoader.GetString("Error"), string.Concat(e.GetType().ToString(), " ", e.Message));
            }
        }
    }

    [Command]
    private async void ShowReleaseNotes()
    {
        try
        {
            string url = "https://validator.example/lvs-release-notes.txt";
            Logger.LogDebug("Load release notes from {Url}", url);
            using HttpClient httpClient = new HttpClient();
            string notes = await httpClient.GetStringAsync(url);
            await MessageService.ShowMessageAsync(ResourceLoader.GetString("ReleaseNotes"), notes);
        }
        catch (Exception e)
        {
            Logger.LogWarning("{Message}", e.Message);
            // Every failure, not only network errors, is reported as requiring an internet
            // connection; the actual message goes only to the log.
            await MessageService.ShowMessageAsync(ResourceLoader.GetString("Error"), ResourceLoader.GetString("InternetRequired"));
        }
    }

    /// <summary>
    /// Loads settings, database, license expiration and certificates.
    /// </summary>
    [MemberNotNull(nameof(Model))]
    partial void OnInitialize()
    {
        Logger.LogDebug("");
        Logger.LogDebug("------- Init -------");
        // Assigned to the backing field, so the generated property raises no change notification
        // here.
        m_CanChangeLicense = Licensing.CanChangeLicense;
        LoadSettings();
        // Model must be set before any SaveSettings call, since that method writes Model.
        this.Model = Settings;
        // File name embeds the stored version, e.g. DatabaseVersion 7 gives "database-7.blob"
        // inside AppDataDirectory.
        string dbFile = Path.Combine(Infrastructure.AppDataDirectory, $"database-{Settings.DatabaseVersion}.blob");
        LoadDatabase(dbFile);
        // Seeds the comparison value with the stored expiration, so the first CheckLicense
        // publishes only if validation changes it.
        m_OldExpiration = LicenseValidUntil;
        LicenseValidUntilAsString = GetLicenseValidUntilAsString();
        PopulateCertificates();
    }

    /// <summary>
    /// Loads database from dbFile.
    /// </summary>
    /// <param name="dbFile">path to database file</param>
    private bool LoadDatabase(string dbFile)
    {
        // Returns true only for an error-free load; a load with errors returns false without a
        // user message, while an exception also sets the support text in DatabaseUpdateResult.
        bool ready = false;
        try
        {
            if (DatabaseAccess.LoadDataFromFile(dbFile))
            {
                Logger.LogDebug("Database loaded from {DbFile}", dbFile);
                ready = true;
            }
            else
            {
                Logger.LogWarning("Database loaded with errors from {DbFile}", dbFile);
                Logger.LogWarning("{Errors}", DatabaseAccess.Errors);
            }
        }
        catch (Exception e)
        {
            Logger.LogError("Failed to load database from {DbFile}: {Message}", dbFile, e.Message);
            DatabaseUpdateResult = ResourceLoader.GetString("DatabaseErrorSupport");
        }

        return ready;
    }

    /// <summary>
    /// Loads settings from file and updates the existing Settings object.
    /// </summary>
    private void LoadSettings()
    {
        // Without either service the current Settings values stay as they are; otherwise the file
        // contents are copied into the existing instance rather than replacing it.
        if (SettingsProvider != null && Infrastructure != null)
        {
            Settings settings = SettingsProvider.ReadSettings(Infrastructure.SettingsFilePath);
            Settings.Update(settings);
        }
    }

    /// <summary>
    /// Saves settings to file, when changed or forced
    /// </summary>
    /// <param name="force">true, to save always</param>
    private async Task SaveSettings(bool force = false)
    {
        if (SettingsProvider is not null && Infrastructure is not null && (m_Save || force))
        {
            await SettingsProvider.SaveSettingsAsync(Model, Infrastructure.SettingsFilePath);
            // Logged before m_Save is cleared, so the entry shows whether the write was forced or
            // pending.
            Logger.LogInformation("Settings saved, force={force},save={m_Save}", force, m_Save);
            m_Save = false;
        }
    }

    /// <summary>
    /// Async task that updates the database, when required.
    /// </summary>
    /// <param name="force">true, when user has pressed force update button on UI</param>
    private async Task UpdateDatabase(bool force = false)
    {
        // The update service receives the current version, the data directory, the info address
        // and the force flag, and reports the outcome in DatabaseInfo.
        DatabaseInfo info = await DatabaseUpdate.RunUpdate(Settings.DatabaseVersion, Infrastructure.AppDataDirectory, "https://validator.example/database-info.json", force);
        if (info.NoInternet)
        {
            if (info.LastStatus is not null)
            {
                // Status is shown as its numeric value followed by its name.
                DatabaseUpdateResult = $"{ResourceLoader.GetString("Error")} Status={(int)info.LastStatus.Value}={info.LastStatus}";
            }
            else
            {
                // Without a status, the message shows the date of the last successful internet
                // access.
                DatabaseUpdateResult = string.Format(ResourceLoader.GetString("DatabaseLastChecked"), LastInternetAccess.ToShortDateString());
            }
        }
        else
        {
            // Any reachable response records the current time as last internet access.
            LastInternetAccess = DateTime.Now;
            if (info.Updated)
            {
                // New version data is stored and announced only when the downloaded file exists
                // and loads without errors; otherwise the support message is shown.
                if (info.LocalFile is not null && LoadDatabase(info.LocalFile))
                {
                    DatabaseUpdateResult = ResourceLoader.GetString("DatabaseUpdated");
                    DatabaseVersion = info.Version;
                    DatabaseCreated = info.Created.ToShortDateString();
                    m_Save = true;
                    EventAggregator.Publish(new DatabaseHasChangedEvent(info));
                }
                else
                {
                    DatabaseUpdateResult = ResourceLoader.GetString("DatabaseErrorSupport");
                }
            }
            else if (info.LastStatus is not null)
            {
                // Unlike the offline case, the status name appears in parentheses.
                DatabaseUpdateResult = $"{ResourceLoader.GetString("Error")} Status={(int)info.LastStatus.Value} ({info.LastStatus})";
            }
            else
            {
                DatabaseUpdateResult = string.Format(ResourceLoader.GetString("DatabaseUptodate"), LastInternetAccess.ToShortDateString());
            }
        }
        Logger.LogInformation("db update={Result}", DatabaseUpdateResult);
        // Writes only if the version, mode or license paths marked a save.
        await SaveSettings(false);
    }

    /// <summary>
    /// find all certificates that are not expired and have a private key
    /// </summary>
    private void PopulateCertificates()
    {
        X509Store certStore = new X509Store(StoreName.My, StoreLocation.CurrentUser);
        try
        {
            // The store is closed in the finally block even when Open throws.
            certStore.Open(OpenFlags.ReadOnly);

            MyCerts.Clear();
            // Only certificates that are still valid now and have a private key are listed; the
            // list is refilled in place.
            MyCerts.AddRange(certStore.Certificates.Where(c => c.NotAfter > DateTime.Now && c.HasPrivateKey).Select(c => new CertificateWrapper(c)));
            // Add "no certificate" entry
            MyCerts.Insert(0, new CertificateWrapper(ResourceLoader.GetString("NotUsed"), "[]"));
            // Reapplies the stored thumbprint, which through the setter also writes it back via
            // SaveSelectedCert.
            SelectedCert = CertificateThumbprint;
        }
        finally
        {
            certStore.Close();
        }
    }

    /// <summary>
    /// Stores the thumbprint of the selected certificate.
    /// </summary>
    /// <param name="v">thumbprint of the selected certificate</param>
    private void SaveSelectedCert(string v)
    {
        // Assigned as given; no check that the thumbprint is present in MyCerts.
        CertificateThumbprint = v;
    }
}
