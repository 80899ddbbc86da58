#pragma warning disable CS0169
#pragma warning disable CS0414
#pragma warning disable CS0649
#pragma warning disable CS1591
#pragma warning disable CS8305
#nullable enable
namespace BELVORO.Pages
{
    public sealed partial class Checkpoint2 : global::Microsoft.UI.Xaml.Controls.Page, global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        
        private partial class BindingConnector : global::Microsoft.UI.Xaml.Markup.IComponentConnector, IBindingTarget
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ApplyWheelWeightRear()
            {
                if (isActive)
                {
                    bool hasOwner = owner != default;
                    if (hasOwner && owner.ViewModel != null && owner.ViewModel.ShowInChart != null)
                    {
                        owner.ViewModel.ShowInChart.WheelWeightRear = ((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)optionCheck06).IsChecked.Value;
                    }
                }
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ApplyBrakeForce()
            {
                if (isActive)
                {
                    bool hasOwner = owner != default;
                    if (hasOwner && owner.ViewModel != null && owner.ViewModel.ShowInChart != null)
                    {
                        owner.ViewModel.ShowInChart.BrakeForce = ((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)brakeForceCheck).IsChecked.Value;
                    }
                }
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ApplySlip()
            {
                if (isActive)
                {
                    bool hasOwner = owner != default;
                    if (hasOwner && owner.ViewModel != null && owner.ViewModel.ShowInChart != null)
                    {
                        owner.ViewModel.ShowInChart.Slip = ((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)optionCheck08).IsChecked.Value;
                    }
                }
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ApplySpeed()
            {
                if (isActive)
                {
                    bool hasOwner = owner != default;
                    if (hasOwner && owner.ViewModel != null && owner.ViewModel.ShowInChart != null)
                    {
                        owner.ViewModel.ShowInChart.Speed = ((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)optionCheck09).IsChecked.Value;
                    }
                }
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ApplyPedalForce2()
            {
                if (isActive)
                {
                    bool hasOwner = owner != default;
                    if (hasOwner && owner.ViewModel != null && owner.ViewModel.ShowInChart != null)
                    {
                        owner.ViewModel.ShowInChart.PedalForce = ((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)optionCheck10).IsChecked.Value;
                    }
                }
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ApplyAxleWeight()
            {
                if (isActive)
                {
                    bool hasOwner = owner != default;
                    if (hasOwner && owner.ViewModel != null && owner.ViewModel.ShowInChart != null)
                    {
                        owner.ViewModel.ShowInChart.AxleWeight = ((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)axleWeightCheck).IsChecked.Value;
                    }
                }
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ApplyWheelWeight()
            {
                if (isActive)
                {
                    bool hasOwner = owner != default;
                    if (hasOwner && owner.ViewModel != null && owner.ViewModel.ShowInChart != null)
                    {
                        owner.ViewModel.ShowInChart.WheelWeight = ((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)optionCheck12).IsChecked.Value;
                    }
                }
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ApplyPressurePm()
            {
                if (isActive)
                {
                    bool hasOwner = owner != default;
                    if (hasOwner && owner.ViewModel != null && owner.ViewModel.ShowInChart != null)
                    {
                        owner.ViewModel.ShowInChart.PressurePm = ((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)optionCheck13).IsChecked.Value;
                    }
                }
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ApplyPressurePz()
            {
                if (isActive)
                {
                    bool hasOwner = owner != default;
                    if (hasOwner && owner.ViewModel != null && owner.ViewModel.ShowInChart != null)
                    {
                        owner.ViewModel.ShowInChart.PressurePz = ((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)optionCheck14).IsChecked.Value;
                    }
                }
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ApplyPressurePz2()
            {
                if (isActive)
                {
                    bool hasOwner = owner != default;
                    if (hasOwner && owner.ViewModel != null && owner.ViewModel.ShowInChart != null)
                    {
                        owner.ViewModel.ShowInChart.PressurePz2 = ((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)optionCheck15).IsChecked.Value;
                    }
                }
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ApplyPressurePz3()
            {
                if (isActive)
                {
                    bool hasOwner = owner != default;
                    if (hasOwner && owner.ViewModel != null && owner.ViewModel.ShowInChart != null)
                    {
                        owner.ViewModel.ShowInChart.PressurePz3 = ((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)optionCheck16).IsChecked.Value;
                    }
                }
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ApplyPressurePz4()
            {
                if (isActive)
                {
                    bool hasOwner = owner != default;
                    if (hasOwner && owner.ViewModel != null && owner.ViewModel.ShowInChart != null)
                    {
                        owner.ViewModel.ShowInChart.PressurePz4 = ((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)optionCheck17).IsChecked.Value;
                    }
                }
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ApplyPressurePz5()
            {
                if (isActive)
                {
                    bool hasOwner = owner != default;
                    if (hasOwner && owner.ViewModel != null && owner.ViewModel.ShowInChart != null)
                    {
                        owner.ViewModel.ShowInChart.PressurePz5 = ((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)optionCheck18).IsChecked.Value;
                    }
                }
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ApplyPressurePz6()
            {
                if (isActive)
                {
                    bool hasOwner = owner != default;
                    if (hasOwner && owner.ViewModel != null && owner.ViewModel.ShowInChart != null)
                    {
                        owner.ViewModel.ShowInChart.PressurePz6 = ((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)optionCheck19).IsChecked.Value;
                    }
                }
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ApplyPressurePz7()
            {
                if (isActive)
                {
                    bool hasOwner = owner != default;
                    if (hasOwner && owner.ViewModel != null && owner.ViewModel.ShowInChart != null)
                    {
                        owner.ViewModel.ShowInChart.PressurePz7 = ((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)optionCheck20).IsChecked.Value;
                    }
                }
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ApplyPressurePz8()
            {
                if (isActive)
                {
                    bool hasOwner = owner != default;
                    if (hasOwner && owner.ViewModel != null && owner.ViewModel.ShowInChart != null)
                    {
                        owner.ViewModel.ShowInChart.PressurePz8 = ((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)optionCheck21).IsChecked.Value;
                    }
                }
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ApplyPressurePz9()
            {
                if (isActive)
                {
                    bool hasOwner = owner != default;
                    if (hasOwner && owner.ViewModel != null && owner.ViewModel.ShowInChart != null)
                    {
                        owner.ViewModel.ShowInChart.PressurePz9 = ((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)optionCheck22).IsChecked.Value;
                    }
                }
            }
            
            
            internal static bool IsReady() => true;
            internal static bool IsBusy() => false;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2606")]
            internal partial class BindingState
            {
                private global::System.WeakReference<global::BELVORO.Pages.Checkpoint2.BindingConnector> connectorRef;

                private global::BELVORO.Data.ViewModel.Cp2ViewModel pageViewModel;

                private global::BELVORO.Data.ViewModel.LiveStreamPackets streamPackets;

                private global::BELVORO.Data.ViewModel.ShowInChart showInChart;

                private global::BELVORO.Data.ViewModel.LiveStreamPackets liveStreamPackets;

                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                public global::BELVORO.Pages.Checkpoint2.BindingConnector GetConnector()
                {
                    global::BELVORO.Pages.Checkpoint2.BindingConnector target = default;

                    if (connectorRef != default(global::System.WeakReference<global::BELVORO.Pages.Checkpoint2.BindingConnector>))
                    {
                        connectorRef.TryGetTarget(out target);
                        if (target == null)
                        {
                            connectorRef = null;
                            ApplyBindings();
                        }
                    }

                    return target;
                }
            }
        }
    }
}

#pragma warning restore CS0169
#pragma warning restore CS0414
#pragma warning restore CS0649
#pragma warning restore CS1591
#pragma warning restore CS8305
