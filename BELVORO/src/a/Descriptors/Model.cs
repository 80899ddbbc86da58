/*
 * Decides at startup whether this process is the primary instance of the application, keyed by a
 * string from PrototypeWrapperService.RunDic. QueryWatcher asks AssetWatcher first, and
 * AssetWatcher registers the key or finds the process that already holds it. A primary instance
 * subscribes to later activations and starts the WinUI application, whose callback sets up the UI
 * thread's synchronization context and builds App. A secondary instance passes its activation
 * arguments to the primary on a worker thread. Its main thread blocks on a Win32 event until that
 * hand-off finishes, then returns without starting any UI.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using a;
using BELVORO;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.Windows.AppLifecycle;
using Microsoft.Extensions.Logging;
using WinRT;

namespace a.Descriptors
{
    internal class Model
    {
        /// <summary>
        /// Event handle shared between VerifyWatcher, which creates it and waits on it, and the
        /// worker's RunConfiguration, which signals it.
        /// </summary>
        static nint dic = nint.Zero;
        [System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, EntryPoint = "CreateEvent")]
        static extern nint SelectWatcher(nint eventAttributes, bool manualReset, bool initialState, string name);
        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "SetEvent")]
        static extern bool RateWatcher(nint eventHandle);
        [System.Runtime.InteropServices.DllImport("ole32.dll", EntryPoint = "CoWaitForMultipleObjects")]
        static extern uint CancelWatcher(uint dwFlags, uint dwTimeout, ulong size, nint[] hActObject, out uint replyReadObj);
        /// <summary>
        /// WinUI needs the entry thread to be a single-threaded apartment.
        /// </summary>
        [STAThread]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        //main access
        static void QueryWatcher()
        {
            // COM wrappers must be set up before the first WinRT call, such as the AppInstance
            // calls in AssetWatcher.
            WinRT.ComWrappersSupport.InitializeComWrappers();
            if (!AssetWatcher())
            {
                // Application.Start blocks until the application exits. The ??= keeps one cached
                // delegate, so it is only created on first use.
                Application.Start(DescriptorWrapper.Callback ??= new ApplicationInitializationCallback(DescriptorWrapper.Instance.ChangeConfiguration));
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool AssetWatcher()
        {
            bool v = false;
            // Read before registering, so a secondary instance can forward exactly what it was
            // launched with.
            AppActivationArguments acv = AppInstance.GetCurrent().GetActivatedEventArgs();
            _ = acv.Kind;
            try
            {
                // The first process to register the key becomes its owner and sees IsCurrent as
                // true. Any later process gets the owner's instance instead.
                AppInstance appinstance = AppInstance.FindOrRegisterForKey(BELVORO.Services.PrototypeWrapperService.RunDic(1230));
                if (appinstance.IsCurrent)
                {
                    appinstance.Activated += IncludeWatcher;
                }
                else
                {
                    v = true;
                    VerifyWatcher(acv, appinstance);
                }
            }
            catch
            {
            }
            // Returns true only for a secondary instance. An exception from registration or
            // redirection leaves it false, so this process then starts its own UI.
            return v;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void VerifyWatcher(AppActivationArguments e, AppInstance i)
        {
            var ac = new PageReaderMessage() { keyInstance = i, args = e };
            // A manual-reset event that starts unsignaled, created before the worker starts so
            // RateWatcher always receives a valid handle.
            dic = SelectWatcher(nint.Zero, true, false, string.Empty);
            Task.Run(ac.RunConfiguration);
            // Waits with no timeout on the one handle while COM calls can still be serviced on
            // this STA thread. It returns once RunConfiguration signals the event.
            CancelWatcher(0, uint.MaxValue, 1, new[] { dic }, out _);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void IncludeWatcher(object sender, AppActivationArguments e)
        {
            var v = e.Kind;
        }
        private sealed class PageReaderMessage
        {
            public AppInstance keyInstance;
            public AppActivationArguments args;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public PageReaderMessage()
            {
                BELVORO.Adapter.WrapperRoleAdapter.SLV0fFIsptsZtjvFft17();
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void RunConfiguration()
            {
                // Blocks this worker thread, not the UI thread, until the primary instance has
                // received the arguments.
                try
                {
                    keyInstance.RedirectActivationToAsync(args).AsTask().Wait();
                }
                finally
                {
                    RateWatcher(Model.dic);
                }
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Model()
        {
            BELVORO.Adapter.WrapperRoleAdapter.SLV0fFIsptsZtjvFft17();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static Model()
        {
            BELVORO.Adapter.WrapperRoleAdapter.SLV0fFIsptsZtjvFft17();
        }
        internal static bool ResolvePolicy()
        {
            return true;
        }

        internal static bool CountPolicy()
        {
            return false;
        }
        [Serializable]
        private sealed class DescriptorWrapper
        {
            public static readonly DescriptorWrapper Instance;
            public static ApplicationInitializationCallback Callback;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            static DescriptorWrapper()
            {
                BELVORO.Adapter.WrapperRoleAdapter.SLV0fFIsptsZtjvFft17();
                Instance = new DescriptorWrapper();
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public DescriptorWrapper()
            {
                BELVORO.Adapter.WrapperRoleAdapter.SLV0fFIsptsZtjvFft17();
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void ChangeConfiguration(ApplicationInitializationCallbackParams p)
            {
                // Installed before App is constructed, so awaits in App code resume on the UI
                // thread's dispatcher queue.
                SynchronizationContext.SetSynchronizationContext(new DispatcherQueueSynchronizationContext(
                    DispatcherQueue.GetForCurrentThread()));
                _ = new App();
            }
        }
    }
}
