/*
 * Wires up the application's services and shows its main window, and it is also the single place
 * that pops up message and yes/no dialogs for the rest of the program. ConfigureServices builds a
 * static service container, and OnLaunched pulls logging, settings, infrastructure, licensing and
 * the main window from it, so that container must exist before launch. The licensing service's
 * offline-limit event is routed onto the window's UI dispatcher, where a dialog is shown and then
 * the app exits. The dialog methods come in awaitable and fire-and-forget forms, and both need the
 * main window to have been created.
 */
using System;
using System.Threading.Tasks;
using BELVORO.Data.Interfaces;
using BELVORO.Data.LiveStream;
using BELVORO.Data.Model;
using BELVORO.Data.Parser;
using BELVORO.Data.Provider;
using BELVORO.Data.ViewModel;
using BELVORO.Infrastructure;
using BELVORO.ViewModel;
using DatabaseUpdate;
using Licensing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml;
using MvvmGen.Events;
using NLog.Extensions.Logging;
using Platform;
using Windows.ApplicationModel.Resources;

namespace BELVORO
{
	/// <summary>
	///     Provides application-specific behavior to supplement the default Application class.
	/// </summary>
	public partial class App : Application, IMessageService
	{
		/// <summary>
		/// Supplies the localized dialog texts looked up by key, such as the license error title
		/// and the Yes/No button labels.
		/// </summary>
		private readonly ResourceLoader _resourceLoader;
		private IInfrastructure        _infrastructure;
		private ILogger<App>           _logger;
		private ILicensing             _licensing;

		/// <summary>
		/// Set only by ConfigureServices, and OnLaunched reads it with a null-forgiving operator.
		/// If it is still null, the launch fails and the process is killed.
		/// </summary>
		public static Microsoft.Extensions.DependencyInjection.ServiceProvider? ServiceProvider { get; private set; }

		private SettingsViewModel?                                                                                   _settingsViewModel;
		/// <summary>
		/// Every dialog method needs this window for its Content and DispatcherQueue, so until it
		/// is assigned, message requests are logged or silently dropped.
		/// </summary>
		private MainWindow?                                                                                          main;

		public App()
		{
			this.InitializeComponent();
			this.ConfigureServices();
			this.UnhandledException += this.App_UnhandledException;
			this._resourceLoader = new ResourceLoader();
			Loader = this._resourceLoader;
		}

		/// <summary>
		/// The resource loader of the running App, for view models that look up texts themselves.
		/// </summary>
		public static ResourceLoader? Loader { get; private set; }

		/// <summary>
		/// Resolves a service from the container that ConfigureServices built; null if it is not registered.
		/// </summary>
		public static T GetService<T>() where T : class
		{
			return ServiceProvider!.GetService<T>()!;
		}

		/// <summary>
		///     Invoked when the application is launched.
		/// </summary>
		/// <param name="e">Details about the launch request and process.</param>
		protected override void OnLaunched(LaunchActivatedEventArgs e)
		{
			// Any startup failure is logged and then FailFast ends the process at once, without
			// running finally blocks or normal shutdown.
			try
			{
				this._logger = ServiceProvider!.GetService<ILogger<App>>() !;

				this._logger?.LogInformation("---------------- New log started on {MachineName} ----------------", Environment.MachineName);

				this._settingsViewModel = ServiceProvider.GetService<SettingsViewModel>() !;

				this._infrastructure = ServiceProvider.GetService<IInfrastructure>() !;

				this._logger?.LogInformation("AppData={AppDataDirectory}", this._infrastructure?.AppDataDirectory);

				this._licensing = ServiceProvider.GetService<ILicensing>() !;

				this._logger?.LogInformation("init licensing");

				if (this._licensing is not null && this._settingsViewModel is not null)
				{
					// Subscribing happens only when both services resolved; otherwise the
					// offline-limit warning and forced exit never occur.
					this._licensing.MaxDaysOffline += this.OnMaxDaysExceeded;

					this._settingsViewModel.Update();
					this._logger?.LogInformation("IsLicensed={IsLicensed}/{LicenseValidUntil}, Database={DatabaseVersion}, Version={LsVersion}", this._settingsViewModel.IsLicensed, this._settingsViewModel.LicenseValidUntil, this._settingsViewModel.DatabaseVersion, this._settingsViewModel.LsVersion);
				}

				// Resolved last, after licensing is wired, and kept so that later dialogs can
				// attach to its content.
				this.main = ServiceProvider.GetService<MainWindow>() !;

				this.main?.Activate();

				this._logger?.LogInformation("MainWindows activated");
			}
			catch (Exception ex)
			{
				this._logger?.LogError("{ex}", ex);

				Environment.FailFast(ex.Message);
			}
		}

		private void OnMaxDaysExceeded(object sender, EventArgs e)
		{
			// The event may arrive on any thread, so the dialog is queued on the window's UI
			// dispatcher. With no window, nothing is queued and the app keeps running.
			this.main?.DispatcherQueue.TryEnqueue(this.ShowMessage);
		}

		/// <summary>
		/// MessageBox for max days exceeded
		/// </summary>
		private async void ShowMessage()
		{
			// This is async void because it is a dispatcher callback. Exit runs only after the
			// dialog closes, and because ShowMessageAsync swallows dialog errors, the exit still
			// happens.
			await this.ShowMessageAsync(this._resourceLoader.GetString("LicenseError"), this._resourceLoader.GetString("MaxDaysExceeded"));

			Current.Exit();
		}

