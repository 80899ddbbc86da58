/*
 * Contract exposing an error's message, numeric position and offending element, all read-only.
 */
namespace BELVORO.Adapter
{
	interface DicAdapter
	{
		string ErrorMessage { get; }

		int ErrorPosition { get; }

		string ErrorElement { get; }
	}
}
