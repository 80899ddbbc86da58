/*
 * Shows a UPS management card's web interface in an embedded browser. The view model comes from
 * the app service provider, and every navigation runs initialization, settings, then source
 * selection in that order. An error while starting the browser or applying settings hides the
 * browser and shows the error panel. An error while picking the source only blanks the page.
 */
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Threading.Tasks;
using BELVORO.Data.ViewModel;

// To learn more about WinUI, the WinUI project structure,
// and more about our project templates, see: http://aka.ms/winui-project-info.

namespace BELVORO.Pages
{
    public sealed partial class NetmanPage : Page
    {
        public MainWindowViewModel ViewModel { get; }
        public NetmanPage()
        {
            // GetService returns null if MainWindowViewModel is not registered, so
            // AttachNetmanSource checks ViewModel for null.
            ViewModel = App.GetService<MainWindowViewModel>();
            this.InitializeComponent();
        }


        async Task TryAttachDevTools()
        {

            try
            {
                await WebView.EnsureCoreWebView2Async();
                WebView.CoreWebView2.Settings.AreDevToolsEnabled = false;

                WebView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;

                WebView.CoreWebView2.Settings.IsStatusBarEnabled = false;
                // This runs only after the settings are applied. Its own catch means a loading
                // failure leaves the browser visible on a blank page, not the error panel.
                await AttachNetmanSource();
            }
            catch
            {
                WebView.Visibility = Microsoft.UI.Xaml.Visibility.Collapsed;
                ErrorBlock.Visibility = Microsoft.UI.Xaml.Visibility.Visible;
            }
        }

        protected override async void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            await TryAttachDevTools();
        }

        async Task AttachNetmanSource()
        {
            try
            {

                await WebView.EnsureCoreWebView2Async();

                if (ViewModel == null || string.IsNullOrEmpty(ViewModel.NetmanAddress))
                {
                    WebView.Source = new Uri("about:blank");
                    return;

                }

                // Both flags must be true. A connected card whose notifications are not working
                // still gets the outdated-version notice.
                if (ViewModel.NetmanConnected && ViewModel.NetmanNotificationIsWorking)
                {
                    
                    WebView.Source = new Uri($"http://{ViewModel.NetmanAddress}:23231");

                }
                else
                {
                    WebView.NavigateToString("<HTML><BODY><H1>Outdated version</H1><P>NETMAN Version " + ViewModel.NetmanVersion + " is not supported, please update to NETMAN 4 and later!</P></BODY></HTML>");

                    
                }
            }
            catch
            {
                WebView.Source = new Uri("about:blank");
            }
        }
    }
}
