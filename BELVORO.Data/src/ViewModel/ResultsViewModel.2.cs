/*
 * Builds and shows the final results page of a test run, and exports those results as a PDF.
 * Attach makes this object the controller's checkpoint handler and calls StartAsync. StartAsync
 * fills the summary Result, stores it in the controller's Results array at this checkpoint's slot,
 * and lists the identification result followed by every non-null checkpoint result. ExportPdf asks
 * for a target path, writes the report through ExportAsync (signed with a certificate found by
 * thumbprint) and, on Android, copies the file to the documents folder. DeleteRestart clears all
 * results and navigates back to the customer checkpoint.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;

using AxoNet.AwnCore.Interfaces;

using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using BELVORO.Data.PDF;

using Microsoft.Extensions.Logging;

using MvvmGen;
using MvvmGen.Commands;
using MvvmGen.Events;
using MvvmGen.ViewModels;

using PdfReporting;

namespace BELVORO.Data.ViewModel
{
    [ViewModel]
    [Inject(typeof(Microsoft.Extensions.Logging.ILogger<ResultsViewModel>))]
    [Inject(typeof(IResourceLoader))]
    [Inject(typeof(IMessageService))]
    [Inject(typeof(IInfrastructure))]
    [Inject(typeof(SettingsViewModel))]
    [Inject(typeof(MvvmGen.Events.IEventAggregator))]
    [Inject(typeof(ITestController))]
    [Inject(typeof(IWelvalixService))]
    [Inject(typeof(ISaveAndViewPdf))]
    public partial class ResultsViewModel : ViewModelBase, ICheckpointHandler
    {
        [Property] private bool _includeCharts;
        [Property] private string _notes = string.Empty;
        [Property] private bool _passed;
        [Property] private CheckpointResult? _result;
        [Property] private ObservableCollection<CheckpointResult?> _results = [];

        /// <summary>
        /// The integer value of this checkpoint is the index of the summary's slot in
        /// TestController.Results, which StartAsync writes.
        /// </summary>
        public Checkpoint CurrentCheckpoint => Checkpoint.Result9;

        public bool IsRunning => true;
        public ITestController Controller => TestController;

        /// <summary>
        /// Set from outside: it receives the suggested file name and returns the chosen path, or
        /// null. If it is unset, ExportPdf logs an error and exports nothing.
        /// </summary>
        public Func<string, Task<string?>>? GetStorageFilePathAsync { get; set; }

        partial void OnInitialize()
        {
            Logger.LogDebug("init");
            // Created once here. StartAsync resets and refills this same instance on each attach
            // instead of replacing it.
            Result = new(ResourceLoader.GetString("TotalResult"));
        }

        public void Attach()
        {
            // Returning early while already attached stops the subscriber being registered twice
            // and the summary being rebuilt.
            if (TestController.CheckpointHandler == this)
            {
                return;
            }

            // The handler and event subscription are set up before StartAsync, which publishes
            // CheckpointFinishedEvent at its end.
            TestController.CheckpointHandler = this;
            EventAggregator.RegisterSubscriber(this);
            StartAsync();
        }

        public void Detach()
        {
            Logger.LogDebug("called by OnNavigatingFrom");

            // The handler is cleared only if it is still this object, so a handler that has since
            // taken over stays attached. Unsubscribing happens either way.
            if (TestController.CheckpointHandler == this)
            {
                TestController.CheckpointHandler = null;
                Logger.LogDebug("detached");
            }

            EventAggregator.UnregisterSubscriber(this);
        }

        /// <summary>
        /// The results page ignores all incoming messages; these handlers exist only to satisfy
        /// ICheckpointHandler.
        /// </summary>
        public void HandleNotificationReceive(IAwnSend? c)
        {
        }

        public void HandlePrimaryReceive(IAwnSend? c)
        {
        }

        public void HandleSecondaryReceive(IAwnSend? c)
        {
        }

        private bool CanCreatePdf()
        {
            // ExportPdf depends on this guard, because it passes ResultsFileName with the
            // null-forgiving operator.
            return !string.IsNullOrEmpty(TestController.ResultsFileName);
        }

        /// <summary>
        /// Fire-and-forget wrapper; ExportAsync catches its own exceptions.
        /// </summary>
        private async void Export(string filePath) => await ExportAsync(filePath);

        private async Task ExportAsync(string filePath)
        {
            try
            {
                Logger.LogDebug("ExportPdf");

                // The signing symbol image is expected next to the executing assembly. If that
                // folder can't be found, the method returns without writing anything and without
                // setting ResultsExported.
                string? applicationFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                if (applicationFolder == null)
                {
                    return;
                }

                string signingSymbolPath = Path.Combine(applicationFolder, "SigningSymbol.png");
                string appDataDirectory = Infrastructure.AppDataDirectory;
                // GetCertificate may return null, in which case the writer receives no
                // certificate.
                PdfExportArgs args = new(Results, ResourceLoader.GetString("PdfTitle"), IncludeCharts, appDataDirectory, ResourceLoader.GetString("Notes"), Notes, ResourceLoader.GetString("Accepted"), GetCertificate(), signingSymbolPath, SettingsViewModel.City);

                await new PdfReportWriter(args).SaveReportAsync(filePath, SaveAndViewPdf);
                // Set only after the writer finishes without throwing. DeleteRestart reads this
                // flag to decide whether to skip its confirmation prompt.
                TestController.ResultsExported = true;
            }
            catch (UnauthorizedAccessException)
            {
                // In both catch branches ResultsExported keeps its previous value.
                await MessageService.ShowMessageAsync(ResourceLoader.GetString("Error"), ResourceLoader.GetString("StoragePermissionRequired"));
            }
            catch (Exception ex)
            {
                await MessageService.ShowMessageAsync(ResourceLoader.GetString("Error"), string.Concat(ex.GetType().ToString(), " ", ex.Message));
                Logger.LogError("{Message}\n{StackTrace}", ex.Message, ex.StackTrace);
            }
        }

        [Command]
        private async void DeleteRestart()
        {
            Logger.LogDebug("DeleteRestart");
            // Results that were already exported need no confirmation. Otherwise the user must
            // answer yes before anything is cleared.
            bool result = TestController.ResultsExported;

            if (result == false)
            {
                result = await MessageService.ShowYesNoMessageAsync(ResourceLoader.GetString("DataLoss"), ResourceLoader.GetString("ReallyReset"));
            }

            if (result == false)
            {
                return;
            }

            if (TestController.Dut != null)
            {
                // The device type label is cleared before the clear and navigate events are
                // published.
                TestController.Dut.TypeLabel = string.Empty;
            }

            EventAggregator.Publish(new ClearResultsEvent(true));

            // Results are cleared first, then navigation returns to the first checkpoint,
            // Customer0.
            EventAggregator.Publish(new NavigateToEvent(Checkpoint.Customer0));
        }

        [Command(CanExecuteMethod = nameof(CanCreatePdf))]
        private async void ExportPdf()
        {
            string? filePathName = GetStorageFilePathAsync != null ? await GetStorageFilePathAsync(TestController.ResultsFileName!) : null;

            if (filePathName == null)
            {
                Logger.LogError("can get PDF export file name");
                return;
            }

            Logger.LogInformation("Export PDF to {PdfFile}", filePathName);

            // ExportAsync never throws, so the Android copy below still runs after a failed
            // export. The File.Exists check then skips the copy if no file was written.
            await ExportAsync(filePathName);

            if (OperatingSystem.IsAndroid())
            {
                int error = 0;

                try
                {
                    if (File.Exists(filePathName))
                    {
                        string fileName;
                        string saveFilePath;

                        // Any existing copy is deleted first, because File.Copy without the
                        // overwrite flag throws when the target already exists.
                        if (File.Exists(saveFilePath = Path.Combine(Infrastructure.DocumentsFolder, fileName = Path.GetFileName(filePathName))))
                        {
                            File.Delete(saveFilePath);
                        }

                        File.Copy(filePathName, saveFilePath);
                    }
                }
                catch
                {
                    // Any failure while deleting or copying is reported to the user as a storage
                    // permission problem.
                    error = 1;
                }

                if (error == 1)
                {
                    await MessageService.ShowMessageAsync(ResourceLoader.GetString("Error"), ResourceLoader.GetString("StoragePermissionRequired"));
                }
            }
        }

        private X509Certificate2? GetCertificate()
        {
            X509Certificate2? cert = null;

            X509Store store = new(StoreName.My, StoreLocation.CurrentUser);

            try
            {
                store.Open(OpenFlags.ReadOnly);

                // Thumbprints are compared with plain string equality, so case and spacing must
                // match the stored setting exactly. The method returns null if nothing matches.
                cert = store.Certificates.FirstOrDefault(c => c.Thumbprint == SettingsViewModel.CertificateThumbprint);

                Logger.LogDebug("GetCertificate found a cert {CertFound}, for thumb = {CertificateThumbprint}", cert != null, SettingsViewModel.CertificateThumbprint);
            }
            finally
            {
                // The store is closed even if the lookup throws. The exception still reaches
                // ExportAsync's catch.
                store.Close();
            }

            return cert;
        }

        /// <summary>
        /// Returns true only if identification passed and at least one non-null result exists, with
        /// every non-null result passing. For example, [null, pass, pass] gives n = 2 and true,
        /// [pass, fail] returns false at the fail, and an all-null array gives n = 0 and false.
        /// </summary>
        private bool overallResult()
        {
            int n = 0;

            if (TestController.DutIdentificationResult?.Passed == true)
            {
                CheckpointResult[] results = TestController.Results;

                for (int i = 0; i < results.Length; i++)
                {
                    CheckpointResult? result = results[i];

                    if (result == null)
                    {
                        continue;
                    }

                    if (result.Passed == false)
                    {
                        return false;
                    }

                    n++;
                }
            }

            return n > 0;
        }

        /// <summary>
        /// Despite its name, this runs synchronously.
        /// </summary>
        private void StartAsync()
        {
            Results.Clear();

            CheckpointResult? result = Result;

            if (result != null)
            {
                result.Reset();
            }

            // This checkpoint's slot is emptied before overallResult runs, so the previous
            // summary's own Passed value is not counted in the new verdict.
            TestController.Results[(int)CurrentCheckpoint] = null;

            bool allPassed = overallResult();
            Passed = allPassed;

            if (result != null)
            {
                // The first item carries the overall verdict. The remaining items add the test
                // time, the optional customer block, the tool versions, the device and NETMAN
                // lines, and the auditor details.
                result.AddItem(new CheckpointItem(ResourceLoader.GetString("TotalResult"), ResourceLoader.GetString(allPassed ? "AllTestsPassed" : "SomeTestsFailed"), allPassed, false, true));

                result.AddItem(new CheckpointItem(ResourceLoader.GetString("TestTime"), DateTime.Now.ToString(CultureInfo.CurrentCulture), true));

                CustomerViewModel? customer = Controller.Customer;
                string? name;

                // The customer block appears only when a customer name is set. Items with empty
                // label and text act as blank spacer rows.
                if (!string.IsNullOrEmpty(name = customer?.CustomerName))
                {
                    result.AddItem(new CheckpointItem("", "", allPassed));
                    result.AddItem(new CheckpointItem(ResourceLoader.GetString("Customer"), Controller.Customer.CustomerName, allPassed));

                    if (!string.IsNullOrEmpty(Controller.Customer.Supplement))
                    {
                        result.AddItem(new CheckpointItem("", Controller.Customer.Supplement, allPassed));
                    }

                    if (!string.IsNullOrEmpty(Controller.Customer.Street))
                    {
                        result.AddItem(new CheckpointItem("", $"{Controller.Customer.Street} {Controller.Customer.HouseNumber}", allPassed));
                    }

                    if (!string.IsNullOrEmpty(Controller.Customer.City))
                    {
                        result.AddItem(new CheckpointItem("", $"{Controller.Customer.Zip} {Controller.Customer.City}", allPassed));
                    }
                }

                result.AddItem(new CheckpointItem("", "", allPassed));

                result.AddItem(new CheckpointItem(ResourceLoader.GetString("AuditedWith"), $"Validator {SettingsViewModel.LsVersion}, {SettingsViewModel.Runtime}, {ResourceLoader.GetString("Database")} {SettingsViewModel.DatabaseVersion} - {SettingsViewModel.DatabaseCreated}", allPassed));

                // The device info and NETMAN lines are always marked as passed, whatever allPassed
                // is.
                result.AddItem(new CheckpointItem("", SettingsViewModel.Device.SystemInfo ?? "", true));

                result.AddItem(new CheckpointItem("", $"NETMAN {TestController.NetmanAddress} {TestController.NetmanDisplayVersion}", true));
                result.AddItem(new CheckpointItem("", "", allPassed));

                if (!string.IsNullOrEmpty(SettingsViewModel.Organization))
                {
                    result.AddItem(new CheckpointItem(ResourceLoader.GetString("AuditedBy"), SettingsViewModel.Organization, allPassed));
                }

                if (!string.IsNullOrEmpty(SettingsViewModel.Branch))
                {
                    result.AddItem(new CheckpointItem("", SettingsViewModel.Branch, allPassed));
                }

                if (!string.IsNullOrEmpty(SettingsViewModel.LastName))
                {
                    result.AddItem(new CheckpointItem("", $"{SettingsViewModel.FirstName} {SettingsViewModel.LastName}", allPassed));
                }

                if (!string.IsNullOrEmpty(SettingsViewModel.Street))
                {
                    result.AddItem(new CheckpointItem("", $"{SettingsViewModel.Street} {SettingsViewModel.Housenumber}", allPassed));
                }

                if (!string.IsNullOrEmpty(SettingsViewModel.City))
                {
                    result.AddItem(new CheckpointItem("", $"{SettingsViewModel.Zip} {SettingsViewModel.City}", allPassed));
                }
            }

            // The finished summary goes back into its slot, so the loop below lists it with the
            // other results.
            TestController.Results[(int)CurrentCheckpoint] = result;

            if (TestController.DutIdentificationResult != null)
            {
                // The identification result is listed first, before the controller's array.
                Results.Add(TestController.DutIdentificationResult);
            }

            CheckpointResult? claimResult;
            CheckpointResult[] results = TestController.Results;

            // Non-null results are added in array order, so the summary appears at the position of
            // its checkpoint index.
            for (int i = 0; i < results.Length; i++)
            {
                claimResult = results[i];

                if (claimResult == null)
                {
                    continue;
                }

                Results.Add(claimResult);
            }

            // The overall verdict and the current time are published for listeners once the list
            // is complete.
            EventAggregator.Publish(new CheckpointFinishedEvent(ResourceLoader.GetString("TotalResult"), allPassed, DateTime.Now));
        }
    }
}
