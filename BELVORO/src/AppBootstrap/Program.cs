/*
 * Starts a single-instance WinUI app. Main initializes COM wrappers, then DecideRedirection checks
 * whether another process already holds the instance key. If one does, this activation is
 * forwarded to it and Main returns without starting any UI. Otherwise Application.Start runs the
 * app with a dispatcher-backed synchronization context. During a redirect, the STA thread blocks
 * on a native event until a background task signals it.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.Windows.AppLifecycle;
using WinRT;

namespace AppBootstrap
{
    class Launcher
    {
        private const uint CWMO_DEFAULT = 0;

        /// <summary>
        /// Shared by RedirectActivation and its background task; stays zero unless a redirect
        /// happens.
        /// </summary>
        private static IntPtr redirectEventHandle = IntPtr.Zero;

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr CreateEvent(IntPtr lpEventAttributes, [MarshalAs(UnmanagedType.Bool)] bool bManualReset, [MarshalAs(UnmanagedType.Bool)] bool bInitialState, string lpName);

        [DllImport("kernel32.dll")]
        private static extern bool SetEvent(IntPtr hEvent);

        [DllImport("ole32.dll")]
        private static extern uint CoWaitForMultipleObjects([In] uint dwFlags, [In] uint dwMilliseconds, [In] ulong nHandles, IntPtr[] pHandles, out uint dwIndex);

        [STAThread]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Main()
        {
            ComWrappersSupport.InitializeComWrappers();
            // True means the activation was handed off, so no window is created here.
            if (!DecideRedirection())
            {
                Application.Start(p =>
                {
                    DispatcherQueueSynchronizationContext context = new(DispatcherQueue.GetForCurrentThread());
                    // With this context, awaits inside the app resume on the UI dispatcher thread.
                    SynchronizationContext.SetSynchronizationContext(context);
                    new global::BELVORO.App();
                });
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool DecideRedirection()
        {
            bool isRedirect = false;
            AppActivationArguments args = AppInstance.GetCurrent().GetActivatedEventArgs();
            _ = args.Kind;

            // If lookup, registration or redirect throws, the method returns isRedirect as it
            // stood at that point.
            try
            {
                AppInstance keyInstance = AppInstance.FindOrRegisterForKey("milanix-livestream-validator");
                // IsCurrent is false when another running process registered the key first.
                if (!keyInstance.IsCurrent)
                {
                    isRedirect = true;
                    RedirectActivation(args, keyInstance);
                }
                else
                {
                    keyInstance.Activated += OnActivated;
                }
            }
            catch { }
            return isRedirect;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RedirectActivation(AppActivationArguments args, AppInstance keyInstance)
        {
            // Manual-reset and initially unsignaled, so the wait below holds until SetEvent runs.
            redirectEventHandle = CreateEvent(IntPtr.Zero, true, false, String.Empty);
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    keyInstance.RedirectActivationToAsync(args).AsTask().Wait();
                }
                finally
                {
                    // Runs even when the redirect throws, so the untimed wait below still returns.
                    SetEvent(redirectEventHandle);
                }
            });
            uint handleIndex;
            // With uint.MaxValue, this waits with no timeout while still letting COM calls reach
            // this STA thread.
            _ = CoWaitForMultipleObjects(CWMO_DEFAULT, uint.MaxValue, 1, [redirectEventHandle], out handleIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnActivated(object sender, AppActivationArguments e)
        {
            // Only reads Kind, so forwarded activations cause no further work here.
            _ = e.Kind;
        }
    }
}
