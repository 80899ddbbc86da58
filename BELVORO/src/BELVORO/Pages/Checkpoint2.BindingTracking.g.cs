#pragma warning disable 1591

namespace BELVORO.Pages
{
    public sealed partial class Checkpoint2 : 
        global::Microsoft.UI.Xaml.Controls.Page, 
        global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        private partial class BindingConnector :
            global::Microsoft.UI.Xaml.Markup.IComponentConnector,
            IBindingConnector
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Connect(int connectionId, object target)
            {
                switch(connectionId)
                {
                case 3:
                    this.topBorder = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                    break;
                case 4:
                    this.bottomBorder = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                    break;
                case 5:
                    this.itemList = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ListView>(target);
                    break;
                case 11:
                    this.firstRadio = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.RadioButton>(target);
                    this.state.BindRadioButton(this.firstRadio);
                    break;
                case 12:
                    this.secondRadio = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.RadioButton>(target);
                    break;
                case 13:
                    this.goodBadAccept = global::WinRT.CastExtensions.As<global::BELVORO.UserControls.GoodBadAccept>(target);
                    break;
                case 17:
                    this.ScatterSeries1 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 18:
                    this.ScatterSeries2 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 19:
                    this.ScatterSeries3 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 20:
                    this.ScatterSeries4 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 21:
                    this.ScatterSeries5 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 22:
                    this.ScatterSeries6 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 23:
                    this.ScatterSeries7 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 24:
                    this.ScatterSeries8 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 25:
                    this.ScatterSeries9 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 26:
                    this.ScatterSeries10 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 27:
                    this.ScatterSeries11 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 28:
                    this.ScatterSeries12 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 29:
                    this.ScatterSeries13 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 30:
                    this.ScatterSeries14 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 31:
                    this.ScatterSeries15 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 32:
                    this.ScatterSeries16 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 33:
                    this.ScatterSeries17 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 34:
                    this.ScatterSeries18 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 35:
                    this.ScatterSeries19 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 36:
                    this.ScatterSeries20 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 37:
                    this.ScatterSeries21 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 38:
                    this.ScatterSeries22 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 39:
                    this.ScatterSeries23 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 40:
                    this.ScatterSeries24 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 41:
                    this.ScatterSeries25 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 42:
                    this.ScatterSeries26 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 43:
                    this.ScatterSeries27 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 44:
                    this.ScatterSeries28 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 45:
                    this.ScatterSeries29 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    break;
                case 46:
                    this.Axis1 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.LinearAxis>(target);
                    break;
                case 47:
                    this.Axis2 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.LinearAxis>(target);
                    break;
                case 48:
                    this.Axis3 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.LinearAxis>(target);
                    break;
                case 49:
                    this.Axis4 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.LinearAxis>(target);
                    break;
                case 50:
                    this.Axis5 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.LinearAxis>(target);
                    break;
                case 51:
                    this.Axis6 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.LinearAxis>(target);
                    break;
                case 52:
                    this.Axis7 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.LinearAxis>(target);
                    break;
                case 53:
                    this.Axis8 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.LinearAxis>(target);
                    break;
                case 54:
                    this.Axis9 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.LinearAxis>(target);
                    break;
                case 55:
                    this.Axis10 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.LinearAxis>(target);
                    break;
                case 56:
                    this.Axis11 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.LinearAxis>(target);
                    break;
                case 57:
                    this.Label1 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 58:
                    this.Toggle1 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                    this.state.BindFirstCheckBox(this.Toggle1);
                    break;
                case 59:
                    this.Label2 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 60:
                    this.Label3 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 61:
                    this.Toggle2 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                    this.state.BindSecondCheckBox(this.Toggle2);
                    break;
                case 62:
                    this.Label4 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 63:
                    this.Label5 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 64:
                    this.Toggle3 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                    this.state.BindThirdCheckBox(this.Toggle3);
                    break;
                case 65:
                    this.Label6 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 66:
                    this.Toggle4 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                    this.state.BindFourthCheckBox(this.Toggle4);
                    break;
                case 67:
                    this.Label7 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 68:
                    this.Toggle5 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                    this.state.BindFifthCheckBox(this.Toggle5);
                    break;
                case 69:
                    this.Label8 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 70:
                    this.Label9 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 71:
                    this.Toggle6 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                    this.state.BindSixthCheckBox(this.Toggle6);
                    break;
                case 72:
                    this.Label10 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 73:
                    this.Label11 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 74:
                    this.Label12 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 75:
                    this.Toggle7 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                    this.state.BindSeventhCheckBox(this.Toggle7);
                    break;
                case 76:
                    this.Label13 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 77:
                    this.Label14 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 78:
                    this.Toggle8 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                    this.state.BindEighthCheckBox(this.Toggle8);
                    break;
                case 79:
                    this.Label15 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 80:
                    this.Label16 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 81:
                    this.Toggle9 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                    this.state.BindNinthCheckBox(this.Toggle9);
                    break;
                case 82:
                    this.Label17 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 83:
                    this.Toggle10 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                    this.state.BindTenthCheckBox(this.Toggle10);
                    break;
                case 84:
                    this.Label18 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 85:
                    this.Toggle11 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                    this.state.BindEleventhCheckBox(this.Toggle11);
                    break;
                case 86:
                    this.Label19 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 87:
                    this.Label20 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 88:
                    this.Toggle12 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                    this.state.BindTwelfthCheckBox(this.Toggle12);
                    break;
                case 89:
                    this.Label21 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 90:
                    this.Toggle13 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                    this.state.RegisterCheckedHandler1(this.Toggle13);
                    break;
                case 91:
                    this.Label22 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 92:
                    this.Toggle14 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                    this.state.RegisterCheckedHandler2(this.Toggle14);
                    break;
                case 93:
                    this.Label23 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 94:
                    this.Toggle15 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                    this.state.RegisterCheckedHandler3(this.Toggle15);
                    break;
                case 95:
                    this.Label24 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 96:
                    this.Toggle16 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                    this.state.RegisterCheckedHandler4(this.Toggle16);
                    break;
                case 97:
                    this.Label25 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 98:
                    this.Toggle17 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                    this.state.RegisterCheckedHandler5(this.Toggle17);
                    break;
                case 99:
                    this.Label26 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 100:
                    this.Toggle18 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                    this.state.RegisterCheckedHandler6(this.Toggle18);
                    break;
                case 101:
                    this.Label27 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 102:
                    this.Toggle19 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                    this.state.RegisterCheckedHandler7(this.Toggle19);
                    break;
                case 103:
                    this.Label28 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 104:
                    this.Toggle20 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                    this.state.RegisterCheckedHandler8(this.Toggle20);
                    break;
                case 105:
                    this.Label29 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 106:
                    this.Toggle21 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                    this.state.RegisterCheckedHandler9(this.Toggle21);
                    break;
                case 107:
                    this.Label30 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 108:
                    this.Toggle22 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                    this.state.RegisterCheckedHandler10(this.Toggle22);
                    break;
                case 109:
                    this.Label31 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 110:
                    this.Label32 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 111:
                    this.ApplyButton = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                case 112:
                    this.ResetButton = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                default:
                    break;
                }
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.0")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;
                return returnValue;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Initialize()
            {
                if (!this.contentLoaded)
                {
                    this.Update();
                }
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Update()
            {
                this.UpdateFromViewModel(this.page, int.MinValue);
                this.contentLoaded = true;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void StopTracking()
            {
                this.state.Initialize2();
                contentLoaded = false;
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void DisconnectUnloadedObject(int connectionId)
            {
                throw new global::System.ArgumentException("No unloadable elements to disconnect.");
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool TryAttachPage(object newDataRoot)
            {
                this.state.Initialize2();

                if (newDataRoot != null)
                {
                    page = global::WinRT.CastExtensions.As<global::BELVORO.Pages.Checkpoint2>(newDataRoot);
                    return true;
                }

                return false;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void OnWindowActivated(object sender, global::Microsoft.UI.Xaml.WindowActivatedEventArgs e)
            {
                Initialize();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void OnElementLoaded(global::Microsoft.UI.Xaml.FrameworkElement src, object data)
            {
                Initialize();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void TrackElement(global::Microsoft.UI.Xaml.FrameworkElement frameworkElement)
            {
                rootReference = new global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement>(frameworkElement);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public global::Microsoft.UI.Xaml.Data.IValueConverter FindResource(string resourceName)
            {
                if (this.resources == null)
                {
                    rootReference.TryGetTarget(out global::Microsoft.UI.Xaml.FrameworkElement fe);
                    this.resources = fe.Resources;
                    rootReference = null;
                }

                if (this.resources.ContainsKey(resourceName))
                {
                    return (global::Microsoft.UI.Xaml.Data.IValueConverter)resources[resourceName];
                }

                return (global::Microsoft.UI.Xaml.Data.IValueConverter)global::Microsoft.UI.Xaml.Application.Current.Resources[resourceName];
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void UpdateFromViewModel(global::BELVORO.Pages.Checkpoint2 obj, int phase)
            {
                if( (obj != null) && ((phase & (int.MinValue | (1 << 30) | (1 << 0))) != 0) )
                {
                    this.ApplyViewModel(obj.ViewModel, phase);
                }
            }

        }
    }
}

#pragma warning restore 1591
