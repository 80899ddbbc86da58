/*
 * Copies the values of a Cp2ViewModel onto the page's controls: borders, radio buttons, the
 * results list, check boxes and a set of chart scatter series. BindViewModel is the entry point.
 * It takes a phase integer i and passes each view-model property to a Bind or Apply method. Each
 * of those methods tests i against one of two bit masks again and then writes through
 * BindingHelper to a named control. For the nested objects (the view model itself,
 * LiveStreamPackets and ShowInChart), the object is handed to the shared state field first, and
 * the method stops there when it is null.
 */
using System;
using System.Collections.ObjectModel;
using System.Text.Json;
using System.Runtime.CompilerServices;
using BELVORO.Communication.SPS.Services;
using BELVORO.Data;
using BELVORO.Data.Model;
using BELVORO.Data.ViewModel;
using MiteRa.SPS.Packet.Lsv;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Windowing;
using Windows.System;
using Windows.UI;
using Microsoft.UI;
using Microsoft.UI.Input;

namespace BELVORO.Pages
{
    /// <summary>
    /// A page that show the axis characteristics for checkpoint 2.
    /// </summary>
    public sealed partial class Checkpoint2 : Page, IComponentConnector
    {
        private partial class BindingConnector : IComponentConnector, IBindingTarget
        {
            /// <summary>
            /// Bits 31 and 0. Any i that matches this mask also matches DataChangedPhaseMask,
            /// because that mask contains both of these bits.
            /// </summary>
            private const int PhaseMask = unchecked((int)0x80000001);
            /// <summary>
            /// Bits 31, 30 and 0. For example, i = 0x40000000 passes this mask but fails PhaseMask,
            /// so only the data-changed updates run; i = 1 passes both.
            /// </summary>
            private const int DataChangedPhaseMask = unchecked((int)0xC0000001);

            /// <summary>
            /// Runs the resource converter registered under "B2V" and unboxes its result. If the
            /// converter returns null or anything that is not a boxed Visibility, the cast throws
            /// instead of returning a default.
            /// </summary>
            private Visibility BoolToVisibility(bool value)
            {
                return (Visibility)FindResourceConverter("B2V").Convert(value, typeof(Visibility), null, null);
            }

            /// <summary>
            /// Entry point for a new or changed view model. Each property goes to its own method,
            /// which writes one or more controls; i decides which groups of updates run.
            /// </summary>
            private void BindViewModel(Cp2ViewModel e, int i)
            {
                // The view model is passed to state before the null test, so a null view model is
                // recorded too and then nothing else is bound.
                state.SetViewModel(e);
                if (e == null)
                {
                    return;
                }

                // Column span and second-axle visibility are written before the results list. With
                // i = 0x40000000 these run, but BindResult below is skipped.
                if ((i & DataChangedPhaseMask) != 0)
                {
                    BindFirstAxleColumnSpan(e.FirstAxleColumnSpan, i);
                    BindSecondAxleVisible(e.SecondAxleVisible, i);
                }

                // The results list is the only part of the view model gated by the narrower
                // PhaseMask, so it is rebound only when bit 31 or bit 0 of i is set.
                if ((i & PhaseMask) != 0)
                {
                    BindResult(e.Result, i);
                }

                // These calls cover the remaining flags, both data lists, chart visibility, the
                // current packets and the start and stop commands, all under the wider mask.
                if ((i & DataChangedPhaseMask) != 0)
                {
                    BindValuesArePlausible(e.ValuesArePlausible, i);
                    BindQuestionEnabled(e.QuestionEnabled, i);
                    BindPassed(e.Passed, i);
                    BindShowTotalResult(e.ShowTotalResult, i);
                    // DataList1 and DataList2 are bound by separate methods. BindLiveStreamPackets
                    // below handles DataList1 and drives all twenty scatter series.
                    BindLiveStreamPackets(e.DataList1, i);
                    BindShowInChart(e.ShowInChart, i);
                    BindLiveStreamPackets2(e.DataList2, i);
                    ApplyCountIndicator(e.WeightMax, i);
                    BindPacket(e.CurrentValues, i);
                    BindPacketSection(e.CurrentValues2, i);
                    BindCommandOne(e.StartCommand, i);
                    BindCommandTwo(e.StopCommand, i);
                }
            }

