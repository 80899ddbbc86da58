/*
 * Exposes where and why live-stream parsing failed: position, element and message.
 */
namespace BELVORO.Data.Interfaces
{
    internal interface ILiveStreamParserInfo
    {
        int ErrorPosition { get; }

        string? ErrorElement { get; }

        string? ErrorMessage { get; }
    }
}
