/*
 * Reads and writes single properties of chart axes, chart grids, tooltip and pan-zoom behaviours,
 * scatter series and data points, property-name bindings, web views, radio button groups, and the
 * ViewModel of the checkpoint, customer, results and NetmanPage pages. Every getter takes its
 * target as object, casts it to one concrete type, reads one property and returns it as object,
 * which boxes value types such as double, bool, int, enums, Point, TimeSpan and Color. Every
 * setter casts both the target and the new value, then assigns. The methods keep no state and
 * touch only the object passed in, so they can be called in any order and any number of times. A
 * target or value of the wrong runtime type fails at its cast with InvalidCastException, before
 * anything is read or assigned.
 */
#pragma warning disable
namespace BELVORO.Filters
{
    // CallbackProductFilter
    internal partial class CallbackProductFilter
    {
        /// <summary>
        /// Assigns the axis LabelTemplate. The value cast is a reference cast, so a null value
        /// passes through and is assigned as null, while a value that is not a DataTemplate throws
        /// InvalidCastException. The NoInlining attribute here and on every accessor below stops
        /// the JIT from folding the method body into its caller, so each accessor always runs as
        /// its own call.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CountPublisher(object e, object i)
        {
            // A null target passes this cast as null and fails only at the member access below,
            // with NullReferenceException. A non-Axis target such as a CartesianChartGrid fails
            // here. The same holds for the target cast in every method of the class.
            global::Telerik.UI.Xaml.Controls.Chart.Axis eTyped = (global::Telerik.UI.Xaml.Controls.Chart.Axis)e;
            global::Microsoft.UI.Xaml.DataTemplate iTyped = (global::Microsoft.UI.Xaml.DataTemplate)i;
            eTyped.LabelTemplate = iTyped;

        }

        /// <summary>
        /// Reads the axis LabelTemplateSelector and returns it as object. CallPublisher writes the
        /// same property, so the two form a get and set pair.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CollectPublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.Axis eTyped = (global::Telerik.UI.Xaml.Controls.Chart.Axis)e;
            return eTyped.LabelTemplateSelector;
        }

