/*
 * Backs the settings screen. Generated properties wrap the injected Settings object, which is
 * refreshed from the settings file and then made the Model during initialization. After that, the
 * database file for the stored version is loaded and the usable personal certificates are listed.
 * Changes to language, mode, licence or database set a private dirty flag, and SaveSettings(false)
 * writes the model only when that flag is set, while the Save command always writes. Update
 * validates the licence before updating the database, and both steps end with a conditional save.
 * Listeners hear of changes through event aggregator events, and the view supplies the dialog, PDF
 * and language callbacks.
 */
using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using BELVORO.Data.Extensions;
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using Microsoft.Extensions.Logging;
using MvvmGen;
using MvvmGen.Events;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

namespace BELVORO.Data.ViewModel
{
    [ViewModel(ModelType = typeof(Settings))]

    [Inject(typeof(ILogger<SettingsViewModel>))]
    [Inject(typeof(IResourceLoader))]
    [Inject(typeof(IMessageService))]
    [Inject(typeof(IDatabaseAccess))]
    [Inject(typeof(IDatabaseUpdate))]
    [Inject(typeof(Settings), PropertyAccessModifier = AccessModifier.Public)]
    [Inject(typeof(IInfrastructure), PropertyAccessModifier = AccessModifier.Public)]
    [Inject(typeof(ISettingsProvider))]
    [Inject(typeof(ILicensing), PropertyAccessModifier = AccessModifier.Public)]
    [Inject(typeof(IEventAggregator))]
    [Inject(typeof(IDevice), PropertyAccessModifier = AccessModifier.Public)]
    public partial class SettingsViewModel
    {

        /// <summary>
        /// Read-only text naming the running .NET runtime, for display.
        /// </summary>
        public string Runtime => RuntimeInformation.FrameworkDescription;

        /// <summary>
        /// Copied from Licensing once during initialization; it is written to the field directly,
        /// so no change notification is raised then.
        /// </summary>
        [Property] private bool canChangeLicense;

        /// <summary>
        /// Status text shown after a database load or update attempt; LoadDatabase and
        /// UpdateDatabase overwrite it.
        /// </summary>
        [Property] private string? databaseUpdateResult = string.Empty;

        [Property] private string licenseState = string.Empty;

        [Property] private string licenseValidUntilAsString = string.Empty;

        /// <summary>
        /// Rebuilt in place by LoadCertificates; entry 0 is always the "not used" placeholder.
        /// </summary>
        [Property] private List<CertificateWrapper> myCerts = [];

        /// <summary>
        /// The licence expiry last seen, compared by CheckLicenseChanged to detect a change in
        /// expiry.
        /// </summary>
        private DateTime savedDate;

        /// <summary>
        /// Dirty flag: set by any change that must be persisted and cleared only after a successful
        /// write in SaveSettings.
        /// </summary>
        private bool save;

        /// <summary>
        /// Every assignment, including the one in LoadCertificates, copies the thumbprint into the
        /// model through SaveSelectedCert.
        /// </summary>
        [PropertyCallMethod(nameof(SaveSelectedCert), MethodArgs = "value")] 
        [Property] private string selectedCert = string.Empty;

        [Property] private LayoutElement layoutElement = new();

        /// <summary>
        /// View callback that receives the culture string after a language change, so the UI can
        /// switch resources.
        /// </summary>
        public Action<String>? LanguageHasChanged { get; set; }
        /// <summary>
        /// Exposes the Language enum as its integer value for index-based selection controls; the
        /// setter casts the index back to the enum.
        /// </summary>
        public int LanguageIndex
        {
            get => (int)Language;
            set
            {
                // Reassigning the same index does nothing, so no save, notification or event
                // happens.
                if (Language != (Language)value)
                {
                    Language = (Language)value;
                    save = true;
                    OnPropertyChanged(nameof(LanguageIndex));
                    OnPropertyChanged(nameof(Language));
                    // Runs after Language is set, because OnLanguageChanged reads the culture from
                    // Settings, which is the same object as Model.
                    OnLanguageChanged();
                }
            }
        }

        public int ModeIndex
        {
            get => (int)Mode;
            set
            {
                // Only a real change marks the settings dirty and publishes the event, so DoUpdate
                // can force the mode repeatedly without side effects.
                if (Mode != (Mode)value)
                {
                    Mode = (Mode)value;
                    save = true;
                    OnPropertyChanged(nameof(ModeIndex));
                    OnPropertyChanged(nameof(Mode));
                    EventAggregator.Publish(new ModeHasChangedEvent(Mode));
                }
            }
        }

        public bool IsBgMode {  get { return Mode == Mode.AssessingBody; } }

