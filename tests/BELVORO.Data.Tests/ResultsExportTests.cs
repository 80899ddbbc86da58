using System.Formats.Asn1;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using BELVORO.Data.Enums;
using BELVORO.Data.Interfaces;
using BELVORO.Data.LiveStream;
using BELVORO.Data.Model;
using BELVORO.Data.Provider;
using BELVORO.Data.ViewModel;
using Microsoft.Extensions.Logging.Abstractions;
using MvvmGen.Events;
using UglyToad.PdfPig;
using UglyToad.PdfPig.AcroForms;
using UglyToad.PdfPig.AcroForms.Fields;
using Xunit;

namespace BELVORO.Data.Tests;

/// <summary>
/// The export job as the program joins it: SettingsViewModel and the real MainWindowViewModel (the
/// ITestController) feed ResultsViewModel, whose ExportPdf command hands the PDF to ISaveAndViewPdf.
/// </summary>
public class ResultsExportTests
{
    // A 4x2 pixel PNG, used for the chart images and the signing symbol.
    static readonly byte[] Png = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAQAAAACCAIAAADwyuo0AAAAEElEQVR4nGOQszkBRwzIHABwmgkR9GMSJAAAAABJRU5ErkJggg==");

    [Fact]
    public async Task ExportedPdfHoldsCustomerCheckpointTitlesMarksNotesAndCharts()
    {
        var job = new ExportJob();
        job.Results.Notes = "Brake force left side checked twice";
        job.Results.IncludeCharts = true;

        using var pdf = await job.Export();

        Assert.Equal(Path.Combine(job.Infrastructure.DocumentsFolder, job.Controller.ResultsFileName), job.Saved.FileName);
        var text = string.Join("\n", pdf.GetPages().Select(p => p.Text));
        foreach (var expected in new[] { "Autohaus Weber", "Hafenstr. 7", "28195 Bremen", "Prüfstelle Nord", "Erika Muster",
                     "Checkpoint1a", "Checkpoint1b", "Checkpoint2", "Checkpoint3", "Checkpoint8", "TotalResult", "SomeTestsFailed",
                     "\u2718", "\u2713", "[Accepted]", "Notes", "Brake force left side checked twice" })
        {
            Assert.Contains(expected, text);
        }
        Assert.Equal(2, pdf.GetPages().Sum(p => p.GetImages().Count()));
        Assert.True(job.Controller.ResultsExported);
    }

    // The results here fill the first page so far that the signature takes a page of its own.
    [Fact]
    public async Task WithCertificateThePdfCarriesAValidSignature()
    {
        using var rsa = RSA.Create(2048);
        var request = new CertificateRequest("CN=Erika Muster", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        using var certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(30));
        var symbol = Path.Combine(AppContext.BaseDirectory, "SigningSymbol.png");
        using var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
        store.Open(OpenFlags.ReadWrite);
        store.Add(certificate);
        File.WriteAllBytes(symbol, Png);
        try
        {
            var job = new ExportJob();
            job.Settings.SelectedCert = certificate.Thumbprint;
            for (var i = 0; i < 25; i++)
            {
                job.Controller.Results[(int)Checkpoint.ConnectionEstablishment4]!.AddItem(new CheckpointItem("Step", "done", true));
            }

            using var pdf = await job.Export();

            Assert.True(pdf.TryGetForm(out var form));
            var field = Assert.Single(form.GetFields().OfType<AcroSignatureField>());
            Assert.Equal(pdf.NumberOfPages, field.PageNumber);
            Assert.Contains($"Report {pdf.NumberOfPages}/{pdf.NumberOfPages}", pdf.GetPage(pdf.NumberOfPages).Text);
            var cms = SignedContent(job.Saved.Bytes!);
            cms.CheckSignature(verifySignatureOnly: true);
            Assert.Equal(certificate.Thumbprint, cms.SignerInfos[0].Certificate!.Thumbprint);
            Assert.Matches(@"/Location\s*\(Bremen\)", Encoding.Latin1.GetString(job.Saved.Bytes!));
            Assert.True(job.Controller.ResultsExported);
        }
        finally
        {
            store.Remove(certificate);
            File.Delete(symbol);
        }
    }