            /// <summary>
            /// Writes the column span of borderTop from the view model's integer, unchanged.
            /// </summary>
            private void BindFirstAxleColumnSpan(int e, int i)
            {
                if ((i & DataChangedPhaseMask) != 0)
                {
                    BindingHelper.SetColumnSpan(borderTop, e);
                }
            }

            /// <summary>
            /// Maps the bool directly, true to Visible and false to Collapsed, without going
            /// through the "B2V" converter that the chart methods use.
            /// </summary>
            private void BindSecondAxleVisible(bool e, int i)
            {
                if ((i & DataChangedPhaseMask) != 0)
                {
                    SetVisibility(e ? Visibility.Visible : Visibility.Collapsed, i);
                }
            }

            /// <summary>
            /// Applies the computed visibility to borderBottom, so the second-axle flag shows or
            /// hides that border.
            /// </summary>
            private void SetVisibility(Visibility e, int i)
            {
                if ((i & DataChangedPhaseMask) != 0)
                {
                    BindingHelper.SetVisibility(borderBottom, e);
                }
            }

            /// <summary>
            /// When Result is null, the items source of resultsList is left as it was rather than
            /// being cleared.
            /// </summary>
            private void BindResult(CheckpointResult e, int i)
            {
                // Items is passed on even when it is null; only the Result object itself is
                // tested.
                if (e != null && (i & PhaseMask) != 0)
                {
                    BindItems(e.Items, i);
                }
            }

            /// <summary>
            /// Sets the results list's items source to the Items collection of the checkpoint
            /// result.
            /// </summary>
            private void BindItems(ObservableCollection<CheckpointItem> e, int i)
            {
                if ((i & PhaseMask) != 0)
                {
                    BindingHelper.SetItemsSource(resultsList, e, null);
                }
            }

            /// <summary>
            /// Only radioFirst's checked state is driven by ValuesArePlausible; radioSecond gets no
            /// checked value here.
            /// </summary>
            private void BindValuesArePlausible(bool e, int i)
            {
                if ((i & DataChangedPhaseMask) != 0)
                {
                    BindingHelper.SetIsChecked(radioFirst, e, null);
                }
            }

            /// <summary>
            /// QuestionEnabled enables or disables both radio buttons together.
            /// </summary>
            private void BindQuestionEnabled(bool e, int i)
            {
                if ((i & DataChangedPhaseMask) != 0)
                {
                    BindingHelper.SetIsEnabled(radioFirst, e);
                    BindingHelper.SetIsEnabled(radioSecond, e);
                }
            }

            /// <summary>
            /// The Passed flag sets the validity state of goodBadAccept, while ShowTotalResult
            /// below controls whether that control is shown.
            /// </summary>
            private void BindPassed(bool e, int i)
            {
                if ((i & DataChangedPhaseMask) != 0)
                {
                    BindingHelper.SetIsValid(goodBadAccept, e);
                }
            }

            /// <summary>
            /// Converts the bool inline, true to Visible and false to Collapsed, and passes it to
            /// ApplyPassedVisibility.
            /// </summary>
            private void BindShowTotalResult(bool e, int i)
            {
                if ((i & DataChangedPhaseMask) != 0)
                {
                    ApplyPassedVisibility(e ? Visibility.Visible : Visibility.Collapsed, i);
                }
            }

            /// <summary>
            /// Applies the ShowTotalResult visibility to goodBadAccept.
            /// </summary>
            private void ApplyPassedVisibility(Visibility e, int i)
            {
                if ((i & DataChangedPhaseMask) != 0)
                {
                    BindingHelper.SetVisibility(goodBadAccept, e);
                }
            }

