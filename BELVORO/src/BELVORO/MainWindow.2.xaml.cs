/*
 * Hosts the application's main window: it restores the saved window position and size, wires a
 * NavigationView to a frame of checkpoint pages, and saves the window bounds again on close. Pages
 * are reached three ways: menu clicks through NavigateTo, NavigateToEvent messages from the event
 * aggregator, and the first load, which picks settings, CP0 or CP1. Frame_Navigated then syncs the
 * menu selection, header and status bar to whatever page the frame shows. The startup maximize is
 * deferred to the first activation and guarded by _isMaximized.
 */
using BELVORO.Data;
using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using BELVORO.Data.ViewModel;
using Microsoft.Extensions.Logging;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;
using MvvmGen.Events;
using WinRT.Interop;

namespace BELVORO;

public sealed partial class MainWindow : Window, IEventSubscriber<LicenseHasChangedEvent, NavigateToEvent, LanguageHasChangedEvent>
{
	private readonly AppWindow _appWindow;
	private readonly ILogger<MainWindow> _logger;
	private readonly SettingsViewModel _settings;

	/// <summary>
	/// Set once the saved maximized state has been applied, so later activations do not maximize
	/// the window again.
	/// </summary>
	private bool _isMaximized;

	#region Checkpoint to Page-Type mapping

	/// <summary>
	/// Single lookup table used in three directions: tag to page in NavigateTo, checkpoint to page
	/// in the NavigateToEvent handler, and page to tag in Frame_Navigated. The settings page is not
	/// listed here and is handled separately by its "settings" tag.
	/// </summary>
	private readonly List<(string navItemTag, Type page, Checkpoint checkpoint)> _navItems = [
		("CP0", typeof(Pages.Customer), Checkpoint.Customer),
		("CP1", typeof(Pages.Checkpoint1), Checkpoint.Checkpoint1),
		("CP2", typeof(Pages.Checkpoint2), Checkpoint.Checkpoint2),
		("CP3", typeof(Pages.Checkpoint3), Checkpoint.Checkpoint3),
		("CP4", typeof(Pages.Checkpoint4), Checkpoint.Checkpoint4),
		("CP5", typeof(Pages.Checkpoint5), Checkpoint.Checkpoint5),
		("CP6", typeof(Pages.Checkpoint6), Checkpoint.Checkpoint6),
		("CP7", typeof(Pages.Checkpoint7), Checkpoint.Checkpoint7),
		("CP8", typeof(Pages.Checkpoint8), Checkpoint.Checkpoint8),
		("TotalResults", typeof(Pages.ResultsPage), Checkpoint.ResultsPage),
		("NETMAN", typeof(Pages.NetmanPage), Checkpoint.NetmanPage),
	];

	#endregion

	#region Properties

	public MainWindowViewModel? ViewModel { get; }

	#endregion

	#region Constructor

	public MainWindow(IEventAggregator eventAggregator,
					  ILogger<MainWindow> logger,
					  MainWindowViewModel viewModel,
					  SettingsViewModel settings)
	{
		// Any failure during construction is logged as critical and rethrown, so the window is
		// never returned half-initialized.
		try
		{
			_logger = logger;
			_logger?.LogDebug("> MainWindow");

			// Must run before rootNavigation, rootGrid or frame are used below, because those
			// named elements only exist after it.
			this.InitializeComponent();

			#region Initialize window metadata, position, and size

			_appWindow = GetAppWindow();
			_appWindow.Title = "WELVALIX-LiveStream-Validator";
			_appWindow.SetIcon("welvalix.ico");

			_settings = settings;
			// Saved coordinates are applied only if they land on a current display, so a window
			// saved on a monitor that is now unplugged opens at its default place.
			if (ValidatePosition(_settings.X, _settings.Y, _settings.Maximized))
				_appWindow.Move(new(_settings.X, _settings.Y));
			// The size is checked through the bottom-right corner. With X=100, Y=50, Width=800 and
			// Height=600, the point (900, 650) must lie on a display before the resize is applied.
			if (_settings?.Width > 0 && _settings?.Height > 0 && ValidatePosition((_settings?.X ?? 0) + _settings!.Width, (_settings?.Y ?? 0) + _settings!.Height, _settings.Maximized))
				_appWindow.Resize(new(_settings!.Width, _settings!.Height));

			this.ViewModel = viewModel;

			#endregion

			rootNavigation.DataContext = this.ViewModel;
			rootGrid.Loaded += MainWindow_Loaded;
			this.Closed += MainWindow_Closed;
			// The saved maximized state is applied on activation rather than here.
			this.Activated += (s, a) => OnActivated();

			#region Subscribe to events on EventAggregator

			eventAggregator.RegisterSubscriber(this);

			#endregion

			_logger?.LogDebug("< MainWindow");
		}
		catch (Exception e)
		{
			_logger?.LogCritical("{e}", e.ToString());
			throw;
		}
	}

