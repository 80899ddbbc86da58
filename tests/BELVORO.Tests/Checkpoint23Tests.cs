using System.Collections.Concurrent;
using BELVORO.Data.Enums;
using BELVORO.Data.Model;
using BELVORO.Data.ViewModel;
using CyneRa.AwnCore;
using Microsoft.Extensions.DependencyInjection;
using Netman;
using Xunit;

namespace BELVORO.Tests;

/// <summary>
/// Checkpoints 2 and 3 (plausibility) as their pages run them: the device is found and selected on checkpoint 1,
/// then the checkpoint page attaches and the user presses Start, Stop and answers its questions.
/// </summary>
public class Checkpoint23Tests
{
    [Fact]
    public void Checkpoint2StreamsAtMaximumResolutionUntilPacket0()
    {
        using var ui = PumpContext.Install();
        var commands = new ConcurrentQueue<string>();
        using var rig = new LiveRig(ui, d => (d.ServiceType, d.MaxResolution, d.RunSeconds, d.Log) = (DutType.PlateBrake4, 20, 2, commands.Enqueue));
        rig.AttachCp1(ui).Detach();
        var cp2 = rig.Services.GetRequiredService<Cp2ViewModel>();
        cp2.Attach();
        cp2.StartCommand.Execute(null);
        // The run ends with packet 0 on the first axle; the second axle's packet 0 follows it.
        Assert.True(ui.RunUntil(() => cp2.ShowTotalResult && cp2.DataList2.Packets.Any(p => p.Data!.No == 0)));

        // Started at the maximum resolution with the validator's primary link as the target; the axles go to their
        // charts; packet 0 ends the run with the completeness check, and the plausible question opens.
        Assert.Contains($"LSV: <livestream version=\"1.2\"><command>start</command><resolution>20</resolution><target>LSV</target></livestream>", commands);
        Assert.True(cp2.DataList1.Packets.Count > 10);
        Assert.All(cp2.DataList1.Packets, p => Assert.Equal(1, p.Data!.Axle));
        Assert.All(cp2.DataList2.Packets, p => Assert.Equal(2, p.Data!.Axle));
        Assert.True(cp2.QuestionEnabled);
        Assert.Equal(["ResolutionMaxValue", "TransmittedValues", "TransmittedValues", "ReceivedValidData", "ReceivedPacket0", "DisplayedValuesAreNotPlausible"],
            cp2.Result.Items.Select(i => i.Title == "Plausibility" ? i.Description : i.Title));
        Assert.False(rig.Main.Results[1]!.Passed);

        // Each answer replaces the one answer item; the result takes slot 1.
        cp2.ValuesArePlausible = true;
        Assert.Equal(("DisplayedValuesArePlausible", true), (cp2.Result.Items[^1].Description, cp2.Result.Items[^1].Valid));
        Assert.Equal(6, cp2.Result.Items.Count);
        Assert.True(cp2.Passed);
        Assert.Same(cp2.Result, rig.Main.Results[1]);
        Assert.True(rig.Main.Results[1]!.Finished);

        // The device leaving NETMAN during a run is a connection break, and the DUT counts as gone.
        rig.Device.RunSeconds = 0;
        cp2.StartCommand.Execute(null);
        // A new run starts unanswered: the last run's answer is not turned into a failing one.
        Assert.DoesNotContain(cp2.Result.Items, i => i.Description == "DisplayedValuesAreNotPlausible");
        Assert.False(cp2.ShowTotalResult);
        Assert.True(ui.RunUntil(() => cp2.DataList1.Packets.Count > 0));
        rig.Device.Online = false;
        Assert.True(ui.RunUntil(() => cp2.Result.Items.Any(i => i is { Description: "ConnectionBreak", Valid: false })));
        Assert.False(cp2.IsRunning);
        Assert.False(rig.Main.Dut!.IsConnected);
    }

    [Fact]
    public void Checkpoint2EndsOnEveryPathWithItsItems()
    {
        using var sp = TestServices.Create();
        var main = Offline(sp, LsServiceType.Rollerbrake);
        var cp2 = sp.GetRequiredService<Cp2ViewModel>();
        cp2.Attach();

        // Packet 0 carries the speed code of the run's end as a note.
        foreach (var (code, note) in new[] { ("-1", "NoSpeed"), ("-2", "DriveUpSpeed8"), ("-3", "DriveUpSpeed12") })
        {
            cp2.StartCommand.Execute(null);
            cp2.HandlePrimaryReceive(Packet(1));
            cp2.HandlePrimaryReceive(Packet(0, speed: code));
            Assert.Contains(cp2.Result.Items, i => i is { Description: var d, Valid: true, AcceptedValid: true } && d == note);
            Assert.True(cp2.QuestionEnabled);
        }

        // Incomplete values fail the completeness check and keep the question closed.
        cp2.StartCommand.Execute(null);
        cp2.HandlePrimaryReceive(Packet(1, slip: false));
        cp2.HandlePrimaryReceive(Packet(0, slip: false));
        Assert.Contains(cp2.Result.Items, i => i is { Title: "TransmittedValuesIncomplete", Valid: false });
        Assert.DoesNotContain(cp2.Result.Items, i => i.Description == "ReceivedValidData");
        Assert.False(cp2.QuestionEnabled);

        // An error element fails the run.
        cp2.StartCommand.Execute(null);
        cp2.HandlePrimaryReceive(Send("<livestream version=\"1.2\"><error><value>-10</value></error></livestream>"));
        Assert.Contains(cp2.Result.Items, i => i is { Description: "EStoppedWithError", Valid: false });
        Assert.False(cp2.IsRunning);

        // Stopping before packet 0 fails, except for an accepted old roller tester.
        cp2.StartCommand.Execute(null);
        cp2.HandlePrimaryReceive(Packet(1));
        cp2.StopCommand.Execute(null);
        Assert.Contains(cp2.Result.Items, i => i is { Description: "NoPacket0StoppedManually", Valid: false });
        main.Dut!.IsOldImplementation = true;
        main.Dut.IsOldImplementationAccepted = true;
        cp2.StartCommand.Execute(null);
        cp2.HandlePrimaryReceive(Packet(1, version: "1.1"));
        cp2.StopCommand.Execute(null);
        Assert.Contains(cp2.Result.Items, i => i is { Description: "ManualStop", Valid: true });
        Assert.DoesNotContain(cp2.Result.Items, i => i.Description == "NoPacket0StoppedManually");
    }

