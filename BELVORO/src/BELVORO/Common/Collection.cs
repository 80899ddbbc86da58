/*
 * Gives code that holds only object and Type references a way to find types by position, create
 * objects and fill collections. Two lookups turn a type name or a System.Type into its index in an
 * array that CollectWatcher fills on first use, and return -1 when nothing matches. A long run of
 * parameterless factories each create one new WinUI, Telerik chart or navigation, MvvmGen or
 * application object (pages, dialogs, converters, user controls) and return it as object,
 * including empty generic collections. The remaining methods take an untyped collection and item,
 * cast both to the expected types and call Add, so a type mismatch throws InvalidCastException at
 * the cast. Neither lookup needs a setup call first, because each fills its array itself while it
 * is null.
 */
#nullable enable
#pragma warning disable CS1591, CS0108, CS0162, CS0219, CS8073, CA1416, IDE0055, RS0016
namespace BELVORO.Common
{
    internal partial class Collection
    {
        /// <summary>
        /// Returns the index of the first entry in _Candidate that equals typeName code unit for
        /// code unit, or -1 when no entry matches. The search is a linear scan, so its cost grows
        /// with the array length, and the earliest of any duplicate names wins. For example, if
        /// _Candidate holds three names and typeName equals the second, the loop returns 1 after
        /// two comparisons.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int DisableWatcher(string typeName)
        {
            // The array is filled lazily. The first call finds it null and runs CollectWatcher,
            // and later calls reuse whatever that call stored.
            if (_Candidate == null)
            {
                CollectWatcher();
            }

            // The null-forgiving operator only silences the compiler. If CollectWatcher left
            // _Candidate null, reading Length here throws NullReferenceException.
            for (int i = 0; i < _Candidate!.Length; i++)
            {
                // CompareOrdinal compares UTF-16 code units, so the match is case-sensitive and
                // ignores culture. A name that differs only in letter case gives a nonzero result
                // and is skipped.
                if (global::System.String.CompareOrdinal(_Candidate[i], typeName) == 0)
                {
                    return i;
                }
            }

            // Callers must check for -1 before using the result as an index, because -1 throws
            // IndexOutOfRangeException on any array.
            return -1;
        }
        
        /// <summary>
        /// Finds the position of a System.Type in m_Broadcaster the same way the name lookup
        /// searches _Candidate, returning the first matching index or -1. This method checks only
        /// m_Broadcaster for null before calling CollectWatcher, so it depends on that method
        /// assigning m_Broadcaster.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int EnableWatcher(global::System.Type type)
        {
            if (m_Broadcaster == null)
            {
                CollectWatcher();
            }

            // As in the name lookup, the null-forgiving operator does not guard this access, so an
            // array that is still null throws here.
            for (int i = 0; i < m_Broadcaster!.Length; i++)
            {
                // Type equality requires the exact same runtime type. A derived type does not
                // match, and neither does a different generic type, such as
                // ObservableCollection<Brush> compared with Collection<Brush>, so the loop moves
                // on.
                if (type == m_Broadcaster[i])
                {
                    return i;
                }
            }

            // An unknown type gives -1. A null type argument also gives -1 unless one of the array
            // entries is itself null.
            return -1;
        }
        
        /// <summary>
        /// Each factory below calls one parameterless constructor and returns the new object typed
        /// as object, so every call gives a separate instance that belongs to the caller.
        /// NoInlining keeps each factory as its own call frame, so the JIT does not merge it into
        /// its caller. This one builds XamlControlsResources, the WinUI resource dictionary that
        /// supplies the default control styles.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CalcWatcher()
        {
            return new global::Microsoft.UI.Xaml.Controls.XamlControlsResources();
        }
        
        /// <summary>
        /// Creates a new BooleanToVisibilityConverter from the application's Converter namespace.
        /// Each call gives its own converter and does not reuse a shared one.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object PublishWatcher()
        {
            return new global::BELVORO.Converter.BooleanToVisibilityConverter();
        }
        
        /// <summary>
        /// Creates a CheckpointColorToBrush converter. Like every factory here it takes no
        /// arguments, so any settings must be applied to the returned object afterwards.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CustomizeWatcher()
        {
            return new global::BELVORO.Converter.CheckpointColorToBrush();
        }
        
        /// <summary>
        /// Creates a BooleanToBrushConverter. Nothing here catches exceptions, so a failure in its
        /// constructor reaches the caller unchanged.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object GetWatcher()
        {
            return new global::BELVORO.Converter.BooleanToBrushConverter();
        }
        