        /// <summary>
        /// Supplied by the view; it is given the current IsLicensed value so it can open the
        /// matching dialog.
        /// </summary>
        public Func<bool, Task>? OpenLicenseDialog { get; set; }

        public Func<string, Task>? ShowPdf { get; set; }

        [CommandInvalidate(nameof(LastName), nameof(Organization), nameof(FirstName))]
        public bool CanOpenLicensing()
        {
            // When licensed this always returns true, so the dialog can be opened without the
            // names; otherwise first name, last name and organisation must all be non-empty.
            return !IsLicensed ? !string.IsNullOrEmpty(FirstName) && !string.IsNullOrEmpty(LastName) && !string.IsNullOrEmpty(Organization) : true;
        }

        [CommandInvalidate(nameof(Organization))]
        [CommandInvalidate(nameof(FirstName))]
        [CommandInvalidate(nameof(LastName))]
        public bool CanSave()
        {
            // Saving requires all three identity fields to be non-empty, and the attributes above
            // re-evaluate this when any of them changes.
            return !string.IsNullOrEmpty(FirstName) && !string.IsNullOrEmpty(LastName) && !string.IsNullOrEmpty(Organization);
        }

        [Command(CanExecuteMethod = nameof(CanSave))]
        public async Task SaveSettings()
        {
            // Forced, so the file is written even when the dirty flag is clear.
            await SaveSettings(true);
        }

        [Command]
        private async void OpenLogFolder()
        {
            try
            {
                Infrastructure.OpenLogFolder();
            }
            catch (Exception ex)
            {
                await MessageService.ShowMessageAsync(ResourceLoader.GetString("Error"), ex.Message);
            }
        }

        [Command]
        private async void ForceDatabaseUpdate()
        {
            // Passes force to the update service; in all other respects it follows the same path
            // as the automatic update.
            await UpdateDatabase(true);
        }

        [Command(CanExecuteMethod = nameof(CanOpenLicensing))]
        private async void OpenLicensing()
        {
            // Only the log text depends on the licence state; both branches go on to the dialog.
            if (IsLicensed)
            {
                Logger.LogDebug("open DeactivationDialog");
            }
            else
            {
                Logger.LogDebug("{FirstName} {LastName},{Environment},{Email}", FirstName, LastName, Environment.OSVersion.VersionString, Email);
            }
            if (OpenLicenseDialog != null)
            {
                await OpenLicenseDialog(IsLicensed);
            }
            // Validates the licence again after the dialog closes, so any activation or
            // deactivation it made is reflected and saved.
            await DoUpdate();
        }

        [Command]
        private async void OpenQuickReference()
        {
            // Without a view callback the command does nothing.
            if (ShowPdf != null)
            {
                try
                {
                    await ShowPdf("3301.pdf");
                }
                catch (UnauthorizedAccessException)
                {
                    // A storage access denial gets its own localized message; every other failure
                    // shows its exception type name and message.
                    await MessageService.ShowMessageAsync(ResourceLoader.GetString("Error"), ResourceLoader.GetString("StoragePermissionRequired"));
                }
                catch (Exception ex)
                {
                    await MessageService.ShowMessageAsync(ResourceLoader.GetString("Error"), ex.GetType().ToString() + " " + ex.Message);
                }
            }
        }

        [Command]
        private async void ShowReleaseNotes()
        {
            string url = "https://validator.example/lvs-release-notes.txt";
            Logger.LogDebug("Load release notes from {Url}", url);

            try
            {
                // A fresh client per request, disposed when the method ends.
                using var client = new HttpClient();
                var content = await client.GetStringAsync(url);

                await MessageService.ShowMessageAsync(ResourceLoader.GetString("ReleaseNotes"), content);
            }
            catch (Exception ex)
            {
                Logger.LogWarning("{Message}", ex.Message);
                await MessageService.ShowMessageAsync(ResourceLoader.GetString("Error"), ResourceLoader.GetString("InternetRequired"));
            }
        }

        /// <summary>
        /// The licence is validated before the database update is attempted, and each step saves
        /// the settings if they became dirty.
        /// </summary>
        public async void Update()
        {
            Logger.LogDebug("Update - license");
            await DoUpdate();
            Logger.LogDebug("Update - db");
            await UpdateDatabase(false);
        }