		/// <summary>
		/// The message is always logged, even when no window exists to show it.
		/// </summary>
		public async Task ShowMessageAsync(string title, string message)
		{
			this._logger?.LogInformation("{Title}: {Message}", title, message);

			if (this.main != null)
			{
				try
				{
					await new BELVORO.Dialogs.MessageDialog(this.main!.Content).ShowMessage(title, message);
				}
				catch (Exception ex)
				{
					this._logger?.LogError("{ex}", ex);
				}
			}
		}

		public async Task<bool> ShowYesNoMessageAsync(string title, string message)
		{
			// Starts as false, so a missing window or a dialog that throws counts as a "No"
			// answer.
			bool result = false;

			if (this.main != null)
			{
				try
				{
					result = await new BELVORO.Dialogs.MessageDialog(this.main.Content).ShowYesNoMessage(title, message, this._resourceLoader.GetString("Yes"), this._resourceLoader.GetString("No"));
				}
				catch (Exception ex)
				{
					this._logger?.LogError("{ex}", ex);
				}
			}

			this._logger?.LogInformation("{Title}: {Message} => result = {Result}", title, message, result);

			return result;
		}

		private void ConfigureServices()
		{
			ServiceCollection   services = new ServiceCollection();

			// Routes Microsoft.Extensions.Logging output to NLog.
			services.AddLogging(builder => ConfigureExtensions.AddNLog(builder));

			services.AddSingleton<IEventAggregator, EventAggregator>();
			services.AddSingleton<Settings>();
			services.AddSingleton<SettingsViewModel>();
			services.AddSingleton<ISettingsProvider, SettingsProvider>();
		
			services.AddSingleton<ILicensing, LicenseManager>();
			
			services.AddSingleton<MainWindowViewModel>();
			// Makes ITestController resolve to the very same MainWindowViewModel singleton instead
			// of creating a second instance.
			services.AddSingleton<ITestController>(sp => sp.GetRequiredService<MainWindowViewModel>());
			// The customer page shows the customer that the main window, the results and Delete/Restart use.
			services.AddSingleton(sp => sp.GetRequiredService<MainWindowViewModel>().Customer!);
			
			services.AddSingleton<MainWindow>();
			
			services.AddSingleton<IInfrastructure, Infrastructure.Infrastructure>();
			services.AddSingleton<IWelvalixService, WelvalixService>();
			services.AddSingleton<IDatabaseAccess, CsvDatabaseAccess>();
			services.AddSingleton<NetworkConfigParser>();
			services.AddSingleton<IResourceLoader, ResourceProvider>();
			services.AddSingleton<AwnLivestreamController>();
			services.AddSingleton<LiveStreamParser>();
			
			services.AddSingleton<ICheckpointNavigation, CheckpointNavigation>();

			services.AddSingleton<IDevice, SystemDevice>();
			services.AddSingleton<ISaveAndViewPdf, PdfSaveViewer>();
			
			// Transient registrations hand out a new view model on every resolve, so no state
			// carries over between dialogs or checkpoint pages.
			services.AddTransient<DeactivationDialogViewModel>();
			services.AddTransient<ActivationDialogViewModel>();

			services.AddTransient<Cp1ViewModel>();
			services.AddTransient<Cp2ViewModel>();
			services.AddTransient<Cp3ViewModel>();
			services.AddTransient<Cp4ViewModel>();
			services.AddTransient<Cp5ViewModel>();
			services.AddTransient<Cp6ViewModel>();
			services.AddTransient<Cp7ViewModel>();
			services.AddTransient<Cp8ViewModel>();
			
			services.AddTransient<ResultsViewModel>();
			services.AddTransient<IDatabaseUpdate, DatabaseUpdater>();
			// The lambda always returns this App instance, so despite being transient every
			// consumer gets the same object.
			services.AddTransient<IMessageService>( sp => this);
			
			ServiceProvider = services.BuildServiceProvider();
		}

		private void App_UnhandledException(object sender, Microsoft.UI.Xaml.UnhandledExceptionEventArgs e)
		{
			this._logger?.LogError("Unhandled exception: {e}", e.Exception);

			// The inner exception is logged on its own as well, so its details appear separately
			// in the log.
			if (e.Exception.InnerException != null)
			{
				this._logger?.LogError("Unhandled exception: {e}", e.Exception.InnerException);
			}
		}

		/// <summary>
		/// Fire-and-forget: it returns before the dialog appears and can be called from any thread.
		/// </summary>
		public void ShowMessage(string title, string message)
		{
			if (this.main != null)
			{
				this.main.DispatcherQueue.TryEnqueue(async () => await this.ShowMessageAsync(title, message));
			}
		}

		public void ShowYesNoMessage(string title, string message, Action<bool> callback)
		{
			// The callback runs on the UI thread after the dialog closes, and it gets false on
			// failure. If main is null, the callback is never invoked.
			this.main?.DispatcherQueue.TryEnqueue(async () =>
			{
				bool result = await this.ShowYesNoMessageAsync(title, message);
				callback(result);
			});
		}
	}
}
