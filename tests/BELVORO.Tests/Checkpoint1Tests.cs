using BELVORO.Data.Enums;
using BELVORO.Data.Interfaces;
using BELVORO.Data.LiveStream;
using BELVORO.Data.Model;
using BELVORO.Data.Tests;
using BELVORO.Data.ViewModel;
using CyneRa.AwnCore;
using Microsoft.Extensions.DependencyInjection;
using Netman;
using Xunit;

namespace BELVORO.Tests;

/// <summary>
/// A NETMAN stand-in with a device under test on it, and the program's container linked to that NETMAN with its three
/// links up. The rig begins behind the licence check: it sets the licensed state that a successful validation would
/// have left (SettingsViewModel.IsLicensed = true); nothing passes the check itself.
/// </summary>
internal sealed class LiveRig : IDisposable
{
    public NetmanServer Netman { get; } = new(0);
    public DeviceUnderTest Device { get; }
    public ServiceProvider Services { get; }
    public SettingsViewModel Settings { get; }
    public MainWindowViewModel Main { get; }
    public RecordingMessageService Messages { get; }

    public LiveRig(PumpContext ui, Action<DeviceUnderTest>? setup = null)
    {
        Netman.Start();
        // 20 packets a second: a rate the ±15 % check measures reliably on a loaded machine.
        Device = new DeviceUnderTest(port: Netman.Port) { RunSeconds = 0, MaxResolution = 20 };
        setup?.Invoke(Device);
        Device.Online = true;
        Services = TestServices.Create(Netman.Port);
        Settings = Services.GetRequiredService<SettingsViewModel>();
        Settings.IsLicensed = true;
        Messages = Services.GetRequiredService<RecordingMessageService>();
        Main = Services.GetRequiredService<MainWindowViewModel>();
        var links = Services.GetRequiredService<IWelvalixService>();
        Assert.True(ui.RunUntil(() => Device.IsConnected && Main.NetmanConnected && Main.NetmanNotificationIsWorking
                                      && links.SecondaryService.ServiceState == AwnServiceState.Connected));
    }

    /// <summary>Checkpoint 1 attached as its page does, with the rig's device found and selected.</summary>
    public Cp1ViewModel AttachCp1(PumpContext ui)
    {
        var cp1 = Services.GetRequiredService<Cp1ViewModel>();
        cp1.Attach();
        Assert.True(ui.RunUntil(() => Main.Dut?.DLoc == Device.DLoc && Main.Dut.TypeLabel.Length > 0));
        return cp1;
    }

    public void Dispose()
    {
        var links = Services.GetRequiredService<IWelvalixService>();
        links.PrimaryService.Active = links.SecondaryService.Active = links.NotificationService.Active = false;
        Device.Dispose();
        Services.Dispose();
        Netman.Dispose();
    }
}

