/*
 * Extension method turning a ProtocolCheckPhase into display text, looked up through the supplied
 * IResourceLoader.
 */
using BELVORO.Data.Interfaces;

namespace BELVORO.Data.Enums;

public static class ProtocolCheckPhaseToString{
    /// <summary>
    /// Each localized phase uses its own member name as the resource key. Finished returns a fixed,
    /// unlocalized literal, and any unlisted value yields an empty string.
    /// </summary>
    public static string Verbal(this ProtocolCheckPhase phase, IResourceLoader resourceLoader) => phase switch{
        ProtocolCheckPhase.StartStop => resourceLoader.GetString("StartStop"),
        ProtocolCheckPhase.Resolution3 => resourceLoader.GetString("Resolution3"),
        ProtocolCheckPhase.Resolution10 => resourceLoader.GetString("Resolution10"),
        ProtocolCheckPhase.ResolutionMax => resourceLoader.GetString("ResolutionMax"),
        ProtocolCheckPhase.ResolutionError => resourceLoader.GetString("ResolutionError"),
        ProtocolCheckPhase.SingleTarget => resourceLoader.GetString("SingleTarget"),
        ProtocolCheckPhase.AllTargets => resourceLoader.GetString("AllTargets"),
        ProtocolCheckPhase.Finished => "Finished!!",
        _ => ""
    };
}
