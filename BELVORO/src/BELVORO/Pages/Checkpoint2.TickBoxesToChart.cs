/*
 * Copies the tick-box states of the page into the chart-visibility object held by the page's view
 * model. Each Update method fetches that object through one shared guard, which yields null until
 * content has loaded and while the page or its view model is missing. It then writes one box's
 * checked state into one property. When the guard yields null the change is dropped, not queued. A
 * nested state class holds its connector only weakly and reports null once that connector has been
 * collected.
 */
using BELVORO.Data.ViewModel;
using BELVORO.Dialogs;
using BELVORO.Extensions;
using BELVORO.Messages;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;

using System;

namespace BELVORO.Pages
{
    public sealed partial class Checkpoint2 : Microsoft.UI.Xaml.Controls.Page, IComponentConnector
    {
        private partial class BindingConnector : IComponentConnector, IBindingConnector
        {
            /// <summary>
            /// Single gate for all the Update methods below. It returns the view model's
            /// ShowInChart only after content has loaded and while both page and ViewModel are set,
            /// and otherwise returns null. The checks run left to right, so page.ViewModel is never
            /// read on a null page.
            /// </summary>
            private ShowInChart GetShowInChart()
            {
                if (contentLoaded && page != null && page.ViewModel != null)
                {
                    return page.ViewModel.ShowInChart;
                }
                return null;
            }

            /// <summary>
            /// Every Update method follows the same pattern: fetch the target through
            /// GetShowInChart and do nothing if it is null, so a box ticked before loading leaves
            /// the setting as it was. Each box maps to exactly one property by number, here Toggle6
            /// to WheelWeightRear. Ticking it writes true and unticking it writes false.
            /// </summary>
            private void UpdateWheelWeightRear()
            {
                ShowInChart showInChart = GetShowInChart();
                if (showInChart != null)
                {
                    // IsChecked is a nullable bool, so the box must hold true or false here for
                    // Value to be read.
                    showInChart.WheelWeightRear = Toggle6.IsChecked.Value;
                }
            }

            private void UpdateBrakeForce()
            {
                ShowInChart showInChart = GetShowInChart();
                if (showInChart != null)
                {
                    showInChart.BrakeForce = Toggle7.IsChecked.Value;
                }
            }

            private void UpdateSlip()
            {
                ShowInChart showInChart = GetShowInChart();
                if (showInChart != null)
                {
                    showInChart.Slip = Toggle8.IsChecked.Value;
                }
            }

            /// <summary>
            /// Same pattern: unticking Toggle9 writes false to Speed.
            /// </summary>
            private void UpdateSpeed()
            {
                ShowInChart showInChart = GetShowInChart();
                if (showInChart != null)
                {
                    showInChart.Speed = Toggle9.IsChecked.Value;
                }
            }

            private void UpdatePedalForce()
            {
                ShowInChart showInChart = GetShowInChart();
                if (showInChart != null)
                {
                    showInChart.PedalForce = Toggle10.IsChecked.Value;
                }
            }

            private void UpdateAxleWeight()
            {
                ShowInChart showInChart = GetShowInChart();
                if (showInChart != null)
                {
                    showInChart.AxleWeight = Toggle11.IsChecked.Value;
                }
            }

            private void UpdateWheelWeight()
            {
                ShowInChart showInChart = GetShowInChart();
                if (showInChart != null)
                {
                    showInChart.WheelWeight = Toggle12.IsChecked.Value;
                }
            }

            /// <summary>
            /// The pressure boxes run in order from Toggle13 for PressurePm through Toggle22 for
            /// PressurePz9, one property per box, and each passes through the same null guard.
            /// </summary>
            private void UpdatePressurePm()
            {
                ShowInChart showInChart = GetShowInChart();
                if (showInChart != null)
                {
                    showInChart.PressurePm = Toggle13.IsChecked.Value;
                }
            }

            private void UpdatePressurePz()
            {
                ShowInChart showInChart = GetShowInChart();
                if (showInChart != null)
                {
                    showInChart.PressurePz = Toggle14.IsChecked.Value;
                }
            }

            private void UpdatePressurePz2()
            {
                ShowInChart showInChart = GetShowInChart();
                if (showInChart != null)
                {
                    showInChart.PressurePz2 = Toggle15.IsChecked.Value;
                }
            }

            private void UpdatePressurePz3()
            {
                ShowInChart showInChart = GetShowInChart();
                if (showInChart != null)
                {
                    showInChart.PressurePz3 = Toggle16.IsChecked.Value;
                }
            }

            private void UpdatePressurePz4()
            {
                ShowInChart showInChart = GetShowInChart();
                if (showInChart != null)
                {
                    showInChart.PressurePz4 = Toggle17.IsChecked.Value;
                }
            }

            private void UpdatePressurePz5()
            {
                ShowInChart showInChart = GetShowInChart();
                if (showInChart != null)
                {
                    showInChart.PressurePz5 = Toggle18.IsChecked.Value;
                }
            }

            private void UpdatePressurePz6()
            {
                ShowInChart showInChart = GetShowInChart();
                if (showInChart != null)
                {
                    showInChart.PressurePz6 = Toggle19.IsChecked.Value;
                }
            }

            private void UpdatePressurePz7()
            {
                ShowInChart showInChart = GetShowInChart();
                if (showInChart != null)
                {
                    showInChart.PressurePz7 = Toggle20.IsChecked.Value;
                }
            }

            private void UpdatePressurePz8()
            {
                ShowInChart showInChart = GetShowInChart();
                if (showInChart != null)
                {
                    showInChart.PressurePz8 = Toggle21.IsChecked.Value;
                }
            }

            private void UpdatePressurePz9()
            {
                ShowInChart showInChart = GetShowInChart();
                if (showInChart != null)
                {
                    showInChart.PressurePz9 = Toggle22.IsChecked.Value;
                }
            }

            internal partial class BindingState
            {
                /// <summary>
                /// Held weakly, so this state does not keep its connector alive on its own.
                /// </summary>
                private WeakReference<BindingConnector> connectorRef;
                private Cp2ViewModel checkpointViewModel;
                private LiveStreamPackets livePackets;
                private ShowInChart chartViewModel;
                private LiveStreamPackets livePacketsAlt;

                /// <summary>
                /// Returns the live connector, or null when none was set or it has been collected.
                /// On finding it collected, the reference is cleared before Initialize2 is called,
                /// so this branch is not entered again unless connectorRef is set anew.
                /// </summary>
                public BindingConnector GetConnector()
                {
                    BindingConnector connector = null;
                    if (connectorRef != null)
                    {
                        // TryGetTarget leaves connector null when the target is gone, which the
                        // following null check relies on.
                        connectorRef.TryGetTarget(out connector);
                        if (connector == null)
                        {
                            connectorRef = null;
                            Initialize2();
                        }
                    }
                    return connector;
                }
            }
        }
    }
}
