using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using BELVORO.Data.Tests;
using BELVORO.Data.ViewModel;
using BELVORO.ViewModel;
using Microsoft.Extensions.DependencyInjection;
using MvvmGen.Events;
using Xunit;

namespace BELVORO.Tests;

/// <summary>
/// The settings page, the customer entry, Delete/Restart and the checkpoint menu as the container wires them.
/// </summary>
public class SettingsCustomerNavigationTests
{
    [Fact]
    public void ProfileIsSavedOnlyWithNameAndOrganisation()
    {
        using var sp = TestServices.Create();
        var settings = sp.GetRequiredService<SettingsViewModel>();
        var path = sp.GetRequiredService<IInfrastructure>().SettingsFilePath;
        (settings.FirstName, settings.LastName, settings.City) = ("Ada", "Lovelace", "Berlin");
        Assert.False(settings.SaveSettingsCommand.CanExecute(null));
        settings.Organization = "Test GmbH";
        Assert.True(settings.SaveSettingsCommand.CanExecute(null));

        settings.SaveSettingsCommand.Execute(null);
        Settings? saved = null;
        Assert.True(SpinWait.SpinUntil(() => File.Exists(path) && (saved = sp.GetRequiredService<ISettingsProvider>().ReadSettings(path)).City != "", 5000));
        Assert.Equal(("Ada", "Lovelace", "Test GmbH", "Berlin"), (saved!.FirstName, saved.LastName, saved.Organization, saved.City));
    }

    [Fact]
    public void ReleaseNotesNeedTheInternet()
    {
        // The notes come from the download server; here every request goes to a closed port on this machine
        // instead (loopback requests of other tests bypass it).
        var proxy = System.Net.Http.HttpClient.DefaultProxy;
        System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy("http://127.0.0.1:9", BypassOnLocal: true);
        try
        {
            using var sp = TestServices.Create();
            var messages = sp.GetRequiredService<RecordingMessageService>();
            sp.GetRequiredService<SettingsViewModel>().ShowReleaseNotesCommand.Execute(null);
            Assert.True(SpinWait.SpinUntil(() => messages.Shown.Count > 0, 5000));
            Assert.Equal(("Error", "InternetRequired"), messages.Shown[0]);
        }
        finally
        {
            System.Net.Http.HttpClient.DefaultProxy = proxy;
        }
    }

    [Fact]
    public void LanguageAndModeChoicesReachTheirListeners()
    {
        using var sp = TestServices.Create();
        var settings = sp.GetRequiredService<SettingsViewModel>();
        var main = sp.GetRequiredService<MainWindowViewModel>();
        var cp1 = sp.GetRequiredService<Cp1ViewModel>();
        var languages = new Recorder<LanguageHasChangedEvent>(sp);
        string? culture = null;
        settings.LanguageHasChanged = c => culture = c;

        settings.LanguageIndex = (int)Language.German;
        Assert.Equal(("de-DE", "de-DE"), (culture, languages.Events[^1].Culture));

        // Recurring inspection uses the result slots of checkpoints 2 and 3 only, the assessing body those up to 8.
        settings.ModeIndex = (int)Mode.RecurringInspection;
        Assert.Equal((Mode.RecurringInspection, false, true), (settings.Mode, cp1.IsBgMode, cp1.IsWpMode));
        Assert.Equal([true, true, true, false, false, false, false, false], main.Results.Take(8).Select(r => r is not null));
        settings.ModeIndex = (int)Mode.AssessingBody;
        Assert.True(cp1.IsBgMode);
        Assert.All(main.Results.Take(8), Assert.NotNull);
    }