        /// <summary>
        /// Creates a WinUI ProgressRing with its default property values.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object PushWatcher()
        {
            return new global::Microsoft.UI.Xaml.Controls.ProgressRing();
        }
        
        /// <summary>
        /// Creates a new ActivationDialog from the application's Dialogs namespace. Whatever its
        /// constructor does runs during this call.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object RegisterWatcher()
        {
            return new global::BELVORO.Dialogs.ActivationDialog();
        }
        
        /// <summary>
        /// Creates a plain MvvmGen ViewModelBase, which is the base type itself and not any derived
        /// view model.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object TestWatcher()
        {
            return new global::MvvmGen.ViewModels.ViewModelBase();
        }
        
        /// <summary>
        /// Creates a new DeactivationDialog, the counterpart of the ActivationDialog factory above.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ConnectWatcher()
        {
            return new global::BELVORO.Dialogs.DeactivationDialog();
        }
        
        /// <summary>
        /// Creates a WinUI NavigationView. The factories that follow build its template settings,
        /// header, item, badge and separator types.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object StartWatcher()
        {
            return new global::Microsoft.UI.Xaml.Controls.NavigationView();
        }
        
        /// <summary>
        /// Creates a NavigationViewTemplateSettings on its own, not attached to any NavigationView.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CallWatcher()
        {
            return new global::Microsoft.UI.Xaml.Controls.NavigationViewTemplateSettings();
        }
        
        /// <summary>
        /// Creates an empty NavigationViewItemHeader with no content set.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object InsertWatcher()
        {
            return new global::Microsoft.UI.Xaml.Controls.NavigationViewItemHeader();
        }
        
        /// <summary>
        /// Creates a NavigationViewItem. It is not added to any NavigationView's menu until a
        /// caller places it there.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ValidateWatcher()
        {
            return new global::Microsoft.UI.Xaml.Controls.NavigationViewItem();
        }
        
        /// <summary>
        /// Creates a WinUI InfoBadge with default values.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ManageWatcher()
        {
            return new global::Microsoft.UI.Xaml.Controls.InfoBadge();
        }
        
        /// <summary>
        /// Creates a NavigationViewItemSeparator.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object UpdateWatcher()
        {
            return new global::Microsoft.UI.Xaml.Controls.NavigationViewItemSeparator();
        }
        
        /// <summary>
        /// Creates the application's GoodBadAccept user control.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ResetWatcher()
        {
            return new global::BELVORO.UserControls.GoodBadAccept();
        }
        
        /// <summary>
        /// Creates the Checkpoint1 page. Checkpoint2 through Checkpoint7 each have their own
        /// factory further down.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object PatchWatcher()
        {
            return new global::BELVORO.Pages.Checkpoint1();
        }
        
        /// <summary>
        /// Creates a Telerik RadCartesianChart. The factories after it build the chart's series,
        /// data points, collections, grid, palette, axis and behaviors as separate objects.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ListWatcher()
        {
            return new global::Telerik.UI.Xaml.Controls.Chart.RadCartesianChart();
        }
        
        /// <summary>
        /// Collection&lt;T&gt; raises no change notifications, unlike the
        /// ObservableCollection&lt;T&gt; that some neighbouring factories build. Code that watches
        /// for additions gets no event from this one. It implements
        /// ICollection&lt;CartesianSeries&gt;, so CompareRole, ReflectRole and CollectRole can fill
        /// it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object WriteWatcher()
        {
            return new global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries>();
        }
        
        /// <summary>
        /// ObservableCollection&lt;DataTemplate&gt; raises CollectionChanged on every Add. The
        /// plain Collection&lt;DataTemplate&gt; from the next factory does not.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object SetWatcher()
        {
            return new global::System.Collections.ObjectModel.ObservableCollection<global::Microsoft.UI.Xaml.DataTemplate>();
        }
        
        /// <summary>
        /// The same element type as the previous factory but without notifications. DisableRole and
        /// EnableRole accept either one, because both implement ICollection&lt;DataTemplate&gt;.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object InstantiateWatcher()
        {
            return new global::System.Collections.ObjectModel.Collection<global::Microsoft.UI.Xaml.DataTemplate>();
        }
        
        /// <summary>
        /// Creates an observable collection of chart series label definitions, which CalcRole or
        /// PublishRole can fill.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object VisitWatcher()
        {
            return new global::System.Collections.ObjectModel.ObservableCollection<global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition>();
        }
        
