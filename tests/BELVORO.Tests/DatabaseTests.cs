using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using BELVORO.Data.ViewModel;
using DatabaseUpdate;
using Microsoft.Extensions.DependencyInjection;
using MvvmGen.Events;
using Netman;
using Xunit;

namespace BELVORO.Tests;

/// <summary>
/// The type database as the program gets it: database-info.json and the encrypted blob from a download server
/// (here a listener on loopback), decrypted and read by CsvDatabaseAccess, asked by SettingsViewModel and checkpoint 1.
/// </summary>
public class DatabaseTests
{
    internal const string Csv = """
        ServiceType;Manufacturer;Model;Version;Typelabel;HomologationNr;HomologationDate;HomologationBy;Expires;"LastChange"
        Rollerbrake;Stand-in;SIM-1;1.0;TL-A;H-100;01.10.2023;TÜV;;02.10.2023
        Rollerbrake;Stand-in;SIM-1;1.0;TL-B;H-200;01.10.2023;TÜV;01.01.2021;02.10.2023
        Rollerbrake;Stand-in;SIM-1;1.0;TL-C;H-300;01.03.2015;DEKRA;;02.10.2023
        PlateBrake4;Stand-in;PLT-2;2.1;TL-P;H-400;01.03.2015;DEKRA;;02.10.2023
        """;

    [Fact]
    public async Task UpdateFromNewerVersionDownloadsDecryptsAndLoadsTheRows()
    {
        using var server = new DownloadServer();
        server.Info(2);
        using var sp = TestServices.Create();
        var updater = sp.GetRequiredService<IDatabaseUpdate>();
        var access = sp.GetRequiredService<IDatabaseAccess>();
        var dir = sp.GetRequiredService<IInfrastructure>().AppDataDirectory;

        var info = (await updater.RunUpdate(1, dir, server.InfoUrl, false))!;
        Assert.True(info.Updated);
        Assert.Equal(Path.Combine(dir, "database-2.blob"), info.LocalFile);
        Assert.True(access.LoadDataFromFile(info.LocalFile!), access.Errors);
        Assert.Equal(4, access.Get("Stand-in").Count());
        // The service type is matched without case, the rest exactly; dates are German.
        var row = Assert.Single(access.Get("Stand-in", "ROLLERBRAKE", "SIM-1", "1.0", "TL-A"));
        Assert.Equal(("H-100", new DateTime(2023, 10, 1), new DateTime(2023, 10, 2)), (row.HomologationNr, row.HomologationDate, row.LastChange));
        Assert.Empty(access.Get("Stand-in", "Rollerbrake", "SIM-2", "1.0"));

        // The same version with its file present is up to date and downloads nothing; a forced update or a
        // missing file downloads again.
        info = (await updater.RunUpdate(2, dir, server.InfoUrl, false))!;
        Assert.False(info.Updated);
        Assert.Null(info.LastStatus);
        Assert.Equal(1, server.BlobDownloads);
        Assert.True((await updater.RunUpdate(2, dir, server.InfoUrl, true))!.Updated);
        File.Delete(info.LocalFile!);
        Assert.True((await updater.RunUpdate(2, dir, server.InfoUrl, false))!.Updated);
        Assert.Equal(3, server.BlobDownloads);
    }

    [Fact]
    public async Task SettingsReportUpdatedUpToDateHttpErrorAndOffline()
    {
        var server = new DownloadServer();
        server.Info(4);
        using var sp = TestServices.Create(replace: s => s.AddTransient<IDatabaseUpdate>(p =>
            new LoopbackDatabaseUpdate(ActivatorUtilities.CreateInstance<DatabaseUpdater>(p), server.InfoUrl)));
        var settings = sp.GetRequiredService<SettingsViewModel>();
        var changes = new Recorder<DatabaseHasChangedEvent>(sp);

        settings.ForceDatabaseUpdateCommand.Execute(null);
        await Poll.Until(() => settings.DatabaseUpdateResult == "DatabaseUpdated");
        // The update goes on to save the settings; the next update must not write the file at the same time.
        await Task.Delay(300);
        Assert.Equal(4, settings.DatabaseVersion);
        Assert.Equal(4, Assert.Single(changes.Events).Info.Version);
        Assert.NotEmpty(sp.GetRequiredService<IDatabaseAccess>().Get("Stand-in"));

        settings.Update();
        await Poll.Until(() => settings.DatabaseUpdateResult == "DatabaseUptodate");
        Assert.Equal(1, server.BlobDownloads);

        server.InfoStatus = HttpStatusCode.NotFound;
        settings.Update();
        await Poll.Until(() => settings.DatabaseUpdateResult == "Error Status=404 (NotFound)");
        server.InfoStatus = HttpStatusCode.OK;
        server.Info(5);
        server.BlobStatus = HttpStatusCode.InternalServerError;
        settings.Update();
        await Poll.Until(() => settings.DatabaseUpdateResult == "Error Status=500 (InternalServerError)");
        Assert.Equal(4, settings.DatabaseVersion);
        // A downloaded database that fails to load is reported, and the settings keep the loaded version.
        server.BlobStatus = HttpStatusCode.OK;
        server.Csv = Csv.Replace("01.03.2015;DEKRA", "31.02.2015;DEKRA");
        settings.Update();
        await Poll.Until(() => settings.DatabaseUpdateResult == "DatabaseErrorSupport");
        await Task.Delay(300);
        Assert.Equal(4, settings.DatabaseVersion);

        server.Dispose();
        settings.Update();
        await Poll.Until(() => settings.DatabaseUpdateResult == "DatabaseLastChecked");
        Assert.Single(changes.Events);
    }

