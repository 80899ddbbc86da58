/*
 * Pushes view-model values into the page's chart, toggle, axis and label controls. Each method
 * takes a new value e and a flag word i, and writes only when i passes one of two bit masks. Each
 * boolean series flag sets a series' visibility, its legend entry and its paired toggle from the
 * same value, so chart and toggle agree after every write. UpdateStreamPackets handles a whole
 * stream: it hands the stream to state, binds the shared packet list to nine series on an initial
 * update, then forwards the stream's flags. Packet updates go down from the packet to its Data and
 * then to single fields, and stop without a write at any null.
 */
using System;
using System.Collections.ObjectModel;
using Windows.UI;
using BELVORO.Data.Model;
using BELVORO.Data.Service;
using BELVORO.Data.Service.Global;
using BELVORO.Data.ViewModel;
using BELVORO.CustomControl;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using Telerik.UI.Xaml.Controls.Chart;

namespace BELVORO.Pages;

public sealed partial class Checkpoint2 : Page
{
    private partial class BindingConnector
    {
        // Phase 0, not phased or data changed.
        private const int DataUpdateMask = unchecked((int)0xC0000001);

        // Phase 0 or not phased.
        private const int InitialUpdateMask = unchecked((int)0x80000001);

        /// <summary>
        /// Runs the flag through the converter that FindResource returns for "B2V", with no
        /// converter parameter or language, so every series and axis here maps true and false to
        /// Visibility by the same rule.
        /// </summary>
        private Visibility BoolToVisibility(bool value)
        {
            return (Visibility)FindResource("B2V").Convert(value, typeof(Visibility), null, null);
        }

        /// <summary>
        /// Applies one flag to ScatterSeries15 and Toggle17. The five methods after it have the
        /// same shape, each pairing one series with one toggle: 16 with 18, up to 20 with 22.
        /// </summary>
        private void UpdateWheelStatus(bool e, int i)
        {
            // DataUpdateMask covers bits 0, 30 and 31, and any one of them lets the write through.
            // For example, i = 0x40000000 (bit 30 alone) passes here, but InitialUpdateMask would
            // reject it because that mask lacks bit 30.
            if ((i & DataUpdateMask) != 0)
            {
                // Visibility, legend entry and toggle state all come from the same e, so a false
                // value hides the series, drops it from the legend and unchecks its toggle in one
                // step.
                BindingHelper.SetVisibility(ScatterSeries15, BoolToVisibility(e));
                BindingHelper.SetIsVisibleInLegend(ScatterSeries15, e);
                BindingHelper.SetIsChecked(Toggle17, e, null);
            }
        }

        private void UpdateAxleStatus(bool e, int i)
        {
            if ((i & DataUpdateMask) != 0)
            {
                BindingHelper.SetVisibility(ScatterSeries16, BoolToVisibility(e));
                BindingHelper.SetIsVisibleInLegend(ScatterSeries16, e);
                BindingHelper.SetIsChecked(Toggle18, e, null);
            }
        }

        private void UpdatePedalStatus(bool e, int i)
        {
            if ((i & DataUpdateMask) != 0)
            {
                BindingHelper.SetVisibility(ScatterSeries17, BoolToVisibility(e));
                BindingHelper.SetIsVisibleInLegend(ScatterSeries17, e);
                BindingHelper.SetIsChecked(Toggle19, e, null);
            }
        }

        private void UpdateBrakeStatus(bool e, int i)
        {
            if ((i & DataUpdateMask) != 0)
            {
                BindingHelper.SetVisibility(ScatterSeries18, BoolToVisibility(e));
                BindingHelper.SetIsVisibleInLegend(ScatterSeries18, e);
                BindingHelper.SetIsChecked(Toggle20, e, null);
            }
        }

        private void UpdateSpeedStatus(bool e, int i)
        {
            if ((i & DataUpdateMask) != 0)
            {
                BindingHelper.SetVisibility(ScatterSeries19, BoolToVisibility(e));
                BindingHelper.SetIsVisibleInLegend(ScatterSeries19, e);
                BindingHelper.SetIsChecked(Toggle21, e, null);
            }
        }

        private void UpdateLoadStatus(bool e, int i)
        {
            if ((i & DataUpdateMask) != 0)
            {
                BindingHelper.SetVisibility(ScatterSeries20, BoolToVisibility(e));
                BindingHelper.SetIsVisibleInLegend(ScatterSeries20, e);
                BindingHelper.SetIsChecked(Toggle22, e, null);
            }
        }

