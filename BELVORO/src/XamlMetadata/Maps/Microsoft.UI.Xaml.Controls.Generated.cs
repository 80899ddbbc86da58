/*
 * Forces type initializers to run for a fixed set of page, view-model, chart, radial-menu and
 * platform types, and adds items to typed collections and an object-keyed dictionary through thin
 * cast-and-Add wrappers. Each parameterless method names one type with typeof and passes its
 * handle to RuntimeHelpers.RunClassConstructor, which runs that type's static constructor unless
 * it has already run. The parameterised methods take untyped arguments, cast them to a concrete
 * ICollection<T> or IDictionary<object, object>, and call Add, so an argument of the wrong type
 * fails at the cast with InvalidCastException. No method reads or writes a field, so the methods
 * share no state in this class. Warning 1591, for missing XML documentation on visible members, is
 * switched off here and restored after the namespace.
 */
#pragma warning disable 1591

namespace XamlMetadata.Maps
{
    internal partial class PrototypeCollectionMap
    {
        /// <summary>
        /// NoInlining keeps each of these methods as a separate compiled body, so the typeof
        /// reference and the RunClassConstructor call stay in a method of their own instead of
        /// being merged into a calling method. ReadCandidate targets ScatterDataPoint from
        /// Telerik.Charting.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ReadCandidate()
        {
            // typeof yields the type's RuntimeTypeHandle, and RunClassConstructor runs the static
            // constructor only if it has not yet run, so a second call costs just that check. If
            // the initializer throws, the call throws TypeInitializationException, and every later
            // use of ScatterDataPoint in the process fails the same way.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Telerik.Charting.ScatterDataPoint).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PrepareCandidate()
        {
            // PropertyNameDataPointBinding is initialized on its own. RunClassConstructor
            // initializes only the named type, not the types that type merely refers to.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Telerik.UI.Xaml.Controls.Chart.PropertyNameDataPointBinding).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void StartCandidate()
        {
            // Any static field initializers that the Checkpoint2 page declares run here rather
            // than when the page is first used.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.Pages.Checkpoint2).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ConnectCandidate()
        {
            // Cp2ViewModel is in BELVORO.Data.ViewModel, while Cp4ViewModel through Cp7ViewModel
            // further down are in BELVORO.ViewModel, so moving either namespace means editing the
            // matching typeof, or the file no longer compiles.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.Data.ViewModel.Cp2ViewModel).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddCandidate()
        {
            // The Checkpoint3 page gets its own method, so a throwing initializer in one type
            // leaves these other methods able to run when they are called separately.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.Pages.Checkpoint3).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void VerifyCandidate()
        {
            // Cp3ViewModel shares the BELVORO.Data.ViewModel namespace with Cp2ViewModel, not the
            // BELVORO.ViewModel namespace used by the later checkpoint view models.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.Data.ViewModel.Cp3ViewModel).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ReflectCandidate()
        {
            // The Checkpoint4 page, in BELVORO.Pages like the other checkpoint pages.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.Pages.Checkpoint4).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CancelCandidate()
        {
            // Cp4ViewModel is the first view model here taken from BELVORO.ViewModel rather than
            // BELVORO.Data.ViewModel.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.ViewModel.Cp4ViewModel).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RunCandidate()
        {
            // The Checkpoint5 page, paired in this list with the view model initialized by
            // CountCandidate.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.Pages.Checkpoint5).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CountCandidate()
        {
            // Cp5ViewModel, also from BELVORO.ViewModel.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.ViewModel.Cp5ViewModel).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateCandidate()
        {
            // The Checkpoint6 page. Once its static constructor has run for the process, this call
            // does nothing more than check a flag.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.Pages.Checkpoint6).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RateCandidate()
        {
            // Cp6ViewModel, from BELVORO.ViewModel.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.ViewModel.Cp6ViewModel).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void EnableCandidate()
        {
            // The Checkpoint7 page, the last of the numbered checkpoint pages named in this file.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.Pages.Checkpoint7).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void VisitCandidate()
        {
            // Cp7ViewModel, the last BELVORO.ViewModel type initialized here.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.ViewModel.Cp7ViewModel).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DestroyCandidate()
        {
            // The Customer page from BELVORO.Pages. Its view model, initialized by FlushCandidate,
            // sits in BELVORO.Data.ViewModel.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.Pages.Customer).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FlushCandidate()
        {
            // CustomerViewModel. Renaming it or moving its namespace breaks this typeof at compile
            // time, not at run time.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.Data.ViewModel.CustomerViewModel).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InstantiateCandidate()
        {
            // The WebView2 control from Microsoft.UI.Xaml.Controls. Running its initializer does
            // not run the one for CoreWebView2, which ExcludeCandidate handles.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.WebView2).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ExcludeCandidate()
        {
            // CoreWebView2 from Microsoft.Web.WebView2.Core is initialized separately from the
            // control type that wraps it.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.Web.WebView2.Core.CoreWebView2).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OrderCandidate()
        {
            // Windows.UI.Color is a value type. RunClassConstructor accepts struct handles as
            // well, and if the struct has no type initializer the call returns without running
            // anything.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Windows.UI.Color).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PostCandidate()
        {
            // System.Uri comes from the base library. If any code has already used Uri, its
            // initializer has run, and this call only checks and returns.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Uri).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ConcatCandidate()
        {
            // NetmanPage is the only page in this list with no view-model method beside it, unlike
            // the checkpoint, customer, results and settings pages.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.Pages.NetmanPage).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AwakeCandidate()
        {
            // The ResultsPage page, paired with ResultsViewModel in CompareCandidate.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.Pages.ResultsPage).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CompareCandidate()
        {
            // ResultsViewModel from BELVORO.Data.ViewModel.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.Data.ViewModel.ResultsViewModel).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ValidateCandidate()
        {
            // The RadioButtons control from Microsoft.UI.Xaml.Controls.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.RadioButtons).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CollectCandidate()
        {
            // The SettingsPage page, paired with SettingsViewModel in InvokeCandidate.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.Pages.SettingsPage).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InvokeCandidate()
        {
            // SettingsViewModel from BELVORO.Data.ViewModel.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.Data.ViewModel.SettingsViewModel).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitCandidate()
        {
            // This TreeViewNode is the Windows.UI.Xaml.Controls type. ResetCandidate names the
            // Microsoft.UI.Xaml.Controls type with the same short name; they are distinct types
            // with distinct handles, so one call never covers the other.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Windows.UI.Xaml.Controls.TreeViewNode).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PopCandidate()
        {
            // Windows.UI.Xaml.DependencyObject, from the same Windows.UI.Xaml namespace family as
            // the TreeViewNode above.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Windows.UI.Xaml.DependencyObject).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MapCandidate()
        {
            // typeof on a constructed generic gives the handle for that exact instantiation, here
            // IList of the Windows.UI.Xaml TreeViewNode. An interface with no static constructor
            // makes the call return at once.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.IList<global::Windows.UI.Xaml.Controls.TreeViewNode>).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PublishCandidate()
        {
            // CoreDispatcher from Windows.UI.Core.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Windows.UI.Core.CoreDispatcher).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ResetCandidate()
        {
            // The Microsoft.UI.Xaml.Controls TreeViewNode, counterpart of the Windows.UI.Xaml type
            // handled in InitCandidate.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.TreeViewNode).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SearchCandidate()
        {
            // IList of the Microsoft.UI.Xaml TreeViewNode. This is a different closed type from
            // the IList instantiation in MapCandidate, even though both element types are named
            // TreeViewNode.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.IList<global::Microsoft.UI.Xaml.Controls.TreeViewNode>).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetupCandidate()
        {
            // RadRadialMenu, the type used as the generic argument in most of the Telerik
            // primitives that follow.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DeleteCandidate()
        {
            // Each closed generic type has its own static fields and its own initializer run.
            // BindableCollection of RadialMenuItem is therefore separate from the
            // BindableCollection of ControlCommandBase initialized by WriteCandidate.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Telerik.Core.BindableCollection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem>).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LogoutCandidate()
        {
            // ObservableCollection of RadialMenuItem derives from Collection of RadialMenuItem,
            // but running the derived type's initializer does not run the base's, so
            // PatchCandidate makes its own call.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.ObservableCollection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem>).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PatchCandidate()
        {
            // The base Collection instantiation for RadialMenuItem, initialized independently of
            // the ObservableCollection above it.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem>).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CalcCandidate()
        {
            // The element type RadialMenuItem itself. Initializing the collections of it does not
            // initialize it.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CallCandidate()
        {
            // RadDependencyObject from Telerik.UI.Xaml.Controls.Primitives.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Telerik.UI.Xaml.Controls.Primitives.RadDependencyObject).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GetCandidate()
        {
            // ICommand is an interface, so unless it declares a static constructor, this call
            // finds nothing to run and returns.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Windows.Input.ICommand).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void TestCandidate()
        {
            // CommandService from the Telerik navigation menu namespace.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Telerik.UI.Xaml.Controls.Navigation.Menu.CommandService).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DefineCandidate()
        {
            // CommandServiceBase closed over RadRadialMenu. Another argument type would be a
            // separate instantiation needing its own call.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Telerik.UI.Xaml.Controls.Primitives.CommandServiceBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CalculateCandidate()
        {
            // ServiceBase closed over RadRadialMenu, a separate type from CommandServiceBase over
            // the same argument.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Telerik.UI.Xaml.Controls.Primitives.ServiceBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ResolveCandidate()
        {
            // AttachableObject over RadRadialMenu. MoveCandidate covers the FrameworkElement
            // instantiation of the same generic definition, which has separate static state.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Telerik.UI.Xaml.Controls.Primitives.AttachableObject<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SortCandidate()
        {
            // CommandCollection closed over RadRadialMenu.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Telerik.UI.Xaml.Controls.Primitives.CommandCollection<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ListCandidate()
        {
            // Both type arguments must be fully closed for typeof to produce a handle. The second
            // one, ControlCommandBase over RadRadialMenu, is itself a nested closed generic.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Telerik.UI.Xaml.Controls.Primitives.AttachableObjectCollection<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu, global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>>).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void WriteCandidate()
        {
            // BindableCollection whose element type is ControlCommandBase over RadRadialMenu.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Telerik.Core.BindableCollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>>).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ChangeCandidate()
        {
            // ObservableCollection of the same ControlCommandBase element type.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.ObservableCollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>>).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AssetCandidate()
        {
            // Collection of the same ControlCommandBase element type. As with the RadialMenuItem
            // collections, it needs its own call apart from its derived ObservableCollection.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>>).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ManageCandidate()
        {
            // ControlCommandBase over RadRadialMenu, the element type that the preceding
            // collection instantiations share.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoginCandidate()
        {
            // RadialMenuTriggerBehavior from the Telerik navigation namespace.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuTriggerBehavior).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MoveCandidate()
        {
            // AttachableObject closed over Microsoft.UI.Xaml.FrameworkElement, distinct from the
            // RadRadialMenu instantiation in ResolveCandidate.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Telerik.UI.Xaml.Controls.Primitives.AttachableObject<global::Microsoft.UI.Xaml.FrameworkElement>).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CheckCandidate()
        {
            // RadialMenuAttachTriggers. If this is an enum and has no static constructor, the call
            // returns without doing anything.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuAttachTriggers).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ViewCandidate()
        {
            // BusyIndicatorAnimationAdapter from the Telerik BusyIndicator primitives.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Telerik.UI.Xaml.Controls.Primitives.BusyIndicator.BusyIndicatorAnimationAdapter).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FindCandidate()
        {
            // ChartAnnotationLabelDefinition from the Telerik chart controls.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Telerik.UI.Xaml.Controls.Chart.ChartAnnotationLabelDefinition).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CustomizeCandidate()
        {
            // ChartAnnotationLabelLocation, initialized separately from the label definition type
            // above.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Telerik.UI.Xaml.Controls.Chart.ChartAnnotationLabelLocation).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetCandidate()
        {
            // PaletteEntryCollection from the Telerik chart controls.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Telerik.UI.Xaml.Controls.Chart.PaletteEntryCollection).TypeHandle);
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CloneCandidate()
        {
            // List of Microsoft.UI.Xaml.Media.Brush, a closed BCL generic over a WinUI type. This
            // is the last of the parameterless initializer methods.
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.List<global::Microsoft.UI.Xaml.Media.Brush>).TypeHandle);
        }
        /// <summary>
        /// Adds one key/value pair to a dictionary passed in as object. p1 is the dictionary, p2
        /// the key and p3 the value. A null p1 passes the cast and then fails at Add with
        /// NullReferenceException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void StopCandidate(
            object p1, 
            object p2, 
            object p3
        )
        {
            // The cast needs p1 to implement exactly IDictionary<object, object>. A
            // Dictionary<string, object> throws InvalidCastException, because the generic
            // interface is invariant in both type parameters.
            global::System.Collections.Generic.IDictionary<object, object> dictionary = (global::System.Collections.Generic.IDictionary<object, object>)p1;
            object key = p2;
            object value = p3;
            // Add never overwrites. A key already present throws ArgumentException, and a
            // Dictionary<object, object> also throws ArgumentNullException for a null key; use the
            // indexer instead to replace a value.
            dictionary.Add(key, value);
        }
        /// <summary>
        /// Adds p2 to a collection passed in as p1, with no element type checked beyond object.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SelectCandidate(
            object p1, 
            object p2
        )
        {
            // ICollection<T> is invariant, so a List<object> passes this cast while a List<string>
            // throws InvalidCastException, even though every string is an object.
            global::System.Collections.Generic.ICollection<object> collection = (global::System.Collections.Generic.ICollection<object>)p1;
            object item = p2;
            // By the ICollection<T> contract, Add on a read-only collection throws
            // NotSupportedException. Whether duplicates or nulls are accepted is up to the
            // concrete collection.
            collection.Add(item);
        }
        /// <summary>
        /// Adds a CartesianSeries to a CartesianSeries collection, with both given as object.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RestartCandidate(
            object p1, 
            object p2
        )
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries>)p1;
            // The item cast runs before Add, so a p2 that is not a CartesianSeries throws
            // InvalidCastException and leaves the collection unchanged. A null p2 passes the cast
            // and reaches Add as null.
            global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries item = (global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries)p2;
            collection.Add(item);
        }
        /// <summary>
        /// Same body as RestartCandidate: it casts both arguments and calls Add on the
        /// CartesianSeries collection.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void NewCandidate(
            object p1, 
            object p2
        )
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries>)p1;
            global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries item = (global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries)p2;
            collection.Add(item);
        }
        /// <summary>
        /// Also calls Add, not Remove, exactly as RestartCandidate and NewCandidate do. The
        /// collection grows by one item on success.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RemoveCandidate(
            object p1, 
            object p2
        )
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries>)p1;
            global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries item = (global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries)p2;
            collection.Add(item);
        }
        /// <summary>
        /// Adds a Microsoft.UI.Xaml DataTemplate to a DataTemplate collection. A template from
        /// another XAML namespace is a different type and fails the item cast.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CreateCandidate(
            object p1, 
            object p2
        )
        {
            global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.DataTemplate> collection = (global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.DataTemplate>)p1;
            global::Microsoft.UI.Xaml.DataTemplate item = (global::Microsoft.UI.Xaml.DataTemplate)p2;
            collection.Add(item);
        }
        /// <summary>
        /// Same body as CreateCandidate, adding one DataTemplate.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RegisterCandidate(
            object p1, 
            object p2
        )
        {
            global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.DataTemplate> collection = (global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.DataTemplate>)p1;
            global::Microsoft.UI.Xaml.DataTemplate item = (global::Microsoft.UI.Xaml.DataTemplate)p2;
            collection.Add(item);
        }
        /// <summary>
        /// Adds a ChartSeriesLabelDefinition. A subclass instance also passes the item cast, since
        /// casting to a class accepts derived types.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RevertCandidate(
            object p1, 
            object p2
        )
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition>)p1;
            global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition item = (global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition)p2;
            collection.Add(item);
        }
        /// <summary>
        /// Same body as RevertCandidate, for ChartSeriesLabelDefinition collections.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InsertConfiguration(
            object p1, 
            object p2
        )
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition>)p1;
            global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition item = (global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition)p2;
            collection.Add(item);
        }
        /// <summary>
        /// Adds a ChartBehavior. p1 must implement ICollection of ChartBehavior itself; a
        /// collection typed to a subclass of ChartBehavior fails the invariant cast.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PrintConfiguration(
            object p1, 
            object p2
        )
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.ChartBehavior> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.ChartBehavior>)p1;
            global::Telerik.UI.Xaml.Controls.Chart.ChartBehavior item = (global::Telerik.UI.Xaml.Controls.Chart.ChartBehavior)p2;
            collection.Add(item);
        }
        /// <summary>
        /// Same body as PrintConfiguration, adding one ChartBehavior.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void QueryConfiguration(
            object p1, 
            object p2
        )
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.ChartBehavior> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.ChartBehavior>)p1;
            global::Telerik.UI.Xaml.Controls.Chart.ChartBehavior item = (global::Telerik.UI.Xaml.Controls.Chart.ChartBehavior)p2;
            collection.Add(item);
        }
        /// <summary>
        /// Adds an IndicatorBase. Any object deriving from IndicatorBase passes the item cast and
        /// is stored through the base-typed collection.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ForgotConfiguration(
            object p1, 
            object p2
        )
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase>)p1;
            global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase item = (global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase)p2;
            collection.Add(item);
        }
        /// <summary>
        /// Same body as ForgotConfiguration, for IndicatorBase collections.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InterruptConfiguration(
            object p1, 
            object p2
        )
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase>)p1;
            global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase item = (global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase)p2;
            collection.Add(item);
        }
        /// <summary>
        /// Also adds an IndicatorBase, with the same casts as ForgotConfiguration and
        /// InterruptConfiguration.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PushConfiguration(
            object p1, 
            object p2
        )
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase>)p1;
            global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase item = (global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase)p2;
            collection.Add(item);
        }
        /// <summary>
        /// Adds a CategoricalDataPoint from Telerik.Charting. A ScatterDataPoint, the type
        /// initialized in ReadCandidate, is accepted only if it derives from CategoricalDataPoint;
        /// otherwise the item cast throws.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DisableConfiguration(
            object p1, 
            object p2
        )
        {
            global::System.Collections.Generic.ICollection<global::Telerik.Charting.CategoricalDataPoint> collection = (global::System.Collections.Generic.ICollection<global::Telerik.Charting.CategoricalDataPoint>)p1;
            global::Telerik.Charting.CategoricalDataPoint item = (global::Telerik.Charting.CategoricalDataPoint)p2;
            collection.Add(item);
        }
        /// <summary>
        /// Same body as DisableConfiguration, adding one CategoricalDataPoint.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void IncludeConfiguration(
            object p1, 
            object p2
        )
        {
            global::System.Collections.Generic.ICollection<global::Telerik.Charting.CategoricalDataPoint> collection = (global::System.Collections.Generic.ICollection<global::Telerik.Charting.CategoricalDataPoint>)p1;
            global::Telerik.Charting.CategoricalDataPoint item = (global::Telerik.Charting.CategoricalDataPoint)p2;
            collection.Add(item);
        }
        /// <summary>
        /// Also adds one CategoricalDataPoint, with casts identical to DisableConfiguration's.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ComputeConfiguration(
            object p1, 
            object p2
        )
        {
            global::System.Collections.Generic.ICollection<global::Telerik.Charting.CategoricalDataPoint> collection = (global::System.Collections.Generic.ICollection<global::Telerik.Charting.CategoricalDataPoint>)p1;
            global::Telerik.Charting.CategoricalDataPoint item = (global::Telerik.Charting.CategoricalDataPoint)p2;
            collection.Add(item);
        }
        /// <summary>
        /// Adds a CartesianChartAnnotation. A null p1 passes the cast and throws
        /// NullReferenceException at Add.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FillConfiguration(
            object p1, 
            object p2
        )
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.CartesianChartAnnotation> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.CartesianChartAnnotation>)p1;
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartAnnotation item = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartAnnotation)p2;
            collection.Add(item);
        }
        /// <summary>
        /// Same body as FillConfiguration, the last of the cast-and-Add wrappers.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ReadConfiguration(
            object p1, 
            object p2
        )
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.CartesianChartAnnotation> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.CartesianChartAnnotation>)p1;
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartAnnotation item = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartAnnotation)p2;
            collection.Add(item);
        }
    }
}

#pragma warning restore 1591