            /// <summary>
            /// Binds one live-stream packet list: the packet collection feeds the chart series, and
            /// the Has flags are forwarded to WriteFlag methods.
            /// </summary>
            private void BindLiveStreamPackets(LiveStreamPackets e, int i)
            {
                // As in BindViewModel, state receives the object before the null test, so a null
                // list is recorded and then binding stops.
                state.SetPackets(e);
                if (e == null)
                {
                    return;
                }

                // The packet collection is rebound only under PhaseMask, while the sixteen Has
                // flags below are written under the wider mask.
                if ((i & PhaseMask) != 0)
                {
                    BindPackets(e.Packets, i);
                }

                // Each flag goes to its own method in a fixed order, from brake force through
                // PressurePz9.
                if ((i & DataChangedPhaseMask) != 0)
                {
                    WriteFlagSix(e.HasBrakeforce, i);
                    WriteFlagSeven(e.HasSlip, i);
                    WriteFlagEight(e.HasSpeed, i);
                    WriteFlagNine(e.HasPedalforce, i);
                    WriteFlagTen(e.HasAxleWeight, i);
                    WriteFlagEleven(e.HasWheelWeight, i);
                    WriteFlagTwelve(e.HasPressurePm, i);
                    WriteFlagThirteen(e.HasPressurePz, i);
                    WriteFlagFourteen(e.HasPressurePz2, i);
                    WriteFlagFifteen(e.HasPressurePz3, i);
                    WriteFlagSixteen(e.HasPressurePz4, i);
                    WriteFlagSeventeen(e.HasPressurePz5, i);
                    WriteFlagEighteen(e.HasPressurePz6, i);
                    WriteFlagNineteen(e.HasPressurePz7, i);
                    WriteFlagTwenty(e.HasPressurePz8, i);
                    WriteFlagTwentyOne(e.HasPressurePz9, i);
                }
            }

            /// <summary>
            /// The same packet collection becomes the items source of all twenty scatter series.
            /// Which series are visible is decided separately by the ShowInChart methods, not here.
            /// </summary>
            private void BindPackets(ObservableCollection<LiveStreamPacket> e, int i)
            {
                if ((i & PhaseMask) != 0)
                {
                    BindingHelper.SetSeriesItemsSource(scatterSeries01, e, null);
                    BindingHelper.SetSeriesItemsSource(scatterSeries02, e, null);
                    BindingHelper.SetSeriesItemsSource(scatterSeries03, e, null);
                    BindingHelper.SetSeriesItemsSource(scatterSeries04, e, null);
                    BindingHelper.SetSeriesItemsSource(scatterSeries05, e, null);
                    BindingHelper.SetSeriesItemsSource(scatterSeries06, e, null);
                    BindingHelper.SetSeriesItemsSource(scatterSeries07, e, null);
                    BindingHelper.SetSeriesItemsSource(scatterSeries08, e, null);
                    BindingHelper.SetSeriesItemsSource(scatterSeries09, e, null);
                    BindingHelper.SetSeriesItemsSource(scatterSeries10, e, null);
                    BindingHelper.SetSeriesItemsSource(scatterSeries11, e, null);
                    BindingHelper.SetSeriesItemsSource(scatterSeries12, e, null);
                    BindingHelper.SetSeriesItemsSource(scatterSeries13, e, null);
                    BindingHelper.SetSeriesItemsSource(scatterSeries14, e, null);
                    BindingHelper.SetSeriesItemsSource(scatterSeries15, e, null);
                    BindingHelper.SetSeriesItemsSource(scatterSeries16, e, null);
                    BindingHelper.SetSeriesItemsSource(scatterSeries17, e, null);
                    BindingHelper.SetSeriesItemsSource(scatterSeries18, e, null);
                    BindingHelper.SetSeriesItemsSource(scatterSeries19, e, null);
                    BindingHelper.SetSeriesItemsSource(scatterSeries20, e, null);
                }
            }