        private void UpdateStreamPackets(LiveStreamPackets e, int i)
        {
            // State gets the stream before the null check, so a null stream still reaches state;
            // only the control writes below are skipped.
            state.SetStreamViewModel(e);
            if (e == null)
            {
                return;
            }

            // Collections are rebound only when i has bit 0 or bit 31 set. A bit-30-only update
            // refreshes the flags below and leaves the series on the packet list they already
            // have.
            if ((i & InitialUpdateMask) != 0)
            {
                BindPacketCollections(e.Packets, i);
            }

            // The six flags are passed on with the same i, and each callee repeats its own mask
            // check. HasBrakeforce goes to UpdateOverloadVisibility, which enables or disables
            // Toggle1 rather than hiding a series.
            if ((i & DataUpdateMask) != 0)
            {
                UpdateOverloadVisibility(e.HasBrakeforce, i);
                LogRearFlag(e.HasSlip, i);
                LogPlausibleFlag(e.HasSpeed, i);
                LogRearFlagSecond(e.HasPedalforce, i);
                LogRearFlagThird(e.HasAxleWeight, i);
                LogPlausibleFlagSecond(e.HasWheelWeight, i);
            }
        }

        /// <summary>
        /// All nine series, 21 through 29, get the same ObservableCollection instance, so they all
        /// draw from one packet list. The mask test repeats the caller's, so a direct call obeys
        /// the same rule.
        /// </summary>
        private void BindPacketCollections(ObservableCollection<LiveStreamPacket> e, int i)
        {
            if ((i & InitialUpdateMask) != 0)
            {
                BindingHelper.SetSeriesItemsSource(ScatterSeries21, e, null);
                BindingHelper.SetSeriesItemsSource(ScatterSeries22, e, null);
                BindingHelper.SetSeriesItemsSource(ScatterSeries23, e, null);
                BindingHelper.SetSeriesItemsSource(ScatterSeries24, e, null);
                BindingHelper.SetSeriesItemsSource(ScatterSeries25, e, null);
                BindingHelper.SetSeriesItemsSource(ScatterSeries26, e, null);
                BindingHelper.SetSeriesItemsSource(ScatterSeries27, e, null);
                BindingHelper.SetSeriesItemsSource(ScatterSeries28, e, null);
                BindingHelper.SetSeriesItemsSource(ScatterSeries29, e, null);
            }
        }

        /// <summary>
        /// From here on, one flag can drive a pair of series that share a single toggle, here
        /// ScatterSeries21 and 22 with Toggle1.
        /// </summary>
        private void UpdateSlipStatus(bool e, int i)
        {
            if ((i & DataUpdateMask) != 0)
            {
                BindingHelper.SetVisibility(ScatterSeries21, BoolToVisibility(e));
                BindingHelper.SetIsVisibleInLegend(ScatterSeries21, e);
                BindingHelper.SetVisibility(ScatterSeries22, BoolToVisibility(e));
                BindingHelper.SetIsVisibleInLegend(ScatterSeries22, e);
                BindingHelper.SetIsChecked(Toggle1, e, null);
            }
        }

        private void UpdateTemperatureStatus(bool e, int i)
        {
            if ((i & DataUpdateMask) != 0)
            {
                BindingHelper.SetVisibility(ScatterSeries23, BoolToVisibility(e));
                BindingHelper.SetIsVisibleInLegend(ScatterSeries23, e);
                BindingHelper.SetVisibility(ScatterSeries24, BoolToVisibility(e));
                BindingHelper.SetIsVisibleInLegend(ScatterSeries24, e);
                BindingHelper.SetIsChecked(Toggle3, e, null);
            }
        }

        private void UpdateWeightStatus(bool e, int i)
        {
            if ((i & DataUpdateMask) != 0)
            {
                BindingHelper.SetVisibility(ScatterSeries25, BoolToVisibility(e));
                BindingHelper.SetIsVisibleInLegend(ScatterSeries25, e);
                BindingHelper.SetVisibility(ScatterSeries26, BoolToVisibility(e));
                BindingHelper.SetIsVisibleInLegend(ScatterSeries26, e);
                // ScatterSeries28 takes its visibility from this flag. Its legend entry is set in
                // UpdateHeadingStatus.
                BindingHelper.SetVisibility(ScatterSeries28, BoolToVisibility(e));
                BindingHelper.SetIsChecked(Toggle2, e, null);
            }
        }

        private void UpdateHeadingStatus(bool e, int i)
        {
            if ((i & DataUpdateMask) != 0)
            {
                BindingHelper.SetVisibility(ScatterSeries27, BoolToVisibility(e));
                BindingHelper.SetIsVisibleInLegend(ScatterSeries27, e);
                // ScatterSeries28 takes only its legend entry from this flag. Its visibility comes
                // from UpdateWeightStatus.
                BindingHelper.SetIsVisibleInLegend(ScatterSeries28, e);
                BindingHelper.SetIsChecked(Toggle6, e, null);
            }
        }

        private void UpdateDistanceStatus(bool e, int i)
        {
            if ((i & DataUpdateMask) != 0)
            {
                BindingHelper.SetVisibility(ScatterSeries29, BoolToVisibility(e));
                BindingHelper.SetIsVisibleInLegend(ScatterSeries29, e);
                BindingHelper.SetIsChecked(Toggle5, e, null);
            }
        }

