/*
 * Stops the trimmer from removing the non-public constructors of the WebView2 core wrapper types.
 * It does this by attaching a list of DynamicDependency attributes to one empty method. The module
 * initializer calls that method, so the method is always kept, and the trimmer keeps every member
 * it names along with it. As a result the listed constructors survive even though no code calls
 * them directly. The module initializer runs the method once, before other code in the module
 * runs. Since the body is empty, that call changes no program state, and all of the effect comes
 * from the attributes at build time.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Microsoft.Web.WebView2.Core;

namespace BELVORO.Maps;

/// <summary>
/// The language only accepts a ModuleInitializer method that is static, parameterless, returns
/// void, is not generic, sits in a non-generic type and is reachable from the whole module; the
/// public method in this internal static class meets all of these, so changing its signature or
/// nesting it in a generic type stops the build. Each DynamicDependency line keeps only the
/// non-public constructors of its type, not public constructors, methods or properties. To protect
/// another WebView2 type, add one more line of the same form; removing a line lets the trimmer drop
/// that type's hidden constructors unless other kept code still uses them. These attributes only
/// matter when trimming is on and change nothing in an untrimmed build.
/// </summary>
internal static class WebView2ConstructorRoots
{
    /// <summary>  
    /// Runs at module initialization and keeps the non-public constructors of the WebView2 types.  
    /// </summary>  
    /// <remarks>  
    /// This method is annotated with <see cref="ModuleInitializerAttribute"/>, ensuring it is executed  
    /// automatically during module initialization. Annotations also reference the non-public constructors  
    /// of several WebView2 types, preserving constructor metadata for dynamically accessed members.  
    /// </remarks>  
    [ModuleInitializer]  
    [MethodImpl(MethodImplOptions.NoInlining)]  
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2PermissionRequestedEventArgs))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2NonClientRegionChangedEventArgs))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2NewWindowRequestedEventArgs))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2PermissionSetting))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2ProcessExtendedInfo))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2PrintSettings))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2PointerInfo))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2NavigationStartingEventArgs))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2HttpRequestHeaders))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2HttpHeadersCollectionIterator))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2FrameInfo))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2HttpResponseHeaders))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2NavigationCompletedEventArgs))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2MoveFocusRequestedEventArgs))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2LaunchingExternalUriSchemeEventArgs))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2ProcessFailedEventArgs))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2WebResourceRequestedEventArgs))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2WebResourceRequest))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2WebMessageReceivedEventArgs))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2WebResourceResponse))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2WindowFeatures))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2WebResourceResponseView))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2WebResourceResponseReceivedEventArgs))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2SourceChangedEventArgs))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2ScriptDialogOpeningEventArgs))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2Profile))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2ProcessInfo))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2ScriptException))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2SharedBuffer))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2Settings))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2ServerCertificateErrorDetectedEventArgs))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2FrameCreatedEventArgs))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2CompositionController))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2ContentLoadingEventArgs))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2ClientCertificate))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2ClientCertificateRequestedEventArgs))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2ContextMenuTarget))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2Controller))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2ContextMenuItem))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2ContextMenuRequestedEventArgs))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2AcceleratorKeyPressedEventArgs))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2BasicAuthenticationRequestedEventArgs))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2BrowserProcessExitedEventArgs))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2Certificate))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2BasicAuthenticationResponse))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2BrowserExtension))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2Environment))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2EnvironmentOptions))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2DownloadOperation))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2DownloadStartingEventArgs))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2FileSystemHandle))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2Frame))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2ExecuteScriptResult))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2File))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2Cookie))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2CookieManager))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2ControllerOptions))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2ControllerWindowReference))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2DevToolsProtocolEventReceivedEventArgs))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2DevToolsProtocolEventReceiver))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2CustomSchemeRegistration))]
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicConstructors, typeof(CoreWebView2DOMContentLoadedEventArgs))]
    public static void KeepNonPublicConstructors()
    {
    }
}
