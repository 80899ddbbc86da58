#pragma warning disable 1591

namespace BELVORO.Pages
{
    /// <summary>
    /// Checkpoint2
    /// </summary>
    public sealed partial class Checkpoint2 : 
        global::Microsoft.UI.Xaml.Controls.Page, 
        global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {

        private partial class CheckpointItemTemplate: 
            global::Microsoft.UI.Xaml.IDataTemplateExtension,
            global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent,
            global::Microsoft.UI.Xaml.Markup.IComponentConnector,
            global::BELVORO.Pages.Checkpoint2.IBindingTarget
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void UpdateItemText(string e, int i)
            {
                if((i & -2147483647) != 0)
                {
                    global::BELVORO.Pages.Checkpoint2.BindingHelper.SetText(this.itemText, e, null);
                }
            }

            internal static bool ReturnTrue()
            {
                return true;
            }

            internal static bool ReturnFalse()
            {
                return false;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2606")]
        [global::WinRT.WinRTExposedTypeAttribute(typeof(global::ExposedTypes.ComponentConnectorExposedDetails))]
        [global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.Markup.IComponentConnector")]
        private partial class BindingConnector: 
            global::Microsoft.UI.Xaml.Markup.IComponentConnector,
            global::BELVORO.Pages.Checkpoint2.IBindingTarget
        {
            private global::BELVORO.Pages.Checkpoint2 owner;
            private bool isActive;
            private const int HighBitFlag = -2147483648;
            private const int NextBitFlag = 1073741824;
            private global::Microsoft.UI.Xaml.ResourceDictionary resources;
            private global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement> weakRootElement;
            private global::Microsoft.UI.Xaml.Controls.Border borderTop;
            private global::Microsoft.UI.Xaml.Controls.Border borderBottom;
            private global::Microsoft.UI.Xaml.Controls.ListView resultsList;
            private global::Microsoft.UI.Xaml.Controls.RadioButton radioFirst;
            private global::Microsoft.UI.Xaml.Controls.RadioButton radioSecond;
            private global::BELVORO.UserControls.GoodBadAccept goodBadAccept;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries01;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries02;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries03;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries04;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries05;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries06;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries07;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries08;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries09;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries10;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries11;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries12;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries13;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries14;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries15;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries16;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries17;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries18;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries19;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries20;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries21;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries22;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries23;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries24;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries25;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries26;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries27;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries28;
            private global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries scatterSeries29;
            private global::Telerik.UI.Xaml.Controls.Chart.LinearAxis linearAxis01;
            private global::Telerik.UI.Xaml.Controls.Chart.LinearAxis linearAxis02;
            private global::Telerik.UI.Xaml.Controls.Chart.LinearAxis linearAxis03;
            private global::Telerik.UI.Xaml.Controls.Chart.LinearAxis linearAxis04;
            private global::Telerik.UI.Xaml.Controls.Chart.LinearAxis linearAxis05;
            private global::Telerik.UI.Xaml.Controls.Chart.LinearAxis linearAxis06;
            private global::Telerik.UI.Xaml.Controls.Chart.LinearAxis linearAxis07;
            private global::Telerik.UI.Xaml.Controls.Chart.LinearAxis linearAxis08;
            private global::Telerik.UI.Xaml.Controls.Chart.LinearAxis linearAxis09;
            private global::Telerik.UI.Xaml.Controls.Chart.LinearAxis linearAxis10;
            private global::Telerik.UI.Xaml.Controls.Chart.LinearAxis linearAxis11;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText01;
            private global::Microsoft.UI.Xaml.Controls.CheckBox optionCheck01;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText02;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText03;
            private global::Microsoft.UI.Xaml.Controls.CheckBox optionCheck02;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText04;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText05;
            private global::Microsoft.UI.Xaml.Controls.CheckBox optionCheck03;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText06;
            private global::Microsoft.UI.Xaml.Controls.CheckBox optionCheck04;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText07;
            private global::Microsoft.UI.Xaml.Controls.CheckBox optionCheck05;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText08;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText09;
            private global::Microsoft.UI.Xaml.Controls.CheckBox optionCheck06;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText10;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText11;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText12;
            private global::Microsoft.UI.Xaml.Controls.CheckBox brakeForceCheck;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText13;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText14;
            private global::Microsoft.UI.Xaml.Controls.CheckBox optionCheck08;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText15;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText16;
            private global::Microsoft.UI.Xaml.Controls.CheckBox optionCheck09;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText17;
            private global::Microsoft.UI.Xaml.Controls.CheckBox optionCheck10;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText18;
            private global::Microsoft.UI.Xaml.Controls.CheckBox axleWeightCheck;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText19;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText20;
            private global::Microsoft.UI.Xaml.Controls.CheckBox optionCheck12;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText21;
            private global::Microsoft.UI.Xaml.Controls.CheckBox optionCheck13;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText22;
            private global::Microsoft.UI.Xaml.Controls.CheckBox optionCheck14;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText23;
            private global::Microsoft.UI.Xaml.Controls.CheckBox optionCheck15;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText24;
            private global::Microsoft.UI.Xaml.Controls.CheckBox optionCheck16;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText25;
            private global::Microsoft.UI.Xaml.Controls.CheckBox optionCheck17;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText26;
            private global::Microsoft.UI.Xaml.Controls.CheckBox optionCheck18;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText27;
            private global::Microsoft.UI.Xaml.Controls.CheckBox optionCheck19;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText28;
            private global::Microsoft.UI.Xaml.Controls.CheckBox optionCheck20;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText29;
            private global::Microsoft.UI.Xaml.Controls.CheckBox optionCheck21;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText30;
            private global::Microsoft.UI.Xaml.Controls.CheckBox optionCheck22;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText31;
            private global::Microsoft.UI.Xaml.Controls.TextBlock captionText32;
            private global::Microsoft.UI.Xaml.Controls.Button primaryButton;
            private global::Microsoft.UI.Xaml.Controls.Button secondaryButton;
            private BindingState state;
        }
    }
}

#pragma warning restore 1591
