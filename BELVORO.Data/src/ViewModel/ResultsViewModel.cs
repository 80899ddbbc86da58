/*
 * Builds and exports the final test summary. When attached, it becomes the controller's checkpoint
 * handler and recomputes an overall pass/fail from the device identification and every recorded
 * checkpoint result. It fills one summary result with the total, the test time, customer, tool and
 * auditor lines, and stores that summary in the controller's slot for this step. It then lists all
 * results for display and publishes a finished event. Export gets a target path from a platform
 * callback, builds the PDF with a certificate chosen by thumbprint, and marks the results as
 * exported. Reset checks that flag before it clears the device label and restarts at the customer
 * step.
 */
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Extensions.Logging;
using MvvmGen;
using MvvmGen.Commands;
using MvvmGen.Events;
using MvvmGen.ViewModels;
using BELVORO.Data.Enums;
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using BELVORO.Data.PDF;
using BELVORO.Data.Events;
using System.Collections.ObjectModel;

namespace BELVORO.Data.ViewModel
{
    [ViewModel]
    [Inject(typeof(ILogger<ResultsViewModel>))]
    [Inject(typeof(IResourceLoader))]
    [Inject(typeof(IMessageService))]
    [Inject(typeof(IInfrastructure))]
    [Inject(typeof(SettingsViewModel))]
    [Inject(typeof(IEventAggregator))]
    [Inject(typeof(ITestController))]
    [Inject(typeof(IWelvalixService))]
    [Inject(typeof(ISaveAndViewPdf))]
    public partial class ResultsViewModel : ViewModelBase, ICheckpointHandler
    {
        #region Properties

        /// <summary>
        /// Used as an index into TestController.Results, so the summary built here occupies that
        /// slot of the shared results array.
        /// </summary>
        public Checkpoint CurrentCheckpoint => Checkpoint.Result9;

        [Property]
        private bool includeCharts;

        [Property]
        private string notes = string.Empty;

        [Property]
        private bool passed;


        [Property]
        private CheckpointResult? result;

        [Property]
        private ObservableCollection<CheckpointResult> results = [];

        public bool IsRunning { get; } = true;

        public ITestController Controller => TestController;

        // Platform specific properties and methodes
        public Func<string, Task<string?>>? GetStorageFilePathAsync { get; set; }
        #endregion

        #region Private Methods

        /// <summary>
        /// Result is created once here and reused; ReCalcResults resets and refills this same
        /// instance rather than replacing it.
        /// </summary>
        partial void OnInitialize()
        {
            Logger.LogDebug("init");
            Result = new CheckpointResult(ResourceLoader.GetString("TotalResult"));
        }

        #endregion
        public void Attach()
        {
            // Makes a repeated Attach a no-op, so the subscriber is not registered twice and the
            // results are not rebuilt while this handler is already active.
            if (TestController.CheckpointHandler == this) return;

            TestController.CheckpointHandler = this;
            EventAggregator.RegisterSubscriber(this);
            // Recomputing on every attach keeps the summary in line with whatever the earlier
            // checkpoints recorded since the last visit.
            ReCalcResults();
        }

        public void Detach()
        {
            Logger.LogDebug("called by OnNavigatingFrom");
            // Clears the handler only if it is still this instance, so a handler that attached in
            // the meantime is not removed; event unregistering happens either way.
            if (TestController.CheckpointHandler == this)
            {
                TestController.CheckpointHandler = null;
                Logger.LogDebug("detached");
            }
            EventAggregator.UnregisterSubscriber(this);
        }
        #region ICheckpointHandler

        /// <summary>
        /// The results step reacts to no device traffic, so all three receive handlers are empty.
        /// </summary>
        public void HandleNotificationReceive(CyneRa.AwnCore.Interfaces.IAwnSend Command)
        {
        }

        public void HandlePrimaryReceive(CyneRa.AwnCore.Interfaces.IAwnSend Command)
        {
        }

        public void HandleSecondaryReceive(CyneRa.AwnCore.Interfaces.IAwnSend Command)
        {
        }

        #endregion

        /// <summary>
        /// Export stays disabled until the controller has a results file name, which is also the
        /// name passed to the path callback.
        /// </summary>
        private bool CanCreatePdf() => !string.IsNullOrEmpty(TestController.ResultsFileName);

