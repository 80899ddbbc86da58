/*
 * Turns an XML stream packet string into a LiveStreamPacket, with the same error handling as the
 * header parser. A failed Parse returns null and leaves the message, column and element name
 * readable until the next call. ParseError deserializes an error message without catching
 * anything.
 */
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using System.Xml;
using System.Xml.Serialization;

namespace BELVORO.Data.Parser;

public class LiveStreamParser : IValidationError
{
    readonly XmlSerializer _packetSerializer = new(typeof(LiveStreamPacket));
    readonly XmlSerializer _liveStreamErrorSerializer = new(typeof(LivestreamError));

    public int ErrorPosition { get; private set; }

    public string ErrorElement { get; private set; }

    public string ErrorMessage { get; private set; }

    public LiveStreamPacket Parse(string data)
    {
        LiveStreamPacket ret = null;

        ErrorPosition = 0;
        ErrorMessage = null;
        ErrorElement = string.Empty;

        using (TextReader tr = new StringReader(data))
        {
            // With XmlResolver set to null, external entity or DTD references in the data are not
            // fetched.
            using (XmlReader xr = new XmlTextReader(tr) { XmlResolver = null })
            {
                try
                {
                    ret = (LiveStreamPacket)_packetSerializer.Deserialize(xr);
                }
                catch (Exception e)
                {
                    ErrorMessage = e.Message;
                    if (xr is IXmlLineInfo xmlLineInfo)
                    {
                        // This is the column on the line where reading stopped, not an offset into
                        // the whole string.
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
