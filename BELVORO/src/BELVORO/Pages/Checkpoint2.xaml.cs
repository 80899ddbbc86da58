using AwnCore.Lab;
using App.ComExposed;
using App.ComExposed.i;
using BELVORO.Analysis;
using BELVORO.EventHandlers;
using BELVORO.UserControls;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Shapes;
using Telerik.UI.Xaml.Controls.Chart;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;
using Windows.Foundation.Collections;
using BELVORO.Helpers;

namespace BELVORO.Pages
{
    public sealed partial class Checkpoint2 : Page
    {
    }
}
