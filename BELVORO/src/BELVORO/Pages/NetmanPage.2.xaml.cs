/*
 * Sets up an embedded WebView2 browser each time the page is navigated to, turning off developer
 * tools, default context menus and the status bar before loading any content. If that setup
 * throws, the browser is hidden and the stack panel shown in its place. Otherwise the page loads
 * content based on the ViewModel: a local HTML notice, the NETMAN address, or a blank page.
 */
using BELVORO.Data.ViewModel;

using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;

namespace BELVORO.Pages;

public sealed partial class NetmanPage : Page
{
    public MainWindowViewModel? ViewModel
    {
        get;
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);

        await NetmanWebViewAsync();
    }

    private async Task NetmanWebViewAsync()
    {
        try
        {
            await NetmanWebView.EnsureCoreWebView2Async();

            NetmanWebView.CoreWebView2.Settings.AreDevToolsEnabled = false;
            NetmanWebView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            NetmanWebView.CoreWebView2.Settings.IsStatusBarEnabled = false;

            await LoadSourceAsync();
        }
        catch
        {
            // Any failure to create the WebView2 core swaps visibility, so the user sees the panel
            // instead of an empty browser.
            NetmanStackPanel.Visibility = Microsoft.UI.Xaml.Visibility.Visible;
            NetmanWebView.Visibility = Microsoft.UI.Xaml.Visibility.Collapsed;
        }
    }

    private async Task LoadSourceAsync()
    {
        try
        {
            await NetmanWebView.EnsureCoreWebView2Async();

            if (ViewModel != null && !string.IsNullOrEmpty(ViewModel.NetmanAddress))
            {
                // Either flag being false gives the same notice, which shows the reported
                // NetmanVersion.
                if (!ViewModel.NetmanConnected || !ViewModel.NetmanNotificationIsWorking)
                {
                    NetmanWebView.NavigateToString($"<HTML><BODY><H1>Outdated version</H1><P>NETMAN Version {ViewModel.NetmanVersion} is not supported, please update to NETMAN 4 and later!</P></BODY></HTML>");
                }
                else
                {
                    NetmanWebView.Source = new Uri($"http://{ViewModel.NetmanAddress}:23231");
                }
            }
            else
            {
                NetmanWebView.Source = new Uri("about:blank");
            }
        }
        catch
        {
            // Any failure here, including an address that makes the URI invalid, leaves a blank
            // page rather than stale content.
            NetmanWebView.Source = new Uri("about:blank");
        }
    }
}
