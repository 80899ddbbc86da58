/*
 * Pushes the state of a Cp2ViewModel onto the page's controls by hand, one property at a time.
 * ApplyViewModel is the single entry point: it sets the axle borders, result list, plausibility
 * radios and pass/fail indicator, then passes nested objects to helpers for the charts.
 * ApplyLiveStreamPackets binds the packet data to every scatter series, and ApplyShowInChart then
 * sets which series, axes and toggle buttons are shown. Each visibility change goes through
 * ShowSeries and ToVisibility, so series visibility and legend entries always change together.
 */
using System;
using System.Collections.ObjectModel;
using BELVORO.Data.Model;
using BELVORO.Data.ViewModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using MvvmGen;
using Telerik.UI.Xaml.Controls.Chart;
using Visibility = Microsoft.UI.Xaml.Visibility;

namespace BELVORO.Pages;

public sealed partial class Checkpoint2 : global::Microsoft.UI.Xaml.Controls.Page, global::Microsoft.UI.Xaml.Markup.IComponentConnector
{
    /// <summary>
    /// Copies the view model's current values onto controls once per call. Later changes reach the
    /// page only if this method is called again.
    /// </summary>
    private void ApplyViewModel(Cp2ViewModel viewModel)
    {
        // With no view model, nothing is reset and every control keeps what it showed before.
        if (viewModel == null)
        {
            return;
        }

        // The top border's column span comes straight from the view model. A span of 2, for
        // example, stretches the first axle over two grid columns.
        Grid.SetColumnSpan(topBorder, viewModel.FirstAxleColumnSpan);
        // Collapsed, unlike Hidden, gives the second axle's space back to the layout.
        bottomBorder.Visibility = viewModel.SecondAxleVisible ? Visibility.Visible : Visibility.Collapsed;
        ApplyResult(viewModel.Result);
        // Each radio's checked state is set from the flag. Both radios share the same
        // enabled flag, so the question is locked or unlocked as a whole.
        firstRadio.IsChecked = viewModel.ValuesArePlausible;
        secondRadio.IsChecked = !viewModel.ValuesArePlausible;
        firstRadio.IsEnabled = viewModel.QuestionEnabled;
        secondRadio.IsEnabled = viewModel.QuestionEnabled;
        goodBadAccept.IsValid = viewModel.Passed;
        goodBadAccept.Visibility = viewModel.ShowTotalResult ? Visibility.Visible : Visibility.Collapsed;
        // Data sources are assigned here, before ApplyShowInChart sets which series are visible.
        ApplyLiveStreamPackets(viewModel.DataList1);
        ApplyShowInChart(viewModel.ShowInChart);
        UpdateStreamPackets(viewModel.DataList2);
        UpdateCountValues(viewModel.WeightMax);
        UpdatePacketData(viewModel.CurrentValues);
        UpdateRecordData(viewModel.CurrentValues2);
        ApplyPrimaryCommand(viewModel.StartCommand);
        ApplySecondaryCommand(viewModel.StopCommand);
    }

    /// <summary>
    /// A null result leaves the item list bound to whatever it showed before.
    /// </summary>
    private void ApplyResult(CheckpointResult result)
    {
        if (result == null)
        {
            return;
        }

        itemList.ItemsSource = result.Items;
    }

    /// <summary>
    /// A null packet object skips both the data binding and all the flag calls below it.
    /// </summary>
    private void ApplyLiveStreamPackets(LiveStreamPackets packets)
    {
        if (packets == null)
        {
            return;
        }

        ApplyPackets(packets.Packets);
        LogPlausibleFlagThird(packets.HasBrakeforce);
        LogRearFlagFourth(packets.HasSlip);
        LogRearFlagFifth(packets.HasSpeed);
        LogFlagSixth(packets.HasPedalforce);
        LogFlagSeventh(packets.HasAxleWeight);
        LogFlagEighth(packets.HasWheelWeight);
        LogFlagNinth(packets.HasPressurePm);
        LogFlagTenth(packets.HasPressurePz);
        LogFlagEleventh(packets.HasPressurePz2);
        LogFlagTwelfth(packets.HasPressurePz3);
        LogFlagThirteenth(packets.HasPressurePz4);
        LogFlagFourteenth(packets.HasPressurePz5);
        LogFlagFifteenth(packets.HasPressurePz6);
        LogFlagSixteenth(packets.HasPressurePz7);
        LogFlagSeventeenth(packets.HasPressurePz8);
        LogFlagEighteenth(packets.HasPressurePz9);
    }

    /// <summary>
    /// All twenty series get the same collection instance. Any change to that collection reaches
    /// every series at once, while a new collection needs another call to reach them.
    /// </summary>
    private void ApplyPackets(ObservableCollection<LiveStreamPacket> packets)
    {
        var allSeries = new ChartSeries[]
        {
            ScatterSeries1, ScatterSeries2, ScatterSeries3, ScatterSeries4, ScatterSeries5,
            ScatterSeries6, ScatterSeries7, ScatterSeries8, ScatterSeries9, ScatterSeries10,
            ScatterSeries11, ScatterSeries12, ScatterSeries13, ScatterSeries14, ScatterSeries15,
            ScatterSeries16, ScatterSeries17, ScatterSeries18, ScatterSeries19, ScatterSeries20
        };

        foreach (var series in allSeries)
        {
            series.ItemsSource = packets;
        }
    }

