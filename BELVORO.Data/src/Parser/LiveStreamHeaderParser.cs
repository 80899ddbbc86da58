/*
 * Turns an XML packet header string into a LiveStreamPacketHeader. Parse never throws on bad XML:
 * it returns null and keeps the exception message, the reader's column and the current element
 * name in the Error properties until the next Parse call. ParseError reads a stream error message,
 * and any exception it meets reaches the caller.
 */
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using System.Xml;
using System.Xml.Serialization;

namespace BELVORO.Data.Parser;

public class LiveStreamHeaderParser : IValidationError
{
    readonly XmlSerializer _headerSerializer = new(typeof(LiveStreamPacketHeader));
    readonly XmlSerializer _liveStreamErrorSerializer = new(typeof(LivestreamError));

    public int ErrorPosition { get; private set; }

    public string ErrorElement { get; private set; }

    public string ErrorMessage { get; private set; }

    public LiveStreamPacketHeader Parse(string data)
    {
        LiveStreamPacketHeader ret = null;

        // Reset first, so a successful call never reports the previous call's failure.
        ErrorPosition = 0;
        ErrorMessage = null;
        ErrorElement = string.Empty;

        using (TextReader tr = new StringReader(data))
        {
            using (XmlReader xr = new XmlTextReader(tr) { XmlResolver = null })
            {
                try
                {
                    ret = (LiveStreamPacketHeader)_headerSerializer.Deserialize(xr);
                }
                catch (Exception e)
                {
                    ErrorMessage = e.Message;
                    // XmlTextReader implements IXmlLineInfo, so the column and element come from
                    // where the reader stopped.
                    if (xr is IXmlLineInfo xmlLineInfo)
                    {
                        ErrorPosition = xmlLineInfo.LinePosition;
                        ErrorElement = xr.Name;
                    }
                }
            }
        }

        return ret;
    }

    public LivestreamError ParseError(string data)
    {
        using (TextReader tr = new StringReader(data))
        {
            return (LivestreamError)_liveStreamErrorSerializer.Deserialize(tr);
        }
    }
}