	#endregion

	#region Methods

	#region Position & Size

	/// <summary>
	/// Checks if position is available on a display, otherwise window could be outside screen bounds and could not be moved using the keyboard
	/// </summary>
	private bool ValidatePosition(int x, int y, bool maximized)
	{
		// DisplayAreaFallback.None makes the lookup return null for a point outside every display
		// instead of snapping to the nearest one.
		DisplayArea? display = DisplayArea.GetFromPoint(new(x, y), DisplayAreaFallback.None);
		if (display == null && maximized)
		{
			// A maximized window's origin usually sits a few pixels beyond the display edge, so
			// the point is nudged 16 pixels inward and tried again. For example, x=-8 becomes 8,
			// and x=1912 becomes 1896.
			if (x > -8)
				x -= 16;
			else
				x += 16;
			if (y > -8)
				y -= 16;
			else
				y += 16;
			display = DisplayArea.GetFromPoint(new(x, y), DisplayAreaFallback.None);
		}
		return display != null && display.DisplayId.Value != 0;
	}

	#endregion

	#region Event subscriptions

	public void OnEvent(LicenseHasChangedEvent eventData)
	{
		// For example, a licensee "ACME" gives the title "WELVALIX-LiveStream-Validator [ACME]";
		// an empty licensee leaves the bare title.
		_appWindow.Title = !string.IsNullOrEmpty(eventData.Licensee) ? $"WELVALIX-LiveStream-Validator [{eventData.Licensee}]" : "WELVALIX-LiveStream-Validator";
	}

	public void OnEvent(NavigateToEvent eventData)
	{
		_logger?.LogDebug("NavigateToEvent {Checkpoint}", eventData.Checkpoint);
		var item = _navItems.FirstOrDefault(i => i.checkpoint == eventData.Checkpoint);
		var navItem = item.page;

		// Skips navigation to the page already shown, so repeated events add no duplicate
		// back-stack entries.
		if (frame.CurrentSourcePageType == navItem)
			return;

		frame.Navigate(navItem, null, new EntranceNavigationTransitionInfo());
	}

	#endregion

	#region Window handle

	private AppWindow GetAppWindow()
	{
		var windowHandle = WindowNative.GetWindowHandle(this);
		var windowId = Microsoft.UI.Win32Interop.GetWindowIdFromWindow(windowHandle);

		return AppWindow.GetFromWindowId(windowId);
	}

	#endregion

	#region NavigationView

	private void NavigationView_ItemInvoked(NavigationView sender, NavigationViewItemInvokedEventArgs args)
	{
		string navItemTag;

		if (args.IsSettingsInvoked)
			navItemTag = "settings";
		else if (args.InvokedItemContainer != null)
			navItemTag = args.InvokedItemContainer.Tag.ToString();
		else
			return;

		NavigateTo(navItemTag, args.RecommendedNavigationTransitionInfo);
	}

	private void RootNavigation_Loaded(object sender, RoutedEventArgs e)
	{
		// Subscribed before the first navigation below, so the initial page already updates the
		// selection and header.
		frame.Navigated += Frame_Navigated;

		// Unlicensed users are sent to settings. Licensed users go to CP1 if a customer name is
		// already set, otherwise to CP0 to enter one.
		if (this.ViewModel?.IsLicensed != true)
		{
			rootNavigation.SelectedItem = rootNavigation.SettingsItem;
			NavigateTo("settings", new EntranceNavigationTransitionInfo());
		}
		else
		{
			_appWindow.Title = !string.IsNullOrEmpty(this.ViewModel.Licensee) ? $"WELVALIX-LiveStream-Validator [{this.ViewModel.Licensee}]" : "WELVALIX-LiveStream-Validator";

			rootNavigation.SelectedItem = rootNavigation.MenuItems[0];

			var customerName = this.ViewModel?.Customer is Data.ViewModel.CustomerViewModel c
									? c.CustomerName
									: null;
			NavigateTo(!string.IsNullOrEmpty(customerName) ? "CP1" : "CP0", new EntranceNavigationTransitionInfo());
		}
		_logger?.LogDebug("finished");
	}