    [Fact]
    public async Task EmptyNotesAndChartsOffStillExport()
    {
        var job = new ExportJob();
        job.Results.Notes = string.Empty;
        job.Results.IncludeCharts = false;

        using var pdf = await job.Export();

        var text = string.Join("\n", pdf.GetPages().Select(p => p.Text));
        Assert.Contains("Autohaus Weber", text);
        Assert.DoesNotContain("Notes", text);
        Assert.Empty(pdf.GetPages().SelectMany(p => p.GetImages()));
        Assert.True(job.Controller.ResultsExported);
    }

    // Checkpoint 3's chart is drawn without checkpoint 2's, and a note line broken inside a long word keeps every
    // character.
    [Fact]
    public async Task Checkpoint3ChartAloneAndALongNoteWordAreKept()
    {
        var job = new ExportJob();
        File.Delete(Path.Combine(job.Infrastructure.AppDataDirectory, "chart2.png"));
        job.Results.Notes = new string('#', 120);
        job.Results.IncludeCharts = true;

        using var pdf = await job.Export();

        Assert.Single(pdf.GetPages().SelectMany(p => p.GetImages()));
        Assert.Equal(120, pdf.GetPages().Sum(p => p.Text.Count(c => c == '#')));
    }

    // The CMS signature in /Contents, checked against the bytes that /ByteRange names.
    static SignedCms SignedContent(byte[] file)
    {
        var match = Regex.Match(Encoding.Latin1.GetString(file), @"/ByteRange\s*\[\s*(\d+)\s+(\d+)\s+(\d+)\s+(\d+)\s*\]");
        Assert.True(match.Success);
        var r = Enumerable.Range(1, 4).Select(i => int.Parse(match.Groups[i].Value)).ToArray();
        Assert.Equal(file.Length, r[2] + r[3]);
        var signed = file.AsSpan(r[0], r[1]).ToArray().Concat(file.AsSpan(r[2], r[3]).ToArray()).ToArray();
        // The hex string is padded with zeros after the encoded signature.
        var contents = Convert.FromHexString(Encoding.ASCII.GetString(file, r[1] + 1, r[2] - r[1] - 2));
        AsnDecoder.ReadEncodedValue(contents, AsnEncodingRules.BER, out _, out _, out var length);
        var cms = new SignedCms(new ContentInfo(signed), detached: true);
        cms.Decode(contents.AsSpan(0, length));
        return cms;
    }

    /// <summary>
    /// One test's chain with a results set as the checkpoints leave it: the customer, the auditor, a
    /// failed and an accepted finding, chart images in the app data folder and a results file name.
    /// </summary>
    sealed class ExportJob
    {
        public TempInfrastructure Infrastructure { get; } = new();
        public RecordingMessageService Messages { get; } = new();
        public SavedPdf Saved { get; } = new();
        public SettingsViewModel Settings { get; }
        public MainWindowViewModel Controller { get; }
        public ResultsViewModel Results { get; }

        public ExportJob()
        {
            var loader = new NumberedTitles();
            var aggregator = new EventAggregator();
            var provider = new SettingsProvider(NullLogger<SettingsProvider>.Instance);
            var database = new NoDatabase();
            var settings = new Settings();
            var device = new TestDevice();
            // The program's links, never activated: unlicensed, the controller opens none.
            var welvalix = new WelvalixService(device, settings);
            Settings = new SettingsViewModel(NullLogger<SettingsViewModel>.Instance, Messages, loader, aggregator, device,
                provider, new NoLicence(), database, database, Infrastructure, settings);
            Controller = new MainWindowViewModel(NullLogger<MainWindowViewModel>.Instance, new NoNavigation(), loader, aggregator,
                database, Messages, provider, Infrastructure, database, Settings, welvalix);
            Results = new ResultsViewModel(NullLogger<ResultsViewModel>.Instance, loader, Messages, Infrastructure, Settings,
                aggregator, Controller, welvalix, Saved);

            Settings.Organization = "Prüfstelle Nord";
            Settings.FirstName = "Erika";
            Settings.LastName = "Muster";
            Settings.Zip = "28195";
            Settings.City = "Bremen";
            var customer = Controller.Customer!;
            customer.CustomerName = "Autohaus Weber";
            customer.Street = "Hafenstr.";
            customer.HouseNumber = "7";
            Controller.DutIdentificationResult!.AddItem(new CheckpointItem("Manufacturer", "ACME", true, false, true));
            // CP1 leaves its own result in its slot when it finishes.
            Controller.Results[(int)Checkpoint.ConstitutionAndProtocol1] = new CheckpointResult(loader.GetString("Checkpoint1b"));
            Controller.Results[(int)Checkpoint.Plausibility2]!.AddItem(new CheckpointItem("Speed", "no increase", false, false, true));
            Controller.Results[(int)Checkpoint.PlausibilityPlateTestStand3]!.AddItem(new CheckpointItem("Plate", "left only", false, true, true));
            Controller.ResultsFileName = "ACME-R1-TL.pdf";
            File.WriteAllBytes(Path.Combine(Infrastructure.AppDataDirectory, "chart2.png"), Png);
            File.WriteAllBytes(Path.Combine(Infrastructure.AppDataDirectory, "chart3.png"), Png);
        }

