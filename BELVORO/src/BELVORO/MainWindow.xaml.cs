/*
 * Hosts the checkpoint navigation shell and keeps the window's geometry between sessions. The
 * constructor restores the saved position and size from the settings view model, and OnClose
 * writes them back and saves. Page changes come from menu clicks, the initial load and
 * NavigateToEvent messages. Each resolves a page type through the shared m_Checkpoints table and
 * navigates contentFrame only when the page differs. After every navigation, OnNavigatedToPage
 * syncs the selected menu item, the header and the status bar, while the saved maximized state is
 * applied on first activation.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;

using MvvmGen.Events;

using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using BELVORO.Data.ViewModel;
using BELVORO.Pages;

namespace BELVORO;

/// <summary>
/// Main window hosting the checkpoint navigation.
/// </summary>
public sealed partial class MainWindow : Window, IEventSubscriber<LicenseHasChangedEvent, NavigateToEvent, LanguageHasChangedEvent>
{
    /// <summary>
    /// Obtained from the native window handle in the constructor; every title change, move, resize
    /// and presenter query goes through it.
    /// </summary>
    private readonly Microsoft.UI.Windowing.AppWindow m_AppWindow;

    private readonly ILogger<MainWindow>? m_Logger;
    private readonly SettingsViewModel m_SettingsViewModel;

    /// <summary>
    /// Becomes true once the saved maximized state has been applied, so later activations leave the
    /// window state alone.
    /// </summary>
    private          bool                 positioned = false;

    private readonly MainWindowViewModel viewModel;

    public MainWindow(IEventAggregator eventAggregator, ILogger<MainWindow> logger, MainWindowViewModel viewModel, SettingsViewModel settingsViewModel)
    {
        try
        {
            m_Logger = logger;
            m_Logger?.LogDebug("> MainWindow");
            // Must run before any named element such as navigationView or rootGrid is touched
            // below.
            InitializeComponent();

            // Get app window
            m_AppWindow = GetAppWindow();

            // Customize the window
            m_AppWindow.Title = "WELVALIX-LiveStream-Validator";
            m_AppWindow.SetIcon("welvalix.ico");

            m_SettingsViewModel = settingsViewModel;

            // Position window
            if (IsPointOnDisplay(m_SettingsViewModel.X, m_SettingsViewModel.Y, m_SettingsViewModel.Maximized))
            {
                // The saved top-left corner is used only if it lies on a display; otherwise the
                // default position is kept.
                m_AppWindow.Move(new Windows.Graphics.PointInt32(m_SettingsViewModel.X, m_SettingsViewModel.Y));
            }

            // Resize window
            if (m_SettingsViewModel.Width > 0 && m_SettingsViewModel.Height > 0)
            {
                // The bottom-right corner must also be on a display, e.g. X=100, Y=100, Width=800,
                // Height=600 tests (900,700); a zero width or height skips resizing entirely.
                if (IsPointOnDisplay((m_SettingsViewModel.X + m_SettingsViewModel.Width), (m_SettingsViewModel.Y + m_SettingsViewModel.Height), m_SettingsViewModel.Maximized))
                {
                    m_AppWindow.Resize(new Windows.Graphics.SizeInt32(m_SettingsViewModel.Width, m_SettingsViewModel.Height));
                }
            }

            // View model
            this.viewModel = viewModel;

            // Bind view model
            navigationView.DataContext = ViewModel;

            // Add events
            rootGrid.Loaded += OnRootGridLoaded;
            // Closing stores the geometry, and activation applies the saved maximized state.
            this.Closed += OnClose;
            this.Activated += OnActivated;

            // Registers for all three event types in the interface list; each arrives through its
            // own OnEvent overload.
            eventAggregator.RegisterSubscriber(this);

            m_Logger?.LogDebug("< MainWindow");
        }
        catch (Exception ex)
        {
            // Logs the full exception before rethrowing, so a failed startup is recorded even
            // though the window is never built.
            m_Logger?.LogCritical("{e}", ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// DisplayAreaFallback.None makes GetFromPoint return null for a point off every screen, rather
    /// than the nearest display.
    /// </summary>
    private bool IsPointOnDisplay(int x, int y, bool maximize = false)
    {
        var display = Microsoft.UI.Windowing.DisplayArea.GetFromPoint(new Windows.Graphics.PointInt32(x, y), Microsoft.UI.Windowing.DisplayAreaFallback.None);
        if ((display == null) && maximize)
        {
            // A maximized window lies slightly outside the display, so try once more with a nudged point
            x = (x > -8) ? x - 16 : x + 16;
            y = (y > -8) ? y - 16 : y + 16;
            display = Microsoft.UI.Windowing.DisplayArea.GetFromPoint(new Windows.Graphics.PointInt32(x, y), Microsoft.UI.Windowing.DisplayAreaFallback.None);
        }

        if (display == null)
        {
            return false;
        }

        // Only a found display with a nonzero id counts as on-screen.
        return display.DisplayId.Value != 0;
    }

    public MainWindowViewModel ViewModel => viewModel;

    #region IEventSubscriber<LicenseHasChangedEvent>

    public void OnEvent(LicenseHasChangedEvent eventData)
    {
        // Appends the licensee in brackets when one is set, otherwise shows the plain title;
        // OnLoaded builds the same title.
        m_AppWindow.Title = !string.IsNullOrEmpty(eventData.Licensee) ? $"WELVALIX-LiveStream-Validator [{eventData.Licensee}]" : "WELVALIX-LiveStream-Validator";
    }

    #endregion IEventSubscriber<LicenseHasChangedEvent>

    #region IEventSubscriber<NavigateToEvent>

    public void OnEvent(NavigateToEvent eventData)
    {
        m_Logger?.LogDebug("NavigateToEvent {Checkpoint}", eventData.Checkpoint);
        // Looks up the page by checkpoint value in the same table the menu uses, and navigates
        // only if that page is not already shown.
        var type = m_Checkpoints.FirstOrDefault(n => n.checkpoint == eventData.Checkpoint).PageType;
        if (contentFrame.CurrentSourcePageType != type)
        {
            contentFrame.Navigate(type, null, new EntranceNavigationTransitionInfo());
        }
    }

    #endregion IEventSubscriber<NavigateToEvent>

    private Microsoft.UI.Windowing.AppWindow GetAppWindow()
    {
        // Goes from the WinUI window to its native handle and then to its window id, which is the
        // route to its AppWindow.
        var hWnd     = WinRT.Interop.WindowNative.GetWindowHandle(this);
        var windowId = Microsoft.UI.Win32Interop.GetWindowIdFromWindow(hWnd);
        return Microsoft.UI.Windowing.AppWindow.GetFromWindowId(windowId);
    }

    // Routing

    readonly List<(string navItemTag, Type PageType, Checkpoint checkpoint)> m_Checkpoints =
    [
        ("CP0"         , typeof(Customer)    , Checkpoint.Customer0)
      , ("CP1"         , typeof(Checkpoint1) , Checkpoint.ConstitutionAndProtocol1)
      , ("CP2"         , typeof(Checkpoint2) , Checkpoint.Plausibility2)
      , ("CP3"         , typeof(Checkpoint3) , Checkpoint.PlausibilityPlateTestStand3)
      , ("CP4"         , typeof(Checkpoint4) , Checkpoint.ConnectionEstablishment4)
      , ("CP5"         , typeof(Checkpoint5) , Checkpoint.ConnectionBreak5)
      , ("CP6"         , typeof(Checkpoint6) , Checkpoint.RouterChange6)
      , ("CP7"         , typeof(Checkpoint7) , Checkpoint.NetmanChange7)
      , ("CP8"         , typeof(Checkpoint8) , Checkpoint.ConnectionTest8)
      , ("TotalResults", typeof(ResultsPage) , Checkpoint.Result9)
      , ("NETMAN"      , typeof(NetmanPage)  , Checkpoint.NETMAN10)
    ];

    #region EventHandlers

    private void OnItemInvoked(NavigationView sender, NavigationViewItemInvokedEventArgs args)
    {
        string? navItemTag = null;

        if (args.IsSettingsInvoked)
        {
            navItemTag = "settings";
        }
        else if (args.InvokedItemContainer != null)
        {
            // Settings invocation maps to the reserved tag settings, and other items pass their
            // Tag string.
            navItemTag = args.InvokedItemContainer.Tag.ToString();
        }

        if (navItemTag is not null)
        {
            NavigationFunction(navItemTag, args.RecommendedNavigationTransitionInfo);
        }
    }

    private void OnRootGridLoaded(object sender, RoutedEventArgs e)
    {
        ViewModel?.Loaded();
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // Subscribing here, before the first NavigationFunction call, means the first page also
        // syncs selection, header and status bar.
        contentFrame.Navigated += OnNavigatedToPage;

        // A licensed user with a saved customer name starts at checkpoint 1, and otherwise at the
        // customer page CP0; an unlicensed user is sent to settings.
        if (ViewModel is not null && ViewModel.IsLicensed)
        {
            m_AppWindow.Title = !string.IsNullOrEmpty(this.ViewModel.Licensee) ? $"WELVALIX-LiveStream-Validator [{this.ViewModel.Licensee}]" : "WELVALIX-LiveStream-Validator";

            // Set default selected item
            navigationView.SelectedItem = navigationView.MenuItems[0];

            if (!string.IsNullOrEmpty(ViewModel.Customer?.CustomerName))
            {
                NavigationFunction("CP1", new EntranceNavigationTransitionInfo());
            }
            else
            {
                NavigationFunction("CP0", new EntranceNavigationTransitionInfo());
            }
        }
        else
        {
            navigationView.SelectedItem = navigationView.SettingsItem;
            NavigationFunction("settings", new EntranceNavigationTransitionInfo());
        }

        m_Logger?.LogDebug("finished");
    }

    /// <summary>
    /// Settings maps straight to SettingsPage; every other tag goes through m_Checkpoints, whose
    /// tags must match the Tag values in MainWindow.xaml.
    /// </summary>
    private void NavigationFunction(string? navItemTag, NavigationTransitionInfo transitionInfo)
    {
        Type? currentPageType;
        if (navItemTag == "settings")
        {
            currentPageType = typeof(SettingsPage);
        }
        else
        {
            currentPageType = m_Checkpoints.FirstOrDefault(n => n.navItemTag == navItemTag).PageType;
        }

        m_Logger?.LogDebug("{NavItemTag}", navItemTag);
        // Navigates only when the page changes, so clicking the current item again does nothing.
        if (contentFrame.CurrentSourcePageType != currentPageType)
        {
            contentFrame.Navigate(currentPageType, null, transitionInfo);
        }
    }

    private void OnNavigatedToPage(object sender, NavigationEventArgs e)
    {
        // Sync selected nav item for back/forward
        navigationView.IsBackEnabled = contentFrame.CanGoBack;

        // The settings page hides the status bar, and every other page shows it.
        if (contentFrame.SourcePageType == typeof(SettingsPage))
        {
            navigationView.SelectedItem = navigationView.SettingsItem;
            statusGrid.Visibility       = Visibility.Collapsed;
        }
        else if (contentFrame.SourcePageType is not null)
        {
            // Maps the page type back to its tag, then searches the main menu before the footer,
            // where Results and NETMAN live.
            var item = m_Checkpoints.FirstOrDefault(n => n.PageType == e.SourcePageType);
            var menuItem = navigationView.MenuItems.OfType<NavigationViewItem>()
                                         .FirstOrDefault(n => n.Tag.Equals(item.navItemTag));
            if (menuItem != null)
            {
                navigationView.SelectedItem = menuItem;
            }
            else
            {
                // check footer items
                var footerMenuItem = navigationView.FooterMenuItems.OfType<NavigationViewItem>()
                                                   .FirstOrDefault(n => n.Tag.Equals(item.navItemTag));
                if (footerMenuItem != null)
                {
                    navigationView.SelectedItem = footerMenuItem;
                }
            }

            statusGrid.Visibility = Visibility.Visible;
        }

        // The header takes the selected item's Content text, e.g. Checkpoint 3 for CP3.
        navigationView.Header = ((NavigationViewItem)navigationView.SelectedItem).Content?.ToString();
        m_Logger?.LogDebug("{SourcePageType}", e.SourcePageType);
    }

    #endregion EventHandlers
    public void OnEvent(LanguageHasChangedEvent eventData)
    {
    }

    private async void OnClose(object? sender, WindowEventArgs args)
    {
        if (m_AppWindow.Presenter is Microsoft.UI.Windowing.OverlappedPresenter presenter)
        {
            // A minimized window skips saving, so its minimized size and position never replace
            // the last usable geometry.
            if ((presenter.State != Microsoft.UI.Windowing.OverlappedPresenterState.Minimized) && (m_SettingsViewModel != null))
            {
                m_SettingsViewModel.Height = m_AppWindow.Size.Height;
                m_SettingsViewModel.Width = m_AppWindow.Size.Width;
                m_SettingsViewModel.X = m_AppWindow.Position.X;
                m_SettingsViewModel.Y = m_AppWindow.Position.Y;
                // A maximized window stores its maximized bounds, which can lie slightly
                // off-screen; that is why IsPointOnDisplay nudges the point when Maximized is set.
                m_SettingsViewModel.Maximized = presenter.State == Microsoft.UI.Windowing.OverlappedPresenterState.Maximized;

                await m_SettingsViewModel.SaveSettings();
                m_Logger?.LogDebug("X={X}, Y={Y}, Width={Width}, Height={Height}, Maximized={Maximized}", m_SettingsViewModel.X, m_SettingsViewModel.Y, m_SettingsViewModel.Width, m_SettingsViewModel.Height, m_SettingsViewModel.Maximized);
            }
        }
    }

    private void OnActivated(object sender, WindowActivatedEventArgs args)
    {
        // Only an overlapped presenter can be maximized, and the flag is set only after Maximize
        // has actually run.
        if (positioned == false)
        {
            if ((m_SettingsViewModel != null) && m_SettingsViewModel.Maximized)
            {
                if (m_AppWindow.Presenter is Microsoft.UI.Windowing.OverlappedPresenter presenter)
                {
                    presenter.Maximize();
                    positioned = true;
                }
            }
        }
    }
}
