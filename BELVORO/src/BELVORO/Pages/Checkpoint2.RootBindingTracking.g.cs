#pragma warning disable 1591

namespace BELVORO.Pages
{
    /// <summary>
    /// Checkpoint2
    /// </summary>
    public sealed partial class Checkpoint2 : global::Microsoft.UI.Xaml.Controls.Page, global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        private partial class BindingConnector : global::Microsoft.UI.Xaml.Markup.IComponentConnector , global::BELVORO.Pages.Checkpoint2.IBindingTarget
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Connect(int connectionId, object target)
            {
                switch(connectionId)
                {
                    case 3:
                    {
                        this.borderTop = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                    }
                    break;
                    case 4:
                    {
                        this.borderBottom = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                    }
                    break;
                    case 5:
                    {
                        this.resultsList = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ListView>(target);
                    }
                    break;
                    case 11:
                    {
                        this.radioFirst = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.RadioButton>(target);
                        this.state.BindRadioButtonChecked(this.radioFirst);
                    }
                    break;
                    case 12:
                    {
                        this.radioSecond = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.RadioButton>(target);
                    }
                    break;
                    case 13:
                    {
                        this.goodBadAccept = global::WinRT.CastExtensions.As<global::BELVORO.UserControls.GoodBadAccept>(target);
                    }
                    break;
                    case 17:
                    {
                        this.scatterSeries01 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 18:
                    {
                        this.scatterSeries02 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 19:
                    {
                        this.scatterSeries03 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 20:
                    {
                        this.scatterSeries04 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 21:
                    {
                        this.scatterSeries05 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 22:
                    {
                        this.scatterSeries06 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 23:
                    {
                        this.scatterSeries07 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 24:
                    {
                        this.scatterSeries08 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 25:
                    {
                        this.scatterSeries09 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 26:
                    {
                        this.scatterSeries10 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 27:
                    {
                        this.scatterSeries11 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 28:
                    {
                        this.scatterSeries12 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 29:
                    {
                        this.scatterSeries13 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 30:
                    {
                        this.scatterSeries14 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 31:
                    {
                        this.scatterSeries15 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 32:
                    {
                        this.scatterSeries16 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 33:
                    {
                        this.scatterSeries17 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 34:
                    {
                        this.scatterSeries18 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 35:
                    {
                        this.scatterSeries19 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 36:
                    {
                        this.scatterSeries20 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 37:
                    {
                        this.scatterSeries21 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 38:
                    {
                        this.scatterSeries22 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 39:
                    {
                        this.scatterSeries23 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 40:
                    {
                        this.scatterSeries24 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 41:
                    {
                        this.scatterSeries25 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 42:
                    {
                        this.scatterSeries26 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 43:
                    {
                        this.scatterSeries27 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 44:
                    {
                        this.scatterSeries28 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 45:
                    {
                        this.scatterSeries29 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries>(target);
                    }
                    break;
                    case 46:
                    {
                        this.linearAxis01 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.LinearAxis>(target);
                    }
                    break;
                    case 47:
                    {
                        this.linearAxis02 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.LinearAxis>(target);
                    }
                    break;
                    case 48:
                    {
                        this.linearAxis03 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.LinearAxis>(target);
                    }
                    break;
                    case 49:
                    {
                        this.linearAxis04 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.LinearAxis>(target);
                    }
                    break;
                    case 50:
                    {
                        this.linearAxis05 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.LinearAxis>(target);
                    }
                    break;
                    case 51:
                    {
                        this.linearAxis06 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.LinearAxis>(target);
                    }
                    break;
                    case 52:
                    {
                        this.linearAxis07 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.LinearAxis>(target);
                    }
                    break;
                    case 53:
                    {
                        this.linearAxis08 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.LinearAxis>(target);
                    }
                    break;
                    case 54:
                    {
                        this.linearAxis09 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.LinearAxis>(target);
                    }
                    break;
                    case 55:
                    {
                        this.linearAxis10 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.LinearAxis>(target);
                    }
                    break;
                    case 56:
                    {
                        this.linearAxis11 = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.LinearAxis>(target);
                    }
                    break;
                    case 57:
                    {
                        this.captionText01 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 58:
                    {
                        this.optionCheck01 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.state.BindCheckBoxOne(this.optionCheck01);
                    }
                    break;
                    case 59:
                    {
                        this.captionText02 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 60:
                    {
                        this.captionText03 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 61:
                    {
                        this.optionCheck02 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.state.BindCheckBoxTwo(this.optionCheck02);
                    }
                    break;
                    case 62:
                    {
                        this.captionText04 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 63:
                    {
                        this.captionText05 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 64:
                    {
                        this.optionCheck03 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.state.BindCheckBoxThree(this.optionCheck03);
                    }
                    break;
                    case 65:
                    {
                        this.captionText06 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 66:
                    {
                        this.optionCheck04 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.state.BindCheckBoxFour(this.optionCheck04);
                    }
                    break;
                    case 67:
                    {
                        this.captionText07 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 68:
                    {
                        this.optionCheck05 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.state.BindCheckBoxFive(this.optionCheck05);
                    }
                    break;
                    case 69:
                    {
                        this.captionText08 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 70:
                    {
                        this.captionText09 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 71:
                    {
                        this.optionCheck06 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.state.BindCheckBoxSix(this.optionCheck06);
                    }
                    break;
                    case 72:
                    {
                        this.captionText10 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 73:
                    {
                        this.captionText11 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 74:
                    {
                        this.captionText12 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 75:
                    {
                        this.brakeForceCheck = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.state.BindCheckBoxSeven(this.brakeForceCheck);
                    }
                    break;
                    case 76:
                    {
                        this.captionText13 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 77:
                    {
                        this.captionText14 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 78:
                    {
                        this.optionCheck08 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.state.BindCheckBoxEight(this.optionCheck08);
                    }
                    break;
                    case 79:
                    {
                        this.captionText15 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 80:
                    {
                        this.captionText16 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 81:
                    {
                        this.optionCheck09 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.state.BindCheckBox01(this.optionCheck09);
                    }
                    break;
                    case 82:
                    {
                        this.captionText17 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 83:
                    {
                        this.optionCheck10 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.state.BindCheckBox02(this.optionCheck10);
                    }
                    break;
                    case 84:
                    {
                        this.captionText18 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 85:
                    {
                        this.axleWeightCheck = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.state.BindCheckBox03(this.axleWeightCheck);
                    }
                    break;
                    case 86:
                    {
                        this.captionText19 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 87:
                    {
                        this.captionText20 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 88:
                    {
                        this.optionCheck12 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.state.BindCheckBox04(this.optionCheck12);
                    }
                    break;
                    case 89:
                    {
                        this.captionText21 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 90:
                    {
                        this.optionCheck13 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.state.BindCheckBox05(this.optionCheck13);
                    }
                    break;
                    case 91:
                    {
                        this.captionText22 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 92:
                    {
                        this.optionCheck14 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.state.BindCheckBox06(this.optionCheck14);
                    }
                    break;
                    case 93:
                    {
                        this.captionText23 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 94:
                    {
                        this.optionCheck15 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.state.BindCheckBox07(this.optionCheck15);
                    }
                    break;
                    case 95:
                    {
                        this.captionText24 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 96:
                    {
                        this.optionCheck16 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.state.BindCheckBox08(this.optionCheck16);
                    }
                    break;
                    case 97:
                    {
                        this.captionText25 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 98:
                    {
                        this.optionCheck17 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.state.BindCheckBox09(this.optionCheck17);
                    }
                    break;
                    case 99:
                    {
                        this.captionText26 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 100:
                    {
                        this.optionCheck18 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.state.BindCheckBox10(this.optionCheck18);
                    }
                    break;
                    case 101:
                    {
                        this.captionText27 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 102:
                    {
                        this.optionCheck19 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.state.BindCheckBox11(this.optionCheck19);
                    }
                    break;
                    case 103:
                    {
                        this.captionText28 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 104:
                    {
                        this.optionCheck20 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.state.BindCheckBox12(this.optionCheck20);
                    }
                    break;
                    case 105:
                    {
                        this.captionText29 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 106:
                    {
                        this.optionCheck21 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.state.BindCheckBox13(this.optionCheck21);
                    }
                    break;
                    case 107:
                    {
                        this.captionText30 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 108:
                    {
                        this.optionCheck22 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.state.BindCheckBox14(this.optionCheck22);
                    }
                    break;
                    case 109:
                    {
                        this.captionText31 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 110:
                    {
                        this.captionText32 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    }
                    break;
                    case 111:
                    {
                        this.primaryButton = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    }
                    break;
                    case 112:
                    {
                        this.secondaryButton = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    }
                    break;
                    default:
                        break;
                }
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                return null; 
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Initialize()
            {
                if (!this.isActive)
                {
                    Update();
                }
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Update()
            {
                this.UpdateBindings(this.owner, int.MinValue);
                this.isActive = true;
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void StopTracking()
            {
                this.state.ApplyBindings();
                this.isActive = false;
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void DisconnectUnloadedObject(int connectionId)
            {
                throw new global::System.ArgumentException("No unloadable elements to disconnect.");
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool TryConnectRoot(object newDataRoot)
            {
                this.state.ApplyBindings();
                if (newDataRoot != null)
                {
                    this.owner = global::WinRT.CastExtensions.As<global::BELVORO.Pages.Checkpoint2>(newDataRoot);
                    return true;
                }
                return false;
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void OnWindowActivated(object sender, global::Microsoft.UI.Xaml.WindowActivatedEventArgs args)
            {
                Initialize();
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void OnElementLoaded(global::Microsoft.UI.Xaml.FrameworkElement sender, object args)
            {
                Initialize();
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void SetRootElement(global::Microsoft.UI.Xaml.FrameworkElement target)
            {
                this.weakRootElement = new global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement>(target);
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public global::Microsoft.UI.Xaml.Data.IValueConverter FindResourceConverter(string key)
            {
                if (this.resources == null)
                {
                    global::Microsoft.UI.Xaml.FrameworkElement rootElement;
                    this.weakRootElement.TryGetTarget(out rootElement);
                    this.resources = rootElement.Resources;
                    this.weakRootElement = null;
                }
                if (this.resources.ContainsKey(key))
                {
                    return (global::Microsoft.UI.Xaml.Data.IValueConverter) resources[key];
                }
                return (global::Microsoft.UI.Xaml.Data.IValueConverter)global::Microsoft.UI.Xaml.Application.Current.Resources[key];
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void UpdateBindings(global::BELVORO.Pages.Checkpoint2 obj, int phase)
            {
                if (obj != null)
                {
                    if ((phase & (int.MinValue | (1 << 30) | 1)) != 0)
                    {
                        BindViewModel(obj.ViewModel, phase);
                    }
                }
            }
        }
    }
}

#pragma warning restore 1591
