using BELVORO.Data.Interfaces;
using BELVORO.Data.LiveStream;
using BELVORO.Data.Model;
using BELVORO.Data.Parser;
using BELVORO.Data.Provider;
using BELVORO.Data.Tests;
using BELVORO.Data.ViewModel;
using BELVORO.ViewModel;
using CyneRa.AwnCore;
using DatabaseUpdate;
using Licensing;
using Microsoft.Extensions.DependencyInjection;
using MvvmGen.Events;
using Platform;
using Xunit;

// The live checkpoint tests measure packet rates and timings: they run one class at a time, so that they do not
// share the machine with each other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BELVORO.Tests;

/// <summary>
/// The container as App.ConfigureServices builds it, with the pieces that need the Windows runtime
/// (resources, dialogs, app folders, the PDF viewer) replaced by the test doubles of Fakes.cs, and
/// the three NETMAN links pointed at the port of a test NETMAN.
/// </summary>
public static class TestServices
{
    public static ServiceProvider Create(int netmanPort = AwnService.DefaultPort, Action<IServiceCollection>? replace = null)
    {
        var services = new ServiceCollection();
        services.AddLogging();
        services.AddSingleton<IEventAggregator, EventAggregator>();
        services.AddSingleton<Settings>();
        services.AddSingleton<SettingsViewModel>();
        services.AddSingleton<ISettingsProvider, SettingsProvider>();
        services.AddSingleton<ILicensing, LicenseManager>();
        services.AddSingleton<MainWindowViewModel>();
        services.AddSingleton<ITestController>(sp => sp.GetRequiredService<MainWindowViewModel>());
        services.AddSingleton(sp => sp.GetRequiredService<MainWindowViewModel>().Customer!);
        services.AddSingleton<IInfrastructure, TempInfrastructure>();
        services.AddSingleton<IWelvalixService>(sp =>
        {
            var welvalix = ActivatorUtilities.CreateInstance<WelvalixService>(sp);
            foreach (var service in new[] { welvalix.PrimaryService, welvalix.SecondaryService, welvalix.NotificationService })
            {
                ((AwnService)service).Port = netmanPort;
            }
            return welvalix;
        });
        services.AddSingleton<IDatabaseAccess, CsvDatabaseAccess>();
        services.AddSingleton<NetworkConfigParser>();
        services.AddSingleton<IResourceLoader, KeyResourceLoader>();
        services.AddSingleton<AwnLivestreamController>();
        services.AddSingleton<LiveStreamParser>();
        services.AddSingleton<ICheckpointNavigation, CheckpointNavigation>();
        services.AddSingleton<IDevice, SystemDevice>();
        services.AddSingleton<RecordingMessageService>();
        services.AddSingleton<IMessageService>(sp => sp.GetRequiredService<RecordingMessageService>());
        services.AddTransient<Cp1ViewModel>();
        services.AddTransient<Cp2ViewModel>();
        services.AddTransient<Cp3ViewModel>();
        services.AddTransient<ResultsViewModel>();
        services.AddTransient<IDatabaseUpdate, DatabaseUpdater>();
        services.AddSingleton<ISaveAndViewPdf, SavedPdf>();
        services.AddTransient<DeactivationDialogViewModel>();
        services.AddTransient<ActivationDialogViewModel>();
        // A test may put its own registration over one of the above (the last one wins).
        replace?.Invoke(services);
        return services.BuildServiceProvider();
    }
}

/// <summary>
/// The UI thread as the view models expect it: what is posted to this context runs on the test thread while
/// the test pumps with RunUntil. Install sets it as the test thread's context and Dispose restores the old one.
/// </summary>
public sealed class PumpContext : SynchronizationContext, IDisposable
{
    private readonly System.Collections.Concurrent.BlockingCollection<(SendOrPostCallback Callback, object? State)> _queue = new();
    private readonly SynchronizationContext? _previous = Current;

    public static PumpContext Install()
    {
        var context = new PumpContext();
        SetSynchronizationContext(context);
        return context;
    }

    public override void Post(SendOrPostCallback d, object? state) => _queue.Add((d, state));

    /// <summary>Runs posted work until condition holds; false when timeoutMs passes first.</summary>
    public bool RunUntil(Func<bool> condition, int timeoutMs = 10000)
    {
        var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
        while (!condition())
        {
            var left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
            if (left <= 0)
            {
                return false;
            }
            if (_queue.TryTake(out var work, Math.Min(left, 20)))
            {
                work.Callback(work.State);
            }
        }
        return true;
    }

    public void Dispose() => SetSynchronizationContext(_previous);
}

/// <summary>Records the events of one type that the program's aggregator delivers.</summary>
internal sealed class Recorder<T> : MvvmGen.Events.IEventSubscriber<T>
{
    public Recorder(IServiceProvider sp) => sp.GetRequiredService<IEventAggregator>().RegisterSubscriber(this);
    public List<T> Events { get; } = new();
    public void OnEvent(T eventData) => Events.Add(eventData);
}

internal static class Poll
{
    /// <summary>Waits until the condition holds; fails after the timeout.</summary>
    public static async Task Until(Func<bool> condition, int timeoutMs = 10000)
    {
        var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
        while (!condition())
        {
            Assert.True(DateTime.UtcNow < end, "timed out");
            await Task.Delay(20);
        }
    }
}