        [MemberNotNull(nameof(Model))]
        partial void OnInitialize()
        {
            Logger.LogDebug("");
            Logger.LogDebug("------- Init -------");

            // Runs from the generated constructor, so LoadSettings must fill Settings before Model
            // is assigned; the wrapped properties read LicenseValidUntil and the others through
            // Model.
            canChangeLicense = Licensing.CanChangeLicense;

            LoadSettings();

            Model = Settings;
            // The database file name is built from the stored version, so a version loaded from
            // the settings file picks the matching downloaded file.
            string dl = Path.Combine(Infrastructure.AppDataDirectory, $"database-{Settings.DatabaseVersion}.blob");
            LoadDatabase(dl);

            // Seeds the baseline that CheckLicenseChanged compares against.
            savedDate = LicenseValidUntil;

            LicenseValidUntilAsString = CreateLicenseValidUntilString();

            LoadCertificates();
        }

        private void OnLanguageChanged()
        {
            string culture = Settings.GetCulture();
            EventAggregator.Publish(new LanguageHasChangedEvent(culture));
            LanguageHasChanged?.Invoke(culture);
        }

        private void LoadCertificates()
        {
            // The current user's personal store; Close runs in the finally block even if Open
            // throws.
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            try
            {
                store.Open(OpenFlags.ReadOnly);
                MyCerts.Clear();
                // Only certificates that have not expired and carry a private key are offered.
                MyCerts.AddRange(store.Certificates
                    .Where(cert => cert.NotAfter > DateTime.Now && cert.HasPrivateKey)
                    .Select(cert => new CertificateWrapper(cert)));
                // Built from the localized NotUsed text and "[]", and put at the front of the
                // list.
                MyCerts.Insert(0, new CertificateWrapper(ResourceLoader.GetString("NotUsed"), "[]"));
                // Restores the saved selection; the resulting SaveSelectedCert call writes back
                // the same value.
                SelectedCert = CertificateThumbprint;
            }
            finally
            {
                store.Close();
            }
        }

        private void SaveSelectedCert(string thumbprint)
        {
            CertificateThumbprint = thumbprint;
        }

        /// <summary>
        /// Returns true only when the access layer reports a clean load. Load errors are only
        /// logged, while an exception also replaces the status text with the support message.
        /// </summary>
        private bool LoadDatabase(string dbFile)
        {
            try
            {
                if (DatabaseAccess.LoadDataFromFile(dbFile))
                {
                    Logger.LogDebug("Database loaded from {DbFile}", dbFile);
                    return true;
                }
                Logger.LogWarning("Database loaded with errors from {DbFile}", dbFile);
                Logger.LogWarning("{Errors}", DatabaseAccess.Errors);
            }
            catch (Exception ex)
            {
                Logger.LogError("Failed to load database from {DbFile}: {Message}", dbFile, ex.Message);
                DatabaseUpdateResult = ResourceLoader.GetString("DatabaseErrorSupport");
            }
            return false;
        }

        private void LoadSettings()
        {
            if (Infrastructure != null && SettingsProvider != null)
            {
                // Merges the values read from the settings file into the injected Settings
                // instance rather than replacing it, so the references held elsewhere stay valid.
                Settings.Update(SettingsProvider.ReadSettings(Infrastructure.SettingsFilePath));
            }
        }

        private async Task SaveSettings(bool force = false)
        {
            if (SettingsProvider != null && Infrastructure != null)
            {
                // If the write throws, the flag stays set and a later call tries again.
                if (save||force)
                {
                    await SettingsProvider.SaveSettingsAsync(Model, Infrastructure.SettingsFilePath);
                    Logger.LogInformation("Settings saved, force={force},save={m_Save}", force, save);
                    save = false;
                }
            }
        }

        /// <summary>
        /// Fires when the licensed state differs from wasLicensed or the expiry differs from
        /// savedDate; savedDate is updated here, so a pure expiry change is reported only once.
        /// </summary>
        private void CheckLicenseChanged(bool wasLicensed)
        {
            if (wasLicensed != IsLicensed || savedDate != LicenseValidUntil)
            {
                Logger.LogDebug("Licensed={WasLicensed}/{IsLicensed}, Licensee={Licensee}/{Licensing.Licensee}, Expiration={OldExpiration}/{LicenseValidUntil}", wasLicensed, IsLicensed, Licensee, Licensing.Licensee, savedDate, LicenseValidUntil);
                savedDate = LicenseValidUntil;
                // An empty licensee from Licensing never overwrites the stored name.
                if (IsLicensed && Licensing.Licensee.Length > 0)
                {
                    Licensee = Licensing.Licensee;
                }
                save = true;
                EventAggregator.Publish(new LicenseHasChangedEvent(IsLicensed, Licensee, LicenseValidUntil));
            }
        }

