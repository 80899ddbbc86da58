/*
 * Drives a live-stream check of a device through a fixed sequence of phases and records every
 * finding in checkpointResult. Start(Dut) sends the first start command. Each later start command
 * is sent from HandleReceive, or from the timeout handler once the current phase has seen enough
 * packets or gone silent, and every Start call advances previousProtocolCheckPhase by one.
 * HandleReceive takes packets from the targeted receiver and HandleReceive2 those from a second
 * receiver; both share the packet counters, the phase and the detectedError bits. Each packet is
 * checked for schema, service type, version, equipment data, timestamps and packet numbers, and
 * detectedError makes sure each kind of finding is recorded at most once per run. A timer that
 * every accepted packet resets is posted back to the constructing thread's SynchronizationContext,
 * decides what happens when data stops, and ends the run by publishing Cp1FinishedEvent.
 */
#pragma warning disable IDE0060
using System.Diagnostics;
using System.Timers;
using CyneRa.AwnCore.Interfaces;
using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using BELVORO.Data.Interfaces;
using BELVORO.Data.LiveStream;
using BELVORO.Data.Model;
using BELVORO.Data.Parser;
using BELVORO.Data.ViewModel;
using MvvmGen.Events;
using Microsoft.Extensions.Logging;

namespace BELVORO.Data.Checkpoints;

public class Cp1Controller
{
    private const double Tolerance = 0.15;

    /// <summary>
    /// Builds the start and stop commands from the device's DLoc, its old-implementation flag, a
    /// target and a resolution; awnService then sends them.
    /// </summary>
    private readonly AwnLivestreamController awnLivestreamController;
    private readonly IEventAggregator eventAggregator;
    private readonly ILogger<Cp1ViewModel> logger;
    private readonly LiveStreamParser liveStreamParser;
    private readonly LiveStreamHeaderParser liveStreamHeaderParser;
    private readonly IResourceLoader resourceLoader;
    private readonly CheckpointResult checkpointResult;

    /// <summary>
    /// Sends every command and supplies the DLoc passed as target to Start in most phases.
    /// </summary>
    private readonly IAwnService awnService;
    /// <summary>
    /// Runs from the first counted packet of a rate phase (RestartStopWatch) until Stop;
    /// CheckResolution divides the packet count by its elapsed time.
    /// </summary>
    private readonly Stopwatch stopWatch;

    /// <summary>
    /// Captured in the constructor. Timer callbacks are posted here, so when it is null no timeout
    /// ever reaches TimerElapsedSynced.
    /// </summary>
    private readonly SynchronizationContext? syncCtx;

    /// <summary>
    /// Timeout for the current phase: Start sets 5 s, every accepted packet restarts it, and the
    /// all-targets ending sets 1 s before the finish event.
    /// </summary>
    private readonly System.Timers.Timer timer;

    /// <summary>
    /// Validates packets against the XSD at infrastructure.XsdSchemaPath and reports which wheels
    /// carried data.
    /// </summary>
    private readonly SchemaValidator _xmlFileCheck;
    /// <summary>
    /// Resolution of the last start command, used when the max-resolution phase is evaluated on
    /// timeout.
    /// </summary>
    private int requestedResolution;

    private Dut? dut;

    /// <summary>
    /// Bit set of finding kinds already recorded. Each check tests and sets its bit, so each kind
    /// reaches checkpointResult at most once. The set is cleared only in Start(Dut), so it spans
    /// all phases of one run.
    /// </summary>
    private DetectedError detectedError;
    /// <summary>
    /// Raw text of the most recent packet seen by HandleFirst; the max-resolution timeout passes it
    /// to CheckResolution.
    /// </summary>
    private string? lastResPacket;

    /// <summary>
    /// Packets from the targeted receiver in the current phase. Start resets it to 0, and
    /// HandleFirst sets it to 1 once a packet numbered 1 arrives; the number checks expect two
    /// packets per number on four-wheel devices.
    /// </summary>
    private int packetCount;
    /// <summary>
    /// Packets from the second receiver in the current phase, counted by HandleReceive2 and reset
    /// by Start.
    /// </summary>
    private int packetCount2;

    /// <summary>
    /// Phase the run is in. Start(Dut) sets Stopped and every Start(int, string) increments it, so
    /// the switch cases below follow the enum order; the all-targets and old-implementation paths
    /// also add to it directly.
    /// </summary>
    private ProtocolCheckPhase previousProtocolCheckPhase;
    /// <summary>
    /// False after each Start until HandleFirst accepts a packet numbered 1 or one without a
    /// readable number.
    /// </summary>
    private bool gotFirstPacket;

    /// <summary>
    /// False after each Start, and while false ValidateSchema skips validation. CheckServiceType or
    /// DetectServiceType sets it once a packet has revealed the service type.
    /// </summary>
    private bool isTypeKnown;
    /// <summary>
    /// Device time of the first data packet in the phase; DateTime.MinValue means none has been
    /// seen yet.
    /// </summary>
    private DateTime firstTimeStamp;
    /// <summary>
    /// Copy of dut.IsOldImplementation, refreshed on each HandleReceive call; it turns timestamp
    /// findings into warnings.
    /// </summary>
    private bool isOldImplementation;
    private bool isRunning;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public Cp1Controller(IAwnService awnService, AwnLivestreamController awnLivestreamController, CheckpointResult checkpointResult, ILogger<Cp1ViewModel> logger,
        IEventAggregator eventAggregator, IResourceLoader resourceLoader,
        LiveStreamParser liveStreamParser, IInfrastructure infrastructure)
    {
        this.awnService = awnService;
        this.awnLivestreamController = awnLivestreamController;
        this.checkpointResult = checkpointResult;
        previousProtocolCheckPhase = ProtocolCheckPhase.Stopped;
        // Every timeout is posted to the context current at construction.
        syncCtx = SynchronizationContext.Current;
        // Elapsed fires on a thread-pool thread; TimerElapsed only forwards the work to syncCtx.
        timer = new System.Timers.Timer();
        timer.Elapsed += TimerElapsed;
        stopWatch = new Stopwatch();
        this.liveStreamParser = liveStreamParser;
        liveStreamHeaderParser = new LiveStreamHeaderParser();
        this.logger = logger;
        this.resourceLoader = resourceLoader;
        this.eventAggregator = eventAggregator;
        _xmlFileCheck = new SchemaValidator(infrastructure.XsdSchemaPath);
    }

