/*
 * Builds the live-stream commands the validator sends to a DUT:
 *   <livestream version="1.2"><command>start</command><resolution>10</resolution><target>DLoc</target></livestream>
 * command is "start" or "stop"; resolution is packets per second; target is the DLoc that gets the
 * stream, empty for all receivers. An old implementation gets version "1.1". The send is addressed
 * to the DUT's DLoc and carries the live-stream reference.
 */
using System.Xml.Linq;
using CyneRa.AwnCore;
using CyneRa.AwnCore.Interfaces;

namespace BELVORO.Data.LiveStream
{
    public class AwnLivestreamController
    {
        /// <summary>
        /// resolution defaults to 3, the value the callers pass where they give one for the same
        /// commands.
        /// </summary>
        public IAwnSend CreateCommand(string dLoc, string command, bool isOld = false, string target = "", int resolution = 3)
        {
            var xml = new XElement("livestream",
                new XAttribute("version", isOld ? "1.1" : "1.2"),
                new XElement("command", command),
                new XElement("resolution", resolution),
                new XElement("target", target));
            return new AwnSend(dLoc, AwnReferenceId.Livestream, xml.ToString(SaveOptions.DisableFormatting));
        }
    }
}