public class Checkpoint1Tests
{
    [Fact]
    public void ProtocolTestRunsEveryPhaseAgainstTheDevice()
    {
        using var ui = PumpContext.Install();
        // Four devices on their own NETMANs, run side by side: a conforming one, one with a guideline version the
        // guideline does not know, one whose answer to a too high resolution is not -MaxResolution, and a 4-wheel
        // plate tester (two packets a number, one error reply) in workshop mode with the type database.
        using var good = new LiveRig(ui);
        using var guideline = new LiveRig(ui, d => d.GuidelineVersion = "01.3");
        using var error = new LiveRig(ui, d => d.ErrorValue = -10);
        using var plate = new LiveRig(ui, d => (d.ServiceType, d.Model, d.ProductVersion) = (DutType.PlateBrake4, "PLT-2", "2.1"));
        using var aborted = new LiveRig(ui);
        var file = Path.Combine(plate.Services.GetRequiredService<IInfrastructure>().AppDataDirectory, "database-1.blob");
        File.WriteAllBytes(file, DatabaseTests.Blob(DatabaseTests.Csv));
        Assert.True(plate.Services.GetRequiredService<IDatabaseAccess>().LoadDataFromFile(file));
        plate.Settings.ModeIndex = (int)Mode.RecurringInspection;
        var runs = new[] { good, guideline, error, plate }.Select(rig => (Rig: rig, Cp1: rig.AttachCp1(ui))).ToArray();
        // The page offers the type label before the production date; the label is looked up before the date is set.
        var cp1Plate = runs[3].Cp1;
        cp1Plate.ComboTypeLabelSelected = "TL-P";
        (cp1Plate.ProductionYear, cp1Plate.ProductionMonth) = (2021, 6);
        Assert.Equal((BpsType.Bps2011NewInterface, false), (plate.Main.Dut!.BpsType, plate.Main.Dut.IsExpired));
        foreach (var (_, cp1) in runs)
        {
            Assert.True(cp1.StartProtocolTestCommand.CanExecute(null));
            cp1.StartProtocolTestCommand.Execute(null);
        }
        // A test deleted while it runs stays ended: no timeout of its phase goes on with it or finishes it.
        var cp1Aborted = aborted.AttachCp1(ui);
        cp1Aborted.StartProtocolTestCommand.Execute(null);
        cp1Aborted.DeleteRestartCommand.Execute(null);
        // Packets that reach it after the delete, here from a stream started before the device is found again, are no
        // findings of the test.
        var abortedPrimary = aborted.Services.GetRequiredService<IWelvalixService>().PrimaryService;
        abortedPrimary.Send(new AwnLivestreamController().CreateCommand(aborted.Device.DLoc, "start", false, abortedPrimary.DLoc, 20), true);
        Assert.True(ui.RunUntil(() => runs.All(r => r.Cp1.ShowTotalResult), 60000));

        // Every phase of the conforming device passes, the checkpoint result takes slot 0 and the identification
        // rows describe the device.
        var cp1Good = runs[0].Cp1;
        var items = cp1Good.Result!.Items.Select(i => (i.Title, i.Description, i.Valid)).ToList();
        Assert.All(items, i => Assert.True(i.Valid, $"{i.Title}: {i.Description}"));
        Assert.Equal(["StartStop", "Resolution3", "Resolution10", "ResolutionMax", "ResolutionError", "SingleTarget", "AllTargets", "TransmittedValues"],
            items.Select(i => i.Title).Distinct());
        Assert.Equal(Expected.Order(), items.Where(i => i.Title != "TransmittedValues").Select(i => i.Description!).Distinct().Order());
        Assert.Equal(3, items.Count(i => i.Description == "ResTestOK"));
        Assert.True(cp1Good.ProtocolPassed);
        Assert.Same(cp1Good.Result, good.Main.Results[0]);
        Assert.True(good.Main.Results[0]!.Finished);
        Assert.StartsWith("Stand-in-SIM-1-", good.Main.ResultsFileName);
        var rows = good.Main.DutIdentificationResult!.Items.ToDictionary(i => i.Title, i => (i.Description, i.Valid));
        Assert.Equal((good.Device.DLoc, true), rows["DUT"]);
        Assert.Equal(("01.2", true), rows["GuidelineVersion"]);
        Assert.Equal(("20", true), rows["MaxResolution"]);
        Assert.Equal(("02.00", true), rows["NetworkProtocolVersion"]);
        Assert.Equal("Rollerbrake", rows["ServiceType"].Description);
        Assert.Equal(("127.0.0.1", true), rows["IPAddress"]);
        Assert.Contains("guideline=01.2", rows["ServInfo"].Description);
        // A roller tester skips checkpoint 3 with its "n/a" pass.
        Assert.False(good.Main.ShowCp3);
        Assert.Equal(("n/a", true), good.Main.Results[2]!.Items.Select(i => (i.Title, i.Valid)).Single());

        // A guideline version other than 01.2 fails its identification row while the protocol still passes.
        var cp1Guideline = runs[1].Cp1;
        Assert.True(cp1Guideline.ProtocolPassed);
        Assert.Contains(guideline.Main.DutIdentificationResult!.Items, i => i is { Title: "GuidelineVersion", Description: "01.3", Valid: false });
        Assert.False(cp1Guideline.Passed);

        // An error answer of -10 from a device with maximum resolution 20 fails the error phase.
        var cp1Error = runs[2].Cp1;
        Assert.False(cp1Error.ProtocolPassed);
        var failed = Assert.Single(cp1Error.Result!.Items, i => !i.Valid);
        Assert.Equal(("ResolutionError", "MaxResFailedError"), (failed.Title, failed.Description));

        // The 4-wheel plate tester passes every phase, the error phase with its one reply.
        Assert.True(cp1Plate.ProtocolPassed, string.Join("; ", cp1Plate.Result!.Items.Where(i => !i.Valid).Select(i => $"{i.Title}: {i.Description}")));

        Assert.False(cp1Aborted.ShowTotalResult);
        Assert.Empty(cp1Aborted.Result!.Items);
    }

    private static readonly List<string> Expected = ["StartStopWorking", "TimeStampValid", "ResTestOK", "MaxResOkError",
        "DataReceivedOnSelectedReceiver", "DataReceivedOnFirstReceiver", "DataReceivedOn2Receiver"];
}
