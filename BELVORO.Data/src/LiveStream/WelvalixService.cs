/*
 * The validator's three links to NETMAN: Primary (receives the live stream it asks for and sends
 * the commands), Secondary (a second receiver) and Notification (told when live-stream services
 * come or go). They register under the DLoc of the settings and connect to the NETMAN that the
 * device settings name, this machine by default.
 */
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using CyneRa.AwnCore;
using CyneRa.AwnCore.Interfaces;

namespace BELVORO.Data.LiveStream
{
    public class WelvalixService : IWelvalixService
    {
        public WelvalixService(IDevice device, Settings settings)
        {
            StartAddress = device.NetmanAddress;
            PrimaryService = new AwnService(AwnService.LiveStreamService, dLoc: settings.DLoc) { Address = StartAddress };
            SecondaryService = new AwnService(AwnService.LiveStreamService, dLoc: settings.DLoc + "2") { Address = StartAddress };
            NotificationService = new AwnService(AwnService.NotificationService, dLoc: settings.DLoc + "N") { Address = StartAddress };
        }

        public IAwnService PrimaryService { get; }

        public IAwnService SecondaryService { get; }

        public IAwnService NotificationService { get; }

        public string StartAddress { get; }
    }
}
