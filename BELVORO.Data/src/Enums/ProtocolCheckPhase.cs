/*
 * Protocol check phases from Stopped through the resolution and target steps to Finished.
 */
namespace BELVORO.Data.Enums;

public enum ProtocolCheckPhase
{
    Stopped,
    StartStop,
    Resolution3,
    Resolution10,
    ResolutionMax,
    ResolutionError,
    SingleTarget,
    AllTargets,
    Finished
}