    [Fact]
    public async Task DamagedBlobAndBadRowAreReportedWithoutCrashing()
    {
        using var sp = TestServices.Create();
        var dir = sp.GetRequiredService<IInfrastructure>().AppDataDirectory;
        var access = sp.GetRequiredService<IDatabaseAccess>();

        // A damaged blob named by the settings at start: the settings page reports it, and the database
        // answers with no rows.
        await sp.GetRequiredService<ISettingsProvider>().SaveSettingsAsync(new Settings { DatabaseVersion = 5 }, Path.Combine(dir, "settings.json"));
        File.WriteAllBytes(Path.Combine(dir, "database-5.blob"), RandomNumberGenerator.GetBytes(37));
        Assert.Equal("DatabaseErrorSupport", sp.GetRequiredService<SettingsViewModel>().DatabaseUpdateResult);
        Assert.Empty(access.Get("Stand-in"));
        Assert.Equal(string.Empty, access.Errors);

        // A row whose date cannot be read fails the load and is named in Errors; the good rows are served.
        var file = Path.Combine(dir, "bad.blob");
        File.WriteAllBytes(file, Blob(Csv.Replace("01.03.2015;DEKRA", "31.02.2015;DEKRA")));
        Assert.False(access.LoadDataFromFile(file));
        Assert.Contains("Line 4, Column HomologationDate", access.Errors);
        Assert.Contains("Line 5, Column HomologationDate", access.Errors);
        Assert.Equal(2, access.Get("Stand-in").Count());
    }

