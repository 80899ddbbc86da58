// Stand-in for the Telerik UI for WinUI legend control (Telerik.UI.Xaml.Controls.Primitives):
// a plain control that draws nothing.
using Microsoft.UI.Xaml.Controls;

namespace Telerik.UI.Xaml.Controls.Primitives
{
    public class RadLegendControl : Control
    {
    }
}
