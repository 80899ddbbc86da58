using BELVORO.Data.Enums;
using BELVORO.Data.Interfaces;
using BELVORO.Data.ViewModel;
using BELVORO.ViewModel;
using DatabaseUpdate;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace BELVORO.Tests;

/// <summary>
/// The licence jobs through LicenseManager and SettingsViewModel as the app wires them. The licence library is a
/// stand-in for a server that refuses everything; the dialogs' parts are played by their view models.
/// </summary>
public class LicensingTests
{
    // The start also updates the database: asked on loopback, where nothing answers.
    private static ServiceProvider Create() => TestServices.Create(replace: s => s.AddTransient<IDatabaseUpdate>(p =>
        new LoopbackDatabaseUpdate(ActivatorUtilities.CreateInstance<DatabaseUpdater>(p), "http://127.0.0.1:9/database-info.json")));

    [Fact]
    public async Task ValidationAtStartLeavesTheAppUnlicensedWithTheRefusal()
    {
        using var sp = Create();
        var settings = sp.GetRequiredService<SettingsViewModel>();
        var main = sp.GetRequiredService<MainWindowViewModel>();
        var navigation = (CheckpointNavigation)sp.GetRequiredService<ICheckpointNavigation>();
        // Begins as a licensed run left it (settings, window, menu), so that the refusal must take it back.
        settings.IsLicensed = true;
        settings.Licensee = main.Licensee = "Org - A B";
        settings.LicenseValidUntil = DateTime.MaxValue;
        main.IsLicensed = true;
        navigation.UpdateNavigation(true, false, false, false, false);

        settings.Update();
        await Poll.Until(() => settings.DatabaseUpdateResult != string.Empty);

        var licensing = sp.GetRequiredService<ILicensing>();
        Assert.Equal(LicenseState.NotLicensed, licensing.LicenseState);
        Assert.NotEmpty(licensing.LastMessage);
        Assert.Equal(licensing.LastMessage, settings.LicenseState);
        Assert.Equal((false, "", DateTime.MinValue, 1, false),
            (settings.IsLicensed, settings.Licensee, settings.LicenseValidUntil, settings.ModeIndex, settings.ModeIsEnabled));
        // LicenseHasChangedEvent reached the main window's view model and the menu.
        Assert.Equal((false, ""), (main.IsLicensed, main.Licensee));
        Assert.False(navigation.Cp1Enabled);
    }

    [Fact]
    public async Task KeysKeptFromAnEarlierRunAreValidatedAtStartAndRefused()
    {
        var store = new QlmLicenseLib.QlmLicense();
        store.StoreKeys("ABCD-EFGH-IJKL", "COMPUTER-KEY");
        try
        {
            using var sp = Create();
            var settings = sp.GetRequiredService<SettingsViewModel>();
            settings.Update();
            await Poll.Until(() => settings.DatabaseUpdateResult != string.Empty);

            // The server saw both keys and refused the licence (without them it answers "no licence key").
            var licensing = sp.GetRequiredService<ILicensing>();
            Assert.Equal(LicenseState.Invalid, licensing.LicenseState);
            Assert.Equal((false, licensing.LastMessage), (settings.IsLicensed, settings.LicenseState));
        }
        finally
        {
            store.DeleteKeys();
        }
    }

    [Fact]
    public async Task ActivationNeedsProfileAndKeyAndIsRefused()
    {
        using var sp = Create();
        var settings = sp.GetRequiredService<SettingsViewModel>();
        string? shown = null;
        settings.OpenLicenseDialog = async isLicensed =>
        {
            Assert.False(isLicensed);
            var dialog = sp.GetRequiredService<ActivationDialogViewModel>();
            Assert.False(dialog.ActivateCommand.CanExecute(null));
            dialog.ActivationKey = "";
            Assert.False(dialog.ActivateCommand.CanExecute(null));
            dialog.ActivationKey = "ABCD-EFGH-IJKL";
            Assert.True(dialog.ActivateCommand.CanExecute(null));
            dialog.ActivateCommand.Execute(null);
            await Poll.Until(() => dialog.ActivationResult is not null && !dialog.Waiting);
            shown = dialog.ActivationResult;
        };

        Assert.False(settings.OpenLicensingCommand.CanExecute(null));
        settings.FirstName = "A";
        settings.LastName = "B";
        Assert.False(settings.OpenLicensingCommand.CanExecute(null));
        settings.Organization = "Org";
        Assert.True(settings.OpenLicensingCommand.CanExecute(null));

        settings.OpenLicensingCommand.Execute(null);
        await Poll.Until(() => shown is not null && settings.LicenseState != string.Empty);
        Assert.NotEqual("LicenseActivationSuccess", shown);
        Assert.NotEmpty(shown!);
        Assert.Equal(LicenseState.NotLicensed, sp.GetRequiredService<ILicensing>().LicenseState);
        Assert.False(settings.IsLicensed);
    }

    [Fact]
    public async Task ReleaseIsRefused()
    {
        using var sp = Create();
        var settings = sp.GetRequiredService<SettingsViewModel>();
        // Begins behind the licence check: the state a successful validation would have left.
        settings.IsLicensed = true;
        string? shown = null;
        settings.OpenLicenseDialog = async isLicensed =>
        {
            Assert.True(isLicensed);
            var dialog = sp.GetRequiredService<DeactivationDialogViewModel>();
            dialog.DeactivateCommand.Execute(null);
            await Poll.Until(() => dialog.DeactivationResult is not null && !dialog.Waiting);
            shown = dialog.DeactivationResult;
        };

        settings.OpenLicensingCommand.Execute(null);
        await Poll.Until(() => shown is not null && settings.LicenseState != string.Empty);
        Assert.NotEqual("LicenseDeactivationSuccess", shown);
        // The licensing button re-validates, which the server refuses as well.
        Assert.False(settings.IsLicensed);
        Assert.Equal(LicenseState.NotLicensed, sp.GetRequiredService<ILicensing>().LicenseState);
    }
}