    [Fact]
    public void Checkpoint1ChecksTheDutAgainstTheDatabase()
    {
        using var ui = PumpContext.Install();
        using var rig = new LiveRig(ui);
        using var unlisted = new DeviceUnderTest(port: rig.Netman.Port, dLoc: "DUT2") { Model = "SIM-9" };
        var file = Path.Combine(rig.Services.GetRequiredService<IInfrastructure>().AppDataDirectory, "database-1.blob");
        File.WriteAllBytes(file, Blob(Csv));
        Assert.True(rig.Services.GetRequiredService<IDatabaseAccess>().LoadDataFromFile(file));
        var settings = rig.Settings;
        var cp1 = rig.Services.GetRequiredService<Cp1ViewModel>();
        try
        {
            cp1.Attach();
            var dut = rig.Main.Dut!;
            Assert.True(ui.RunUntil(() => dut.DLoc == "DUT1" && cp1.ComboTypeLabelSelected == "TypeLabelNotListed"));
            Assert.True(dut is { ManufacturerIsValid: true, ModelIsValid: true, TypeIsValid: true, ProductVersionIsValid: true });
            Assert.Equal(string.Empty, cp1.DutComment);

            // The type label gives homologation and BpsType; in BG mode (the settings' default) the production
            // date is this year's and only the homologation is noted.
            Assert.Equal(["TL-A", "TL-B", "TL-C"], cp1.TypeLabels);
            cp1.ComboTypeLabelSelected = "TL-A";
            Assert.Equal(("H-100", new DateTime(2023, 10, 1), BpsType.Bps2021, "AlreadyHomologated"),
                (dut.HomologationNumber, dut.HomologationDate, dut.BpsType, cp1.DutComment));

            // In WP mode the chosen production date meets the expiry and production-window rules.
            settings.ModeIndex = 1;
            cp1.ProductionYear = 2023;
            cp1.ProductionMonth = 6;
            Assert.Equal((BpsType.Bps2021, false, "Bps2021"), (dut.BpsType, dut.IsExpired, cp1.DutComment));
            cp1.ComboTypeLabelSelected = "TL-B";
            Assert.Equal((true, "ApprovalExpired"), (dut.IsExpired, cp1.DutComment));
            cp1.ComboTypeLabelSelected = "TL-C";
            Assert.Equal((BpsType.Bps2011NewInterface, true, "ProdDateNotValid"), (dut.BpsType, dut.IsExpired, cp1.DutComment));
            cp1.ProductionYear = 2021;
            Assert.Equal((false, "Bps2011NewInterface"), (dut.IsExpired, cp1.DutComment));

            // A model the database does not list is marked as such and offers no type label of its own.
            unlisted.Online = true;
            Assert.True(ui.RunUntil(() => rig.Netman.LiveStreamServices.Contains("DUT2")));
            cp1.RefreshDevicesCommand.Execute(null);
            Assert.True(ui.RunUntil(() => cp1.FoundDLocs.Contains("DUT2") && cp1.ComboTypeLabelSelected == "TypeLabelNotListed"));
            cp1.SelectedDevice = "DUT2";
            Assert.True(dut is { DLoc: "DUT2", ManufacturerIsValid: true, ModelIsValid: false, TypeIsValid: false, ProductVersionIsValid: false });
            Assert.Equal(["TypeLabelNotListed"], cp1.TypeLabels);

            // After a database change the same device is checked again: rows of its model that name another
            // service type leave its type invalid.
            cp1.SelectedDevice = "DUT1";
            Assert.True(ui.RunUntil(() => dut is { DLoc: "DUT1", TypeIsValid: true }));
            File.WriteAllBytes(file, Blob(Csv.Replace("Rollerbrake;", "PlateBrake4;")));
            Assert.True(rig.Services.GetRequiredService<IDatabaseAccess>().LoadDataFromFile(file));
            rig.Services.GetRequiredService<IEventAggregator>().Publish(new DatabaseHasChangedEvent(new DatabaseInfo()));
            Assert.True(ui.RunUntil(() => dut is { DLoc: "DUT1", ModelIsValid: true, TypeIsValid: false }));
        }
        finally
        {
            cp1.Detach();
        }
    }

    /// <summary>The blob as the download server holds it: AES with the app's key, the IV in front.</summary>
    internal static byte[] Blob(string csv)
    {
        using var aes = Aes.Create();
        aes.Key = KeyProvider.DeriveDecryptionKey();
        var text = aes.EncryptCbc(Encoding.UTF8.GetBytes(csv), aes.IV);
        return [.. aes.IV, .. text];
    }
}

/// <summary>The app's IDatabaseUpdate, asked at a loopback address instead of the download server's.</summary>
internal sealed class LoopbackDatabaseUpdate(IDatabaseUpdate app, string infoUrl) : IDatabaseUpdate
{
    public Task<DatabaseInfo?> RunUpdate(int currentVersion, string databaseDirectory, string _, bool forceDownload)
        => app.RunUpdate(currentVersion, databaseDirectory, infoUrl, forceDownload);
}

/// <summary>Serves database-info.json and the blob on loopback.</summary>
internal sealed class DownloadServer : IDisposable
{
    private readonly HttpListener _listener = new();
    private string _info = "null";

    public DownloadServer()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Prefix = $"http://127.0.0.1:{port}/";
        _listener.Prefixes.Add(Prefix);
        _listener.Start();
        _ = Task.Run(Serve);
    }

    public string Prefix { get; }
    public string InfoUrl => Prefix + "database-info.json";
    public HttpStatusCode InfoStatus { get; set; } = HttpStatusCode.OK;
    public HttpStatusCode BlobStatus { get; set; } = HttpStatusCode.OK;
    public int BlobDownloads { get; private set; }
    public string Csv { get; set; } = DatabaseTests.Csv;

    public void Info(int version) =>
        _info = $$"""{"version":{{version}},"url":"{{Prefix}}db.blob","created":"2024-05-01T00:00:00","status":null}""";

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync();
            }
            catch (Exception) when (!_listener.IsListening)
            {
                return;
            }
            var blob = context.Request.Url!.AbsolutePath == "/db.blob";
            var body = blob ? DatabaseTests.Blob(Csv) : Encoding.UTF8.GetBytes(_info);
            BlobDownloads += blob ? 1 : 0;
            context.Response.StatusCode = (int)(blob ? BlobStatus : InfoStatus);
            await context.Response.OutputStream.WriteAsync(body);
            context.Response.Close();
        }
    }

    public void Dispose() => _listener.Close();
}