        private async Task DoUpdate()
        {
            if (Licensing != null)
            {
                bool wasLicensed = IsLicensed;
                Logger.LogDebug("wasLicensed={WasLicensed}, Licensee={Licensee}", wasLicensed, Licensee);
                await Licensing.ValidateLicense();
                // Only the Permanent and Subscription states count as licensed; any other state
                // leaves the app unlicensed.
                IsLicensed = Licensing.LicenseState == LicenseState.Permanent || Licensing.LicenseState == LicenseState.Subscription;
                LicenseValidUntil = Licensing.ValidUntil;
                LicenseValidUntilAsString = CreateLicenseValidUntilString();
                // Checked before the mode rules below, so listeners get the new state as early as
                // possible.
                CheckLicenseChanged(wasLicensed);
                Logger.LogDebug("IsLicensed={IsLicensed}, Licensee={Licensee}", IsLicensed, Licensee);
                if (IsLicensed)
                {
                    ModeIsEnabled = Licensing.IsBgMode;
                    if (!ModeIsEnabled)
                    {
                        // When the licence does not allow the mode, the selection is forced to
                        // index 1; ModeIndex publishes only if this is a change.
                        ModeIndex = 1;
                    }
                }
                else
                {
                    // An unlicensed app clears the licensee, forces mode index 1 and disables the
                    // mode choice.
                    Licensee = string.Empty;
                    ModeIndex = 1;
                    ModeIsEnabled = false;
                }
                LicenseState = Licensing.LastMessage;
                await SaveSettings(false);
                // wasLicensed is unchanged, so a flip in licensed state makes this call fire
                // again: it republishes the event with the final licensee and marks the settings
                // dirty again after the save. An expiry-only change does not fire again, because
                // savedDate was already updated.
                CheckLicenseChanged(wasLicensed);
            }
            else
            {
                Logger.LogWarning("Licensing is null??");
            }
        }

        private string CreateLicenseValidUntilString()
        {
            DateTime validUntil = LicenseValidUntil;
            // A licensed expiry within one day of DateTime.MaxValue shows as "Unlimited";
            // ValidUntil equal to DateTime.MaxValue passes, but the same value when unlicensed
            // prints as a short date.
            if (IsLicensed && (validUntil >= DateTime.MaxValue.AddDays(-1)))
            {
                return ResourceLoader.GetString("Unlimited");
            }
            return validUntil.ToShortDateString();
        }

        private async Task UpdateDatabase(bool force)
        {
            // The service is given the current database version, the app data directory, the info
            // address and the force flag, and reports the outcome in DatabaseInfo.
            DatabaseInfo info = await DatabaseUpdate.RunUpdate(Settings.DatabaseVersion, Infrastructure.AppDataDirectory, "https://validator.example/database-info.json", force);

            if (info.NoInternet)
            {
                // Offline with a known status shows its numeric value and then its name; otherwise
                // it shows when the internet was last reached.
                if (info.LastStatus != null)
                {
                    DatabaseUpdateResult = $"{ResourceLoader.GetString("Error")} Status={(int)info.LastStatus}={info.LastStatus}";
                }
                else
                {
                    DatabaseUpdateResult = string.Format(ResourceLoader.GetString("DatabaseLastChecked"), LastInternetAccess.ToShortDateString());
                }
            }
            else
            {
                // Recorded whenever the service was reached, even if nothing was updated.
                LastInternetAccess = DateTime.Now;
                if (info.Updated)
                {
                    if (info.LocalFile != null)
                    {
                        // Only a successful load announces the new database, marks the settings
                        // dirty and publishes DatabaseHasChangedEvent.
                        if (LoadDatabase(info.LocalFile))
                        {
                            DatabaseUpdateResult = ResourceLoader.GetString("DatabaseUpdated");
                            DatabaseVersion = info.Version;
                            DatabaseCreated = info.Created.ToShortDateString();
                            save = true;
                            EventAggregator.Publish(new DatabaseHasChangedEvent(info));
                        }
                    }
                }
                else
                {

                    // Reached the service without an update: a status means an error; otherwise
                    // the database is reported as up to date.
                    if (info.LastStatus != null)
                    {
                        DatabaseUpdateResult = $"{ResourceLoader.GetString("Error")} Status={(int)info.LastStatus} ({info.LastStatus})";
                    }
                    else
                    {
                        DatabaseUpdateResult = string.Format(ResourceLoader.GetString("DatabaseUptodate"), LastInternetAccess.ToShortDateString());
                    }
                }
            }
            Logger.LogInformation("db update={Result}", DatabaseUpdateResult);
            // Writes only if something above, or earlier, set the dirty flag; setting
            // LastInternetAccess alone does not set it.
            await SaveSettings(false);
        }

    }
}