        /// <summary>
        /// Creates the non-observable variant of the label definition collection.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CountWatcher()
        {
            return new global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition>();
        }
        
        /// <summary>
        /// Creates a single ChartSeriesLabelDefinition with default settings, suitable as an item
        /// for the two collections above.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object LoginWatcher()
        {
            return new global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition();
        }
        
        /// <summary>
        /// Creates a CartesianChartGrid with its default line settings.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object PopWatcher()
        {
            return new global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid();
        }
        
        /// <summary>
        /// Creates an empty collection of ChartBehavior. CustomizeRole and GetRole add to it
        /// through ICollection&lt;ChartBehavior&gt;.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ConcatWatcher()
        {
            return new global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Chart.ChartBehavior>();
        }
        
        /// <summary>
        /// Creates an empty collection of IndicatorBase, which PushRole, RegisterRole and TestRole
        /// can fill.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ChangeWatcher()
        {
            return new global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase>();
        }
        
        /// <summary>
        /// Creates an empty collection of CategoricalDataPoint for ConnectRole, StartRole and
        /// CallRole to fill.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object RunWatcher()
        {
            return new global::System.Collections.ObjectModel.Collection<global::Telerik.Charting.CategoricalDataPoint>();
        }
        
        /// <summary>
        /// Creates one CategoricalDataPoint with default category and value, to be set by the
        /// caller.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object OrderWatcher()
        {
            return new global::Telerik.Charting.CategoricalDataPoint();
        }
        
        /// <summary>
        /// Creates an empty collection of CartesianChartAnnotation for InsertRole, ValidateRole and
        /// ManageRole.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object StopWatcher()
        {
            return new global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Chart.CartesianChartAnnotation>();
        }
        
        /// <summary>
        /// Creates a Telerik ChartSeriesProvider with no source or descriptors set.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ComputeWatcher()
        {
            return new global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesProvider();
        }
        
        /// <summary>
        /// Creates an empty ChartPalette.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CloneWatcher()
        {
            return new global::Telerik.UI.Xaml.Controls.Chart.ChartPalette();
        }
        
        /// <summary>
        /// Creates a ContainerVisualsFactory.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object MapWatcher()
        {
            return new global::Telerik.UI.Xaml.Controls.Chart.ContainerVisualsFactory();
        }
        
        /// <summary>
        /// Creates a LinearAxis with default range settings.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ResolveWatcher()
        {
            return new global::Telerik.UI.Xaml.Controls.Chart.LinearAxis();
        }
        
        /// <summary>
        /// Creates an observable collection of brushes that raises CollectionChanged as entries are
        /// added.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object AwakeWatcher()
        {
            return new global::System.Collections.ObjectModel.ObservableCollection<global::Microsoft.UI.Xaml.Media.Brush>();
        }
        
        /// <summary>
        /// Creates a plain Collection&lt;Brush&gt;. Its Add raises no events.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object MoveWatcher()
        {
            return new global::System.Collections.ObjectModel.Collection<global::Microsoft.UI.Xaml.Media.Brush>();
        }
        
        /// <summary>
        /// Creates a ChartTooltipBehavior. It only affects a chart once a caller adds it to that
        /// chart's behaviors.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object DestroyWatcher()
        {
            return new global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior();
        }
        
        /// <summary>
        /// Creates a ChartPanAndZoomBehavior with default pan and zoom settings.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object FlushWatcher()
        {
            return new global::Telerik.UI.Xaml.Controls.Chart.ChartPanAndZoomBehavior();
        }
        
        /// <summary>
        /// Creates a ScatterSplineSeries with no data points.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object RevertWatcher()
        {
            return new global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries();
        }
        
        /// <summary>
        /// Creates a ScatterLineSeries with no data points.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object RemoveRole()
        {
            return new global::Telerik.UI.Xaml.Controls.Chart.ScatterLineSeries();
        }
        
        /// <summary>
        /// Creates a ScatterPointSeries with no data points.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CalculateRole()
        {
            return new global::Telerik.UI.Xaml.Controls.Chart.ScatterPointSeries();
        }
        
        /// <summary>
        /// Creates an empty collection of ScatterDataPoint.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CheckRole()
        {
            return new global::System.Collections.ObjectModel.Collection<global::Telerik.Charting.ScatterDataPoint>();
        }
        
        /// <summary>
        /// Creates one ScatterDataPoint with default X and Y values.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object InterruptRole()
        {
            return new global::Telerik.Charting.ScatterDataPoint();
        }
        
