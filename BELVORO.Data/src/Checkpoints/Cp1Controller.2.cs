/*
 * Runs a livestream protocol checkpoint against one device under test. Start stores the device and
 * sends the first start command. Packets arriving on HandleReceive (first receiver) and
 * HandleReceive2 (second receiver) then drive a ProtocolCheckPhase state machine: each phase
 * counts packets, stops the stream once enough have arrived, and opens the next phase through
 * StartPhase. A System.Timers timer acts as a watchdog, and its callback is posted back to the
 * SynchronizationContext captured at construction to handle timeouts. Each packet is
 * schema-validated, parsed and checked, and findings are added as CheckpointItems to the shared
 * CheckpointResult, with the _detectedErrors flags limiting most findings to one report per run.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Timers;
using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using BELVORO.Data.Interfaces;
using BELVORO.Data.LiveStream;
using BELVORO.Data.Model;
using BELVORO.Data.Parser;
using BELVORO.Data.ViewModel;
using AxoNet.AwnCore.Interfaces;
using MvvmGen.Events;
using Microsoft.Extensions.Logging;
using SchemaLoading;
using Utilities;
using ValidationErrors;

namespace BELVORO.Data.Checkpoints;

/// <summary>
/// State below is shared between the receive handlers and the timer callback; Elapsed fires on a
/// pool thread and only posts OnTimerElapsedSynced to the captured context, which then mutates that
/// state.
/// </summary>
public class Cp1Controller
{
    private const double ResolutionTolerance = 0.15;
    private readonly AwnLivestreamController _livestreamController;
    private readonly IEventAggregator _eventAggregator;
    private readonly ILogger<ViewModel.Cp1ViewModel> _logger;
    private readonly LiveStreamParser _parser;
    private readonly LiveStreamHeaderParser _headerParser;
    private readonly IResourceLoader _resources;
    private readonly CheckpointResult _result;
    private readonly IAwnService _awnService;
    private readonly Stopwatch _stopwatch;
    private readonly SynchronizationContext _synchronizationContext;
    private readonly System.Timers.Timer _timer;
    private readonly CheckpointLoader _checkpointLoader;
    /// <summary>
    /// Resolution passed to the most recent StartPhase; the ResolutionMax timeout evaluates the
    /// measured rate against it.
    /// </summary>
    private int _resolution;
    private DeviceUnderTestViewModel _dut;
    /// <summary>
    /// Flags of findings already reported in this run. Start clears them, and most checks set their
    /// flag before adding an item so each problem is listed once.
    /// </summary>
    private DetectedError _detectedErrors;
    /// <summary>
    /// Raw payload of the last packet seen by SkipPacket. It is used when the ResolutionMax phase
    /// is evaluated on timeout.
    /// </summary>
    private string _lastData;
    /// <summary>
    /// Packets counted on the first receiver in the current phase. StartPhase resets it to 0, and
    /// SkipPacket resets it to 1 when the first accepted packet arrives.
    /// </summary>
    private int _packetCount;
    /// <summary>
    /// Packets counted on the second receiver in the current phase. It is never skipped or reset to
    /// 1, only cleared by StartPhase.
    /// </summary>
    private int _packetCount2;
    private ProtocolCheckPhase _phase;
    /// <summary>
    /// Stays false until a packet numbered 1 (or one whose number could not be read) arrives. Until
    /// then, SkipPacket discards packets.
    /// </summary>
    private bool _gotFirstPacket;
    /// <summary>
    /// Cleared at every phase start. While it is false, ValidateSchema accepts everything, so the
    /// first packet can establish the service type before the schema is enforced.
    /// </summary>
    private bool _typeDetermined;
    /// <summary>
    /// Time of the first packet checked in the phase. DateTime.MinValue means none has been
    /// recorded yet.
    /// </summary>
    private DateTime _firstTimestamp;
    /// <summary>
    /// Refreshed from the device on every HandleReceive call. The timestamp checks read it.
    /// </summary>
    private bool _isOldImplementation;

    private bool _isRunning;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Cp1Controller(IAwnService awnService, AwnLivestreamController livestreamController, CheckpointResult result,
        ILogger<ViewModel.Cp1ViewModel> logger, IEventAggregator eventAggregator, IResourceLoader resources,
        LiveStreamParser parser, IInfrastructure infrastructure)
    {
        LoaderState.Initialize();
        _awnService = awnService;
        _livestreamController = livestreamController;
        _result = result;
        _phase = ProtocolCheckPhase.Stopped;
        // Captured from the constructing thread. If it is null, OnTimerElapsed posts nothing and
        // timeouts are never acted on.
        _synchronizationContext = SynchronizationContext.Current;
        _timer = new System.Timers.Timer();
        // The timer interval is only set by RestartTimer, so the timer is not started here.
        _timer.Elapsed += OnTimerElapsed;
        _stopwatch = new Stopwatch();
        _parser = parser;
        _headerParser = new LiveStreamHeaderParser();
        _logger = logger;
        _resources = resources;
        _eventAggregator = eventAggregator;
        _checkpointLoader = new CheckpointLoader(infrastructure.XsdSchemaPath);
    }

    public bool IsRunning
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => _isRunning;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private set => _isRunning = value;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Abort()
    {
        _timer.Stop();
        if (IsRunning) StopLivestream();
        _dut = null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool SkipPacket(IAwnSend send)
    {
        _lastData = send.Data.Data;
        var number = GetPacketNumber(_lastData);
        _packetCount++;
        if (!_gotFirstPacket)
        {
            // -1 comes from GetPacketNumber whenever the packet cannot be validated or parsed.
            // Such packets start counting too, so an unreadable stream does not stall the phase.
            if (number == 1 || number == -1)
            {
                _gotFirstPacket = true;
                _packetCount = 1;
            }
            else
            {
                _logger.LogDebug(
                    "in phase={Phase}, no={no}, m_PacketCount={PacketCount}, m_GotFirstPacket={GotFirstPacket}",
                    _phase, number, _packetCount, _gotFirstPacket);
                return true;
            }
        }

        // Stop then Start restarts the watchdog countdown with the current interval. As long as
        // accepted packets keep coming, no timeout occurs.
        _timer.Stop();
        _timer.Start();
        _logger.LogDebug("in phase={Phase}, no={No}, m_PacketCount={PacketCount}, m_GotFirstPacket={GotFirstPacket}",
            _phase, number, _packetCount, _gotFirstPacket);
        return false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void HandleReceive(IAwnSend send)
    {
        // Nothing is done before Start or after Abort.
        if (_dut == null) return;
        _isOldImplementation = _dut.IsOldImplementation;

        // Applies only while no stream is running, outside AllTargets and ResolutionMax, and when
        // the count is even. The packet is still checked, then reported as data after stop, and
        // stop is sent again. When this does not apply, a non-running stream falls through to the
        // switch without counting.
        if (!IsRunning && _phase != ProtocolCheckPhase.AllTargets && _packetCount % 2 == 0 &&
            _phase != ProtocolCheckPhase.ResolutionMax)
        {
            CheckPacket(send.Data.Data);
            AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                _resources.GetString("DataAfterStopReceived"), false, false, true));
            StopLivestream();
            return;
        }

        // SkipPacket runs only while running, so it is the only place that increments
        // _packetCount.
        if (IsRunning && SkipPacket(send)) return;

        switch (_phase)
        {
            case ProtocolCheckPhase.Stopped:
                break;
            case ProtocolCheckPhase.SingleTarget:
                // PacketsFor(1) is 1 packet, or 2 for four-wheel devices. Only the exact count
                // triggers this, so later packets do nothing.
                if (_packetCount != PacketsFor(1)) break;
                StopLivestream();
                AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                    _resources.GetString("DataReceivedOnSelectedReceiver"), true, false, true));
                // StartPhase advances _phase by one. Here it starts resolution 3 with an empty
                // target string instead of the device location.
                StartPhase(3, string.Empty);
                break;
            case ProtocolCheckPhase.AllTargets:
                // Both receivers must deliver data. This branch records the first receiver's
                // success and stops only once the second receiver has also reached its count.
                // HandleReceive2 covers the case where the second receiver finishes last.
                if (_packetCount >= PacketsFor(1))
                {
                    AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                        _resources.GetString("DataReceivedOnFirstReceiver"), true, false, true));
                    if (_packetCount2 >= PacketsFor(1))
                    {
                        StopLivestream();
                        _logger.LogDebug("stopping after {PacketCount}/{PacketCount2}", _packetCount, _packetCount2);
                        _phase++;
                        // The stream is stopped and the phase advanced without a new start
                        // command. The 1-second timer then continues the sequence through
                        // OnTimerElapsedSynced.
                        RestartTimer(1);
                    }
                }

                // If the first receiver has twice the required packets while the second has none,
                // the second receiver is reported silent and the phase ends the same way.
                if (_packetCount < PacketsFor(2) || _packetCount2 != 0) break;
                AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                    _resources.GetString("NoDataOnR2"), false, false, true));
                StopLivestream();
                _logger.LogDebug("stopping after {PacketCount}/{PacketCount2}", _packetCount, _packetCount2);
                _phase++;
                RestartTimer(1);
                break;
            case ProtocolCheckPhase.StartStop:
                // On reaching PacketsFor(4), the stream is stopped and this packet's time is
                // compared with _firstTimestamp. That value was set by CheckPacket on an earlier
                // packet, because CheckPacket for this packet runs after the comparison.
                if (_packetCount >= PacketsFor(4))
                {
                    StopLivestream();
                    CheckTimestampIncrease(send.Data.Data);
                }

                CheckPacket(send.Data.Data);
                break;
            case ProtocolCheckPhase.ResolutionError:
                // The phase waits for the device's error reply. The reply is judged by
                // CheckResolutionError, then resolution 3 is started on DLoc.
                if (_packetCount < PacketsFor(1)) break;
                CheckResolutionError(send.Data.Data);
                StopLivestream();
                StartPhase(3, _awnService.DLoc);
                break;
            case ProtocolCheckPhase.Resolution3:
                // The stopwatch restarts at the first counted packet, so the measured time spans
                // only the intervals between packets.
                if (_packetCount == PacketsFor(1)) RestartStopwatch();
                // Evaluated after 10 packet numbers: 10 packets, or 20 for four-wheel devices.
                if (_packetCount < PacketsFor(10)) break;
                EvaluateResolution(3, send.Data.Data);
                if (_dut.IsOldImplementation)
                {
                    _logger.LogDebug("Skipping check of resolution 10 and max for old implementation");
                    // Together with StartPhase's own increment, _phase moves three values forward
                    // instead of one, and 99 is sent as the resolution.
                    _phase += 2;
                    StartPhase(99, _awnService.DLoc);
                }
                else
                {
                    StartPhase(10, _awnService.DLoc);
                }

                break;
            case ProtocolCheckPhase.Resolution10:
                if (_packetCount == PacketsFor(1)) RestartStopwatch();
                if (_packetCount < PacketsFor(30)) break;
                EvaluateResolution(10, send.Data.Data);
                // The next phase runs at the device's maximum resolution, which
                // CheckResolutionError may have set from the error reply.
                StartPhase(_dut.MaxResolution, _awnService.DLoc);
                break;
            case ProtocolCheckPhase.ResolutionMax:
                // No evaluation happens here. Stopping after 40 packet numbers halts the
                // stopwatch, and the watchdog, which StopLivestream leaves running, expires and
                // evaluates in OnTimerElapsedSynced.
                if (_packetCount == PacketsFor(1)) RestartStopwatch();
                if (_packetCount >= PacketsFor(40)) StopLivestream();
                break;
            case ProtocolCheckPhase.Finished:
                _logger.LogDebug("should not happen...");
                break;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void HandleReceive2(IAwnSend send)
    {
        if (_dut == null) return;
        _packetCount2++;
        _logger.LogDebug("in phase={Phase}, PacketCount2={PacketCount2}", _phase, _packetCount2);

        // After a stop, up to PacketsFor(2) trailing packets are tolerated. Beyond that, a failure
        // is reported and stop is sent again.
        if (!IsRunning && _packetCount2 > PacketsFor(2))
        {
            AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                _resources.GetString("DataAfterStop2"), false, false, true));
            StopLivestream();
            return;
        }

        var phase = _phase;
        if (phase == ProtocolCheckPhase.AllTargets)
        {
            // The success item is added for every packet once the threshold is reached. The phase
            // ends only when the first receiver has also reached PacketsFor(1).
            if (_packetCount2 < PacketsFor(1)) return;
            AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                _resources.GetString("DataReceivedOn2Receiver"), true, false, true));
            if (_packetCount < PacketsFor(1)) return;
            StopLivestream();
            _logger.LogDebug("stopping after {PacketCount}/{PacketCount2}", _packetCount, _packetCount2);
            _phase++;
            RestartTimer(1);
        }
        else if (phase == ProtocolCheckPhase.Finished)
        {
            _logger.LogDebug("should not happen ...");
        }
        else
        {
            // Data on the second receiver in any other phase is reported as a failure.
            AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                _resources.GetString("DataReceivedOn2ReceiverButT1"), false, false, true));
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Start(DeviceUnderTestViewModel dut)
    {
        _dut = dut;
        // Invalid2003 is reset to Unknown so the type is derived again from this run's packets by
        // DetermineServiceType and CheckAxle.
        if (_dut.Type == LsServiceType.Invalid2003) _dut.Type = LsServiceType.Unknown;
        _detectedErrors = DetectedError.None;
        // Starting from Stopped means StartPhase's increment lands on the first phase after it.
        _phase = ProtocolCheckPhase.Stopped;
        StartPhase(1, _awnService.DLoc);
        _eventAggregator.Publish(new CheckpointStartedEvent(_resources.GetString("Checkpoint1b"), DateTime.Now));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AddItem(CheckpointItem item)
    {
        _logger.LogDebug("{Title}, {Description}, Valid={Valid}", item.Title, item.Description, item.Valid);
        _result.AddItem(item);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private LsServiceType CheckAxle(LiveStreamPacket packet, LsServiceType type)
    {
        var data = packet.Data;
        if (data == null || data.Axle <= 0)
        {
            if (type == LsServiceType.PlateBrake4 && !_detectedErrors.HasFlag(DetectedError.AxleIsNull))
            {
                _detectedErrors |= DetectedError.AxleIsNull;
                AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                    _resources.GetString("AxleIsNull"), false, false, true));
            }

            return type;
        }

        if (type == LsServiceType.Unknown || type == LsServiceType.PlateBrake4) return LsServiceType.PlateBrake4;

        if (!_detectedErrors.HasFlag(DetectedError.AxleNotNull))
        {
            _detectedErrors |= DetectedError.AxleNotNull;
            AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                string.Format(_resources.GetString("AxleNotNull"), packet.Data.Axle), false, false, true));
        }

        return type;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CheckSpeed(LiveStreamPacket packet)
    {
        var data = packet.Data;
        if (data == null || data.Left == null || data.Right == null) return;

        var leftSpeed = packet.Data.Left.Speed;
        var leftValid = packet.Data.Left.SpeedIsValid;
        var rightSpeed = packet.Data.Right.Speed;
        var rightValid = packet.Data.Right.SpeedIsValid;
        var leftEmpty = leftSpeed == 0 && !leftValid;
        var rightEmpty = rightSpeed == 0 && !rightValid;
        if (!leftEmpty && !rightEmpty) return;

        if (_detectedErrors.HasFlag(DetectedError.EmptySpeedValue)) return;
        _detectedErrors |= DetectedError.EmptySpeedValue;

        var dut = _dut;
        if (dut != null && dut.IsOldImplementation && dut.IsPlateTester)
            AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                _resources.GetString("WarningSpeedIsEmpty"), true, true, false));
        else
            AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                _resources.GetString("ErrorSpeedIsEmpty"), false, false, true));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CheckResolutionError(string data)
    {
        try
        {
            // The validation result is not used. ValidateSchema adds its own items, and parsing is
            // still attempted.
            if (_dut != null) ValidateSchema(data);

            var error = _parser.ParseError(data);
            if (error == null || _dut == null) return;

            if (error.Error == null)
            {
                AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                    string.Format(_resources.GetString("XmlXCheckFailedUnexpected"), data), false, false, true));
                return;
            }

            if (error.Error.Value > 0)
            {
                AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                    string.Format(_resources.GetString("UnknownError"), error.Error.Value), false, false, true));
            }
            else if (error.Error.Value == -_dut.MaxResolution || _dut.MaxResolution == 0)
            {
                AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                    string.Format(_resources.GetString("MaxResOkError"), error.Error.Value), true, false, true));
                _dut.MaxResolution = -error.Error.Value;
            }
            else
            {
                AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                    string.Format(_resources.GetString("MaxResFailedError"), error.Error.Value, -_dut.MaxResolution),
                    false, false, true));
            }
        }
        catch (Exception e)
        {
            _logger.LogError("{Message}", e.Message);
            AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                string.Format(_resources.GetString("XmlXCheckFailedUnexpected"), e.Message), false, false, true));
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CheckVersion(LiveStreamPacket packet)
    {
        if (_detectedErrors.HasFlag(DetectedError.XmlLiveStreamVersion)) return;

        var dut = _dut;
        if (packet.Version == "1.2")
        {
            if (dut == null || !dut.IsOldImplementationAccepted) return;
            _detectedErrors |= DetectedError.XmlLiveStreamVersion;
            AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                string.Format(_resources.GetString("Invalid12"), packet.Version), false, true, false));
            return;
        }

        _detectedErrors |= DetectedError.XmlLiveStreamVersion;
        if (dut == null || !dut.IsOldImplementationAccepted)
        {
            AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                string.Format(_resources.GetString("XmlVersionCheckFailed"), packet.Version, "1.2"), false, false, true));
            return;
        }

        if (packet.Version == "1.1" || packet.Version == "1.0")
            AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                string.Format(_resources.GetString("XmlVersionCheck"), packet.Version), false, true, false));
        else
            AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                string.Format(_resources.GetString("XmlVersionCheckFailed"), packet.Version, "1.0, 1.1"), false, false,
                true));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CheckPacket(string data)
    {
        try
        {
            if (_dut == null) return;

            // If the schema fails, a header-only parse can still supply device info and type. If
            // that also fails, the failure goes to ReportValidationError, which may treat it as
            // type detection.
            if (!ValidateSchema(data))
            {
                var header = _headerParser.Parse(data);
                if (header != null)
                    UpdateDutFromHeader(header);
                else
                    ReportValidationError(_headerParser, data);
                return;
            }

            var packet = _parser.Parse(data);
            if (packet == null)
            {
                ReportValidationError(_parser, data);
                return;
            }

            if (packet.Data == null)
            {
                // A packet without a Data element may be an error reply, which ReportParseError
                // handles.
                ReportParseError(data);
                return;
            }

            // Device info is filled from the packet before the comparisons below. Fields that were
            // empty therefore match on the first packet and are only compared later.
            UpdateDutInfo(packet);
            var type = DetermineServiceType(packet);
            type = CheckAxle(packet, type);
            // This also sets _typeDetermined, so from the next call on ValidateSchema enforces the
            // schema.
            UpdateServiceType(type, packet);
            CheckVersion(packet);
            CheckSoftwareVersion(packet);
            CheckManufacturer(packet);
            CheckModel(packet);
            // Speed is not judged on the first packet of a phase.
            if (_packetCount > 1) CheckSpeed(packet);
            CheckTimestamp(packet.Data);

            var dut = _dut;
            // Four-wheel devices send two packets per number: counts 1, 2, 3, 4 expect numbers 1,
            // 1, 2, 2. A mismatch is reported once per run.
            var expected = dut != null && dut.Is4Wheel ? (_packetCount + 1) / 2 : _packetCount;
            if (packet.Data.No == expected || _detectedErrors.HasFlag(DetectedError.XmlPacketMismatch)) return;

            _detectedErrors |= DetectedError.XmlPacketMismatch;
            AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                string.Format(_resources.GetString("XmlPacketCount"), packet.Data.No, expected), false, false, true));
        }
        catch (Exception ex)
        {
            ReportParseException(ex);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CheckTimestamp(Model.Data data)
    {
        var time = data.Time;
        var now = DateTime.Now;
        var difference = time - now;
        var minutes = Math.Abs(difference.TotalMinutes);
        var dut = _dut;
        var isWarning = (dut != null && dut.Special) || _isOldImplementation;
        var message = string.Format(_resources.GetString("TimeStampDiff"), time.ToString(),
            Math.Round(difference.TotalMinutes, 1));

        if (!_detectedErrors.HasFlag(DetectedError.TimeDiff))
        {
            _detectedErrors |= DetectedError.TimeDiff;
            if (minutes > 180)
                AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources), message, false,
                    false, true));
            else if (minutes > 1)
                AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources), message, false,
                    isWarning, !isWarning));
            else
                AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                    _resources.GetString("TimeStampValid"), true, false, true));
        }

        // The first timestamp is kept per phase, because StartPhase resets it;
        // CheckTimestampIncrease measures against it.
        if (_firstTimestamp == DateTime.MinValue) _firstTimestamp = time;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CheckTimestampIncrease(string data)
    {
        var packet = _parser.Parse(data);
        if (packet?.Data == null) return;

        var difference = packet.Data.Time - _firstTimestamp;
        if (difference.TotalSeconds >= 1 || _detectedErrors.HasFlag(DetectedError.NoIncrease)) return;

        _detectedErrors |= DetectedError.NoIncrease;
        AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
            _resources.GetString("TimeStampNotIncreasing"), _isOldImplementation, _isOldImplementation,
            !_isOldImplementation));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool ValidateSchema(string data)
    {
        if (_dut == null || !_typeDetermined) return true;

        if (_checkpointLoader.ValidateSide(_dut.IsOldImplementation, _dut.IsPlateTester, data))
        {
            CheckWheels(_checkpointLoader.GetWheels());
            return true;
        }

        if (_dut.IsOldImplementation && _checkpointLoader.GetWheels() == Wheels.None)
        {
            if (!_detectedErrors.HasFlag(DetectedError.NoData))
            {
                _detectedErrors |= DetectedError.NoData;
                AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                    _resources.GetString("EmptyData"), false, true, false));
            }

            return true;
        }

        if (_detectedErrors.HasFlag(DetectedError.SchemaValidation)) return false;

        _detectedErrors |= DetectedError.SchemaValidation;
        AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources), _checkpointLoader.Error,
            false, false, true));
        AddItem(new CheckpointItem(_resources.GetString("FaultyXmlPaket"), data, false, false, false));
        return false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CheckWheels(Wheels wheels)
    {
        if (wheels == Wheels.Left)
        {
            if (_detectedErrors.HasFlag(DetectedError.OnlyLeft)) return;
            _detectedErrors |= DetectedError.OnlyLeft;
            AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                _resources.GetString("SingleLeft"), true, true, false));
        }
        else if (wheels == Wheels.Right)
        {
            if (_detectedErrors.HasFlag(DetectedError.OnlyRight)) return;
            _detectedErrors |= DetectedError.OnlyRight;
            AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                _resources.GetString("SingleRight"), true, true, false));
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private int GetPacketNumber(string data)
    {
        LiveStreamPacket packet = null;
        try
        {
            if (_dut != null && ValidateSchema(data))
            {
                packet = _parser.Parse(data);
                if (packet == null) ReportValidationError(_parser, data);
            }
        }
        catch (Exception ex)
        {
            ReportParseException(ex);
        }

        if (packet?.Data == null) return -1;
        return packet.Data.No;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CheckSoftwareVersion(LiveStreamPacket packet)
    {
        if (_dut == null) return;

        var version = packet.Data?.Equipment?.Version;
        if (string.IsNullOrEmpty(version) && !_detectedErrors.HasFlag(DetectedError.SoftwareVersionMissing))
        {
            _detectedErrors |= DetectedError.SoftwareVersionMissing;
            AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                _resources.GetString("SoftwareVersionMissing"), false, true, false));
        }

        if (_dut.ProductVersion == version) return;

        _logger.LogDebug("Software version mismatch, service info says {ProductVersion}, packet data says {Version}",
            _dut.ProductVersion, version);
        if (_detectedErrors.HasFlag(DetectedError.SoftwareMismatch)) return;

        _detectedErrors |= DetectedError.SoftwareMismatch;
        AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
            string.Format(_resources.GetString("SoftwareMismatch"), _dut.ProductVersion, version), false, false, true));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CheckModel(LiveStreamPacket packet)
    {
        if (_dut == null) return;

        var model = packet.Data?.Equipment?.Model;
        if (string.IsNullOrEmpty(model) && !_detectedErrors.HasFlag(DetectedError.ModelMissing))
        {
            _detectedErrors |= DetectedError.ModelMissing;
            AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                _resources.GetString("ModelMissing"), false, true, false));
        }

        if (_dut.Model == model) return;

        _logger.LogDebug("Model mismatch, service info says {DutModel}, packet data says {PacketModel}",
            _dut.Model, model);
        if (_detectedErrors.HasFlag(DetectedError.ModelMismatch)) return;

        _detectedErrors |= DetectedError.ModelMismatch;
        AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
            string.Format(_resources.GetString("ModelMismatch"), _dut.Model, model), false, true, false));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CheckManufacturer(LiveStreamPacket packet)
    {
        if (_dut == null) return;

        var manufacturer = packet.Data?.Equipment?.Manufacturer;
        if (string.IsNullOrEmpty(manufacturer) && !_detectedErrors.HasFlag(DetectedError.ManufacturerMissing))
        {
            _detectedErrors |= DetectedError.ManufacturerMissing;
            AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                _resources.GetString("ManufacturerMissing"), false, true, false));
        }

        if (_dut.Manufacturer == manufacturer) return;

        _logger.LogDebug(
            "Manufacturer mismatch, service info says {DutManufacturer}, packet data says {PacketManufacturer}",
            _dut.Manufacturer, manufacturer);
        if (_detectedErrors.HasFlag(DetectedError.ManufacturerMismatch)) return;

        _detectedErrors |= DetectedError.ManufacturerMismatch;
        AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
            string.Format(_resources.GetString("ManufacturerMismatch"), _dut.Manufacturer, manufacturer), false, true,
            false));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void UpdateServiceType(LsServiceType type, LiveStreamPacket packet)
    {
        _typeDetermined = true;
        if (_dut == null || _dut.Type == type) return;

        _logger.LogDebug("XML Type={PacketType} differs from Dut.Type={DutType}, now using {Type}", packet.Data?.Type,
            _dut.Type, type);
        _dut.Type = type;
        _eventAggregator.Publish(new DutHasChangedEvent(_dut));

        if (type != LsServiceType.Invalid2003 || _detectedErrors.HasFlag(DetectedError.OutDated2003)) return;

        _detectedErrors |= DetectedError.OutDated2003;
        AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
            _resources.GetString("Outdated2003"), false, false, true));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CheckResolutionTestError(string data)
    {
        try
        {
            var error = _parser.ParseError(data);
            if (error?.Error != null)
                AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                    string.Format(_resources.GetString("ResTestFailedUnexpected"), error.Error.Value), false, false,
                    true));
        }
        catch (Exception ex)
        {
            ReportParseException(ex);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private int PacketsFor(int count)
    {
        var dut = _dut;
        if (dut == null) return count;
        return dut.Is4Wheel ? count + count : count;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private LsServiceType DetermineServiceType(LiveStreamPacket packet)
    {
        if (_dut == null) return LsServiceType.Unknown;

        var type = _dut.Type;
        _logger.LogDebug("XML Type={PacketType}, Dut.Type={DutType}", packet.Data?.Type, type);
        if (packet.Data?.Type == "BRAKE") type = LsServiceType.Rollerbrake;
        if (packet.Data?.Type == "BRAKE_PLATE")
            type = packet.Data.Axle == 0 ? LsServiceType.PlateBrake2 : LsServiceType.PlateBrake4;
        if (packet.Data?.Type == "BRAKE_2003") type = LsServiceType.Invalid2003;
        return type;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ReportParseException(Exception exception)
    {
        _logger.LogError("{Message}", exception.Message);
        if (_detectedErrors.HasFlag(DetectedError.XmlParseError)) return;

        var position = $"Pos {_parser.ErrorPosition}, Element {_parser.ErrorElement}: ";
        var innerMessage = exception.InnerException?.Message ?? string.Empty;
        _detectedErrors |= DetectedError.XmlParseError;
        AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
            string.Format(_resources.GetString("XmlXCheckFailedUnexpected"),
                position + exception.Message + " " + innerMessage), false, false, true));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void EvaluateResolution(double expected, string data)
    {
        StopLivestream();
        var elapsed = _stopwatch.ElapsedMilliseconds / 1000.0;
        var dut = _dut;
        var count = dut != null && dut.Is4Wheel ? (_packetCount + 1) / 2 : _packetCount;

        _logger.LogDebug(
            "HandleResolution: expected={Expected}, m_PacketCount={PacketCount}, count={Count}, elapsed={Elapsed}",
            expected, _packetCount, count, elapsed);

        // A zero elapsed time gives an infinite or NaN rate, which fails the range test.
        var rate = (count - 1) / elapsed;
        CheckResolutionTestError(data);
        var max = Math.Round(expected * 1.15, 1);
        var min = Math.Round(expected * 0.85, 1);
        var range = $"{min:F1} - {max:F1}";
        if (min < rate && rate < max)
            AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                string.Format(_resources.GetString("ResTestOK"), rate, range), true, false, true));
        else
            AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                string.Format(_resources.GetString("ResTestFailed"), rate, range), false, false, true));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ReportValidationError(IValidationError source, string data)
    {
        if (!_typeDetermined)
        {
            DetectServiceType(data);
            ValidateSchema(data);
            return;
        }

        var message = $"{source.ErrorMessage} in {source.ErrorElement} at {source.ErrorPosition}.";
        if (source.ErrorPosition > 0 && source.ErrorPosition < data.Length)
            _logger.LogError("{errorPosition}", data.Substring(source.ErrorPosition));
        _logger.LogError("{message}", message);

        if (_detectedErrors.HasFlag(DetectedError.XmlParseError)) return;

        _detectedErrors |= DetectedError.XmlParseError;
        AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
            string.Format(_resources.GetString("XmlXCheckFailedUnexpected"), message), false, false, true));
        AddItem(new CheckpointItem(_resources.GetString("FaultyXmlPaket"), data, false, false, false));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void DetectServiceType(string data)
    {
        if (_dut == null) return;

        _typeDetermined = true;
        if (data.Contains("BRAKE_PLATE"))
            _dut.Type = LsServiceType.PlateBrake2;
        else
            _dut.Type = LsServiceType.Rollerbrake;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void StartPhase(int resolution, string target)
    {
        if (_dut == null) return;

        _resolution = resolution;
        var command = _livestreamController.CreateCommand(_dut.DeviceLocation, "start", _dut.IsOldImplementation,
            target, resolution);
        Send(command, true);
        _phase++;
        _packetCount = 0;
        _packetCount2 = 0;
        _gotFirstPacket = false;
        _typeDetermined = false;
        _firstTimestamp = DateTime.MinValue;
        IsRunning = true;
        _logger.LogDebug("started {Resolution}/{Target} in phase {Phase}", resolution, target, _phase);
        RestartTimer(5);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RestartStopwatch()
    {
        _stopwatch.Restart();
        _logger.LogDebug("Restart stop watch");
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void StopLivestream()
    {
        if (_dut == null) return;

        _stopwatch.Stop();
        IsRunning = false;
        var command = _livestreamController.CreateCommand(_dut.DeviceLocation, "stop", _dut.IsOldImplementation, "",
            3);
        Send(command, true);
        _logger.LogDebug("STOP, after packet count={PacketCount}/{PacketCount2}, stopwatch={Elapsed}", _packetCount,
            _packetCount2, _stopwatch.Elapsed);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Send(IAwnSend command, bool toTarget)
    {
        _logger.LogDebug("Sending '{Data}' to {Target}", command.Data.Data, toTarget ? command.Header.DLoc : "all");
        _awnService.Send(command, toTarget);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void UpdateDutInfo(LiveStreamPacket packet)
    {
        if (_dut == null) return;

        if (string.IsNullOrEmpty(_dut.GuidelineVersion)) _dut.GuidelineVersion = packet.Version ?? string.Empty;

        if (string.IsNullOrEmpty(_dut.Manufacturer))
        {
            var manufacturer = packet.Data?.Equipment?.Manufacturer;
            _dut.Manufacturer = string.IsNullOrEmpty(manufacturer) ? string.Empty : manufacturer;
        }

        if (string.IsNullOrEmpty(_dut.Model))
        {
            var model = packet.Data?.Equipment?.Model;
            _dut.Model = string.IsNullOrEmpty(model) ? string.Empty : model;
        }

        if (string.IsNullOrEmpty(_dut.ProductVersion))
        {
            var version = packet.Data?.Equipment?.Version;
            _dut.ProductVersion = string.IsNullOrEmpty(version) ? string.Empty : version;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void UpdateDutFromHeader(LiveStreamPacketHeader header)
    {
        if (_dut == null) return;

        if (string.IsNullOrEmpty(_dut.GuidelineVersion)) _dut.GuidelineVersion = header.Version ?? string.Empty;

        if (string.IsNullOrEmpty(_dut.Manufacturer))
        {
            var manufacturer = header.Data?.Equipment?.Manufacturer;
            _dut.Manufacturer = string.IsNullOrEmpty(manufacturer) ? string.Empty : manufacturer;
        }

        if (string.IsNullOrEmpty(_dut.Model))
        {
            var model = header.Data?.Equipment?.Model;
            _dut.Model = string.IsNullOrEmpty(model) ? string.Empty : model;
        }

        if (string.IsNullOrEmpty(_dut.ProductVersion))
        {
            var version = header.Data?.Equipment?.Version;
            _dut.ProductVersion = string.IsNullOrEmpty(version) ? string.Empty : version;
        }

        if (header.Data?.Type == "BRAKE") _dut.Type = LsServiceType.Rollerbrake;
        if (header.Data?.Type == "BRAKE_PLATE")
            _dut.Type = header.Data.Axle == 0 ? LsServiceType.PlateBrake2 : LsServiceType.PlateBrake4;
        if (header.Data?.Type == "BRAKE_2003") _dut.Type = LsServiceType.Invalid2003;

        _eventAggregator.Publish(new DutHasChangedEvent(_dut));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RestartTimer(int seconds)
    {
        // Stopping first makes the new interval count from now.
        _timer.Stop();
        _timer.Interval = seconds * 1000.0;
        _timer.Start();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnTimerElapsed(object sender, ElapsedEventArgs e)
    {
        _logger.LogDebug("TimerCallback in phase {Phase}!!", _phase);
        var context = _synchronizationContext;
        if (context != null) context.Post(OnTimerElapsedSynced, null);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ReportParseError(string data)
    {
        var error = _parser.ParseError(data);
        if (error?.Error != null)
        {
            if (_detectedErrors.HasFlag(DetectedError.UnexpectedError)) return;
            _detectedErrors |= DetectedError.UnexpectedError;
            AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                string.Format(_resources.GetString("UnknownError"), error.Error.Value), false, false, true));
            return;
        }

        if (_detectedErrors.HasFlag(DetectedError.XmlParseError)) return;

        _detectedErrors |= DetectedError.XmlParseError;
        var position = $"Pos {_parser.ErrorPosition}, Element {_parser.ErrorElement}: ";
        AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
            string.Format(_resources.GetString("XmlXCheckFailedUnexpected"), string.Concat(position, data)), false,
            false, true));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnTimerElapsedSynced(object state)
    {
        _logger.LogDebug("TimerElapsedSynced in phase {Phase}!!", _phase);
        var wasRunning = IsRunning;
        _timer.Stop();
        if (wasRunning) StopLivestream();

        switch (_phase)
        {
            case ProtocolCheckPhase.StartStop:
                _logger.LogDebug("packet count={PacketCount}, wasRunning={WasRunning}", _packetCount, wasRunning);
                // The literal 4 is compared directly, not via PacketsFor. Still running at the
                // timeout also counts as failure, and the checkpoint ends here.
                if (_packetCount < 4 || wasRunning)
                {
                    AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                        _resources.GetString("TimeoutAfterStart"), false, false, true));
                    IsRunning = false;
                    _eventAggregator.Publish(new Cp1FinishedEvent(_result.Passed, DateTime.Now));
                    return;
                }

                AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                    _resources.GetString("StartStopWorking"), true, false, true));
                StartPhase(3, _awnService.DLoc);
                return;
            case ProtocolCheckPhase.ResolutionMax:
                _logger.LogDebug("Timeout, evaluate max resolution");
                // _lastData is null only if no packet has been seen, in which case no evaluation
                // item is added. The next phase is then started with 999.
                if (_lastData != null) EvaluateResolution(_resolution, _lastData);
                StartPhase(999, _awnService.DLoc);
                return;
            case ProtocolCheckPhase.AllTargets:
                _logger.LogDebug("Timeout, data missing in send to all targets?");
                AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                    _resources.GetString("NoDataOnR2"), false, false, true));
                // The check ends after reporting that the second receiver was silent.
                StopLivestream();
                break;
            case ProtocolCheckPhase.Finished:
                break;
            // Any other phase timing out means no data arrived, which fails and ends the
            // checkpoint.
            default:
                _logger.LogDebug("Timeout, no data?");
                AddItem(new CheckpointItem(ProtocolCheckPhaseToString.Verbal(_phase, _resources),
                    _resources.GetString("TimeoutAfterStart"), false, false, true));
                break;
        }

        _eventAggregator.Publish(new Cp1FinishedEvent(_result.Passed, DateTime.Now));
    }
}