        /// <summary>
        /// One count becomes the maximum of seven axes at once. For example, e = 250 sets Axis1–3
        /// and Axis5–8 to 250.
        /// </summary>
        private void UpdateCountValues(int e, int i)
        {
            if ((i & DataUpdateMask) != 0)
            {
                BindingHelper.SetMaximum(Axis1, e);
                BindingHelper.SetMaximum(Axis2, e);
                BindingHelper.SetMaximum(Axis3, e);
                BindingHelper.SetMaximum(Axis5, e);
                BindingHelper.SetMaximum(Axis6, e);
                BindingHelper.SetMaximum(Axis7, e);
                BindingHelper.SetMaximum(Axis8, e);
            }
        }

        /// <summary>
        /// This method and the three after it show or hide a whole axis, not a series, each from
        /// its own flag.
        /// </summary>
        private void UpdateFlagVisibility(bool e, int i)
        {
            if ((i & DataUpdateMask) != 0)
            {
                BindingHelper.SetVisibility(Axis4, BoolToVisibility(e));
            }
        }

        private void UpdateReverseVisibility(bool e, int i)
        {
            if ((i & DataUpdateMask) != 0)
            {
                // Axis8's visibility is set here, while its maximum is set in UpdateCountValues.
                BindingHelper.SetVisibility(Axis8, BoolToVisibility(e));
            }
        }

        private void UpdateHoldVisibility(bool e, int i)
        {
            if ((i & DataUpdateMask) != 0)
            {
                BindingHelper.SetVisibility(Axis10, BoolToVisibility(e));
            }
        }

        private void UpdateLockVisibility(bool e, int i)
        {
            if ((i & DataUpdateMask) != 0)
            {
                BindingHelper.SetVisibility(Axis11, BoolToVisibility(e));
            }
        }

        private void UpdatePacketData(LiveStreamPacket e, int i)
        {
            // A null packet or a failed mask test stops the chain here. Nothing below is written
            // or reset, so the controls fed by UpdateDataFields are not touched.
            if (e != null && (i & DataUpdateMask) != 0)
            {
                UpdateDataFields(e.Data, i);
            }
        }

        /// <summary>
        /// Sends one Data record to its per-field methods in a fixed order, each given the same i.
        /// The repeated null and mask test covers direct calls.
        /// </summary>
        private void UpdateDataFields(BELVORO.Data.Model.Data e, int i)
        {
            if (e == null || (i & DataUpdateMask) == 0)
            {
                return;
            }

            // The record number goes first. Left and Right are passed whole to their own methods,
            // then the pedal force, axle weight and pressure fields follow one by one.
            UpdateNumberText(e.No, i);
            ApplyValuesSecond(e.Left, i);
            ApplyValuesThird(e.Right, i);
            LogCountThird(e.Pedalforce, i);
            LogCountFourth(e.AxleWeight, i);
            LogDoubleValue(e.PressurePm, i);
            LogDoubleSecond(e.PressurePz, i);
            LogLongValue(e.PressurePz2, i);
            LogLongSecond(e.PressurePz3, i);
            LogLongThird(e.PressurePz4, i);
            LogLongFourth(e.PressurePz5, i);
            LogLongFifth(e.PressurePz6, i);
            LogLongSixth(e.PressurePz7, i);
            LogLongSeventh(e.PressurePz8, i);
            LogLongEighth(e.PressurePz9, i);
        }

        /// <summary>
        /// The same number goes to two labels. For example, No = 42 puts "42" in both Label1 and
        /// Label12.
        /// </summary>
        private void UpdateNumberText(int e, int i)
        {
            if ((i & DataUpdateMask) != 0)
            {
                BindingHelper.SetText(Label1, e.ToString(), null);
                BindingHelper.SetText(Label12, e.ToString(), null);
            }
        }

        private void UpdateOverloadVisibility(bool e, int i)
        {
            if ((i & DataUpdateMask) != 0)
            {
                // The flag sets only whether the slip toggle can be used. Its checked state comes
                // from UpdateSlipStatus.
                BindingHelper.SetIsEnabled(Toggle1, e);
            }
        }

        private void UpdateRecordData(LiveStreamPacket e, int i)
        {
            // A second packet path with the same null and mask gates as UpdatePacketData. It feeds
            // UpdateDataRecord instead, which sets a smaller set of fields.
            if (e != null && (i & DataUpdateMask) != 0)
            {
                UpdateDataRecord(e.Data, i);
            }
        }

        private void UpdateDataRecord(BELVORO.Data.Model.Data e, int i)
        {
            if (e == null || (i & DataUpdateMask) == 0)
            {
                return;
            }

            // Only the left and right values, pedal force and axle weight are sent on. The record
            // number and pressure fields are not written on this path.
            ApplyValues(e.Left, i);
            RefreshValues(e.Right, i);
            LogCount(e.Pedalforce, i);
            LogCountRefresh(e.AxleWeight, i);
        }
    }
}
