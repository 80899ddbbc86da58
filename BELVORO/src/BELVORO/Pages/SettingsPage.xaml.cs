/*
 * Supplies the code-behind for the settings page, which binds to one shared settings view model.
 * It switches the app language, opens the activation or deactivation dialog depending on licence
 * state, and opens documents stored beside the executing assembly.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using BELVORO.Data;
using BELVORO.Data.ViewModel;
using BELVORO.Dialogs;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using WinRT.Interop;
using Windows.Globalization;

namespace BELVORO.Pages;

public sealed partial class SettingsPage : Page
{
    public SettingsPage()
    {
        InitializeComponent();

        // The view model calls back into the page for the language, the licence dialog and opening files.
        if (ViewModel is not null)
        {
            ViewModel.LanguageHasChanged = OnLanguageSelectionChanged;
            ViewModel.OpenLicenseDialog = ShowLicensingDialogAsync;
            ViewModel.ShowPdf = LaunchFileAsync;
        }
    }

    /// <summary>
    /// Taken from the container, where it is a singleton, so every page instance binds to the same view model.
    /// </summary>
    public SettingsViewModel ViewModel { get; } = App.GetService<SettingsViewModel>();

    private void OnLanguageSelectionChanged(string value)
    {
        // Only writes the override when it differs, which avoids a redundant assignment.
        if (value != ApplicationLanguages.PrimaryLanguageOverride)
        {
            ApplicationLanguages.PrimaryLanguageOverride = value;
        }
    }

    private async Task ShowLicensingDialogAsync(bool isLicensed)
    {
        // Setting XamlRoot attaches the ContentDialog to this page's window, which WinUI 3
        // requires before ShowAsync.
        if (isLicensed)
        {
            await new DeactivationDialog
                {
                    XamlRoot = XamlRoot
                }
                .ShowAsync();
        }
        else
        {
            await new ActivationDialog
                {
                    XamlRoot = XamlRoot
                }
                .ShowAsync();
        }
    }

    private Task LaunchFileAsync(string filename)
    {
        var directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly()
            .Location);

        // Without a directory, nothing can be resolved, so nothing is launched.
        if (directory is null)
        {
            return Task.CompletedTask;
        }

        var path = Path.Combine(directory, filename);
        // A missing file is silently ignored, and UseShellExecute hands the file to its associated
        // application.
        if (File.Exists(path))
        {
            ProcessStartInfo startInfo = new()
            {
                FileName = path,
                UseShellExecute = true
            };
            Process.Start(startInfo);
        }

        return Task.CompletedTask;
    }
}
