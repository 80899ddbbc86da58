/*
 * Turns a protocol check phase into display text. Most phases are looked up in the given resource
 * loader, using a key that equals the phase's name.
 */
using BELVORO.Data.Interfaces;
using System.Text;

namespace BELVORO.Data.Enums;
public static class ProtocolCheckPhaseToString
{
	/// <summary>
	/// Finished does not use the loader and returns fixed text. Any value without a case, such as
	/// an integer cast to the enum, gives an empty string.
	/// </summary>
	public static string Verbal(this ProtocolCheckPhase phase, IResourceLoader resourceLoader) => phase switch
	{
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