        /// <summary>
        /// Creates a PropertyNameDataPointBinding with no property name set.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object LogoutRole()
        {
            return new global::Telerik.UI.Xaml.Controls.Chart.PropertyNameDataPointBinding();
        }
        
        /// <summary>
        /// Creates the Checkpoint2 page. Each call builds a new page object instead of returning a
        /// cached one.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object SearchRole()
        {
            return new global::BELVORO.Pages.Checkpoint2();
        }
        
        /// <summary>
        /// Creates the Checkpoint3 page.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object SetupRole()
        {
            return new global::BELVORO.Pages.Checkpoint3();
        }
        
        /// <summary>
        /// Creates the Checkpoint4 page.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object PrintRole()
        {
            return new global::BELVORO.Pages.Checkpoint4();
        }
        
        /// <summary>
        /// Creates the Checkpoint5 page.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object RestartRole()
        {
            return new global::BELVORO.Pages.Checkpoint5();
        }
        
        /// <summary>
        /// Creates the Checkpoint6 page.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object NewRole()
        {
            return new global::BELVORO.Pages.Checkpoint6();
        }
        
        /// <summary>
        /// Creates the Checkpoint7 page, the last of the numbered checkpoint factories.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object DeleteRole()
        {
            return new global::BELVORO.Pages.Checkpoint7();
        }
        
        /// <summary>
        /// Creates the Customer page from the application's Pages namespace.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object FillRole()
        {
            return new global::BELVORO.Pages.Customer();
        }
        
        /// <summary>
        /// Creates a WinUI WebView2 control. Constructing it does not, by itself, create its
        /// CoreWebView2.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object PrepareRole()
        {
            return new global::Microsoft.UI.Xaml.Controls.WebView2();
        }
        
        /// <summary>
        /// Creates the application's NetmanPage.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object DefineRole()
        {
            return new global::BELVORO.Pages.NetmanPage();
        }
        
        /// <summary>
        /// Creates the application's ResultsPage.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ForgotRole()
        {
            return new global::BELVORO.Pages.ResultsPage();
        }
        
        /// <summary>
        /// Creates a WinUI RadioButtons group with no items.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object InitRole()
        {
            return new global::Microsoft.UI.Xaml.Controls.RadioButtons();
        }
        
        /// <summary>
        /// Creates the application's SettingsPage.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object FindRole()
        {
            return new global::BELVORO.Pages.SettingsPage();
        }
        
        /// <summary>
        /// Creates a Telerik BusyIndicatorAnimationAdapter.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object InvokeRole()
        {
            return new global::Telerik.UI.Xaml.Controls.Primitives.BusyIndicator.BusyIndicatorAnimationAdapter();
        }
        
        /// <summary>
        /// Creates a Telerik RadRadialMenu. The factories after it build its item and command
        /// collections, single items and trigger behavior.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object AddRole()
        {
            return new global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu();
        }
        
        /// <summary>
        /// Creates a Telerik BindableCollection of RadialMenuItem. This is a third collection kind
        /// beside the observable and plain variants that follow.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ExcludeRole()
        {
            return new global::Telerik.Core.BindableCollection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem>();
        }
        
        /// <summary>
        /// Creates the observable variant of the RadialMenuItem collection.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ReadRole()
        {
            return new global::System.Collections.ObjectModel.ObservableCollection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem>();
        }
        
        /// <summary>
        /// Creates the plain, non-notifying variant of the RadialMenuItem collection.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object PostRole()
        {
            return new global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem>();
        }
        
        /// <summary>
        /// Creates a single RadialMenuItem with no header or children.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object QueryRole()
        {
            return new global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem();
        }
        
        /// <summary>
        /// Creates a BindableCollection of commands bound to RadRadialMenu. The element type is the
        /// generic ControlCommandBase closed over RadRadialMenu, so commands for other controls do
        /// not fit.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object AssetRole()
        {
            return new global::Telerik.Core.BindableCollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>>();
        }
        
        /// <summary>
        /// Creates the observable variant of the RadRadialMenu command collection.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object SelectRole()
        {
            return new global::System.Collections.ObjectModel.ObservableCollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>>();
        }
        
        /// <summary>
        /// Creates the plain variant of the RadRadialMenu command collection.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object RateRole()
        {
            return new global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>>();
        }
        
        /// <summary>
        /// Creates a RadialMenuTriggerBehavior with default trigger settings.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CancelRole()
        {
            return new global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuTriggerBehavior();
        }
        