            /// <summary>
            /// Maps each ShowInChart flag to the visibility of its chart series, axis or check box;
            /// the Pz4 to Pz9, rear and axis flags go to Apply methods.
            /// </summary>
            private void BindShowInChart(ShowInChart e, int i)
            {
                state.SetShowInChart(e);
                // Unlike BindViewModel, this method returns once for the whole group when the
                // data-changed bits are clear, after state has been updated.
                if (e == null || (i & DataChangedPhaseMask) == 0)
                {
                    return;
                }

                BindBrakeForce(e.BrakeForce, i);
                BindSlip(e.Slip, i);
                BindSpeed(e.Speed, i);
                BindPedalForce(e.PedalForce, i);
                BindAxleWeight(e.AxleWeight, i);
                BindWheelWeight(e.WheelWeight, i);
                BindPressurePm(e.PressurePm, i);
                BindPressurePz(e.PressurePz, i);
                BindPressurePz2(e.PressurePz2, i);
                BindPressurePz3(e.PressurePz3, i);
                ApplyBrakeIndicator(e.PressurePz4, i);
                ApplyPedalIndicator(e.PressurePz5, i);
                ApplyAxleIndicator(e.PressurePz6, i);
                ApplyWheelIndicator(e.PressurePz7, i);
                ApplySlipIndicator(e.PressurePz8, i);
                ApplySpeedIndicator(e.PressurePz9, i);
                ApplyPressureIndicator(e.BrakeForceRear, i);
                ApplyPressureZoneIndicator(e.SpeedRear, i);
                ApplyLeftRightIndicator(e.SlipRear, i);
                ApplyWeightIndicator(e.WheelWeightRear, i);
                ApplyLoadIndicator(e.AxleWeightRear, i);
                ApplyAlarmVisibility(e.PressureAxis, i);
                ApplyWarningVisibility(e.WeightAxis, i);
                ApplyStatusVisibility(e.SpeedAxis, i);
                ApplyNoticeVisibility(e.SlipAxis, i);
            }

            /// <summary>
            /// Each chart flag controls a fixed group: series visibility through the "B2V"
            /// converter, whether the series appears in the legend, and the matching check box.
            /// Brake force covers series 01 and 02 and brakeForceCheck.
            /// </summary>
            private void BindBrakeForce(bool e, int i)
            {
                if ((i & DataChangedPhaseMask) != 0)
                {
                    BindingHelper.SetVisibility(scatterSeries01, BoolToVisibility(e));
                    BindingHelper.SetIsVisibleInLegend(scatterSeries01, e);
                    BindingHelper.SetVisibility(scatterSeries02, BoolToVisibility(e));
                    BindingHelper.SetIsVisibleInLegend(scatterSeries02, e);
                    BindingHelper.SetIsChecked(brakeForceCheck, e, null);
                }
            }

            /// <summary>
            /// Slip covers series 03 and 04 and optionCheck08.
            /// </summary>
            private void BindSlip(bool e, int i)
            {
                if ((i & DataChangedPhaseMask) != 0)
                {
                    BindingHelper.SetVisibility(scatterSeries03, BoolToVisibility(e));
                    BindingHelper.SetIsVisibleInLegend(scatterSeries03, e);
                    BindingHelper.SetVisibility(scatterSeries04, BoolToVisibility(e));
                    BindingHelper.SetIsVisibleInLegend(scatterSeries04, e);
                    BindingHelper.SetIsChecked(optionCheck08, e, null);
                }
            }

            /// <summary>
            /// Speed covers series 05 and 06 and optionCheck09.
            /// </summary>
            private void BindSpeed(bool e, int i)
            {
                if ((i & DataChangedPhaseMask) != 0)
                {
                    BindingHelper.SetVisibility(scatterSeries05, BoolToVisibility(e));
                    BindingHelper.SetIsVisibleInLegend(scatterSeries05, e);
                    BindingHelper.SetVisibility(scatterSeries06, BoolToVisibility(e));
                    BindingHelper.SetIsVisibleInLegend(scatterSeries06, e);
                    BindingHelper.SetIsChecked(optionCheck09, e, null);
                }
            }