    /// <summary>
    /// Each option flag drives its own helper. A null options object leaves every series, axis and
    /// toggle as it was.
    /// </summary>
    private void ApplyShowInChart(ShowInChart chart)
    {
        if (chart == null)
        {
            return;
        }

        ApplyBrakeForce(chart.BrakeForce);
        ApplySlip(chart.Slip);
        ApplySpeed(chart.Speed);
        ApplyPedalForce(chart.PedalForce);
        ApplyAxleWeight(chart.AxleWeight);
        ApplyWheelWeight(chart.WheelWeight);
        ApplyPressurePm(chart.PressurePm);
        ApplyPressurePz(chart.PressurePz);
        ApplyPressurePz2(chart.PressurePz2);
        ApplyPressurePz3(chart.PressurePz3);
        UpdateWheelStatus(chart.PressurePz4);
        UpdateAxleStatus(chart.PressurePz5);
        UpdatePedalStatus(chart.PressurePz6);
        UpdateBrakeStatus(chart.PressurePz7);
        UpdateSpeedStatus(chart.PressurePz8);
        UpdateLoadStatus(chart.PressurePz9);
        UpdateSlipStatus(chart.BrakeForceRear);
        UpdateTemperatureStatus(chart.SpeedRear);
        UpdateWeightStatus(chart.SlipRear);
        UpdateHeadingStatus(chart.WheelWeightRear);
        UpdateDistanceStatus(chart.AxleWeightRear);
        UpdateFlagVisibility(chart.PressureAxis);
        UpdateReverseVisibility(chart.WeightAxis);
        UpdateHoldVisibility(chart.SpeedAxis);
        UpdateLockVisibility(chart.SlipAxis);
    }

    /// <summary>
    /// Brake force covers two series, so both are shown or hidden together, and the toggle mirrors
    /// the flag.
    /// </summary>
    private void ApplyBrakeForce(bool show)
    {
        ShowSeries(ScatterSeries1, show);
        ShowSeries(ScatterSeries2, show);
        Toggle7.IsChecked = show;
    }

    private void ApplySlip(bool show)
    {
        ShowSeries(ScatterSeries3, show);
        ShowSeries(ScatterSeries4, show);
        Toggle8.IsChecked = show;
    }

    private void ApplySpeed(bool show)
    {
        ShowSeries(ScatterSeries5, show);
        ShowSeries(ScatterSeries6, show);
        Toggle9.IsChecked = show;
    }

    /// <summary>
    /// Pedal force is the only option here that also sets an axis (Axis9) and two toggles, so they
    /// stay in step with its single series.
    /// </summary>
    private void ApplyPedalForce(bool show)
    {
        ShowSeries(ScatterSeries7, show);
        Axis9.Visibility = ToVisibility(show);
        Toggle4.IsChecked = show;
        Toggle10.IsChecked = show;
    }

    private void ApplyAxleWeight(bool show)
    {
        ShowSeries(ScatterSeries8, show);
        Toggle11.IsChecked = show;
    }

    private void ApplyWheelWeight(bool show)
    {
        ShowSeries(ScatterSeries9, show);
        ShowSeries(ScatterSeries10, show);
        Toggle12.IsChecked = show;
    }

    private void ApplyPressurePm(bool show)
    {
        ShowSeries(ScatterSeries11, show);
        Toggle13.IsChecked = show;
    }

    private void ApplyPressurePz(bool show)
    {
        ShowSeries(ScatterSeries12, show);
        Toggle14.IsChecked = show;
    }

    private void ApplyPressurePz2(bool show)
    {
        ShowSeries(ScatterSeries13, show);
        Toggle15.IsChecked = show;
    }

    private void ApplyPressurePz3(bool show)
    {
        ShowSeries(ScatterSeries14, show);
        Toggle16.IsChecked = show;
    }

    /// <summary>
    /// Setting visibility and the legend entry together keeps a hidden series out of the legend as
    /// well as the plot.
    /// </summary>
    private void ShowSeries(PointTemplateSeries series, bool show)
    {
        series.Visibility = ToVisibility(show);
        series.IsVisibleInLegend = show;
    }

    /// <summary>
    /// Converts a flag through the converter stored under the resource key "B2V". For example, true
    /// is passed in, and the boxed result is cast back.
    /// </summary>
    private Visibility ToVisibility(bool value)
    {
        // The converter must return a Visibility value, because an unboxing cast to any other type
        // throws an InvalidCastException.
        return (Visibility)FindResource("B2V").Convert(value, typeof(Visibility), null, null);
    }
}