        /// <summary>
        /// Creates a ChartAnnotationLabelDefinition.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object VerifyRole()
        {
            return new global::Telerik.UI.Xaml.Controls.Chart.ChartAnnotationLabelDefinition();
        }
        
        /// <summary>
        /// Creates an empty PaletteEntryCollection.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object IncludeRole()
        {
            return new global::Telerik.UI.Xaml.Controls.Chart.PaletteEntryCollection();
        }
        
        /// <summary>
        /// Creates an empty List&lt;Brush&gt;. List&lt;T&gt; implements ICollection&lt;T&gt;, and
        /// it has no change events.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateRole()
        {
            return new global::System.Collections.Generic.List<global::Microsoft.UI.Xaml.Media.Brush>();
        }
        
        /// <summary>
        /// Adds one key/value pair to a dictionary passed as object. The instance must implement
        /// IDictionary&lt;object, object&gt; exactly. A Dictionary&lt;string, Brush&gt;, for
        /// example, fails the cast with InvalidCastException because generic interfaces here are
        /// invariant. IDictionary.Add rejects a key that is already present with ArgumentException,
        /// so a repeated key is an error and does not overwrite the old value.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SortRole(object instance, object itemKey, object itemValue)
        {
            global::System.Collections.Generic.IDictionary<object, object> collection = (global::System.Collections.Generic.IDictionary<object, object>)instance;
            object key = itemKey;
            object value = itemValue;
            // Dictionary<TKey,TValue> rejects a null key with ArgumentNullException. Other
            // dictionary types apply their own rule.
            collection.Add(key, value);
        }
        
        /// <summary>
        /// Adds one item to a collection passed as object. ICollection&lt;T&gt; is invariant, so
        /// only collections whose element type is exactly object pass this cast. A
        /// Collection&lt;Brush&gt;, for instance, throws InvalidCastException here.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ViewRole(object instance, object itemValue)
        {
            global::System.Collections.Generic.ICollection<object> collection = (global::System.Collections.Generic.ICollection<object>)instance;
            object item = itemValue;
            collection.Add(item);
        }
        