        /// <summary>
        /// Returns a task that callers can await. Every failure is caught here and shown
        /// to the user instead of propagating.
        /// </summary>
        private async Task SaveAndTrySetResultsFilePath(string filePath)
        {
            Logger.LogDebug("ExportPdf");
            try
            {
                // Get path to executing Assembly
                var assemblyFilePath = Assembly.GetExecutingAssembly().Location;
                var assemblyDirectoryPath = Path.GetDirectoryName(assemblyFilePath);
                // If the assembly directory cannot be resolved, it returns silently: no PDF is
                // written and ResultsExported stays unchanged.
                if (assemblyDirectoryPath == null) return;
                // The signing symbol image is expected to sit next to the executing assembly.
                var symbolFilePath = Path.Combine(assemblyDirectoryPath, "SigningSymbol.png");
                var appDataDirectory = Infrastructure.AppDataDirectory;
                await new PdfExport(new PdfExportArgs(Results, ResourceLoader.GetString("PdfTitle"), IncludeCharts, appDataDirectory, ResourceLoader.GetString("Notes"), Notes,
                        ResourceLoader.GetString("Accepted"), GetCertificate(), symbolFilePath, SettingsViewModel.City)
                    ).Export(filePath, SaveAndViewPdf);

                // Set only after Export completes without throwing; DeleteRestart reads it
                // to decide whether to warn about data loss.
                TestController.ResultsExported = true;
            }
            catch (UnauthorizedAccessException)
            {
                // A denied file access gets a localized permission message, while any other
                // exception shows its type and message and is logged with its stack trace.
                await MessageService.ShowMessageAsync(ResourceLoader.GetString("Error"), ResourceLoader.GetString("StoragePermissionRequired"));
            }
            catch (Exception e)
            {
                await MessageService.ShowMessageAsync(ResourceLoader.GetString("Error"), $"{e.GetType()} {e.Message}");
                Logger.LogError("{Message}\n{StackTrace}", e.Message, e.StackTrace);
            }
        }

        [Command]
        private async void DeleteRestart()
        {
            Logger.LogDebug("DeleteRestart");

            // The confirmation is asked only when nothing was exported; answering no aborts the
            // reset with all data kept.
            if (!TestController.ResultsExported)
            {
                var result = await MessageService.ShowYesNoMessageAsync(ResourceLoader.GetString("DataLoss"), ResourceLoader.GetString("ReallyReset")).ConfigureAwait(true);
                if (!result) return;
            }

            if (TestController.Dut != null) TestController.Dut.TypeLabel = string.Empty;
            // Subscribers clear their results first, then navigation to the customer step starts
            // the next test.
            EventAggregator.Publish(new ClearResultsEvent(true));
            EventAggregator.Publish(new NavigateToEvent(Checkpoint.Customer0));
        }

        [Command(CanExecuteMethod = "CanCreatePdf")]
        private async void ExportPdf()
        {
            // The callback is supplied by platform code; if it is unset or returns null, the
            // export is aborted with only an error log.
            var resultsFilePath = GetStorageFilePathAsync != null
                ? await GetStorageFilePathAsync.Invoke(TestController.ResultsFileName)
                : null;
            if (resultsFilePath == null)
            {
                Logger.LogError("can get PDF export file name");
                return;
            }
            Logger.LogInformation("Export PDF to {PdfFile}", resultsFilePath);
            // Awaited, so the Android copy below runs only after the PDF export has finished.
            await SaveAndTrySetResultsFilePath(resultsFilePath);
            // On every platform except Android, export ends here.
            if (!OperatingSystem.IsAndroid()) return;
            var isCopyError = false; // Android: Copy pdf to documents folder
            try
            {
                // The copy happens only if the file exists at this point. An existing destination
                // is deleted first because File.Copy without overwrite throws when the target
                // exists.
                if (File.Exists(resultsFilePath)) // Android: Copy pdf to documents folder
                {
                    var fileName = Path.GetFileName(resultsFilePath);
                    var destFilePath = Path.Combine(Infrastructure.DocumentsFolder, fileName);
                    if (File.Exists(destFilePath))
                        File.Delete(destFilePath);
                    File.Copy(resultsFilePath, destFilePath);
                }
            }
            catch
            {
                // Any failure while copying is reported as the storage permission message, without
                // logging the exception.
                isCopyError = true;
            }

            if (isCopyError)
            {
                await MessageService.ShowMessageAsync(ResourceLoader.GetString("Error"), ResourceLoader.GetString("StoragePermissionRequired"));
            }
        }

        private X509Certificate2? GetCertificate()
        {
            // The store is opened read-only and closed in finally, even when opening or searching
            // throws. The first certificate whose thumbprint equals the configured one is
            // returned, or null if none matches.
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            try
            {
                store.Open(OpenFlags.ReadOnly);
                var cert = store.Certificates.FirstOrDefault(c => c.Thumbprint == SettingsViewModel.CertificateThumbprint);
                Logger.LogDebug("GetCertificate found a cert {CertFound}, for thumb = {CertificateThumbprint}", cert != null, SettingsViewModel.CertificateThumbprint);
                return cert;
            }
            finally
            {
                store.Close();
            }
        }
        /// <summary>
        /// Returns false when the identification result is missing or failed. Otherwise it returns
        /// true only if at least one non-null result exists and all of them passed. Example: three
        /// results with one failed give executedCount 3 and allPassed false, so false; all slots
        /// null give executedCount 0, so false.
        /// </summary>
        private bool Coalesce()
        {
            var executedCount = 0;
            var allPassed = true;
            var dutIdentificationResult = TestController.DutIdentificationResult;
            if (dutIdentificationResult == null || !dutIdentificationResult.Passed)
                return false;
            foreach (var testResult in TestController.Results)
            {
                if (testResult == null) continue;
                Logger.LogDebug("Result for {Result}={passed}", testResult.Title,
                    testResult.Passed);
                executedCount++;
                if (!testResult.Passed)
                    allPassed = false;
            }
            return executedCount > 0 && allPassed;
        }

