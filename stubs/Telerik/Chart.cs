// Stand-in for the Telerik UI for WinUI chart controls (Telerik.UI.Xaml.Controls.Chart): plain
// controls that hold the properties the app's pages set, and draw nothing.
using System.Collections;
using System.Collections.ObjectModel;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;

namespace Telerik.UI.Xaml.Controls.Chart
{
    public enum AxisHorizontalLocation
    {
        Left,
        Right,
    }

    public class CartesianAxis : Control
    {
        public AxisHorizontalLocation HorizontalLocation { get; set; }
    }

    public class LinearAxis : CartesianAxis
    {
    }

    public class ChartSeries : Control
    {
        public IEnumerable? ItemsSource { get; set; }

        public bool IsVisibleInLegend { get; set; } = true;
    }

    public class ScatterSplineSeries : ChartSeries
    {
        public CartesianAxis? VerticalAxis { get; set; }
    }

    [ContentProperty(Name = nameof(Series))]
    public class RadCartesianChart : Control
    {
        public CartesianAxis? HorizontalAxis { get; set; }

        public CartesianAxis? VerticalAxis { get; set; }

        public Collection<ChartSeries> Series { get; } = new Collection<ChartSeries>();
    }
}
