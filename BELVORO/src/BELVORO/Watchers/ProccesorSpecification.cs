/*
 * Supplies IDevice with the runtime's OS version string and an address obtained from
 * EventProxyWatcher.
 */
using BELVORO.Data.Interfaces;

namespace BELVORO.Watchers
{
    class ProccesorSpecification : IDevice
    {
        public string SystemInfo { get { return System.Environment.OSVersion.ToString(); } }

        /// <summary>
        /// The value is not cached: each read calls PublishDecorator again with the same fixed
        /// argument.
        /// </summary>
        public string NetmanAddress { get { return EventProxyWatcher.PublishDecorator(66312); } }

        internal static bool StartInvocation()
        {
            return true;
        }
        internal static bool NewInvocation()
        {
            return false;
        }
    }
}