    [Fact]
    public void SigningCertificatesAreTheUnexpiredOnesWithAKey()
    {
        using var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
        store.Open(OpenFlags.ReadWrite);
        X509Certificate2 Make(string name, int days, bool key)
        {
            using var rsa = RSA.Create(2048);
            var request = new CertificateRequest($"CN={name}", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var made = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-2), DateTimeOffset.Now.AddDays(days));
            var stored = key ? X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pfx), null, X509KeyStorageFlags.Exportable)
                             : X509CertificateLoader.LoadCertificate(made.RawData);
            store.Add(stored);
            return stored;
        }
        X509Certificate2[] certs = [Make("cptests-valid", 30, true), Make("cptests-expired", -1, true), Make("cptests-nokey", 30, false)];
        try
        {
            using var sp = TestServices.Create();
            var settings = sp.GetRequiredService<SettingsViewModel>();
            Assert.Equal(("NotUsed", "[]"), (settings.MyCerts[0].SubjectName, settings.MyCerts[0].Thumbprint));
            Assert.Equal(["cptests-valid"], settings.MyCerts.Select(c => c.SubjectName).Where(n => n.StartsWith("cptests-")));

            settings.SelectedCert = certs[0].Thumbprint;
            Assert.Equal(certs[0].Thumbprint, sp.GetRequiredService<Settings>().CertificateThumbprint);
        }
        finally
        {
            foreach (var cert in certs)
            {
                store.Remove(cert);
            }
        }
    }

    [Fact]
    public void CustomerIsClearedSkippedAndRestarted()
    {
        using var sp = TestServices.Create();
        var main = sp.GetRequiredService<MainWindowViewModel>();
        var messages = sp.GetRequiredService<RecordingMessageService>();
        var navigations = new Recorder<NavigateToEvent>(sp);
        // The customer page takes the same customer that the main window and the results use.
        var customer = sp.GetRequiredService<CustomerViewModel>();
        Assert.Same(main.Customer, customer);
        void Fill() => (customer.CustomerName, customer.Supplement, customer.Street, customer.HouseNumber, customer.Zip, customer.City) =
            ("Garage", "Hall 2", "Main Street", "5", "12345", "Town");

        Fill();
        customer.ClearCommand.Execute(null);
        Assert.All(new[] { customer.CustomerName, customer.Supplement, customer.Street, customer.HouseNumber, customer.Zip, customer.City }, Assert.Empty);
        customer.SkipEntryCommand.Execute(null);
        Assert.Equal([Checkpoint.ConstitutionAndProtocol1], navigations.Events.Select(e => e.Checkpoint));

        // Delete/Restart asks before results that were not exported are lost; no keeps everything.
        Fill();
        main.Results[1]!.AddItem(new CheckpointItem("Plausibility", "DisplayedValuesArePlausible", true));
        var results = sp.GetRequiredService<ResultsViewModel>();
        messages.Answer = false;
        results.DeleteRestartCommand.Execute(null);
        Assert.Equal(("DataLoss", "ReallyReset"), Assert.Single(messages.Shown));
        Assert.Equal("Garage", customer.CustomerName);
        Assert.Single(main.Results[1]!.Items);

        messages.Answer = true;
        results.DeleteRestartCommand.Execute(null);
        Assert.Empty(customer.CustomerName);
        Assert.Empty(main.Results[1]!.Items);
        Assert.Equal(Checkpoint.Customer0, navigations.Events[^1].Checkpoint);

        // Exported results go without the question.
        main.ResultsExported = true;
        results.DeleteRestartCommand.Execute(null);
        Assert.Equal(2, messages.Shown.Count);
        Assert.Equal(3, navigations.Events.Count);
    }

    [Fact]
    public void MenuOpensTheCheckpointsInTheirOrder()
    {
        var navigation = new CheckpointNavigation();
        var results = Enumerable.Range(0, 10).Select(i => new CheckpointResult($"{i}")).ToArray();
        navigation.Init(results);
        // The menu binds through the interface and follows its changes.
        var changed = new List<string?>();
        ((ICheckpointNavigation)navigation).PropertyChanged += (_, e) => changed.Add(e.PropertyName);
        bool[] Open() => [navigation.Cp1Enabled, navigation.Cp2Enabled, navigation.Cp3Enabled, navigation.Cp4Enabled,
                          navigation.Cp5Enabled, navigation.Cp6Enabled, navigation.Cp7Enabled, navigation.Cp8Enabled];
        void Finish(int slot, bool passed = true)
        {
            results[slot].AddItem(new CheckpointItem("t", null, passed));
            results[slot].Finished = true;
        }

        // Unlicensed nothing opens; licensed checkpoint 1 and the results open, the NETMAN page with a NETMAN.
        navigation.UpdateNavigation(false, true, true, true, true);
        Assert.Equal(new bool[8], Open());
        Assert.False(navigation.TotalResultEnabled);
        navigation.UpdateNavigation(true, false, false, true, false);
        Assert.Equal([true, false, false, false, false, false, false, false], Open());
        Assert.Equal((true, true, false, CheckpointColor.Default), (navigation.Cp0Enabled, navigation.TotalResultEnabled, navigation.NetmanEnabled, navigation.Cp1Color));
        Assert.Contains(nameof(navigation.Cp1Enabled), changed);
        navigation.UpdateNavigation(true, false, false, true, true);
        Assert.True(navigation.NetmanEnabled);

        // Checkpoint 2 needs checkpoint 1 finished and a DUT connected; a failed checkpoint 1 shows red.
        Finish(0, passed: false);
        navigation.UpdateNavigation(true, false, false, false, true);
        Assert.False(navigation.Cp2Enabled);
        navigation.UpdateNavigation(true, false, false, true, true);
        Assert.Equal((true, CheckpointColor.Red), (navigation.Cp2Enabled, navigation.Cp1Color));

        // Checkpoint 3 only for plate testers; checkpoints 4 to 8 only for the assessing body, one after another
        // (4 after 3 on a plate tester, 7 and 8 together after 6).
        Finish(1);
        navigation.UpdateNavigation(true, false, true, true, true);
        Assert.Equal([true, true, true, false, false, false, false, false], Open());
        Assert.Equal(CheckpointColor.Green, navigation.Cp2Color);
        navigation.UpdateNavigation(true, true, true, true, true);
        Assert.False(navigation.Cp4Enabled);
        navigation.UpdateNavigation(true, true, false, true, true);
        Assert.Equal([true, true, false, true, false, false, false, false], Open());
        Finish(3);
        Finish(4);
        Finish(5);
        navigation.UpdateNavigation(true, true, false, true, true);
        Assert.Equal([true, true, false, true, true, true, true, true], Open());
        navigation.UpdateNavigation(true, false, false, true, true);
        Assert.Equal([true, true, false, false, false, false, false, false], Open());
    }
}