            /// <summary>
            /// Pedal force covers one series, series 07. It also shows or hides linearAxis09 and
            /// sets two check boxes, optionCheck04 and optionCheck10.
            /// </summary>
            private void BindPedalForce(bool e, int i)
            {
                if ((i & DataChangedPhaseMask) != 0)
                {
                    BindingHelper.SetVisibility(scatterSeries07, BoolToVisibility(e));
                    BindingHelper.SetIsVisibleInLegend(scatterSeries07, e);
                    BindingHelper.SetVisibility(linearAxis09, BoolToVisibility(e));
                    BindingHelper.SetIsChecked(optionCheck04, e, null);
                    BindingHelper.SetIsChecked(optionCheck10, e, null);
                }
            }

            /// <summary>
            /// Axle weight covers one series, series 08, and axleWeightCheck.
            /// </summary>
            private void BindAxleWeight(bool e, int i)
            {
                if ((i & DataChangedPhaseMask) != 0)
                {
                    BindingHelper.SetVisibility(scatterSeries08, BoolToVisibility(e));
                    BindingHelper.SetIsVisibleInLegend(scatterSeries08, e);
                    BindingHelper.SetIsChecked(axleWeightCheck, e, null);
                }
            }

            /// <summary>
            /// Wheel weight covers series 09 and 10 and optionCheck12.
            /// </summary>
            private void BindWheelWeight(bool e, int i)
            {
                if ((i & DataChangedPhaseMask) != 0)
                {
                    BindingHelper.SetVisibility(scatterSeries09, BoolToVisibility(e));
                    BindingHelper.SetIsVisibleInLegend(scatterSeries09, e);
                    BindingHelper.SetVisibility(scatterSeries10, BoolToVisibility(e));
                    BindingHelper.SetIsVisibleInLegend(scatterSeries10, e);
                    BindingHelper.SetIsChecked(optionCheck12, e, null);
                }
            }

            /// <summary>
            /// From here on, each pressure flag covers exactly one series: Pm drives series 11 and
            /// optionCheck13.
            /// </summary>
            private void BindPressurePm(bool e, int i)
            {
                if ((i & DataChangedPhaseMask) != 0)
                {
                    BindingHelper.SetVisibility(scatterSeries11, BoolToVisibility(e));
                    BindingHelper.SetIsVisibleInLegend(scatterSeries11, e);
                    BindingHelper.SetIsChecked(optionCheck13, e, null);
                }
            }

            /// <summary>
            /// Pz drives series 12 and optionCheck14.
            /// </summary>
            private void BindPressurePz(bool e, int i)
            {
                if ((i & DataChangedPhaseMask) != 0)
                {
                    BindingHelper.SetVisibility(scatterSeries12, BoolToVisibility(e));
                    BindingHelper.SetIsVisibleInLegend(scatterSeries12, e);
                    BindingHelper.SetIsChecked(optionCheck14, e, null);
                }
            }

            /// <summary>
            /// Pz2 drives series 13 and optionCheck15.
            /// </summary>
            private void BindPressurePz2(bool e, int i)
            {
                if ((i & DataChangedPhaseMask) != 0)
                {
                    BindingHelper.SetVisibility(scatterSeries13, BoolToVisibility(e));
                    BindingHelper.SetIsVisibleInLegend(scatterSeries13, e);
                    BindingHelper.SetIsChecked(optionCheck15, e, null);
                }
            }

            /// <summary>
            /// Pz3 drives series 14 and optionCheck16. The flags after it are handled by the Apply
            /// methods called from BindShowInChart.
            /// </summary>
            private void BindPressurePz3(bool e, int i)
            {
                if ((i & DataChangedPhaseMask) != 0)
                {
                    BindingHelper.SetVisibility(scatterSeries14, BoolToVisibility(e));
                    BindingHelper.SetIsVisibleInLegend(scatterSeries14, e);
                    BindingHelper.SetIsChecked(optionCheck16, e, null);
                }
            }
        }
    }
}
