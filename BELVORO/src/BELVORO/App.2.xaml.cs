/*
 * Part of the App class: it builds the dependency-injection container, starts logging and
 * licensing at launch, shows the main window, and implements IMessageService with dialogs over
 * that window's content. OnLaunched reads every service from the static ServiceProvider, so hj
 * must already have built it. The licensing MaxDaysOffline event routes through hi onto the
 * window's dispatcher queue, shows a license error, then exits the app. The void message methods
 * queue the async ones on the same dispatcher queue and return at once.
 */
using System.Threading.Tasks;
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using BELVORO.Data.Parser;
using BELVORO.Data.ViewModel;
using BELVORO.Data.LiveStream;
using BELVORO.Data.Provider;
using BELVORO.Infrastructure;
using BELVORO.ViewModel;
using MvvmGen.Events;
using NLog.Extensions.Logging;
using System.Runtime.CompilerServices;
using Microsoft.UI.Xaml;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using System;
using BELVORO.Dialogs;
using App.Licensing;
using DatabaseUpdates;
using Services;

namespace BELVORO;

/// <summary>
///     Provides application-specific behavior to supplement the default Application class.
/// </summary>
public partial class App : Application, IMessageService
{
  /// <summary>
  /// Supplies the localized license-error texts and the Yes/No button captions.
  /// </summary>
  private readonly Windows.ApplicationModel.Resources.ResourceLoader gy;

  private IInfrastructure gz;
  private ILogger<App> ha;
  private ILicensing hb;
  private SettingsViewModel hc;
  /// <summary>
  /// Stays null until OnLaunched resolves it; while null, every message method shows nothing.
  /// </summary>
  private MainWindow hd;

  /// <summary>
  /// Filled by hj; OnLaunched resolves the logger, settings, licensing and main window from it.
  /// </summary>
  public static ServiceProvider ServiceProvider { get; private set; }

  /// <summary>
  ///     Invoked when the application is launched.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  protected override void OnLaunched(LaunchActivatedEventArgs e)
  {
    try
    {
      // If ServiceProvider is still null this throws, and the catch below ends the process without
      // a log entry, because ha is still null.
      ha = ServiceProvider.GetService<ILogger<App>>();
      
      ha?.LogInformation("---------------- New log started on {MachineName} ----------------", Environment.MachineName);
      
      hc = ServiceProvider.GetService<SettingsViewModel>();
      gz = ServiceProvider.GetService<IInfrastructure>();

      ha?.LogInformation("AppData={AppDataDirectory}", gz?.AppDataDirectory);

      hb = ServiceProvider.GetService<ILicensing>();

      ha?.LogInformation("init licensing");
      // The offline-limit handler is attached only when both licensing and settings resolved.
      if (hb != null && hc != null)
      {
        hb.MaxDaysOffline += hi;
        hc.Update();

        ha?.LogInformation("IsLicensed={IsLicensed}/{LicenseValidUntil}, Database={DatabaseVersion}, Version={LsVersion}",
                           hc.IsLicensed, hc.LicenseValidUntil, hc.DatabaseVersion, hc.LsVersion);
      }

      hd = ServiceProvider.GetService<MainWindow>();
      hd?.Activate();
      ha?.LogInformation("MainWindows activated");
    }
    catch (Exception ex)
    {
      ha?.LogError("{ex}", ex);
      // Ends the process at once, so the app never keeps running half started.
      Environment.FailFast(ex.Message);
    }
  }
  
  [MethodImpl(MethodImplOptions.NoInlining)]
  void hi(object sender, EventArgs e)
  {
    // Moves the work onto the main window's UI thread, since dialogs must be shown there; with no
    // window nothing is queued and the app does not exit.
    hd?.DispatcherQueue.TryEnqueue(ShowMessage);
  }
  