        // Attaches the results step, runs its export command and opens what was handed on.
        public async Task<PdfDocument> Export()
        {
            Results.GetStorageFilePathAsync = name => Task.FromResult<string?>(Path.Combine(Infrastructure.DocumentsFolder, name));
            Results.Attach();
            Assert.True(Results.ExportPdfCommand.CanExecute(null));
            Results.ExportPdfCommand.Execute(null);
            for (var i = 0; i < 200 && !Controller.ResultsExported && Messages.Shown.Count == 0; i++)
            {
                await Task.Delay(50);
            }
            Assert.Empty(Messages.Shown);
            return PdfDocument.Open(Saved.Bytes);
        }
    }

    // Checkpoint titles led by their number, as the chart headers are found by it, and a page title with
    // the page and the page count; any other key stands for itself.
    sealed class NumberedTitles : IResourceLoader
    {
        public string GetString(string resourceName) => resourceName switch
        {
            "PdfTitle" => "Report {0}/{1}",
            _ when resourceName.StartsWith("Checkpoint") => $"{resourceName["Checkpoint".Length..]} {resourceName}",
            _ => resourceName
        };
    }

    sealed class TestDevice : IDevice
    {
        public string SystemInfo => "Linux test host";
        public string NetmanAddress => "127.0.0.1";
    }

    // Not licensed: the controller then opens no NETMAN link.
    sealed class NoLicence : ILicensing
    {
        public event EventHandler? MaxDaysOffline { add { } remove { } }
        public bool CanChangeLicense => false;
        public bool IsBgMode => false;
        public string LastMessage => string.Empty;
        public LicenseActionResult LastActionResult => LicenseActionResult.Ok;
        public string Licensee => string.Empty;
        public LicenseState LicenseState => LicenseState.NotLicensed;
        public DateTime ValidUntil => DateTime.MinValue;
        public Task ValidateLicense() => Task.CompletedTask;
        public Task ActivateLicense(string activationKey) => Task.CompletedTask;
        public Task ReleaseLicense() => Task.CompletedTask;
        public Task PublishAnalytics(string? userName, string? os, string? userEmail) => Task.CompletedTask;
    }

    sealed class NoDatabase : IDatabaseAccess, IDatabaseUpdate
    {
        public string Errors => string.Empty;
        public bool LoadDataFromFile(string fileName) => false;
        public IEnumerable<DatabaseItem> Get(string manufacturer) => [];
        public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType, string model, string version) => [];
        public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType, string model, string version, string typeLabel) => [];
        public Task<DatabaseInfo?> RunUpdate(int currentVersion, string databaseDirectory, string infoUrl, bool forceDownload) =>
            Task.FromResult<DatabaseInfo?>(null);
    }

    sealed class NoNavigation : ICheckpointNavigation
    {
        public bool Cp0Enabled => false;
        public bool Cp1Enabled => false;
        public bool Cp2Enabled => false;
        public bool Cp3Enabled => false;
        public bool Cp4Enabled => false;
        public bool Cp5Enabled => false;
        public bool Cp6Enabled => false;
        public bool Cp7Enabled => false;
        public bool Cp8Enabled => false;
        public bool NetmanEnabled => false;
        public bool TotalResultEnabled => false;
        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged { add { } remove { } }
        public void Init(CheckpointResult[] resultData) { }
        public void UpdateNavigation(bool isLicensed, bool isBgMode, bool isPlateTester, bool dutConnected, bool hasNetman) { }
    }
}