    /// <summary>
    /// True between a start command and the next stop command. The setter is private, so only
    /// Start, Stop and the timeout path change it.
    /// </summary>
    public bool IsRunning
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return isRunning;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private set
        {
            isRunning = value;
        }
    }

    /// <summary>
    /// Stops the timer, so no timeout ends or continues the aborted test, and sends the stop command
    /// only if a phase is running. Dropping dut makes HandleReceive and HandleReceive2 ignore the
    /// packets that still arrive. The phase and the counters are left as they are.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Abort()
    {
        timer.Stop();
        if (IsRunning)
        {
            Stop();
        }
        dut = null;
    }

    /// <summary>
    /// Counts a packet from the targeted receiver and decides whether to drop it. Until a packet
    /// numbered 1 has arrived, every packet returns true and is dropped; a packet whose number
    /// can't be read counts as a start, since ParsePacketCount gives it as -1. The accepted packet
    /// resets packetCount to 1, so counting starts with the device's numbering. Example: if the
    /// first packets carry numbers 7 and 8, both are dropped, and the next packet numbered 1 sets
    /// packetCount to 1.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private bool HandleFirst(IAwnSend awnSend)
    {
        // Stored before parsing, so the max-resolution timeout still has the last packet even when
        // it can't be parsed.
        lastResPacket = awnSend.Data.Data;
        var no = ParsePacketCount(lastResPacket);
        packetCount++;
        if (!gotFirstPacket)
        {
            if (no != 1 && no != -1)
            {
                logger.LogDebug("in phase={Phase}, no={no}, m_PacketCount={PacketCount}, m_GotFirstPacket={GotFirstPacket}", previousProtocolCheckPhase, no, packetCount, gotFirstPacket);
                return true;
            }

            gotFirstPacket = true;
            packetCount = 1;
        }

        // Stopping and starting a System.Timers.Timer restarts its interval. The timeout therefore
        // measures silence since the last accepted packet, not time since the start command.
        timer.Stop();
        timer.Start();
        logger.LogDebug("in phase={Phase}, no={No}, m_PacketCount={PacketCount}, m_GotFirstPacket={GotFirstPacket}", previousProtocolCheckPhase, no, packetCount, gotFirstPacket);

        return false;
    }

    /// <summary>
    /// Entry point for packets from the targeted receiver, ignored until Start(Dut) has set dut.
    /// The first check catches data after a stop. HandleFirst then drops packets until the
    /// numbering begins, and the switch moves the run on once the phase has its quota. Quotas go
    /// through GetExpectedPacketCount, so four-wheel devices need twice as many packets.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void HandleReceive(IAwnSend awnSend)
    {
        if (dut == null)
        {
            return;
        }

        isOldImplementation = dut.IsOldImplementation;
        // Data while stopped is failed, except in the all-targets and max-resolution phases, where
        // data after the stop command is let through. The check fires only when packetCount is
        // even, and that includes 0.
        if (!IsRunning && previousProtocolCheckPhase != ProtocolCheckPhase.AllTargets
            && packetCount % 2 == 0 && previousProtocolCheckPhase != ProtocolCheckPhase.ResolutionMax)
        {
            CheckXml(awnSend.Data.Data);
            AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), resourceLoader.GetString("DataAfterStopReceived"), false, false, true));
            Stop();
            return;
        }

        if (IsRunning && HandleFirst(awnSend))
        {
            return;
        }

        switch (previousProtocolCheckPhase)
        {
            // StartStop stops the stream after 4 packets (8 for four-wheel) and checks that the
            // timestamps progress; the timeout in TimerElapsedSynced then decides pass or fail and
            // starts resolution 3. CheckXml runs on every packet, including the one that triggered
            // the stop.
            case ProtocolCheckPhase.StartStop:
                if (packetCount >= GetExpectedPacketCount(4))
                {
                    Stop();
                    CheckXml_DataTimeStamp_Sanity(awnSend.Data.Data);
                }
                CheckXml(awnSend.Data.Data);
                break;
            case ProtocolCheckPhase.Resolution3:
                // The stopwatch restarts at the first counted packet, so the rate measures the
                // gaps between packets rather than the delay before the first one.
                if (packetCount == GetExpectedPacketCount(1))
                {
                    RestartStopWatch();
                }
                // Resolution 3 waits for 10 packets (20 for four-wheel) before CheckResolution,
                // which also sends the stop command.
                if (packetCount < GetExpectedPacketCount(10))
                {
                    break;
                }
                CheckResolution(3, awnSend.Data.Data);
                if (!dut.IsOldImplementation)
                {
                    Start(10, awnService.DLoc);
                    break;
                }
                logger.LogDebug("Skipping check of resolution 10 and max for old implementation");
                // Old implementations skip resolution 10 and the max phase. Adding 2 here plus the
                // increment in Start lands the run in ResolutionError, the same phase the
                // max-resolution timeout reaches with its out-of-range request.
                previousProtocolCheckPhase += 2;
                Start(99, awnService.DLoc);
                break;
            case ProtocolCheckPhase.Resolution10:
                if (packetCount == GetExpectedPacketCount(1))
                {
                    RestartStopWatch();
                }
                if (packetCount < GetExpectedPacketCount(30))
                {
                    break;
                }
                // After 30 packets the rate for 10 is checked and the device's MaxResolution is
                // requested; the max phase itself is evaluated by the timeout, not here.
                CheckResolution(10, awnSend.Data.Data);
                Start(dut.MaxResolution, awnService.DLoc);
                break;
            case ProtocolCheckPhase.ResolutionMax:
                if (packetCount == GetExpectedPacketCount(1))
                {
                    RestartStopWatch();
                }
                // ResolutionMax only stops the stream after 40 packets. The rate check waits for
                // TimerElapsedSynced, which uses requestedResolution and lastResPacket.
                if (packetCount >= GetExpectedPacketCount(40))
                {
                    Stop();
                }
                break;
            // ResolutionError expects one error reply to the out-of-range request, from a
            // four-wheel device too. Such a reply has no Data, so ParsePacketCount returns -1 and
            // HandleFirst accepts it as the first packet.
            case ProtocolCheckPhase.ResolutionError:
                if (packetCount < 1)
                {
                    break;
                }
                CheckResolutionError(awnSend.Data.Data);
                Stop();
                // Restarts resolution 3 on the DLoc target for the single-target phase.
                Start(3, awnService.DLoc);
                break;
            // SingleTarget passes when exactly the first counted packet (two for four-wheel)
            // arrives on the targeted receiver; HandleReceive2 fails data on the second receiver
            // in this phase. The next Start passes an empty target for the phase in which both
            // receivers should get data.
            case ProtocolCheckPhase.SingleTarget:
                if (packetCount != GetExpectedPacketCount(1))
                {
                    break;
                }
                Stop();
                AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), resourceLoader.GetString("DataReceivedOnSelectedReceiver"), true, false, true));
                Start(3, string.Empty);
                break;
            // Once the quota is met, the first-receiver message is added again on every packet.
            // When the second receiver has also reached its quota, the run stops and moves to
            // Finished, and a 1 s timer publishes the result; packets arriving in that second
            // still reach the after-stop checks.
            case ProtocolCheckPhase.AllTargets:
                if (packetCount >= GetExpectedPacketCount(1))
                {
                    AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), resourceLoader.GetString("DataReceivedOnFirstReceiver"), true, false, true));
                    if (packetCount2 >= GetExpectedPacketCount(1))
                    {
                        Stop();
                        logger.LogDebug("stopping after {PacketCount}/{PacketCount2}", packetCount, packetCount2);
                        ++previousProtocolCheckPhase;
                        StartTimer(1);
                    }
                }
                // If the first receiver reaches two packets (four for four-wheel) while the second
                // has none, the second receiver is failed and the run ends the same way.
                if (packetCount < GetExpectedPacketCount(2) || packetCount2 != 0)
                {
                    break;
                }
                AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), resourceLoader.GetString("NoDataOnR2"), false, false, true));
                Stop();
                logger.LogDebug("stopping after {PacketCount}/{PacketCount2}", packetCount, packetCount2);
                ++previousProtocolCheckPhase;
                StartTimer(1);
                break;
            case ProtocolCheckPhase.Finished:
                logger.LogDebug("should not happen...");
                break;
        }
    }

    /// <summary>
    /// Entry point for packets from the second receiver. Every packet is counted without
    /// HandleFirst's numbering logic. Outside the all-targets phase each packet adds a failure,
    /// since no detectedError bit guards that message.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void HandleReceive2(IAwnSend awnSend)
    {
        if (dut == null)
        {
            return;
        }

        packetCount2++;
        logger.LogDebug("in phase={Phase}, PacketCount2={PacketCount2}", previousProtocolCheckPhase, packetCount2);
        // While stopped, up to two packets (four for four-wheel) are let through; the next one
        // fails as data after stop.
        if (!IsRunning && packetCount2 > GetExpectedPacketCount(2))
        {
            AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), resourceLoader.GetString("DataAfterStop2"), false, false, true));
            Stop();
            return;
        }

        switch (previousProtocolCheckPhase)
        {
            case ProtocolCheckPhase.AllTargets:
                if (packetCount2 < GetExpectedPacketCount(1))
                {
                    return;
                }
                AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), resourceLoader.GetString("DataReceivedOn2Receiver"), true, false, true));
                // The run completes here only when the first receiver has also had its quota;
                // otherwise HandleReceive completes it later.
                if (packetCount < GetExpectedPacketCount(1))
                {
                    return;
                }
                Stop();
                logger.LogDebug("stopping after {PacketCount}/{PacketCount2}", packetCount, packetCount2);
                previousProtocolCheckPhase++;
                StartTimer(1);
                break;
            case ProtocolCheckPhase.Finished:
                logger.LogDebug("should not happen ...");
                break;
            default:
                AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), resourceLoader.GetString("DataReceivedOn2ReceiverButT1"), false, false, true));
                break;
        }
    }

    /// <summary>
    /// Begins a run for dut. detectedError and the phase are reset only here, so findings are
    /// deduplicated across the whole run. An Invalid2003 type is set back to Unknown so the type is
    /// detected again from the stream. The first start uses resolution 1 and moves the phase from
    /// Stopped to StartStop.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Start(Dut dut)
    {
        this.dut = dut;
        if (dut.Type == LsServiceType.Invalid2003)
        {
            dut.Type = LsServiceType.Unknown;
        }
        detectedError = DetectedError.None;
        previousProtocolCheckPhase = ProtocolCheckPhase.Stopped;
        Start(1, awnService.DLoc);
        eventAggregator.Publish(new CheckpointStartedEvent(resourceLoader.GetString("Checkpoint1b"), DateTime.Now));
    }

    /// <summary>
    /// Every finding passes through here, so it is both logged and appended to checkpointResult in
    /// arrival order.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void AddCheckpoint(CheckpointItem arg)
    {
        logger.LogDebug("{Title}, {Description}, Valid={Valid}", arg.Title, arg.Description, arg.Valid);
        checkpointResult.AddItem(arg);
    }

    /// <summary>
    /// Refines the service type from the Axle field. A positive Axle on an Unknown or PlateBrake4
    /// type yields PlateBrake4; on any other type it is failed once and the type is kept. A missing
    /// or zero Axle on PlateBrake4 is failed once. Example: type Rollerbrake with Axle 2 records
    /// AxleNotNull and returns Rollerbrake.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private LsServiceType CheckAxle(LiveStreamPacket packet, LsServiceType type)
    {
        if (packet.Data is { Axle: > 0 })
        {
            if (type == LsServiceType.Unknown || type == LsServiceType.PlateBrake4)
            {
                return LsServiceType.PlateBrake4;
            }

            if (!detectedError.HasFlag(DetectedError.AxleNotNull))
            {
                detectedError |= DetectedError.AxleNotNull;
                AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), string.Format(resourceLoader.GetString("AxleNotNull"), packet.Data.Axle), false, false, true));
            }
        }
        else if (type == LsServiceType.PlateBrake4 && !detectedError.HasFlag(DetectedError.AxleIsNull))
        {
            detectedError |= DetectedError.AxleIsNull;
            AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), resourceLoader.GetString("AxleIsNull"), false, false, true));
        }
        return type;
    }

    /// <summary>
    /// A side counts as empty when its speed is 0 and marked invalid, and one empty side is enough.
    /// Packets lacking either side are skipped. Old plate testers get the WarningSpeedIsEmpty text
    /// with warning flags, all others the ErrorSpeedIsEmpty failure, once per run.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void CheckEmptySpeeds(LiveStreamPacket packet)
    {
        if (packet.Data is not { Left: not null, Right: not null })
        {
            return;
        }

        var leftIsEmpty = packet.Data.Left.Speed == 0.0 && !packet.Data.Left.SpeedIsValid;
        var rightIsEmpty = packet.Data.Right.Speed == 0.0 && !packet.Data.Right.SpeedIsValid;
        if ((!leftIsEmpty && !rightIsEmpty) || detectedError.HasFlag(DetectedError.EmptySpeedValue))
        {
            return;
        }

        detectedError |= DetectedError.EmptySpeedValue;
        var curCp = dut;

        if (curCp != null && curCp.IsOldImplementation && curCp.IsPlateTester)
        {
            AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), resourceLoader.GetString("WarningSpeedIsEmpty"), true, true, false));
        }
        else
        {
            AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), resourceLoader.GetString("ErrorSpeedIsEmpty"), false, false, true));
        }
    }

    /// <summary>
    /// Evaluates the reply to an out-of-range resolution. A positive error value counts as an
    /// unknown error. Otherwise the value must equal -MaxResolution; if MaxResolution is still 0,
    /// any value passes and its negation becomes MaxResolution. Example: MaxResolution 0 and reply
    /// -50 pass and set it to 50, while MaxResolution 25 and reply -50 fail. Any exception becomes
    /// a failure carrying its message.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void CheckResolutionError(string packet)
    {
        try
        {
            if (dut != null)
            {
                ValidateSchema(packet);
            }

            var livestreamError = liveStreamParser.ParseError(packet);
            // Nothing is recorded when no error reply can be parsed at all.
            if (livestreamError == null || dut == null)
            {
                return;
            }

            // An error reply without an Error element is failed, quoting the raw packet.
            if (livestreamError.Error == null)
            {
                AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), string.Format(resourceLoader.GetString("XmlXCheckFailedUnexpected"), packet), false, false, true));
                return;
            }

            var value = livestreamError.Error.Value;
            if (value > 0)
            {
                AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), string.Format(resourceLoader.GetString("UnknownError"), value), false, false, true));
                return;
            }

            if (value == -dut.MaxResolution || dut.MaxResolution == 0)
            {
                AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), string.Format(resourceLoader.GetString("MaxResOkError"), value), true, false, true));
                dut.MaxResolution = -value;
            }
            else
            {
                AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), string.Format(resourceLoader.GetString("MaxResFailedError"), value, -dut.MaxResolution), false, false, true));
            }
        }
        catch (Exception ex)
        {
            logger.LogError("{Message}", ex.Message);
            AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), string.Format(resourceLoader.GetString("XmlXCheckFailedUnexpected"), ex.Message), false, false, true));
        }
    }

    /// <summary>
    /// Only version 1.2 is accepted outright. For devices with IsOldImplementationAccepted, 1.2 is
    /// noted once with warning flags, 1.0 and 1.1 draw a warning, and any other version fails; for
    /// other devices every version but 1.2 fails. Setting XmlLiveStreamVersion makes the first such
    /// decision final. A 1.2 packet on a device without the flag leaves the bit clear and records
    /// nothing.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void CheckVersion(LiveStreamPacket packet)
    {
        if (detectedError.HasFlag(DetectedError.XmlLiveStreamVersion))
        {
            return;
        }

        var currentDut = dut;
        if (packet.Version == "1.2")
        {
            if (currentDut is { IsOldImplementationAccepted: true })
            {
                detectedError |= DetectedError.XmlLiveStreamVersion;
                AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), string.Format(resourceLoader.GetString("Invalid12"), packet.Version), false, true, false));
            }
            return;
        }

        detectedError |= DetectedError.XmlLiveStreamVersion;
        if (currentDut is not { IsOldImplementationAccepted: true })
        {
            AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), string.Format(resourceLoader.GetString("XmlVersionCheckFailed"), packet.Version, "1.2"), false, false, true));
            return;
        }

        switch (packet.Version)
        {
            case "1.0":
            case "1.1":
                AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), string.Format(resourceLoader.GetString("XmlVersionCheck"), packet.Version), false, true, false));
                break;
            default:
                AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), string.Format(resourceLoader.GetString("XmlVersionCheckFailed"), packet.Version, "1.0, 1.1"), false, false, true));
                break;
        }
    }

    /// <summary>
    /// Full check of one packet. While the type is unknown, ValidateSchema passes everything; a
    /// packet that fails the schema is only read through the header parser to fill in dut. A parsed
    /// packet without Data is handled as a response. Order matters below: UpdateDut fills empty dut
    /// fields first, CheckExpectedType and CheckAxle derive the type, and CheckServiceType stores
    /// it and sets isTypeKnown so later packets get schema-validated.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void CheckXml(string packet)
    {
        try
        {
            if (dut == null)
            {
                return;
            }

            if (!ValidateSchema(packet))
            {
                var header = liveStreamHeaderParser.Parse(packet);
                if (header == null)
                {
                    ProcessParserError(liveStreamHeaderParser, packet);
                    return;
                }

                UpdateDutFromHeader(header);
                return;
            }

            var liveStreamPacket = liveStreamParser.Parse(packet);
            if (liveStreamPacket == null)
            {
                ProcessParserError(liveStreamParser, packet);
                return;
            }

            if (liveStreamPacket.Data == null)
            {
                CheckXml_Response(packet);
                return;
            }

            UpdateDut(liveStreamPacket);
            var type = CheckExpectedType(liveStreamPacket);
            type = CheckAxle(liveStreamPacket, type);
            CheckServiceType(type, liveStreamPacket);
            CheckVersion(liveStreamPacket);
            CheckSoftware(liveStreamPacket);
            CheckManufacturer(liveStreamPacket);
            CheckModels(liveStreamPacket);
            // Speeds are not judged on the first packet of a phase.
            if (packetCount > 1)
            {
                CheckEmptySpeeds(liveStreamPacket);
            }

            CheckXml_DataTimeStamp(liveStreamPacket.Data);

            // Four-wheel devices send two packets per number, so packetCount 1, 2, 3, 4 expect No
            // 1, 1, 2, 2. Only the first mismatch of the run is recorded.
            var expectedNo = dut is { Is4Wheel: true } ? (packetCount + 1) / 2 : packetCount;
            if (liveStreamPacket.Data.No == expectedNo || detectedError.HasFlag(DetectedError.XmlPacketMismatch))
            {
                return;
            }

            detectedError |= DetectedError.XmlPacketMismatch;
            AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), string.Format(resourceLoader.GetString("XmlPacketCount"), liveStreamPacket.Data.No, expectedNo), false, false, true));
        }
        catch (Exception ex)
        {
            CheckXml_ProcessException(ex);
        }
    }

    /// <summary>
    /// Compares the device time with the local clock for the first data packet of the run only,
    /// because TimeDiff is set on the first call. More than 180 minutes apart fails. More than 1
    /// minute is a warning for Special devices and old implementations and a failure for all
    /// others; anything closer passes. Example: a packet 5 minutes behind gives timeDiff -5.0 and
    /// takes the middle branch.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void CheckXml_DataTimeStamp(Model.Data data)
    {
        var timeStamp = data.Time;
        var timeDiff = timeStamp - DateTime.Now;
        var absMinutes = Math.Abs(timeDiff.TotalMinutes);
        var isWarning = dut is { Special: true } || isOldImplementation;
        var text = string.Format(resourceLoader.GetString("TimeStampDiff"), timeStamp.ToString(), Math.Round(timeDiff.TotalMinutes, 1));

        if (!detectedError.HasFlag(DetectedError.TimeDiff))
        {
            detectedError |= DetectedError.TimeDiff;
            if (absMinutes > 180.0)
            {
                AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), text,
                    false, false, true));
            }
            else if (absMinutes > 1.0)
            {
                AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), text,
                    false, isWarning, !isWarning));
            }
            else
            {
                AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), resourceLoader.GetString("TimeStampValid"), true, false, true));
            }
        }

        // Start resets firstTimeStamp, so this keeps the time of each phase's first data packet
        // for the sanity check.
        if (firstTimeStamp == DateTime.MinValue)
        {
            firstTimeStamp = timeStamp;
        }
    }

    /// <summary>
    /// Called when StartStop reaches its quota. If the last packet's time is less than 1 s after
    /// the first, the timestamps are taken as not increasing: a warning for old implementations, a
    /// failure otherwise, once per run. If no first time was stored, the difference from
    /// DateTime.MinValue is huge and nothing is added.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void CheckXml_DataTimeStamp_Sanity(string packet)
    {
        var liveStreamPacket = liveStreamParser.Parse(packet);
        if (liveStreamPacket?.Data == null)
        {
            return;
        }

        var timeSanity = liveStreamPacket.Data.Time - firstTimeStamp;
        if (timeSanity.TotalSeconds >= 1.0)
        {
            return;
        }

        if (detectedError.HasFlag(DetectedError.NoIncrease))
        {
            return;
        }

        detectedError |= DetectedError.NoIncrease;
        AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader),
            resourceLoader.GetString("TimeStampNotIncreasing"), isOldImplementation, isOldImplementation,
            !isOldImplementation));
    }

    /// <summary>
    /// Handles packets without Data. An Error element is failed as an unknown error; anything else
    /// is failed as a parse error with the parser's position and element. Each is recorded once per
    /// run.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void CheckXml_Response(string packet)
    {
        var xmlLivestreamError = liveStreamParser.ParseError(packet);
        if (xmlLivestreamError?.Error != null)
        {
            if (detectedError.HasFlag(DetectedError.UnexpectedError))
            {
                return;
            }

            detectedError |= DetectedError.UnexpectedError;
            AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), string.Format(resourceLoader.GetString("UnknownError"), xmlLivestreamError.Error.Value), false, false, true));
            return;
        }

        if (detectedError.HasFlag(DetectedError.XmlParseError))
        {
            return;
        }

        detectedError |= DetectedError.XmlParseError;
        var position = $"Pos {liveStreamParser.ErrorPosition}, Element {liveStreamParser.ErrorElement}: ";
        AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), string.Format(resourceLoader.GetString("XmlXCheckFailedUnexpected"), position + packet), false, false, true));
    }

    /// <summary>
    /// Returns true when processing may continue. Validation is skipped until the type is known,
    /// because Validate is given IsOldImplementation and IsPlateTester. Old implementations whose
    /// packet carries no wheel data pass with a one-time EmptyData warning. Every other failure
    /// records the validator's error and the faulty packet once and returns false.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private bool ValidateSchema(string packet)
    {
        if (dut == null || !isTypeKnown)
        {
            return true;
        }

        if (_xmlFileCheck.ValidateSchema(dut.IsOldImplementation, dut.IsPlateTester, packet))
        {
            CheckWheels(_xmlFileCheck.Wheels);
            return true;
        }

        if (dut.IsOldImplementation && _xmlFileCheck.Wheels == Wheels.None)
        {
            if (!detectedError.HasFlag(DetectedError.NoData))
            {
                detectedError |= DetectedError.NoData;
                AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), resourceLoader.GetString("EmptyData"), false, true, false));
            }
            return true;
        }

        if (!detectedError.HasFlag(DetectedError.SchemaValidation))
        {
            detectedError |= DetectedError.SchemaValidation;
            AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), _xmlFileCheck.Error, false, false, true));
            AddCheckpoint(new CheckpointItem(resourceLoader.GetString("FaultyXmlPaket"), packet, false, false, false));
        }
        return false;
    }

    /// <summary>
    /// Data for only one side is noted once per side; Both or any other value records nothing.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void CheckWheels(Wheels wheels)
    {
        if (wheels == Wheels.Both)
        {
            return;
        }

        if (wheels == Wheels.Left && !detectedError.HasFlag(DetectedError.OnlyLeft))
        {
            detectedError |= DetectedError.OnlyLeft;
            AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), resourceLoader.GetString("SingleLeft"), true, true, false));
        }

        if (wheels == Wheels.Right && !detectedError.HasFlag(DetectedError.OnlyRight))
        {
            detectedError |= DetectedError.OnlyRight;
            AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), resourceLoader.GetString("SingleRight"), true, true, false));
        }
    }

    /// <summary>
    /// Reads the packet number for HandleFirst. Returns -1 when dut is not set, the schema rejects
    /// the packet, parsing fails or the packet has no Data. Parse errors and exceptions are still
    /// recorded through ProcessParserError and CheckXml_ProcessException.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private int ParsePacketCount(string packet)
    {
        LiveStreamPacket? liveStreamPacket = null;
        try
        {
            if (dut != null && ValidateSchema(packet))
            {
                liveStreamPacket = liveStreamParser.Parse(packet);
                if (liveStreamPacket == null)
                {
                    ProcessParserError(liveStreamParser, packet);
                }
            }
        }
        catch (Exception ex)
        {
            CheckXml_ProcessException(ex);
        }

        if (liveStreamPacket?.Data == null)
        {
            return -1;
        }

        return liveStreamPacket.Data.No;
    }

    /// <summary>
    /// Quotas double for Is4Wheel devices, so base 10 becomes 20; without dut the base is returned
    /// as is.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private int GetExpectedPacketCount(int baseValue)
    {
        var curyer = dut;
        if (curyer is null)
        {
            return baseValue;
        }

        if (curyer.Is4Wheel) return baseValue * 2;

        return baseValue;
    }

    /// <summary>
    /// Maps the packet's Type string to a service type: BRAKE gives Rollerbrake, BRAKE_PLATE gives
    /// PlateBrake4 or PlateBrake2 depending on Axle, and BRAKE_2003 gives Invalid2003. Any other or
    /// missing Type keeps dut.Type.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private LsServiceType CheckExpectedType(LiveStreamPacket packet)
    {
        if (dut == null)
        {
            return LsServiceType.Unknown;
        }

        var type = dut.Type;
        logger.LogDebug("XML Type={PacketType}, Dut.Type={DutType}", packet.Data?.Type, type);

        if (packet.Data?.Type == "BRAKE")
        {
            type = LsServiceType.Rollerbrake;
        }
        else if (packet.Data?.Type == "BRAKE_PLATE")
        {
            type = ((packet.Data.Axle != 0) ? LsServiceType.PlateBrake4 : LsServiceType.PlateBrake2);
        }
        else if (packet.Data?.Type == "BRAKE_2003")
        {
            type = LsServiceType.Invalid2003;
        }

        return type;
    }

    /// <summary>
    /// Always logs the exception. The failure is added once per run and shares the XmlParseError
    /// bit with the parser-error paths, so after one parse failure of any kind later ones are only
    /// logged.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void CheckXml_ProcessException(Exception ex)
    {
        logger.LogError("{Message}", ex.Message);
        if (detectedError.HasFlag(DetectedError.XmlParseError))
        {
            return;
        }

        var text2 = $"Pos {liveStreamParser.ErrorPosition}, Element {liveStreamParser.ErrorElement}: ";
        var text = ex.InnerException?.Message ?? string.Empty;
        detectedError |= DetectedError.XmlParseError;
        AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader),
            string.Format(resourceLoader.GetString("XmlXCheckFailedUnexpected"), text2 + ex.Message + " " + text),
            false, false, true));
    }

    /// <summary>
    /// A missing version draws a warning once. UpdateDut has already filled an empty ProductVersion
    /// from the packet, so a mismatch means dut held another version or a later packet carries a
    /// different one. The mismatch is failed once; an empty packet version against a set
    /// ProductVersion yields both findings.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void CheckSoftware(LiveStreamPacket definition)
    {
        if (dut == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(definition.Data?.Equipment?.Version) && !detectedError.HasFlag(DetectedError.SoftwareVersionMissing))
        {
            detectedError |= DetectedError.SoftwareVersionMissing;
            AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader),
                resourceLoader.GetString("SoftwareVersionMissing"), false, true, false));
        }

        if (dut.ProductVersion == definition.Data?.Equipment?.Version)
        {
            return;
        }

        logger.LogDebug("Software version mismatch, service info says {ProductVersion}, packet data says {Version}", dut.ProductVersion, definition.Data?.Equipment?.Version);
        if (!detectedError.HasFlag(DetectedError.SoftwareMismatch))
        {
            detectedError |= DetectedError.SoftwareMismatch;
            AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader),
                string.Format(resourceLoader.GetString("SoftwareMismatch"), dut.ProductVersion, definition.Data?.Equipment?.Version),
                false, false, true));
        }
    }

    /// <summary>
    /// Same pattern as CheckSoftware, except that a model mismatch uses the same warning flags as
    /// the missing-model note rather than failure flags.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void CheckModels(LiveStreamPacket definition)
    {
        if (dut == null) return;

        var curs = definition.Data?.Equipment?.Model;
        if (string.IsNullOrEmpty(curs) && !detectedError.HasFlag(DetectedError.ModelMissing))
        {
            detectedError |= DetectedError.ModelMissing;
            AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), resourceLoader.GetString("ModelMissing"), false, true, false));
        }

        if (dut.Model == definition.Data?.Equipment?.Model)
        {
            return;
        }

        logger.LogDebug("Model mismatch, service info says {DutModel}, packet data says {PacketModel}", dut.Model, definition.Data?.Equipment?.Model);
        if (!detectedError.HasFlag(DetectedError.ModelMismatch))
        {
            detectedError |= DetectedError.ModelMismatch;
            AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader),
                string.Format(resourceLoader.GetString("ModelMismatch"), dut.Model, definition.Data?.Equipment?.Model),
                false, true, false));
        }
    }

    /// <summary>
    /// Same pattern as CheckModels: missing and mismatching manufacturers are both recorded once
    /// each with warning flags.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void CheckManufacturer(LiveStreamPacket definition)
    {
        if (dut == null) return;

        var text = definition.Data?.Equipment?.Manufacturer;
        if (string.IsNullOrEmpty(text) && !detectedError.HasFlag(DetectedError.ManufacturerMissing))
        {
            detectedError |= DetectedError.ManufacturerMissing;
            AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), resourceLoader.GetString("ManufacturerMissing"), false, true, false));
        }

        if (dut.Manufacturer == definition.Data?.Equipment?.Manufacturer)
        {
            return;
        }

        logger.LogDebug("Manufacturer mismatch, service info says {DutManufacturer}, packet data says {PacketManufacturer}", dut.Manufacturer, definition.Data?.Equipment?.Manufacturer);
        if (!detectedError.HasFlag(DetectedError.ManufacturerMismatch))
        {
            detectedError |= DetectedError.ManufacturerMismatch;
            AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader),
                string.Format(resourceLoader.GetString("ManufacturerMismatch"), dut.Manufacturer, definition.Data?.Equipment?.Manufacturer),
                false, true, false));
        }
    }

    /// <summary>
    /// isTypeKnown is set before the dut check, so schema validation resumes even without dut. A
    /// changed type is stored on dut and announced with DutHasChangedEvent. A change to Invalid2003
    /// also records an outdated-format failure once per run.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void CheckServiceType(LsServiceType service, LiveStreamPacket data)
    {
        isTypeKnown = true;
        if (dut == null) return;

        if (dut.Type == service)
        {
            return;
        }

        logger.LogDebug("XML Type={PacketType} differs from Dut.Type={DutType}, now using {Type}", data.Data?.Type, dut.Type, service);
        dut.Type = service;
        eventAggregator.Publish(new DutHasChangedEvent(dut));
        if (service != LsServiceType.Invalid2003)
        {
            return;
        }
        if (!detectedError.HasFlag(DetectedError.OutDated2003))
        {
            detectedError |= DetectedError.OutDated2003;
            var text = resourceLoader.GetString("Outdated2003");
            AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), text, false, false, true));
        }
    }

    /// <summary>
    /// Runs on the last packet of a rate phase: any Error element there fails the resolution test
    /// with its value. No detectedError bit guards it, so every rate phase can add it. Exceptions
    /// go to CheckXml_ProcessException.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void CheckXml_Response2(string packet)
    {
        try
        {
            var xmlLivestreamError = liveStreamParser.ParseError(packet);
            if (xmlLivestreamError != null && xmlLivestreamError.Error != null)
            {
                AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), string.Format(resourceLoader.GetString("ResTestFailedUnexpected"), xmlLivestreamError.Error.Value), false, false, true));
            }
        }
        catch (Exception ex)
        {
            CheckXml_ProcessException(ex);
        }
    }

    /// <summary>
    /// Stops the stream and computes packets per second, pairing packets first on four-wheel
    /// devices. The stopwatch started at the first counted packet, so n packets span n-1 intervals.
    /// The allowed range is ±15 % of the requested rate, rounded to one decimal, with both ends
    /// excluded. Example: resolution 10 with 30 packets in 2.9 s gives 29 / 2.9 = 10.0, inside 8.5
    /// - 11.5.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void CheckResolution(double expected, string packet)
    {
        Stop();
        var elapsedSeconds = stopWatch.ElapsedMilliseconds / 1000.0;
        var curyer = dut;
        var num = curyer is { Is4Wheel: true } ? (packetCount + 1) / 2 : packetCount;
        logger.LogDebug("HandleResolution: expected={Expected}, m_PacketCount={PacketCount}, count={Count}, elapsed={Elapsed}", expected, packetCount, num, elapsedSeconds);
        // With elapsedSeconds at 0 the division yields infinity or NaN, and both fall outside the
        // range and fail.
        var rate = (num - 1) / elapsedSeconds;

        CheckXml_Response2(packet);

        var num3 = Math.Round(expected * 1.15, 1);
        var num2 = Math.Round(expected * 0.85, 1);
        var range = $"{num2:F1} - {num3:F1}";

        if (num2 < rate && rate < num3)
        {
            AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), string.Format(resourceLoader.GetString("ResTestOK"), rate, range), true, false, true));
            return;
        }

        AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), string.Format(resourceLoader.GetString("ResTestFailed"), rate, range), false, false, true));
    }

    /// <summary>
    /// While the type is unknown, a parse failure is not recorded. Instead the type is guessed from
    /// the raw text, which sets isTypeKnown, and the packet is validated again so that any schema
    /// failure is recorded. Once the type is known, the parser's message is logged with the packet
    /// tail from the error position and recorded once together with the packet.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void ProcessParserError(IValidationError parser, string packetData)
    {
        if (!isTypeKnown)
        {
            DetectServiceType(packetData);
            ValidateSchema(packetData);
            return;
        }

        var text = $"{parser.ErrorMessage} in {parser.ErrorElement} at {parser.ErrorPosition}.";
        // Substring is taken only when the position lies inside the packet, so an out-of-range
        // position can't throw here.
        if (parser.ErrorPosition > 0 && parser.ErrorPosition < packetData.Length)
        {
            logger.LogError("{errorPosition}", packetData.Substring(parser.ErrorPosition));
        }

        logger.LogError("{message}", text);
        if (detectedError.HasFlag(DetectedError.XmlParseError))
        {
            return;
        }

        detectedError |= DetectedError.XmlParseError;
        AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), string.Format(resourceLoader.GetString("XmlXCheckFailedUnexpected"), text), false, false, true));
        AddCheckpoint(new CheckpointItem(resourceLoader.GetString("FaultyXmlPaket"), packetData, false, false, false));
    }

    /// <summary>
    /// Fallback for packets that can't be parsed: any occurrence of BRAKE_PLATE gives PlateBrake2
    /// and everything else gives Rollerbrake. It never yields PlateBrake4 or Invalid2003 and does
    /// not publish DutHasChangedEvent.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void DetectServiceType(string packet)
    {
        if (dut == null)
        {
            return;
        }

        isTypeKnown = true;
        if (packet.Contains("BRAKE_PLATE"))
        {
            dut.Type = LsServiceType.PlateBrake2;
        }
        else
        {
            dut.Type = LsServiceType.Rollerbrake;
        }
    }

    /// <summary>
    /// Sends a start command for the resolution and target, then advances the phase, clears both
    /// counters, the first-packet flag and firstTimeStamp, and arms a 5 s timeout. Does nothing
    /// without dut.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void Start(int resolution, string target)
    {
        if (dut == null)
        {
            return;
        }

        requestedResolution = resolution;
        var command = awnLivestreamController.CreateCommand(dut.DLoc, "start", dut.IsOldImplementation, target, resolution);
        Send(command, true);
        previousProtocolCheckPhase++;
        packetCount = 0;
        packetCount2 = 0;
        gotFirstPacket = false;
        // Clearing the type flag makes each phase learn the type from its own first packet before
        // schema validation resumes.
        isTypeKnown = false;
        firstTimeStamp = DateTime.MinValue;
        IsRunning = true;
        logger.LogDebug("started {Resolution}/{Target} in phase {Phase}", resolution, target, previousProtocolCheckPhase);
        StartTimer(5);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void RestartStopWatch()
    {
        stopWatch.Restart();
        logger.LogDebug("Restart stop watch");
    }

    /// <summary>
    /// Sends the stop command with resolution 3 and an empty target, and stops the stopwatch so the
    /// measured time ends here. The timer keeps running, which is how TimerElapsedSynced gets to
    /// evaluate a phase after a packet-driven stop.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void Stop()
    {
        if (dut == null)
        {
            return;
        }

        stopWatch.Stop();
        IsRunning = false;
        var command = awnLivestreamController.CreateCommand(dut.DLoc, "stop", dut.IsOldImplementation, "", 3);
        Send(command, true);
        logger.LogDebug("STOP, after packet count={PacketCount}/{PacketCount2}, stopwatch={Elapsed}", packetCount, packetCount2, stopWatch.Elapsed);
    }

    /// <summary>
    /// Every call in this class passes toTarget as true, so the log always names the header's DLoc.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void Send(IAwnSend command, bool toTarget)
    {
        logger.LogDebug("Sending '{Data}' to {Target}", command.Data.Data, toTarget ? command.Header.DLoc : "all");
        awnService.Send(command, toTarget);
    }

    /// <summary>
    /// Fills only empty dut fields from the packet. Values already known are kept, and later
    /// differences show up in CheckSoftware, CheckModels and CheckManufacturer.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void UpdateDut(LiveStreamPacket packet)
    {
        if (dut == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(dut.GuidelineVersion))
        {
            dut.GuidelineVersion = packet.Version ?? string.Empty;
        }

        if (string.IsNullOrEmpty(dut.Manufacturer))
        {
            dut.Manufacturer = packet.Data?.Equipment?.Manufacturer ?? string.Empty;
        }

        if (string.IsNullOrEmpty(dut.Model))
        {
            dut.Model = packet.Data?.Equipment?.Model ?? string.Empty;
        }

        if (string.IsNullOrEmpty(dut.ProductVersion))
        {
            dut.ProductVersion = packet.Data?.Equipment?.Version ?? string.Empty;
        }
    }

    /// <summary>
    /// Used when a packet fails the schema. Fills empty dut fields from the header, sets the type
    /// with the same mapping as CheckExpectedType and always publishes DutHasChangedEvent, even
    /// when nothing changed. Unlike CheckServiceType, it leaves isTypeKnown as it is.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void UpdateDutFromHeader(LiveStreamPacketHeader header)
    {
        if (dut == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(dut.GuidelineVersion))
        {
            dut.GuidelineVersion = header.Version ?? string.Empty;
        }

        if (string.IsNullOrEmpty(dut.Manufacturer))
        {
            dut.Manufacturer = header.Data?.Equipment?.Manufacturer ?? string.Empty;
        }

        if (string.IsNullOrEmpty(dut.Model))
        {
            dut.Model = header.Data?.Equipment?.Model ?? string.Empty;
        }

        if (string.IsNullOrEmpty(dut.ProductVersion))
        {
            dut.ProductVersion = header.Data?.Equipment?.Version ?? string.Empty;
        }

        if (header.Data?.Type == "BRAKE")
        {
            dut.Type = LsServiceType.Rollerbrake;
        }

        if (header.Data?.Type == "BRAKE_PLATE")
        {
            dut.Type = header.Data.Axle == 0 ? LsServiceType.PlateBrake2 : LsServiceType.PlateBrake4;
        }

        if (header.Data?.Type == "BRAKE_2003")
        {
            dut.Type = LsServiceType.Invalid2003;
        }

        eventAggregator.Publish(new DutHasChangedEvent(dut));
    }

    /// <summary>
    /// Takes the interval in seconds; stopping first restarts the countdown even if the timer was
    /// already running.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void StartTimer(int interval)
    {
        timer.Stop();
        timer.Interval = interval * 1000d;
        timer.Start();
    }

    /// <summary>
    /// Runs on a thread-pool thread and only posts the work to the context captured at
    /// construction; with no context, the timeout is dropped.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void TimerElapsed(object? sender, ElapsedEventArgs e)
    {
        logger.LogDebug("TimerCallback in phase {Phase}!!", previousProtocolCheckPhase);
        syncCtx?.Post(TimerElapsedSynced, null);
    }

    /// <summary>
    /// Handles a timeout. The timer is stopped because a System.Timers.Timer repeats by default. A
    /// running phase is stopped first, and wasRunning records whether the timeout cut off a live
    /// stream. Every path that does not start a new phase publishes Cp1FinishedEvent with
    /// checkpointResult.Passed.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void TimerElapsedSynced(object? state)
    {
        logger.LogDebug("TimerElapsedSynced in phase {Phase}!!", previousProtocolCheckPhase);
        var wasRunning = IsRunning;
        timer.Stop();
        if (wasRunning)
        {
            Stop();
        }

        if (previousProtocolCheckPhase == ProtocolCheckPhase.StartStop)
        {
            logger.LogDebug("packet count={PacketCount}, wasRunning={WasRunning}", packetCount, wasRunning);
            // StartStop passes only if HandleReceive had already stopped the stream at its quota;
            // still running means the quota was never reached. The raw 4 is not doubled here, and
            // on four-wheel devices the stop came at 8 anyway.
            if (packetCount >= 4 && !wasRunning)
            {
                AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), resourceLoader.GetString("StartStopWorking"), true, false, true));
                Start(3, awnService.DLoc);
                return;
            }

            AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), resourceLoader.GetString("TimeoutAfterStart"), false, false, true));
            IsRunning = false;
            eventAggregator.Publish(new Cp1FinishedEvent(checkpointResult.Passed, DateTime.Now));
            return;
        }

        // The max-resolution phase always ends by timeout. The rate is measured over the time the
        // stopwatch ran, then resolution 999 is requested, which ResolutionError expects to be
        // answered with an error.
        if (previousProtocolCheckPhase == ProtocolCheckPhase.ResolutionMax)
        {
            logger.LogDebug("Timeout, evaluate max resolution");
            if (lastResPacket != null)
            {
                CheckResolution(requestedResolution, lastResPacket);
            }
            Start(999, awnService.DLoc);
            return;
        }

        // If one receiver is still missing data when the all-targets phase times out, the second
        // receiver is failed and the run ends.
        if (previousProtocolCheckPhase == ProtocolCheckPhase.AllTargets)
        {
            logger.LogDebug("Timeout, data missing in send to all targets?");
            AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), resourceLoader.GetString("NoDataOnR2"), false, false, true));
            Stop();
            eventAggregator.Publish(new Cp1FinishedEvent(checkpointResult.Passed, DateTime.Now));
            return;
        }

        // Any other phase that reaches here timed out before its quota. Finished is the normal end
        // after the 1 s timer and only publishes the result.
        if (previousProtocolCheckPhase != ProtocolCheckPhase.Finished)
        {
            logger.LogDebug("Timeout, no data?");
            AddCheckpoint(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(previousProtocolCheckPhase, resourceLoader), resourceLoader.GetString("TimeoutAfterStart"), false, false, true));
        }

        eventAggregator.Publish(new Cp1FinishedEvent(checkpointResult.Passed, DateTime.Now));
    }
}
