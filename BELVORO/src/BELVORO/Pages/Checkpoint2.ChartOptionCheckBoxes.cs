/*
 * Keeps part of the page's bindings in step with two view-model objects and a set of toggle
 * controls. Each Set method stores one source object and keeps the handler subscribed only to the
 * object currently held. When that object raises PropertyChanged, its handler looks up the
 * property name and passes the new value to the connector method paired with it. The Bind methods
 * hook a callback onto the IsChecked property of a radio button or check box. Every handler first
 * gets the connector and stops if there is none.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BELVORO.Data.ViewModel;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using Page = Microsoft.UI.Xaml.Controls.Page;

namespace BELVORO.Pages
{
    public sealed partial class Checkpoint2 : Page, IComponentConnector
    {
        private partial class BindingConnector : IComponentConnector, IBindingTarget
        {
            internal partial class BindingState
            {
                /// <summary>
                /// Handles PropertyChanged from the ShowInChart object stored by SetShowInChart.
                /// There are 25 named cases, and each one reads that property from the sender and
                /// passes it to one connector method. The pairing is fixed by this table, not by
                /// matching names: for example, "PressurePz4" goes to ApplyBrakeIndicator. A name
                /// not listed here falls through the switch and changes nothing.
                /// </summary>
                [MethodImpl(MethodImplOptions.NoInlining)]
                public void OnShowInChartPropertyChanged(object sender, PropertyChangedEventArgs args)
                {
                    // The connector is looked up again on every event instead of being stored, so
                    // an event that arrives when no connector is available is simply dropped.
                    var connector = GetConnector();
                    // Returning before the switch means a missing connector skips all updates,
                    // including the full refresh below.
                    if (connector == null) return;
                    ShowInChart? chart;
                    // The property name picks the single target to update. For example, "SlipRear"
                    // leads to ApplyLeftRightIndicator(chart.SlipRear, 1073741824), and the other
                    // 24 targets are left as they are.
                    switch (args.PropertyName)
                    {
                        case "Speed":
                            // Each case casts the sender again, so an event whose sender is not a
                            // ShowInChart is ignored even when the property name matches.
                            if ((chart = sender as ShowInChart) != null) connector.BindSpeed(chart.Speed, 1073741824);
                            break;
                        case "PressurePz3":
                            if ((chart = sender as ShowInChart) != null) connector.BindPressurePz3(chart.PressurePz3, 1073741824);
                            break;
                        case "PressurePz4":
                            if ((chart = sender as ShowInChart) != null) connector.ApplyBrakeIndicator(chart.PressurePz4, 1073741824);
                            break;
                        case "PressurePz5":
                            if ((chart = sender as ShowInChart) != null) connector.ApplyPedalIndicator(chart.PressurePz5, 1073741824);
                            break;
                        case "PressurePz6":
                            if ((chart = sender as ShowInChart) != null) connector.ApplyAxleIndicator(chart.PressurePz6, 1073741824);
                            break;
                        case "PressurePz7":
                            if ((chart = sender as ShowInChart) != null) connector.ApplyWheelIndicator(chart.PressurePz7, 1073741824);
                            break;
                        case "PressurePz8":
                            if ((chart = sender as ShowInChart) != null) connector.ApplySlipIndicator(chart.PressurePz8, 1073741824);
                            break;
                        case "PressurePz9":
                            if ((chart = sender as ShowInChart) != null) connector.ApplySpeedIndicator(chart.PressurePz9, 1073741824);
                            break;
                        case "PressurePz":
                            if ((chart = sender as ShowInChart) != null) connector.BindPressurePz(chart.PressurePz, 1073741824);
                            break;
                        case "PressurePz2":
                            if ((chart = sender as ShowInChart) != null) connector.BindPressurePz2(chart.PressurePz2, 1073741824);
                            break;
                        case "BrakeForce":
                            if ((chart = sender as ShowInChart) != null) connector.BindBrakeForce(chart.BrakeForce, 1073741824);
                            break;
                        case "Slip":
                            if ((chart = sender as ShowInChart) != null) connector.BindSlip(chart.Slip, 1073741824);
                            break;
                        case "PedalForce":
                            if ((chart = sender as ShowInChart) != null) connector.BindPedalForce(chart.PedalForce, 1073741824);
                            break;
                        case "AxleWeight":
                            if ((chart = sender as ShowInChart) != null) connector.BindAxleWeight(chart.AxleWeight, 1073741824);
                            break;
                        case "WheelWeight":
                            if ((chart = sender as ShowInChart) != null) connector.BindWheelWeight(chart.WheelWeight, 1073741824);
                            break;
                        case "PressurePm":
                            if ((chart = sender as ShowInChart) != null) connector.BindPressurePm(chart.PressurePm, 1073741824);
                            break;
                        case "WeightAxis":
                            if ((chart = sender as ShowInChart) != null) connector.ApplyWarningVisibility(chart.WeightAxis, 1073741824);
                            break;
                        case "PressureAxis":
                            if ((chart = sender as ShowInChart) != null) connector.ApplyAlarmVisibility(chart.PressureAxis, 1073741824);
                            break;
                        case "SpeedAxis":
                            if ((chart = sender as ShowInChart) != null) connector.ApplyStatusVisibility(chart.SpeedAxis, 1073741824);
                            break;
                        case "SlipAxis":
                            if ((chart = sender as ShowInChart) != null) connector.ApplyNoticeVisibility(chart.SlipAxis, 1073741824);
                            break;
                        case "AxleWeightRear":
                            if ((chart = sender as ShowInChart) != null) connector.ApplyLoadIndicator(chart.AxleWeightRear, 1073741824);
                            break;
                        case "WheelWeightRear":
                            if ((chart = sender as ShowInChart) != null) connector.ApplyWeightIndicator(chart.WheelWeightRear, 1073741824);
                            break;
                        case "SlipRear":
                            if ((chart = sender as ShowInChart) != null) connector.ApplyLeftRightIndicator(chart.SlipRear, 1073741824);
                            break;
                        case "SpeedRear":
                            if ((chart = sender as ShowInChart) != null) connector.ApplyPressureZoneIndicator(chart.SpeedRear, 1073741824);
                            break;
                        case "BrakeForceRear":
                            if ((chart = sender as ShowInChart) != null) connector.ApplyPressureIndicator(chart.BrakeForceRear, 1073741824);
                            break;
                        // By the INotifyPropertyChanged convention, a null or empty property name
                        // means every property may have changed. This case therefore covers all 25
                        // targets.
                        case null:
                        case "":
                            // The full refresh makes the same 25 calls as the named cases, one for
                            // each, in a different order, with the same constant second argument
                            // as everywhere else.
                            if ((chart = sender as ShowInChart) != null)
                            {
                                connector.BindBrakeForce(chart.BrakeForce, 1073741824);
                                connector.BindSlip(chart.Slip, 1073741824);
                                connector.BindSpeed(chart.Speed, 1073741824);
                                connector.BindPedalForce(chart.PedalForce, 1073741824);
                                connector.BindAxleWeight(chart.AxleWeight, 1073741824);
                                connector.BindWheelWeight(chart.WheelWeight, 1073741824);
                                connector.BindPressurePm(chart.PressurePm, 1073741824);
                                connector.BindPressurePz(chart.PressurePz, 1073741824);
                                connector.BindPressurePz2(chart.PressurePz2, 1073741824);
                                connector.BindPressurePz3(chart.PressurePz3, 1073741824);
                                connector.ApplyBrakeIndicator(chart.PressurePz4, 1073741824);
                                connector.ApplyPedalIndicator(chart.PressurePz5, 1073741824);
                                connector.ApplyAxleIndicator(chart.PressurePz6, 1073741824);
                                connector.ApplyWheelIndicator(chart.PressurePz7, 1073741824);
                                connector.ApplySlipIndicator(chart.PressurePz8, 1073741824);
                                connector.ApplySpeedIndicator(chart.PressurePz9, 1073741824);
                                connector.ApplyPressureIndicator(chart.BrakeForceRear, 1073741824);
                                connector.ApplyPressureZoneIndicator(chart.SpeedRear, 1073741824);
                                connector.ApplyLeftRightIndicator(chart.SlipRear, 1073741824);
                                connector.ApplyWeightIndicator(chart.WheelWeightRear, 1073741824);
                                connector.ApplyLoadIndicator(chart.AxleWeightRear, 1073741824);
                                connector.ApplyAlarmVisibility(chart.PressureAxis, 1073741824);
                                connector.ApplyWarningVisibility(chart.WeightAxis, 1073741824);
                                connector.ApplyStatusVisibility(chart.SpeedAxis, 1073741824);
                                connector.ApplyNoticeVisibility(chart.SlipAxis, 1073741824);
                            }

                            break;
                    }
                }

                /// <summary>
                /// Swaps the ShowInChart source so that OnShowInChartPropertyChanged is attached to
                /// at most one object at a time. Passing null only detaches the current object.
                /// This method does not push the new object's values to the connector; updates
                /// arrive only through later PropertyChanged events.
                /// </summary>
                [MethodImpl(MethodImplOptions.NoInlining)]
                public void SetShowInChart(ShowInChart? value)
                {
                    // The cast to object forces a reference comparison, skipping any equality
                    // operator the type may define. Setting the same instance again returns early,
                    // so its handler is never attached twice and would not run twice per change.
                    if ((object?)value == showInChart) return;
                    // The old object is detached before the new one is attached. Without this, an
                    // object that has been replaced would keep calling the handler and overwrite
                    // values from the current source.
                    if (showInChart != null)
                    {
                        // Removing the handler also drops the reference the old object holds to
                        // this state through its event.
                        showInChart.PropertyChanged -= OnShowInChartPropertyChanged;
                        showInChart = null;
                    }

                    if ((object?)value != null)
                    {
                        showInChart = value;
                        // The field is assigned before the subscription is made, so showInChart
                        // already refers to the object that can raise the event.
                        value.PropertyChanged += OnShowInChartPropertyChanged;
                    }
                }

                /// <summary>
                /// Handles PropertyChanged from the stored LiveStreamPackets object in the same way
                /// as the chart handler, across six flags. Each named flag goes to one connector
                /// method: for example, HasSpeed goes to WriteFlagTwo and HasSlip to WriteFlagOne.
                /// An unlisted name, or a sender of another type, does nothing.
                /// </summary>
                [MethodImpl(MethodImplOptions.NoInlining)]
                public void OnLiveStreamPropertyChanged(object sender, PropertyChangedEventArgs args)
                {
                    var connector = GetConnector();
                    if (connector == null) return;
                    LiveStreamPackets? packets;
                    // Only these six property names are acted on. Any other property the packets
                    // object reports is ignored here.
                    switch (args.PropertyName)
                    {
                        case "HasSpeed":
                            if ((packets = sender as LiveStreamPackets) != null) connector.WriteFlagTwo(packets.HasSpeed, 1073741824);
                            break;
                        case "HasBrakeforce":
                            if ((packets = sender as LiveStreamPackets) != null) connector.ApplyBrakeforceState(packets.HasBrakeforce, 1073741824);
                            break;
                        case "HasSlip":
                            if ((packets = sender as LiveStreamPackets) != null) connector.WriteFlagOne(packets.HasSlip, 1073741824);
                            break;
                        case "HasPedalforce":
                            if ((packets = sender as LiveStreamPackets) != null) connector.WriteFlagThree(packets.HasPedalforce, 1073741824);
                            break;
                        case "HasAxleWeight":
                            if ((packets = sender as LiveStreamPackets) != null) connector.WriteFlagFour(packets.HasAxleWeight, 1073741824);
                            break;
                        case "HasWheelWeight":
                            if ((packets = sender as LiveStreamPackets) != null) connector.WriteFlagFive(packets.HasWheelWeight, 1073741824);
                            break;
                        // A null or empty name means all properties may have changed, so all six
                        // flags are pushed again, each to the same method as its named case.
                        case null:
                        case "":
                            if ((packets = sender as LiveStreamPackets) != null)
                            {
                                connector.ApplyBrakeforceState(packets.HasBrakeforce, 1073741824);
                                connector.WriteFlagOne(packets.HasSlip, 1073741824);
                                connector.WriteFlagTwo(packets.HasSpeed, 1073741824);
                                connector.WriteFlagThree(packets.HasPedalforce, 1073741824);
                                connector.WriteFlagFour(packets.HasAxleWeight, 1073741824);
                                connector.WriteFlagFive(packets.HasWheelWeight, 1073741824);
                            }

                            break;
                    }
                }

                /// <summary>
                /// Swaps the LiveStreamPackets source with the same rules as SetShowInChart. The
                /// same instance is a no-op, the old object is unsubscribed before the new one is
                /// subscribed, and null leaves nothing attached. No values are pushed when the
                /// object is swapped.
                /// </summary>
                [MethodImpl(MethodImplOptions.NoInlining)]
                public void SetLiveStreamPackets(LiveStreamPackets? value)
                {
                    // This is a reference comparison through object, so two distinct packet
                    // objects count as different even if they compare equal some other way.
                    if ((object?)value == liveStreamPackets) return;
                    if (liveStreamPackets != null)
                    {
                        liveStreamPackets.PropertyChanged -= OnLiveStreamPropertyChanged;
                        liveStreamPackets = null;
                    }

                    // This check also makes SetLiveStreamPackets(null) a plain detach, leaving the
                    // field null after the old subscription is removed.
                    if ((object?)value != null)
                    {
                        liveStreamPackets = value;
                        value.PropertyChanged += OnLiveStreamPropertyChanged;
                    }
                }
            
                /// <summary>
                /// Registers OnRadioButtonCheckedChanged as a dependency-property callback on
                /// IsChecked. It runs whenever that value changes, whether by user input or from
                /// code.
                /// </summary>
                [MethodImpl(MethodImplOptions.NoInlining)]
                public void BindRadioButtonChecked(RadioButton target)
                {
                    // IsChecked is declared on ToggleButton, which both RadioButton and CheckBox
                    // inherit, so the same property identifier works for every Bind method here.
                    // The token returned by the registration is not stored.
                    target.RegisterPropertyChangedCallback(Microsoft.UI.Xaml.Controls.Primitives.ToggleButton.IsCheckedProperty,
                        OnRadioButtonCheckedChanged);
                }

                /// <summary>
                /// Each check box gets its own callback method, so one handler can tell which box
                /// changed without looking at the sender.
                /// </summary>
                [MethodImpl(MethodImplOptions.NoInlining)]
                public void BindCheckBoxOne(CheckBox target)
                {
                    target.RegisterPropertyChangedCallback(Microsoft.UI.Xaml.Controls.Primitives.ToggleButton.IsCheckedProperty,
                        OnCheckBoxOneCheckedChanged);
                }

                /// <summary>
                /// Uses the same registration pattern as BindCheckBoxOne, with a separate handler.
                /// </summary>
                [MethodImpl(MethodImplOptions.NoInlining)]
                public void BindCheckBoxTwo(CheckBox target)
                {
                    target.RegisterPropertyChangedCallback(Microsoft.UI.Xaml.Controls.Primitives.ToggleButton.IsCheckedProperty,
                        OnCheckBoxTwoCheckedChanged);
                }

                /// <summary>
                /// Uses the same pattern. Pass the control this callback belongs to, since the
                /// handler is chosen by which Bind method is called, not by the control.
                /// </summary>
                [MethodImpl(MethodImplOptions.NoInlining)]
                public void BindCheckBoxThree(CheckBox target)
                {
                    target.RegisterPropertyChangedCallback(Microsoft.UI.Xaml.Controls.Primitives.ToggleButton.IsCheckedProperty,
                        OnCheckBoxThreeCheckedChanged);
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                public void BindCheckBoxFour(CheckBox target)
                {
                    target.RegisterPropertyChangedCallback(Microsoft.UI.Xaml.Controls.Primitives.ToggleButton.IsCheckedProperty,
                        OnCheckBoxFourCheckedChanged);
                }
                /// <summary>
                /// Uses the same pattern for the fifth box. Calling it again on the same box adds
                /// another callback registration, because nothing here checks for an existing one.
                /// </summary>
                [MethodImpl(MethodImplOptions.NoInlining)]
                public void BindCheckBoxFive(CheckBox target)
                {
                    target.RegisterPropertyChangedCallback(Microsoft.UI.Xaml.Controls.Primitives.ToggleButton.IsCheckedProperty,
                        OnCheckBoxFiveCheckedChanged);
                }
                /// <summary>
                /// Uses the same pattern for the sixth box.
                /// </summary>
                [MethodImpl(MethodImplOptions.NoInlining)]
                public void BindCheckBoxSix(CheckBox target)
                {
                    target.RegisterPropertyChangedCallback(Microsoft.UI.Xaml.Controls.Primitives.ToggleButton.IsCheckedProperty,
                        OnCheckBoxSixCheckedChanged);
                }
                /// <summary>
                /// Uses the same pattern for the seventh box.
                /// </summary>
                [MethodImpl(MethodImplOptions.NoInlining)]
                public void BindCheckBoxSeven(CheckBox target)
                {
                    target.RegisterPropertyChangedCallback(Microsoft.UI.Xaml.Controls.Primitives.ToggleButton.IsCheckedProperty,
                        OnCheckBoxSevenCheckedChanged);
                }
                /// <summary>
                /// Uses the same pattern for the eighth box. This is the last of the eight check
                /// box bindings, and each one pairs with its own OnCheckBox…CheckedChanged handler.
                /// </summary>
                [MethodImpl(MethodImplOptions.NoInlining)]
                public void BindCheckBoxEight(CheckBox target)
                {
                    target.RegisterPropertyChangedCallback(Microsoft.UI.Xaml.Controls.Primitives.ToggleButton.IsCheckedProperty,
                        OnCheckBoxEightCheckedChanged);
                }
            }
        }
    }
}