        /// <summary>
        /// Writes LabelTemplateSelector. The value must be a DataTemplateSelector, an instance of a
        /// class derived from it, or null.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CallPublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.Axis eTyped = (global::Telerik.UI.Xaml.Controls.Chart.Axis)e;
            global::Microsoft.UI.Xaml.Controls.DataTemplateSelector iTyped = (global::Microsoft.UI.Xaml.Controls.DataTemplateSelector)i;
            eTyped.LabelTemplateSelector = iTyped;

        }

        /// <summary>
        /// Returns the axis LabelStyle as object. CheckPublisher is the matching setter.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object AddPublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.Axis eTyped = (global::Telerik.UI.Xaml.Controls.Chart.Axis)e;
            return eTyped.LabelStyle;
        }

        /// <summary>
        /// Assigns LabelStyle. The cast checks only that the value is a Style, so any Style
        /// instance is accepted here whatever TargetType it declares.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CheckPublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.Axis eTyped = (global::Telerik.UI.Xaml.Controls.Chart.Axis)e;
            global::Microsoft.UI.Xaml.Style iTyped = (global::Microsoft.UI.Xaml.Style)i;
            eTyped.LabelStyle = iTyped;

        }

        /// <summary>
        /// Reads the axis TitleTemplate. FlushPublisher writes it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object DeletePublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.Axis eTyped = (global::Telerik.UI.Xaml.Controls.Chart.Axis)e;
            return eTyped.TitleTemplate;
        }

        /// <summary>
        /// Writes TitleTemplate with a DataTemplate or null. Any other value type throws at the
        /// cast on the value.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FlushPublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.Axis eTyped = (global::Telerik.UI.Xaml.Controls.Chart.Axis)e;
            global::Microsoft.UI.Xaml.DataTemplate iTyped = (global::Microsoft.UI.Xaml.DataTemplate)i;
            eTyped.TitleTemplate = iTyped;

        }

        /// <summary>
        /// Reads MajorTickTemplate from the axis. ManagePublisher is the matching setter.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object IncludePublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.Axis eTyped = (global::Telerik.UI.Xaml.Controls.Chart.Axis)e;
            return eTyped.MajorTickTemplate;
        }

        /// <summary>
        /// Assigns MajorTickTemplate. As with the other template setters, null is let through the
        /// reference cast and is assigned.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ManagePublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.Axis eTyped = (global::Telerik.UI.Xaml.Controls.Chart.Axis)e;
            global::Microsoft.UI.Xaml.DataTemplate iTyped = (global::Microsoft.UI.Xaml.DataTemplate)i;
            eTyped.MajorTickTemplate = iTyped;

        }

        /// <summary>
        /// Reads MajorTickStyle. OrderPublisher writes it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object SelectPublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.Axis eTyped = (global::Telerik.UI.Xaml.Controls.Chart.Axis)e;
            return eTyped.MajorTickStyle;
        }

        /// <summary>
        /// Assigns MajorTickStyle from a Style or null.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OrderPublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.Axis eTyped = (global::Telerik.UI.Xaml.Controls.Chart.Axis)e;
            global::Microsoft.UI.Xaml.Style iTyped = (global::Microsoft.UI.Xaml.Style)i;
            eTyped.MajorTickStyle = iTyped;

        }

        /// <summary>
        /// Reads TickThickness. Because it is a double, each call boxes it into a new object. Two
        /// results therefore never match with ReferenceEquals, even when the thickness has not
        /// changed, and must be compared with Equals.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ResetPublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.Axis eTyped = (global::Telerik.UI.Xaml.Controls.Chart.Axis)e;
            return eTyped.TickThickness;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DefinePublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.Axis eTyped = (global::Telerik.UI.Xaml.Controls.Chart.Axis)e;
            // Unboxing needs a boxed double exactly. A boxed int 2 throws InvalidCastException, so
            // callers must pass 2.0. A null value throws NullReferenceException.
            double iTyped = (double)i;
            eTyped.TickThickness = iTyped;

        }

        /// <summary>
        /// Reads LabelInterval and returns it as a boxed int. RunPublisher is the matching setter.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object PublishPublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.Axis eTyped = (global::Telerik.UI.Xaml.Controls.Chart.Axis)e;
            return eTyped.LabelInterval;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RunPublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.Axis eTyped = (global::Telerik.UI.Xaml.Controls.Chart.Axis)e;
            // Unboxes to int. A boxed int 2 works, but a boxed long 2L or a boxed double 2.0
            // throws InvalidCastException, because unboxing never performs a numeric conversion.
            int iTyped = (int)i;
            eTyped.LabelInterval = iTyped;

        }

        /// <summary>
        /// From here the target must be a CartesianChartGrid, so passing an Axis throws at the
        /// first line. This getter returns MajorStripLinesVisibility as a boxed GridLineVisibility.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ReadPublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid eTyped = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid)e;
            return eTyped.MajorStripLinesVisibility;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ListPublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid eTyped = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid)e;
            // Unboxes to GridLineVisibility. A null value throws NullReferenceException instead of
            // clearing the property, because an enum value cannot be null.
            global::Telerik.UI.Xaml.Controls.Chart.GridLineVisibility iTyped = (global::Telerik.UI.Xaml.Controls.Chart.GridLineVisibility)i;
            eTyped.MajorStripLinesVisibility = iTyped;

        }

        /// <summary>
        /// Reads MajorGridLinesVisibility as a boxed GridLineVisibility. PostPublisher writes it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object InstantiatePublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid eTyped = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid)e;
            return eTyped.MajorGridLinesVisibility;
        }

        /// <summary>
        /// Assigns MajorGridLinesVisibility. The value must be a boxed GridLineVisibility, as in
        /// ListPublisher.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PostPublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid eTyped = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid)e;
            global::Telerik.UI.Xaml.Controls.Chart.GridLineVisibility iTyped = (global::Telerik.UI.Xaml.Controls.Chart.GridLineVisibility)i;
            eTyped.MajorGridLinesVisibility = iTyped;

        }

        /// <summary>
        /// Reads MinorGridLinesVisibility. ReflectPublisher is its setter.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object SetupPublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid eTyped = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid)e;
            return eTyped.MinorGridLinesVisibility;
        }

        /// <summary>
        /// Assigns MinorGridLinesVisibility. The unbox rules match the other GridLineVisibility
        /// setters.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ReflectPublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid eTyped = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid)e;
            global::Telerik.UI.Xaml.Controls.Chart.GridLineVisibility iTyped = (global::Telerik.UI.Xaml.Controls.Chart.GridLineVisibility)i;
            eTyped.MinorGridLinesVisibility = iTyped;

        }

        /// <summary>
        /// Reads MajorXLinesRenderMode as a boxed GridLineRenderMode. TestPublisher writes the same
        /// property.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ExcludePublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid eTyped = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid)e;
            return eTyped.MajorXLinesRenderMode;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void TestPublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid eTyped = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid)e;
            // Unboxes to GridLineRenderMode. A boxed GridLineVisibility is a different enum type
            // and cannot stand in here.
            global::Telerik.UI.Xaml.Controls.Chart.GridLineRenderMode iTyped = (global::Telerik.UI.Xaml.Controls.Chart.GridLineRenderMode)i;
            eTyped.MajorXLinesRenderMode = iTyped;

        }

        /// <summary>
        /// Reads MajorYLinesRenderMode. RegisterPublisher is the matching setter.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object NewPublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid eTyped = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid)e;
            return eTyped.MajorYLinesRenderMode;
        }

        /// <summary>
        /// Assigns MajorYLinesRenderMode from a boxed GridLineRenderMode.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RegisterPublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid eTyped = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid)e;
            global::Telerik.UI.Xaml.Controls.Chart.GridLineRenderMode iTyped = (global::Telerik.UI.Xaml.Controls.Chart.GridLineRenderMode)i;
            eTyped.MajorYLinesRenderMode = iTyped;

        }

        /// <summary>
        /// Reads MinorStripLinesVisibility. ComparePublisher writes it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object VerifyPublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid eTyped = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid)e;
            return eTyped.MinorStripLinesVisibility;
        }

        /// <summary>
        /// Assigns MinorStripLinesVisibility. A null value throws NullReferenceException at the
        /// unbox.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ComparePublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid eTyped = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid)e;
            global::Telerik.UI.Xaml.Controls.Chart.GridLineVisibility iTyped = (global::Telerik.UI.Xaml.Controls.Chart.GridLineVisibility)i;
            eTyped.MinorStripLinesVisibility = iTyped;

        }

        /// <summary>
        /// Returns XStripeBrushes as object. The only check made is the cast of the target to
        /// CartesianChartGrid.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object SetPublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid eTyped = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid)e;
            return eTyped.XStripeBrushes;
        }

        /// <summary>
        /// Returns YStripeBrushes as object, in the same way as SetPublisher does for the X
        /// direction.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object EnablePublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid eTyped = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid)e;
            return eTyped.YStripeBrushes;
        }

        /// <summary>
        /// Reads MajorXLineStyle. DisablePublisher assigns it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ResolvePublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid eTyped = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid)e;
            return eTyped.MajorXLineStyle;
        }

        /// <summary>
        /// Assigns MajorXLineStyle from a Style or null.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DisablePublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid eTyped = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid)e;
            global::Microsoft.UI.Xaml.Style iTyped = (global::Microsoft.UI.Xaml.Style)i;
            eTyped.MajorXLineStyle = iTyped;

        }

        /// <summary>
        /// Reads MinorXLineStyle. UpdatePublisher is the matching setter.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ConcatPublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid eTyped = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid)e;
            return eTyped.MinorXLineStyle;
        }

        /// <summary>
        /// Assigns MinorXLineStyle. Only a Style or null gets past the value cast.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdatePublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid eTyped = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid)e;
            global::Microsoft.UI.Xaml.Style iTyped = (global::Microsoft.UI.Xaml.Style)i;
            eTyped.MinorXLineStyle = iTyped;

        }

        /// <summary>
        /// Reads MajorYLineStyle. FillPublisher writes it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object DestroyPublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid eTyped = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid)e;
            return eTyped.MajorYLineStyle;
        }

        /// <summary>
        /// Assigns MajorYLineStyle from a Style or null.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FillPublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid eTyped = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid)e;
            global::Microsoft.UI.Xaml.Style iTyped = (global::Microsoft.UI.Xaml.Style)i;
            eTyped.MajorYLineStyle = iTyped;

        }

        /// <summary>
        /// Reads MinorYLineStyle. FindPublisher is the matching setter.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object SearchPublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid eTyped = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid)e;
            return eTyped.MinorYLineStyle;
        }

        /// <summary>
        /// Assigns MinorYLineStyle. A non-Style value throws InvalidCastException before the grid
        /// is touched.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FindPublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid eTyped = (global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid)e;
            global::Microsoft.UI.Xaml.Style iTyped = (global::Microsoft.UI.Xaml.Style)i;
            eTyped.MinorYLineStyle = iTyped;

        }

        /// <summary>
        /// Casts to ChartGrid rather than CartesianChartGrid, so the target only has to be a
        /// ChartGrid or an instance of a class derived from it. Reads DefaultStripeBrush, which
        /// CustomizePublisher writes.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CancelPublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartGrid eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ChartGrid)e;
            return eTyped.DefaultStripeBrush;
        }

        /// <summary>
        /// Assigns DefaultStripeBrush. Any Brush subtype is accepted, and so is null.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CustomizePublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartGrid eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ChartGrid)e;
            global::Microsoft.UI.Xaml.Media.Brush iTyped = (global::Microsoft.UI.Xaml.Media.Brush)i;
            eTyped.DefaultStripeBrush = iTyped;

        }

        /// <summary>
        /// The tooltip behaviour accessors start here. This one reads TouchOverhang as a boxed
        /// Windows.Foundation.Point.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object RatePublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior)e;
            return eTyped.TouchOverhang;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void StopPublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior)e;
            // The value must be a boxed Point. For example, a boxed new Point(0, 20) is assigned
            // unchanged, while a boxed Size or a null value throws at the unbox.
            global::Windows.Foundation.Point iTyped = (global::Windows.Foundation.Point)i;
            eTyped.TouchOverhang = iTyped;

        }

        /// <summary>
        /// Reads ShowDelay as a boxed TimeSpan. ConnectPublisher writes it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object StartPublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior)e;
            return eTyped.ShowDelay;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ConnectPublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior)e;
            // Unboxes a TimeSpan. A plain number such as a boxed int 500 throws
            // InvalidCastException, so a half-second delay must be passed as
            // TimeSpan.FromMilliseconds(500).
            global::System.TimeSpan iTyped = (global::System.TimeSpan)i;
            eTyped.ShowDelay = iTyped;

        }

        /// <summary>
        /// Reads the behaviour's HorizontalAlignment, typed as the Microsoft.UI.Xaml enum, as a
        /// boxed value.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreatePublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior)e;
            return eTyped.HorizontalAlignment;
        }

        /// <summary>
        /// Unboxes to Microsoft.UI.Xaml.HorizontalAlignment before assigning. A VerticalAlignment
        /// value is a different enum type and throws.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ChangePublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior)e;
            global::Microsoft.UI.Xaml.HorizontalAlignment iTyped = (global::Microsoft.UI.Xaml.HorizontalAlignment)i;
            eTyped.HorizontalAlignment = iTyped;

        }

        /// <summary>
        /// Reads the behaviour's VerticalAlignment as a boxed enum. MovePublisher is the matching
        /// setter.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CalculatePublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior)e;
            return eTyped.VerticalAlignment;
        }

        /// <summary>
        /// Assigns VerticalAlignment from a boxed Microsoft.UI.Xaml.VerticalAlignment.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MovePublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior)e;
            global::Microsoft.UI.Xaml.VerticalAlignment iTyped = (global::Microsoft.UI.Xaml.VerticalAlignment)i;
            eTyped.VerticalAlignment = iTyped;

        }

        /// <summary>
        /// Reads IsOpen as a boxed bool, which is a new box on every call.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object WritePublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior)e;
            return eTyped.IsOpen;
        }

        /// <summary>
        /// Reads SnapToClosestPoint as a boxed bool. LoginPublisher writes it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CalcPublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior)e;
            return eTyped.SnapToClosestPoint;
        }

        /// <summary>
        /// Unboxes a bool. A null value throws NullReferenceException, and a string such as "true"
        /// throws InvalidCastException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoginPublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior)e;
            bool iTyped = (bool)i;
            eTyped.SnapToClosestPoint = iTyped;

        }

        /// <summary>
        /// Reads HandleTooltipManually from the tooltip behaviour as a boxed bool.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object PushPublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior)e;
            return eTyped.HandleTooltipManually;
        }

        /// <summary>
        /// Reads the ContentTemplate attached property through the static getter. Because of this,
        /// the target can be any DependencyObject, not only a ChartTooltipBehavior.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object MapPublisher(object e)
        {
            global::Microsoft.UI.Xaml.DependencyObject eTyped = (global::Microsoft.UI.Xaml.DependencyObject)e;

            return global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior.GetContentTemplate(eTyped);
        }

        /// <summary>
        /// Writes ContentTemplate through the static attached-property setter. The object it is set
        /// on does not need to declare the property itself.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InsertPublisher(object e, object i)
        {
            global::Microsoft.UI.Xaml.DependencyObject eTyped = (global::Microsoft.UI.Xaml.DependencyObject)e;
            // The value may be null or a DataTemplate. Anything else throws before the static
            // setter runs.
            global::Microsoft.UI.Xaml.DataTemplate iTyped = (global::Microsoft.UI.Xaml.DataTemplate)i;

            global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior.SetContentTemplate(eTyped, iTyped);
        }

        /// <summary>
        /// The pan and zoom behaviour accessors start here. This one reads ZoomMode as a boxed
        /// ChartPanZoomMode.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object GetPublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartPanAndZoomBehavior eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ChartPanAndZoomBehavior)e;
            return eTyped.ZoomMode;
        }

        /// <summary>
        /// Assigns ZoomMode. The value must be a boxed ChartPanZoomMode.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LogoutPublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartPanAndZoomBehavior eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ChartPanAndZoomBehavior)e;
            global::Telerik.UI.Xaml.Controls.Chart.ChartPanZoomMode iTyped = (global::Telerik.UI.Xaml.Controls.Chart.ChartPanZoomMode)i;
            eTyped.ZoomMode = iTyped;

        }

        /// <summary>
        /// Reads PanMode, which uses the same ChartPanZoomMode type as ZoomMode. AssetPublisher
        /// writes it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ForgotPublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartPanAndZoomBehavior eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ChartPanAndZoomBehavior)e;
            return eTyped.PanMode;
        }

        /// <summary>
        /// Assigns PanMode. Because it uses the same enum type as ZoomMode, a value read by
        /// GetPublisher can be passed here unchanged.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AssetPublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartPanAndZoomBehavior eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ChartPanAndZoomBehavior)e;
            global::Telerik.UI.Xaml.Controls.Chart.ChartPanZoomMode iTyped = (global::Telerik.UI.Xaml.Controls.Chart.ChartPanZoomMode)i;
            eTyped.PanMode = iTyped;

        }

        /// <summary>
        /// Reads HandleDoubleTap as a boxed bool. RestartPublisher is its setter.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object RemovePublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartPanAndZoomBehavior eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ChartPanAndZoomBehavior)e;
            return eTyped.HandleDoubleTap;
        }

        /// <summary>
        /// Assigns HandleDoubleTap. A null value throws NullReferenceException at the unbox.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RestartPublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartPanAndZoomBehavior eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ChartPanAndZoomBehavior)e;
            bool iTyped = (bool)i;
            eTyped.HandleDoubleTap = iTyped;

        }

        /// <summary>
        /// Reads DataPoints from a ScatterPointSeries and returns the result typed only as object.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object SortPublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ScatterPointSeries eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ScatterPointSeries)e;
            return eTyped.DataPoints;
        }

        /// <summary>
        /// Reads a scatter point's XValue as a boxed double.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ViewPublisher(object e)
        {
            global::Telerik.Charting.ScatterDataPoint eTyped = (global::Telerik.Charting.ScatterDataPoint)e;
            return eTyped.XValue;
        }

        /// <summary>
        /// Unboxes a double. An x value of 3 must be passed as 3.0, because a boxed int throws
        /// InvalidCastException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ClonePublisher(object e, object i)
        {
            global::Telerik.Charting.ScatterDataPoint eTyped = (global::Telerik.Charting.ScatterDataPoint)e;
            double iTyped = (double)i;
            eTyped.XValue = iTyped;

        }

        /// <summary>
        /// Reads YValue as a boxed double. VisitPublisher writes it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object PrintPublisher(object e)
        {
            global::Telerik.Charting.ScatterDataPoint eTyped = (global::Telerik.Charting.ScatterDataPoint)e;
            return eTyped.YValue;
        }

        /// <summary>
        /// Assigns YValue with the same unbox rule as ClonePublisher: only a boxed double is
        /// accepted.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void VisitPublisher(object e, object i)
        {
            global::Telerik.Charting.ScatterDataPoint eTyped = (global::Telerik.Charting.ScatterDataPoint)e;
            double iTyped = (double)i;
            eTyped.YValue = iTyped;

        }

        /// <summary>
        /// Reads IsInPlotRange, declared on the DataPoint base type, as a boxed bool.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object InitPublisher(object e)
        {
            // The inner cast requires a ScatterDataPoint, so any other kind of DataPoint throws
            // InvalidCastException even though the property is read through DataPoint. The outer
            // cast only widens the reference and cannot fail.
            global::Telerik.Charting.DataPoint eTyped = (global::Telerik.Charting.DataPoint)(global::Telerik.Charting.ScatterDataPoint)e;
            return eTyped.IsInPlotRange;
        }

        /// <summary>
        /// Reads StrokeThickness of a ScatterLineSeries as a boxed double.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object InterruptPublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ScatterLineSeries eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ScatterLineSeries)e;
            return eTyped.StrokeThickness;
        }

        /// <summary>
        /// Assigns StrokeThickness. Only a boxed double passes the unbox, so a thickness of 2 must
        /// be passed as 2.0.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PopPublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ScatterLineSeries eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ScatterLineSeries)e;
            double iTyped = (double)i;
            eTyped.StrokeThickness = iTyped;

        }

        /// <summary>
        /// Reads XValueBinding from a ScatterPointSeries. RevertPublisher writes it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object QueryPublisher(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ScatterPointSeries eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ScatterPointSeries)e;
            return eTyped.XValueBinding;
        }

        /// <summary>
        /// Accepts any DataPointBinding or null. One example is a PropertyNameDataPointBinding,
        /// whose PropertyName is read by CheckFacade and written by DeleteFacade.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RevertPublisher(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ScatterPointSeries eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ScatterPointSeries)e;
            global::Telerik.UI.Xaml.Controls.Chart.DataPointBinding iTyped = (global::Telerik.UI.Xaml.Controls.Chart.DataPointBinding)i;
            eTyped.XValueBinding = iTyped;

        }

        /// <summary>
        /// Reads YValueBinding, the Y counterpart of QueryPublisher. InvokeFacade is its setter.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object PrepareFacade(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ScatterPointSeries eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ScatterPointSeries)e;
            return eTyped.YValueBinding;
        }

        /// <summary>
        /// Assigns YValueBinding from a DataPointBinding or null.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InvokeFacade(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ScatterPointSeries eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ScatterPointSeries)e;
            global::Telerik.UI.Xaml.Controls.Chart.DataPointBinding iTyped = (global::Telerik.UI.Xaml.Controls.Chart.DataPointBinding)i;
            eTyped.YValueBinding = iTyped;

        }

        /// <summary>
        /// Reads SplineTension of a ScatterSplineSeries as a boxed double. The target must be a
        /// ScatterSplineSeries, not a plain ScatterLineSeries.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object PatchFacade(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries)e;
            return eTyped.SplineTension;
        }

        /// <summary>
        /// Unboxes a double before assigning SplineTension. For example, a boxed 0.5 is accepted,
        /// but a boxed int 1 throws InvalidCastException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ValidateFacade(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries)e;
            double iTyped = (double)i;
            eTyped.SplineTension = iTyped;

        }

        /// <summary>
        /// Reads Stroke from a ScatterLineSeries. AwakeFacade writes it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ComputeFacade(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ScatterLineSeries eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ScatterLineSeries)e;
            return eTyped.Stroke;
        }

        /// <summary>
        /// Assigns Stroke. Any Brush subtype or null gets through the cast.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AwakeFacade(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ScatterLineSeries eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ScatterLineSeries)e;
            global::Microsoft.UI.Xaml.Media.Brush iTyped = (global::Microsoft.UI.Xaml.Media.Brush)i;
            eTyped.Stroke = iTyped;

        }

        /// <summary>
        /// Reads StrokeDashArray. CollectFacade is the matching setter.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CountFacade(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ScatterLineSeries eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ScatterLineSeries)e;
            return eTyped.StrokeDashArray;
        }

        /// <summary>
        /// The value must be a DoubleCollection or null. A double array such as new double[] { 4, 2
        /// } throws InvalidCastException and must first be placed in a DoubleCollection.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CollectFacade(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ScatterLineSeries eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ScatterLineSeries)e;
            global::Microsoft.UI.Xaml.Media.DoubleCollection iTyped = (global::Microsoft.UI.Xaml.Media.DoubleCollection)i;
            eTyped.StrokeDashArray = iTyped;

        }

        /// <summary>
        /// Reads StrokeLineJoin as a boxed PenLineJoin.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CallFacade(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ScatterLineSeries eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ScatterLineSeries)e;
            return eTyped.StrokeLineJoin;
        }

        /// <summary>
        /// Assigns StrokeLineJoin from a boxed PenLineJoin. A null value throws
        /// NullReferenceException at the unbox.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddFacade(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.ScatterLineSeries eTyped = (global::Telerik.UI.Xaml.Controls.Chart.ScatterLineSeries)e;
            global::Microsoft.UI.Xaml.Media.PenLineJoin iTyped = (global::Microsoft.UI.Xaml.Media.PenLineJoin)i;
            eTyped.StrokeLineJoin = iTyped;

        }

        /// <summary>
        /// Reads PropertyName from a PropertyNameDataPointBinding. The target must be that exact
        /// binding type or derive from it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CheckFacade(object e)
        {
            global::Telerik.UI.Xaml.Controls.Chart.PropertyNameDataPointBinding eTyped = (global::Telerik.UI.Xaml.Controls.Chart.PropertyNameDataPointBinding)e;
            return eTyped.PropertyName;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DeleteFacade(object e, object i)
        {
            global::Telerik.UI.Xaml.Controls.Chart.PropertyNameDataPointBinding eTyped = (global::Telerik.UI.Xaml.Controls.Chart.PropertyNameDataPointBinding)e;
            // This is a reference cast, not a conversion. A boxed int 5 throws
            // InvalidCastException rather than becoming "5", and null is passed on as null.
            string iTyped = (string)i;
            eTyped.PropertyName = iTyped;

        }

        /// <summary>
        /// The page accessors start here. Each one reads only the ViewModel of a single page class.
        /// The cast ties each method to exactly one page, so FlushFacade throws when given a
        /// Checkpoint3, and IncludeFacade must be used for that page instead.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object FlushFacade(object e)
        {
            global::BELVORO.Pages.Checkpoint2 eTyped = (global::BELVORO.Pages.Checkpoint2)e;
            return eTyped.ViewModel;
        }

        /// <summary>
        /// Returns the ViewModel of a Checkpoint3 page. Any other page type throws at the cast.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object IncludeFacade(object e)
        {
            global::BELVORO.Pages.Checkpoint3 eTyped = (global::BELVORO.Pages.Checkpoint3)e;
            return eTyped.ViewModel;
        }

        /// <summary>
        /// Returns the ViewModel of a Checkpoint4 page.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ManageFacade(object e)
        {
            global::BELVORO.Pages.Checkpoint4 eTyped = (global::BELVORO.Pages.Checkpoint4)e;
            return eTyped.ViewModel;
        }

        /// <summary>
        /// Returns the ViewModel of a Checkpoint5 page.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object SelectFacade(object e)
        {
            global::BELVORO.Pages.Checkpoint5 eTyped = (global::BELVORO.Pages.Checkpoint5)e;
            return eTyped.ViewModel;
        }

        /// <summary>
        /// Returns the ViewModel of a Checkpoint6 page.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object OrderFacade(object e)
        {
            global::BELVORO.Pages.Checkpoint6 eTyped = (global::BELVORO.Pages.Checkpoint6)e;
            return eTyped.ViewModel;
        }

        /// <summary>
        /// Returns the ViewModel of a Checkpoint7 page.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ResetFacade(object e)
        {
            global::BELVORO.Pages.Checkpoint7 eTyped = (global::BELVORO.Pages.Checkpoint7)e;
            return eTyped.ViewModel;
        }

        /// <summary>
        /// Returns the ViewModel of the Customer page. The result is typed only as object, so
        /// callers cast it back to use it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object DefineFacade(object e)
        {
            global::BELVORO.Pages.Customer eTyped = (global::BELVORO.Pages.Customer)e;
            return eTyped.ViewModel;
        }

        /// <summary>
        /// The WebView2 accessors start here. This one reads CanGoBack as a boxed bool.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object PublishFacade(object e)
        {
            global::Microsoft.UI.Xaml.Controls.WebView2 eTyped = (global::Microsoft.UI.Xaml.Controls.WebView2)e;
            return eTyped.CanGoBack;
        }

        /// <summary>
        /// Assigns CanGoBack on the WebView2. Only a boxed bool passes the unbox.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RunFacade(object e, object i)
        {
            global::Microsoft.UI.Xaml.Controls.WebView2 eTyped = (global::Microsoft.UI.Xaml.Controls.WebView2)e;
            bool iTyped = (bool)i;
            eTyped.CanGoBack = iTyped;

        }

        /// <summary>
        /// Reads CanGoForward as a boxed bool. ListFacade writes it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ReadFacade(object e)
        {
            global::Microsoft.UI.Xaml.Controls.WebView2 eTyped = (global::Microsoft.UI.Xaml.Controls.WebView2)e;
            return eTyped.CanGoForward;
        }

        /// <summary>
        /// Assigns CanGoForward. A null value throws NullReferenceException at the unbox.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ListFacade(object e, object i)
        {
            global::Microsoft.UI.Xaml.Controls.WebView2 eTyped = (global::Microsoft.UI.Xaml.Controls.WebView2)e;
            bool iTyped = (bool)i;
            eTyped.CanGoForward = iTyped;

        }

        /// <summary>
        /// Returns the CoreWebView2 property of the control as object.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object InstantiateFacade(object e)
        {
            global::Microsoft.UI.Xaml.Controls.WebView2 eTyped = (global::Microsoft.UI.Xaml.Controls.WebView2)e;
            return eTyped.CoreWebView2;
        }

        /// <summary>
        /// Reads DefaultBackgroundColor as a boxed Windows.UI.Color. SetupFacade writes it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object PostFacade(object e)
        {
            global::Microsoft.UI.Xaml.Controls.WebView2 eTyped = (global::Microsoft.UI.Xaml.Controls.WebView2)e;
            return eTyped.DefaultBackgroundColor;
        }

        /// <summary>
        /// Unboxes a Windows.UI.Color. A Brush or a colour name string throws InvalidCastException,
        /// so callers must pass the colour struct itself, boxed.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetupFacade(object e, object i)
        {
            global::Microsoft.UI.Xaml.Controls.WebView2 eTyped = (global::Microsoft.UI.Xaml.Controls.WebView2)e;
            global::Windows.UI.Color iTyped = (global::Windows.UI.Color)i;
            eTyped.DefaultBackgroundColor = iTyped;

        }

        /// <summary>
        /// Reads Source as a Uri typed as object. ExcludeFacade is the matching setter.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ReflectFacade(object e)
        {
            global::Microsoft.UI.Xaml.Controls.WebView2 eTyped = (global::Microsoft.UI.Xaml.Controls.WebView2)e;
            return eTyped.Source;
        }

        /// <summary>
        /// A null Uri passes the cast and is assigned. A plain string holding an address throws
        /// InvalidCastException, so it must first be wrapped in a Uri.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ExcludeFacade(object e, object i)
        {
            global::Microsoft.UI.Xaml.Controls.WebView2 eTyped = (global::Microsoft.UI.Xaml.Controls.WebView2)e;
            global::System.Uri iTyped = (global::System.Uri)i;
            eTyped.Source = iTyped;

        }

        /// <summary>
        /// Returns the ViewModel of a NetmanPage, which follows the same single-page cast rule as
        /// the checkpoint accessors.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object TestFacade(object e)
        {
            global::BELVORO.Pages.NetmanPage eTyped = (global::BELVORO.Pages.NetmanPage)e;
            return eTyped.ViewModel;
        }

        /// <summary>
        /// Returns the ViewModel of the ResultsPage.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object NewFacade(object e)
        {
            global::BELVORO.Pages.ResultsPage eTyped = (global::BELVORO.Pages.ResultsPage)e;
            return eTyped.ViewModel;
        }

        /// <summary>
        /// The RadioButtons accessors start here. This one returns the group's Items.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object RegisterFacade(object e)
        {
            global::Microsoft.UI.Xaml.Controls.RadioButtons eTyped = (global::Microsoft.UI.Xaml.Controls.RadioButtons)e;
            // The explicit cast to IList<object> is a reference conversion. The caller receives
            // the same Items object, typed through that interface, and the cast throws
            // InvalidCastException if the runtime collection does not implement it.
            return (global::System.Collections.Generic.IList<object>)eTyped.Items;
        }

        /// <summary>
        /// Reads SelectedIndex as a boxed int. CompareFacade writes it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object VerifyFacade(object e)
        {
            global::Microsoft.UI.Xaml.Controls.RadioButtons eTyped = (global::Microsoft.UI.Xaml.Controls.RadioButtons)e;
            return eTyped.SelectedIndex;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CompareFacade(object e, object i)
        {
            // Unboxes an int and assigns it as is, with no range check in this method. For
            // example, an index of 5 in a three-item group reaches SelectedIndex unchanged.
            global::Microsoft.UI.Xaml.Controls.RadioButtons eTyped = (global::Microsoft.UI.Xaml.Controls.RadioButtons)e;
            int iTyped = (int)i;
            eTyped.SelectedIndex = iTyped;

        }

        /// <summary>
        /// Reads Header, which can hold any object, and returns it as it is.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object SetFacade(object e)
        {
            global::Microsoft.UI.Xaml.Controls.RadioButtons eTyped = (global::Microsoft.UI.Xaml.Controls.RadioButtons)e;
            return eTyped.Header;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void EnableFacade(object e, object i)
        {
            global::Microsoft.UI.Xaml.Controls.RadioButtons eTyped = (global::Microsoft.UI.Xaml.Controls.RadioButtons)e;
            // The cast to object changes nothing. Any value, whether a string, a UI element or
            // null, is assigned to Header.
            object iTyped = (object)i;
            eTyped.Header = iTyped;

        }

    }
}