        private void ReCalcResults()
        {
            // Clearing the list and resetting the summary stops repeated attaches from duplicating
            // entries.
            Results.Clear();
            Result?.Reset();
            // The old summary is removed from its slot before Coalesce runs, so its own previous
            // pass flag cannot affect the new total.
            TestController.Results[(int)CurrentCheckpoint] = null;
            var total = Coalesce();
            Passed = total;

            if (Result != null)
                Result.AddItem(new CheckpointItem(ResourceLoader.GetString("TotalResult"),
                    ResourceLoader.GetString(total ? "AllTestsPassed" : "SomeTestsFailed"), total, false,
                    true));
            if (Result != null)
                Result.AddItem(new CheckpointItem(ResourceLoader.GetString("TestTime"),
                    DateTime.Now.ToString(CultureInfo.CurrentCulture), true, false, false));

            // The customer block, led by an empty spacer item, appears only when a customer name
            // is set; street and house number share one line, as do zip and city.
            if (!string.IsNullOrEmpty(Controller.Customer?.CustomerName))
            {
                Result?.AddItem(new CheckpointItem("", "", total, false, false));
                Result?.AddItem(new CheckpointItem(ResourceLoader.GetString("Customer"), Controller.Customer.CustomerName, total, false, false));
                if (!string.IsNullOrEmpty(Controller.Customer.Supplement))
                    Result?.AddItem(new CheckpointItem("", Controller.Customer.Supplement, total, false, false));
                if (!string.IsNullOrEmpty(Controller.Customer.Street))
                    Result?.AddItem(new CheckpointItem("", $"{Controller.Customer.Street} {Controller.Customer.HouseNumber}", total, false, false));
                if (!string.IsNullOrEmpty(Controller.Customer.City))
                    Result?.AddItem(new CheckpointItem("", $"{Controller.Customer.Zip} {Controller.Customer.City}", total, false, false));
            }

            // The tool line combines the validator version, runtime and database version and date;
            // the system info and NETMAN lines are always built with true instead of the total.
            Result?.AddItem(new CheckpointItem("", "", total, false, false));
            Result?.AddItem(new CheckpointItem(ResourceLoader.GetString("AuditedWith"), $"Validator {SettingsViewModel.LsVersion}, {SettingsViewModel.Runtime}, {ResourceLoader.GetString("Database")} {SettingsViewModel.DatabaseVersion} - {SettingsViewModel.DatabaseCreated}", total, false, false));
            Result?.AddItem(new CheckpointItem("", SettingsViewModel.Device.SystemInfo ?? "", true, false, false));
            Result?.AddItem(new CheckpointItem("", $"NETMAN {TestController.NetmanAddress} {TestController.NetmanDisplayVersion}", true, false, false));
            Result?.AddItem(new CheckpointItem("", "", total, false, false));
            // Each auditor line is added only when its field is non-empty; the name line checks
            // LastName alone, so a missing first name leaves a leading space.
            if (!string.IsNullOrEmpty(SettingsViewModel.Organization))
                Result?.AddItem(new CheckpointItem(ResourceLoader.GetString("AuditedBy"), SettingsViewModel.Organization, total, false, false));
            if (!string.IsNullOrEmpty(SettingsViewModel.Branch))
                Result?.AddItem(new CheckpointItem("", SettingsViewModel.Branch, total, false, false));
            if (!string.IsNullOrEmpty(SettingsViewModel.LastName))
                Result?.AddItem(new CheckpointItem("", $"{SettingsViewModel.FirstName} {SettingsViewModel.LastName}", total, false, false));
            if (!string.IsNullOrEmpty(SettingsViewModel.Street))
                Result?.AddItem(new CheckpointItem("", $"{SettingsViewModel.Street} {SettingsViewModel.Housenumber}", total, false, false));
            if (!string.IsNullOrEmpty(SettingsViewModel.City))
                Result?.AddItem(new CheckpointItem("", $"{SettingsViewModel.Zip} {SettingsViewModel.City}", total, false, false));

            // Stored only after it is fully built, so the loop below lists the summary at its own
            // index among the other results.
            TestController.Results[(int)CurrentCheckpoint] = Result;

            // The display list holds the identification result first, then every non-null
            // checkpoint result in index order.
            if (TestController.DutIdentificationResult != null)
            {
                Results.Add(TestController.DutIdentificationResult);
            }
            foreach (var testResult in TestController.Results)
            {
                if (testResult == null) continue;
                Results.Add(testResult);
            }
            // The finished event carries the same total that was written into the summary, stamped
            // with the current time.
            EventAggregator.Publish(new CheckpointFinishedEvent(ResourceLoader.GetString("TotalResult"), total, DateTime.Now));
        }
    }
}
