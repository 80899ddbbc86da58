/*
 * The validator's three links to NETMAN: Primary (receives the live stream it asks for and sends
 * the commands), Secondary (a second receiver) and Notification (told when live-stream services
 * come or go). They connect to the NETMAN that the device settings name, this machine by default.
 */
using BELVORO.Data.Interfaces;
using CyneRa.AwnCore;
using CyneRa.AwnCore.Interfaces;

namespace BELVORO.Data.LiveStream
{
    public class WelvalixService : IWelvalixService
    {
        public WelvalixService(IDevice device)
        {
            StartAddress = device.NetmanAddress;
            PrimaryService = new AwnService(AwnService.LiveStreamService, dLoc: "LSV1") { Address = StartAddress };
            SecondaryService = new AwnService(AwnService.LiveStreamService, dLoc: "LSV2") { Address = StartAddress };
            NotificationService = new AwnService(AwnService.NotificationService, dLoc: "LSVN") { Address = StartAddress };
        }

        public IAwnService PrimaryService { get; }

        public IAwnService SecondaryService { get; }

        public IAwnService NotificationService { get; }

        public string StartAddress { get; }
    }
}
