/*
 * Keeps one running instance per registration key: Main asks DecideRedirection whether another
 * instance owns the key, and starts the WinUI application only when it does not. The registering
 * instance subscribes to later activations. A second launch forwards its activation arguments to
 * the owner and blocks its STA thread on a kernel event until the forwarding finishes, then Main
 * returns and the process ends.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.Windows.AppLifecycle;

namespace BELVORO.Shared;

class Program
  {
    private static nint redirectEventHandle = IntPtr.Zero;

    [DllImport("kernel32.dll", EntryPoint = "CreateEvent", CharSet = CharSet.Unicode)]
    private static extern nint CreateEvent(nint eventAttributes, bool manualReset, bool initialState, string name);
    [DllImport("kernel32.dll", EntryPoint = "SetEvent")]
    private static extern bool SetEvent(nint eventHandle);
    [DllImport("ole32.dll", EntryPoint = "CoWaitForMultipleObjects")]
    private static extern uint CoWaitForMultipleObjects(uint flags, uint timeout, ulong handleCount, nint[] handles, out uint handleIndex);

    [MethodImpl(MethodImplOptions.NoInlining)]
    [global::System.STAThreadAttribute]
    private static void Main()
    {
      // This runs before any WinRT call, including the AppInstance calls in DecideRedirection.
      WinRT.ComWrappersSupport.InitializeComWrappers();

      if (!DecideRedirection())
      {
        Application.Start(p =>
        {
          // Continuations from awaits inside App resume on this thread's dispatcher queue.
          SynchronizationContext.SetSynchronizationContext(new DispatcherQueueSynchronizationContext(DispatcherQueue.GetForCurrentThread()));
          new App();
        });
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool DecideRedirection()
    {
      bool isRedirect = false;
      AppActivationArguments args = AppInstance.GetCurrent().GetActivatedEventArgs();
      _ = args.Kind;

      try
      {
        // If lookup or redirection throws, the empty catch keeps the flag as it was, so a failed
        // lookup still starts the app.
        AppInstance keyInstance = AppInstance.FindOrRegisterForKey(BELVORO.Roles.RequestComparator.SetIssuer(3972));
        if (keyInstance.IsCurrent)
        {
          keyInstance.Activated += OnActivated;
        }
        else
        {
          isRedirect = true;
          RedirectActivationTo(args, keyInstance);
        }
      }
      catch
      {
      }

      return isRedirect;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void RedirectActivationTo(AppActivationArguments args, AppInstance keyInstance)
    {
      // The manual-reset event starts unsignaled and is signaled only after redirection completes or fails.
      redirectEventHandle = CreateEvent(IntPtr.Zero, true, false, string.Empty);
      // Redirection runs off the STA thread, so this thread only waits.
      Task.Run(() =>
      {
        try
        {
          keyInstance.RedirectActivationToAsync(args).AsTask().Wait();
        }
        finally
        {
          SetEvent(redirectEventHandle);
        }
      });

      uint waitFlags = 0;
      uint infiniteTimeout = uint.MaxValue;
      // CoWaitForMultipleObjects keeps COM calls moving on the STA thread during the infinite
      // wait.
      CoWaitForMultipleObjects(waitFlags, infiniteTimeout, 1UL, new nint[] { redirectEventHandle }, out uint _);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void OnActivated(object sender, AppActivationArguments args)
    {
      // Redirected launches arrive here; the kind is read and nothing else is done.
      _ = args.Kind;
    }
  }
