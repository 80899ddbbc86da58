/*
 * Reads the file NETMAN sends in reply to a configuration or active-services query. The file is
 * plain text, one section per service:
 *
 *   # comment
 *   [LIVESTREAM/<DLoc>]
 *   address=<IP address of the service>
 *   protocol=<network protocol version, e.g. 02.00>
 *   info=<service info string>
 *
 * The service info string is "key=value" pairs separated by ';' with the keys id, guideline, type
 * (an LsServiceType name), maxres, manufacturer, model and version, e.g.
 *   id=LS;guideline=01.2;type=Rollerbrake;maxres=50;manufacturer=ACME;model=R1;version=1.0
 * An info string without all seven keys, or with a type or maxres that does not read, gives
 * IsValid = false.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using BELVORO.Data.Enums;
using BELVORO.Data.Model;
using CyneRa.AwnCore.Interfaces;

namespace BELVORO.Data.LiveStream
{
    public class NetworkConfigParser
    {
        private const string LiveStreamService = "LIVESTREAM";

        /// <summary>
        /// Returns the DLocs of the live-stream services in the file except ownDLocs, in file
        /// order, and fills infos (cleared first) with one entry per returned DLoc.
        /// </summary>
        public ObservableCollection<string> ParseConfigIntoDeviceDLoc(IAwnFile file, string[] ownDLocs, List<DeviceInfo>? infos)
        {
            infos?.Clear();
            var found = new List<DeviceInfo>();
            DeviceInfo? current = null;

            foreach (var rawLine in file.Data.Split('\n'))
            {
                var line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith('#'))
                {
                    continue;
                }

                if (line.StartsWith('[') && line.EndsWith(']'))
                {
                    current = null;
                    var name = line[1..^1];
                    var slash = name.IndexOf('/');
                    if (slash <= 0)
                    {
                        continue;
                    }

                    var service = name[..slash];
                    var dLoc = name[(slash + 1)..];
                    if (!service.Equals(LiveStreamService, StringComparison.OrdinalIgnoreCase)
                        || dLoc.Length == 0
                        || ownDLocs.Contains(dLoc)
                        || found.Any(d => d.DLoc == dLoc))
                    {
                        continue;
                    }

                    current = new DeviceInfo { DLoc = dLoc, Address = string.Empty, InfoString = string.Empty, ProtocolVersion = string.Empty };
                    found.Add(current);
                    continue;
                }

                var equals = line.IndexOf('=');
                if (current == null || equals <= 0)
                {
                    continue;
                }

                var value = line[(equals + 1)..].Trim();
                switch (line[..equals].Trim().ToLowerInvariant())
                {
                    case "address":
                        current.Address = value;
                        break;
                    case "protocol":
                        current.ProtocolVersion = value;
                        break;
                    case "info":
                        current.InfoString = value;
                        break;
                }
            }

            var dLocs = new ObservableCollection<string>();
            foreach (var device in found)
            {
                device.Info = ParseInfo(device.InfoString ?? string.Empty);
                dLocs.Add(device.DLoc!);
                infos?.Add(device);
            }

            return dLocs;
        }

        /// <summary>
        /// Reads a service info string (format above). Keys that are present are taken over even
        /// when the string as a whole is not valid.
        /// </summary>
        private static DeviceServiceInfo ParseInfo(string infoString)
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var wellFormed = true;
            foreach (var part in infoString.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                var equals = part.IndexOf('=');
                if (equals <= 0)
                {
                    wellFormed = false;
                    continue;
                }
                values[part[..equals].Trim()] = part[(equals + 1)..].Trim();
            }

            var info = new DeviceServiceInfo
            {
                Id = values.GetValueOrDefault("id", string.Empty),
                GuidelineVersion = values.GetValueOrDefault("guideline", string.Empty),
                Manufacturer = values.GetValueOrDefault("manufacturer", string.Empty),
                Model = values.GetValueOrDefault("model", string.Empty),
                ProductVersion = values.GetValueOrDefault("version", string.Empty),
            };

            var serviceType = LsServiceType.Unknown;
            var typeRead = values.TryGetValue("type", out var type)
                           && !int.TryParse(type, out _)
                           && Enum.TryParse(type, true, out serviceType)
                           && Enum.IsDefined(serviceType);
            info.ServiceType = typeRead ? serviceType : LsServiceType.Unknown;

            var resolution = 0;
            var resolutionRead = values.TryGetValue("maxres", out var maxRes)
                                 && int.TryParse(maxRes, NumberStyles.Integer, CultureInfo.InvariantCulture, out resolution);
            info.MaxResolution = resolution;

            string[] keys = ["id", "guideline", "type", "maxres", "manufacturer", "model", "version"];
            info.IsValid = wellFormed && typeRead && resolutionRead && keys.All(values.ContainsKey);
            return info;
        }
    }
}