        /// <summary>
        /// Adds one CartesianSeries to a collection typed as object. Both casts must succeed. The
        /// instance must implement ICollection&lt;CartesianSeries&gt;, as the collection from
        /// WriteWatcher does, and itemValue must be a CartesianSeries or a subclass. Otherwise
        /// InvalidCastException is thrown before anything is added.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CompareRole(object instance, object itemValue)
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries>)instance;
            // A null itemValue passes this reference cast unchanged and reaches Add as null.
            global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries item = (global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries)itemValue;
            collection.Add(item);
        }
        
        /// <summary>
        /// Behaves exactly like CompareRole, with the same two casts, the same Add and the same
        /// failure cases.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ReflectRole(object instance, object itemValue)
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries>)instance;
            global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries item = (global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries)itemValue;
            collection.Add(item);
        }
        
        /// <summary>
        /// A third method identical to CompareRole. Any change to how CartesianSeries items are
        /// added has to be made in all three to keep them consistent.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CollectRole(object instance, object itemValue)
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries>)instance;
            global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries item = (global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries)itemValue;
            collection.Add(item);
        }
        
        /// <summary>
        /// Adds one DataTemplate to an untyped collection. Both the observable and the plain
        /// DataTemplate collections built above pass the cast. With the observable one, the Add
        /// also raises CollectionChanged.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DisableRole(object instance, object itemValue)
        {
            global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.DataTemplate> collection = (global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.DataTemplate>)instance;
            global::Microsoft.UI.Xaml.DataTemplate item = (global::Microsoft.UI.Xaml.DataTemplate)itemValue;
            collection.Add(item);
        }
        
        /// <summary>
        /// Identical to DisableRole, with the same casts and the same Add.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void EnableRole(object instance, object itemValue)
        {
            global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.DataTemplate> collection = (global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.DataTemplate>)instance;
            global::Microsoft.UI.Xaml.DataTemplate item = (global::Microsoft.UI.Xaml.DataTemplate)itemValue;
            collection.Add(item);
        }
        
        /// <summary>
        /// Adds one ChartSeriesLabelDefinition to an untyped collection. It fails with
        /// InvalidCastException if either argument has another type.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CalcRole(object instance, object itemValue)
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition>)instance;
            global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition item = (global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition)itemValue;
            collection.Add(item);
        }
        
        /// <summary>
        /// Identical to CalcRole.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PublishRole(object instance, object itemValue)
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition>)instance;
            global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition item = (global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition)itemValue;
            collection.Add(item);
        }
        
        /// <summary>
        /// Adds one ChartBehavior to an untyped collection, such as the one created by
        /// ConcatWatcher.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CustomizeRole(object instance, object itemValue)
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.ChartBehavior> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.ChartBehavior>)instance;
            global::Telerik.UI.Xaml.Controls.Chart.ChartBehavior item = (global::Telerik.UI.Xaml.Controls.Chart.ChartBehavior)itemValue;
            collection.Add(item);
        }
        
        /// <summary>
        /// Identical to CustomizeRole, including its InvalidCastException cases.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GetRole(object instance, object itemValue)
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.ChartBehavior> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.ChartBehavior>)instance;
            global::Telerik.UI.Xaml.Controls.Chart.ChartBehavior item = (global::Telerik.UI.Xaml.Controls.Chart.ChartBehavior)itemValue;
            collection.Add(item);
        }
        
        /// <summary>
        /// Adds one IndicatorBase to an untyped collection, such as the one created by
        /// ChangeWatcher.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PushRole(object instance, object itemValue)
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase>)instance;
            global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase item = (global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase)itemValue;
            collection.Add(item);
        }
        
        /// <summary>
        /// The same cast-and-add as PushRole.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RegisterRole(object instance, object itemValue)
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase>)instance;
            global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase item = (global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase)itemValue;
            collection.Add(item);
        }
        
        /// <summary>
        /// The third identical IndicatorBase adder, with the same casts and failure cases as
        /// PushRole.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void TestRole(object instance, object itemValue)
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase>)instance;
            global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase item = (global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase)itemValue;
            collection.Add(item);
        }
        
        /// <summary>
        /// Adds one CategoricalDataPoint to an untyped collection. Collection&lt;T&gt; keeps
        /// duplicates, so adding the same point twice stores it twice, in order.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ConnectRole(object instance, object itemValue)
        {
            global::System.Collections.Generic.ICollection<global::Telerik.Charting.CategoricalDataPoint> collection = (global::System.Collections.Generic.ICollection<global::Telerik.Charting.CategoricalDataPoint>)instance;
            global::Telerik.Charting.CategoricalDataPoint item = (global::Telerik.Charting.CategoricalDataPoint)itemValue;
            collection.Add(item);
        }
        
        /// <summary>
        /// Identical to ConnectRole.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void StartRole(object instance, object itemValue)
        {
            global::System.Collections.Generic.ICollection<global::Telerik.Charting.CategoricalDataPoint> collection = (global::System.Collections.Generic.ICollection<global::Telerik.Charting.CategoricalDataPoint>)instance;
            global::Telerik.Charting.CategoricalDataPoint item = (global::Telerik.Charting.CategoricalDataPoint)itemValue;
            collection.Add(item);
        }
        
        /// <summary>
        /// The third identical CategoricalDataPoint adder.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CallRole(object instance, object itemValue)
        {
            global::System.Collections.Generic.ICollection<global::Telerik.Charting.CategoricalDataPoint> collection = (global::System.Collections.Generic.ICollection<global::Telerik.Charting.CategoricalDataPoint>)instance;
            global::Telerik.Charting.CategoricalDataPoint item = (global::Telerik.Charting.CategoricalDataPoint)itemValue;
            collection.Add(item);
        }
        
        /// <summary>
        /// Adds one CartesianChartAnnotation to an untyped collection, such as the one created by
        /// StopWatcher.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InsertRole(object instance, object itemValue)
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.CartesianChartAnnotation> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.CartesianChartAnnotation>)instance;
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartAnnotation item = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartAnnotation)itemValue;
            collection.Add(item);
        }
        
        /// <summary>
        /// Identical to InsertRole.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ValidateRole(object instance, object itemValue)
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.CartesianChartAnnotation> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.CartesianChartAnnotation>)instance;
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartAnnotation item = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartAnnotation)itemValue;
            collection.Add(item);
        }
        
        /// <summary>
        /// The third identical annotation adder. As with the others, a null itemValue is passed to
        /// Add unchanged.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ManageRole(object instance, object itemValue)
        {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.CartesianChartAnnotation> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Chart.CartesianChartAnnotation>)instance;
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartAnnotation item = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartAnnotation)itemValue;
            collection.Add(item);
        }
    }
}
#pragma warning restore CS1591, CS0108, CS0162, CS0219, CS8073, CA1416, IDE0055, RS0016