    [Fact]
    public void Checkpoint3ShowsTheLiveValuesOfAPlateTesterUntilPacket0()
    {
        using var ui = PumpContext.Install();
        using var rig = new LiveRig(ui, d => (d.ServiceType, d.MaxResolution, d.RunSeconds) = (DutType.PlateBrake2, 20, 2));
        rig.AttachCp1(ui).Detach();
        Assert.True(rig.Main.ShowCp3);
        var cp3 = rig.Services.GetRequiredService<Cp3ViewModel>();
        cp3.Attach();
        cp3.StartCommand.Execute(null);
        Assert.True(ui.RunUntil(() => cp3.ShowTotalResult));

        // The value table holds the packets as they came, numbered, with the plate tester's values.
        var rows = cp3.DataList.Packets.ToList();
        Assert.True(rows.Count > 5);
        Assert.Equal(Enumerable.Range(1, rows.Count), rows.Select(p => p.RunningNumber));
        Assert.All(rows.Skip(1), p => Assert.True(p.Data!.Left!.Brakeforce > 0 && p.Data.Right!.Brakeforce > 0 && p.Data.Pedalforce > 0));
        Assert.Equal(["ResolutionMaxValue", "ReceivedValidData", "ReceivedPacket0", "TransmittedValues", "DisplayedValuesAreNotPlausible"],
            cp3.Result.Items.Select(i => i.Title == "Plausibility" ? i.Description : i.Title));
        cp3.ValuesArePlausible = true;
        Assert.True(cp3.Passed);
        Assert.Same(cp3.Result, rig.Main.Results[2]);
    }

    [Fact]
    public void Checkpoint3AsksForTheParkingBrakeWhenStoppedWithoutBrakeForce()
    {
        using var sp = TestServices.Create();
        Offline(sp, LsServiceType.PlateBrake2);
        var cp3 = sp.GetRequiredService<Cp3ViewModel>();
        cp3.Attach();

        cp3.StartCommand.Execute(null);
        cp3.HandlePrimaryReceive(Packet(1, "BRAKE_PLATE", brake: 0));
        cp3.StopCommand.Execute(null);
        Assert.True(cp3.ShowEPB);
        Assert.Contains(cp3.Result.Items, i => i is { Description: "EPBNotAccepted", Valid: false });
        cp3.EPBAccepted = true;
        Assert.Equal(["ResolutionMaxValue", "EPBAccepted"], cp3.Result.Items.Select(i => i.Description));
        Assert.True(cp3.Passed);

        // With brake force in the last packet, on either wheel, a stop before packet 0 fails instead.
        cp3.StartCommand.Execute(null);
        cp3.HandlePrimaryReceive(Packet(1, "BRAKE_PLATE", right: 0));
        cp3.StopCommand.Execute(null);
        Assert.False(cp3.ShowEPB);
        Assert.Contains(cp3.Result.Items, i => i is { Description: "NoPacket0StoppedManually", Valid: false });
    }

    /// <summary>
    /// Without a NETMAN (the tests hand packets to the checkpoint directly): the device that checkpoint 1 would have
    /// selected.
    /// </summary>
    private static MainWindowViewModel Offline(IServiceProvider sp, LsServiceType type)
    {
        var main = sp.GetRequiredService<MainWindowViewModel>();
        (main.Dut!.DLoc, main.Dut.Type, main.Dut.MaxResolution) = ("DUT1", type, 20);
        return main;
    }

    private static AwnSend Send(string xml) => new("DUT1", AwnReferenceId.Livestream, xml);

    private static AwnSend Packet(int no, string type = "BRAKE", double brake = 3500, bool slip = true, string speed = "4.5", string version = "1.2", double? right = null)
    {
        string Wheel(string side, double force) => $"<{side}><brakeforce>{force}</brakeforce>{(slip ? "<slip>12</slip>" : "")}<speed>{speed}</speed><wheel_weight>3200</wheel_weight></{side}>";
        return Send($"<livestream version=\"{version}\"><data><no>{no}</no><type>{type}</type><axle>0</axle>" +
                    $"<time>{DateTime.Now:yyyy-MM-ddTHH:mm:ss}</time><equipment><manufacturer>Stand-in</manufacturer><model>SIM-1</model>" +
                    $"<version>1.0</version></equipment><axle_weight>6350</axle_weight><pedalforce>450</pedalforce>{Wheel("left", brake)}{Wheel("right", right ?? brake)}</data></livestream>");
    }
}
