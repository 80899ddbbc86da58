/*
 * Holds the settings page's code: it keeps the page cached across navigation, shows an activation
 * or deactivation dialog based on the license flag, sets the app's primary language override, and
 * opens a file beside the running assembly with its default app.
 */
using BELVORO.Data;
using BELVORO.Data.Interfaces;
using BELVORO.Data.Resources;
using BELVORO.Data.ViewModel;
using BELVORO.Dialogs;
using BELVORO.Messages;
using BELVORO.Navigation;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml.Controls;
using System.Diagnostics;
using Windows.Globalization;

namespace BELVORO.Pages
{
    public sealed partial class SettingsPage : Page
    {
        public SettingsViewModel ViewModel { get; }

        public SettingsPage()
        {
            InitializeComponent();
            // Enabled caching reuses this page instance and its state on later navigations instead
            // of constructing a new page.
            this.NavigationCacheMode = Microsoft.UI.Xaml.Navigation.NavigationCacheMode.Enabled;
        }

        /// <summary>
        /// False shows the activation dialog and true shows deactivation; each dialog needs this
        /// page's XamlRoot to appear in the right window.
        /// </summary>
        private async Task _UpdateIsLicensed(bool isLicensed)
        {
            if (!isLicensed)
            {
                var dialog = new BELVORO.Dialogs.ActivationDialog()
                {
                    XamlRoot = this.XamlRoot
                };

                await dialog.ShowAsync();
            }
            else
            {
                var dialog = new BELVORO.Dialogs.DeactivationDialog()
                {
                    XamlRoot = this.XamlRoot
                };

                await dialog.ShowAsync();
            }
        }

        private void _SetLanguage(string language)
        {
            // The override is written only when it differs from the current value.
            if (language != ApplicationLanguages.PrimaryLanguageOverride)
            {
                ApplicationLanguages.PrimaryLanguageOverride = language;
            }
        }

        /// <summary>
        /// A null directory or a missing file does nothing; the task is already complete on return.
        /// </summary>
        private Task _OpenInGlory(string path)
        {
            String location = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            if (location != null)
            {
                var quickReferenceLink = Path.Combine(location, path);

                if (File.Exists(quickReferenceLink))
                {
                    var processStartInfo = new ProcessStartInfo()
                    {
                        FileName = quickReferenceLink,
                        UseShellExecute = true
                    };

                    // UseShellExecute hands the file to the shell, which opens it with its
                    // associated application.
                    Process.Start(processStartInfo);
                }
            }

            return Task.CompletedTask;
        }
    }
}