  [MethodImpl(MethodImplOptions.NoInlining)]
  async void ShowMessage()
  {
    // Exit runs only after the dialog closes; if the dialog throws, ShowMessageAsync logs it and
    // returns, so the app still exits.
    await ShowMessageAsync(gy.GetString("LicenseError"), gy.GetString("MaxDaysExceeded"));
    Current.Exit();      
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  void hj()
  {
    var sc = new ServiceCollection();

    // logging
    sc.AddLogging(builder =>
      {
        builder.AddNLog();
      }
    );

    // adding helper classes for data binding/events
    sc.AddSingleton<IEventAggregator, EventAggregator>();

    // settings,
    sc.AddSingleton<Settings>();
    sc.AddSingleton<SettingsViewModel>();
    sc.AddSingleton<ISettingsProvider, SettingsProvider>();

    // licensing
    sc.AddSingleton<ILicensing, LicenseManager>();

    // MainWindowViewModel as singleton, also serves as ITestController
    sc.AddSingleton<MainWindowViewModel>();
    // Forwards to the MainWindowViewModel registration so both service types share one instance
    // instead of creating a second view model.
    sc.AddSingleton<ITestController>(sp => sp.GetRequiredService<MainWindowViewModel>());

    // main window
    sc.AddSingleton<MainWindow>();

    // adding interfaces
    sc.AddSingleton<IInfrastructure, Infrastructure.Infrastructure>();
    sc.AddSingleton<IWelvalixService, WelvalixService>();
    sc.AddSingleton<IDatabaseAccess, CsvDatabaseAccess>();
    sc.AddSingleton<NetworkConfigParser>();
    sc.AddSingleton<IResourceLoader, ResourceProvider>();
    sc.AddSingleton<AwnLivestreamController>();
    sc.AddSingleton<LiveStreamParser>();

    sc.AddSingleton<ICheckpointNavigation, CheckpointNavigation>();
    sc.AddSingleton<IDevice, DeviceInfo2>();
    sc.AddSingleton<ISaveAndViewPdf, PdfSaveAndView>();

    // Transient ViewModels
    sc.AddTransient<DeactivationDialogViewModel>();
    sc.AddTransient<ActivationDialogViewModel>();
    sc.AddTransient<Cp1ViewModel>();
    sc.AddTransient<Cp2ViewModel>();
    sc.AddTransient<Cp3ViewModel>();
    sc.AddTransient<Cp4ViewModel>();
    sc.AddTransient<Cp5ViewModel>();
    sc.AddTransient<Cp6ViewModel>();
    sc.AddTransient<Cp7ViewModel>();
    sc.AddTransient<Cp8ViewModel>();
    sc.AddTransient<ResultsViewModel>();
    sc.AddTransient<IDatabaseUpdate, DatabaseUpdater>();
    // Registered as transient, yet every resolve returns this same App instance.
    sc.AddTransient<IMessageService>(_ => this);

    ServiceProvider = sc.BuildServiceProvider();
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private void OnUnhandledException(object sender, Microsoft.UI.Xaml.UnhandledExceptionEventArgs e)
  {
    ha?.LogError("Unhandled exception: {e}", e.Exception);

    // The inner exception is logged as a second entry.
    if (e.Exception.InnerException != null)
    {
      ha?.LogError("Unhandled exception: {e}", e.Exception.InnerException);
    }
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public async Task ShowMessageAsync(string title, string message)
  {
    ha?.LogInformation("{Title}: {Message}", title, message);

    // Without a main window the message is only logged.
    if (hd != null)
    {
      try
      {
        var messageDialog = new MessageDialog(hd.Content);
        await messageDialog.ShowMessage(title, message);
      }
      catch (Exception ex)
      {
        ha?.LogError("{ex}", ex);
      }
    }
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public async Task<bool> ShowYesNoMessageAsync(string title, string message)
  {
    // Stays false when there is no window or the dialog throws, so callers read a failure as "No".
    var result = false;
    if (hd != null)
    {
      try
      {
        var messageDialog = new MessageDialog(hd.Content);
        result = await messageDialog.ShowYesNoMessage(title, message, gy.GetString("Yes"), gy.GetString("No"));
      }
      catch (Exception ex)
      {
        ha?.LogError("{ex}", ex);
      }
    }

    ha?.LogInformation("{Title}: {Message} => result = {Result}", title, message, result);

    return result;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public void ShowMessage(string title, string message)
  {
    // Returns before the dialog is shown; nothing waits for it to close.
    hd?.DispatcherQueue.TryEnqueue(async () => await ShowMessageAsync(title, message));
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public void ShowYesNoMessage(string title, string message, Action<bool> callback)
  {
    hd?.DispatcherQueue.TryEnqueue(async () =>
                                   {
                                     // The callback runs on the UI thread after the dialog closes,
                                     // and is never called when there is no main window.
                                     callback(await ShowYesNoMessageAsync(title, message));
                                   });
  }
}