	private void MainWindow_Loaded(object sender, RoutedEventArgs e)
	{
		this.ViewModel?.Loaded();
	}

	private void Frame_Navigated(object sender, NavigationEventArgs e)
	{
		// Update IsBackEnabled only when fame navigation has finished to keep the correct transition animation on back navigation.
		rootNavigation.IsBackEnabled = frame.CanGoBack;

		// The status grid is hidden on the settings page and shown on every other page.
		if (frame.SourcePageType == typeof(Pages.SettingsPage))
		{
			rootNavigation.SelectedItem = rootNavigation.SettingsItem;
			statusGrid.Visibility = Visibility.Collapsed;
		}
		else if (frame.SourcePageType != null)
		{
			var item = _navItems.FirstOrDefault(p => p.page == e.SourcePageType);
			// Selected items are looked up in both the main and the footer menu lists, matched on
			// their tag.
			var navItem = rootNavigation.MenuItems.OfType<NavigationViewItem>().FirstOrDefault(n => n.Tag.Equals(item.navItemTag))
						  ?? rootNavigation.FooterMenuItems.OfType<NavigationViewItem>().FirstOrDefault(n => n.Tag.Equals(item.navItemTag));

			if (navItem != null)
				rootNavigation.SelectedItem = navItem;

			statusGrid.Visibility = Visibility.Visible;
		}

		// Update the header with the selected item content
		rootNavigation.Header = ((NavigationViewItem)rootNavigation.SelectedItem).Content?.ToString();
		_logger?.LogDebug("{SourcePageType}", e.SourcePageType);
	}

	private void NavigateTo(string navItemTag, Microsoft.UI.Xaml.Media.Animation.NavigationTransitionInfo e)
	{
		_logger?.LogDebug("{NavItemTag}", navItemTag);
		Type _page = null;
		// "settings" is resolved here because SettingsPage has no entry in _navItems.
		if (navItemTag == "settings")
		{
			_page = typeof(Pages.SettingsPage);
		}
		else
		{
			var item = _navItems.FirstOrDefault(p => p.navItemTag.Equals(navItemTag));
			_page = item.page;
		}

		// Prevent duplicate entries in the backstack.
		if (frame.CurrentSourcePageType == _page)
			return;

		frame.Navigate(_page, null, e);
	}
	#endregion

	#region External OnEvent call

	/// <summary>
	/// Takes no action; present only to satisfy the subscriber interface.
	/// </summary>
	public void OnEvent(LanguageHasChangedEvent eventData)
	{
	}

	#endregion

	#region Activation & Closing

	private void OnActivated()
	{
		if (_isMaximized || _settings is null || !_settings.Maximized)
			return;

		if (this._appWindow.Presenter is OverlappedPresenter p)
		{
			p.Maximize();
			_isMaximized = true;
		}
	}

	private void MainWindow_Closed(object sender, WindowEventArgs args)
	{
		SaveWindowSettings();
	}

	private async void SaveWindowSettings()
	{
		// Nothing is saved when the presenter is not an OverlappedPresenter or the window is
		// minimized, so a minimized window's bounds never overwrite the last good values.
		if (this._appWindow.Presenter is not OverlappedPresenter p)
			return;

		if (p.State == OverlappedPresenterState.Minimized || _settings is null)
			return;

		_settings.Height = _appWindow.Size.Height;
		_settings.Width = _appWindow.Size.Width;
		_settings.X = _appWindow.Position.X;
		_settings.Y = _appWindow.Position.Y;
		// Stored so that the next startup's OnActivated can maximize the window again.
		_settings.Maximized = p.State == OverlappedPresenterState.Maximized;

		await _settings.SaveSettings();

		_logger?.LogDebug("X={X}, Y={Y}, Width={Width}, Height={Height}, Maximized={Maximized}", _settings.X, _settings.Y, _settings.Width, _settings.Height, _settings.Maximized);
	}

	#endregion

	#endregion
}
