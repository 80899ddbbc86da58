/*
 * Copies measured brake-test readings and commands from the view model into the page's labels,
 * toggles and buttons, and copies the operator's radio-button and toggle choices back into the
 * view model. The Apply/Refresh methods each take one Values object and pass its slip, speed,
 * wheel weight and brake force to four single-value setters, each writing one label. Every setter
 * and group method first checks the phase argument against UpdatePhaseMask and does nothing when
 * they share no bit. The Sync methods run in the opposite direction and return quietly until
 * content is loaded and the page, its ViewModel and, for chart choices, ShowInChart exist.
 */
using BELVORO.Data;
using BELVORO.Data.Model;
using BELVORO.Data.ViewModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Navigation;
using MvvmGen;
using MvvmGen.Commands;
using Windows.Foundation;

namespace BELVORO.Pages;

public sealed partial class Checkpoint2 : Page
{
    private partial class BindingConnector : IComponentConnector, IBindingConnector
    {
        /// <summary>
        /// Shared gate for every update method: an update goes ahead only when the phase passed in
        /// has at least one bit in common with this mask, so a phase of 0 never changes anything.
        /// </summary>
        private const int UpdatePhaseMask = unchecked((int)0xC0000001);

        /// <summary>
        /// Fills the first group of labels from one Values object: slip to Label2, speed to Label4,
        /// wheel weight to Label8 and brake force to Label11. A null Values leaves all four labels
        /// showing their previous text.
        /// </summary>
        private void ApplyValues(Values values, int phase)
        {
            if (values == null)
                return;
            // Checking the phase here skips all four calls at once; each setter repeats the same
            // check, so calling a setter directly is gated in the same way.
            if ((phase & UpdatePhaseMask) == 0)
                return;
            LogSlip(values.Slip, phase);
            LogSpeed(values.Speed, phase);
            LogWheelWeight(values.WheelWeight, phase);
            // Brake force for this group goes through LogBrakeForceRefresh, so it lands in Label11
            // while the other three values land in the even-numbered labels.
            LogBrakeForceRefresh(values.Brakeforce, phase);
        }

        /// <summary>
        /// Formats with double.ToString() and the current culture, so a slip of 0.5 shows as "0.5"
        /// or "0,5" depending on the user's regional settings.
        /// </summary>
        private void LogSlip(double value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label2, value.ToString(), null);
        }

        /// <summary>
        /// Fills a second group of labels from a Values object: slip to Label3, speed to Label5,
        /// wheel weight to Label9 and brake force to Label10. Null input or a non-matching phase
        /// leaves them unchanged.
        /// </summary>
        private void RefreshValues(Values values, int phase)
        {
            if (values == null)
                return;
            if ((phase & UpdatePhaseMask) == 0)
                return;
            LogSlipRefresh(values.Slip, phase);
            LogSpeedRefresh(values.Speed, phase);
            LogWheelWeightRefresh(values.WheelWeight, phase);
            LogBrakeForce(values.Brakeforce, phase);
        }

        private void LogSlipRefresh(double value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label3, value.ToString(), null);
        }

        /// <summary>
        /// Drives whether Toggle2 can be used at all through IsEnabled; the toggle's checked state
        /// is left alone and is read back separately by SyncSlipRear.
        /// </summary>
        private void LogRearFlag(bool value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetIsEnabled(Toggle2, value);
        }

        private void LogSpeed(double value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label4, value.ToString(), null);
        }

        private void LogSpeedRefresh(double value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label5, value.ToString(), null);
        }

        private void LogPlausibleFlag(bool value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetIsEnabled(Toggle3, value);
        }

        /// <summary>
        /// Writes an integer count into Label6 with int.ToString(), so no decimal places appear.
        /// </summary>
        private void LogCount(int value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label6, value.ToString(), null);
        }

        private void LogRearFlagSecond(bool value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetIsEnabled(Toggle4, value);
        }

        private void LogCountRefresh(int value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label7, value.ToString(), null);
        }

        private void LogRearFlagThird(bool value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetIsEnabled(Toggle5, value);
        }

        /// <summary>
        /// Wheel weight comes from Values as an int, so the label shows a whole number, for example
        /// 412 rather than 412.0.
        /// </summary>
        private void LogWheelWeight(int value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label8, value.ToString(), null);
        }

        private void LogWheelWeightRefresh(int value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label9, value.ToString(), null);
        }

        private void LogPlausibleFlagSecond(bool value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetIsEnabled(Toggle6, value);
        }

        /// <summary>
        /// Used by RefreshValues, which writes brake force into Label10.
        /// </summary>
        private void LogBrakeForce(int value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label10, value.ToString(), null);
        }

        private void LogBrakeForceRefresh(int value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label11, value.ToString(), null);
        }

        private void LogPlausibleFlagThird(bool value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetIsEnabled(Toggle7, value);
        }

        /// <summary>
        /// Third label group: slip to Label13, speed to Label15, wheel weight to Label19 and brake
        /// force to Label32. The same null and phase rules apply as in ApplyValues.
        /// </summary>
        private void ApplyValuesSecond(Values values, int phase)
        {
            if (values == null)
                return;
            if ((phase & UpdatePhaseMask) == 0)
                return;
            LogSlipSecond(values.Slip, phase);
            LogSpeedSecond(values.Speed, phase);
            LogWheelWeightThird(values.WheelWeight, phase);
            LogBrakeForceThird(values.Brakeforce, phase);
        }

        private void LogSlipSecond(double value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label13, value.ToString(), null);
        }

        /// <summary>
        /// Fourth label group: slip to Label14, speed to Label16, wheel weight to Label20 and brake
        /// force to Label31. Each group method can therefore show a different Values object in its
        /// own set of labels.
        /// </summary>
        private void ApplyValuesThird(Values values, int phase)
        {
            if (values == null)
                return;
            if ((phase & UpdatePhaseMask) == 0)
                return;
            LogSlipThird(values.Slip, phase);
            LogSpeedThird(values.Speed, phase);
            LogWheelWeightFourth(values.WheelWeight, phase);
            LogBrakeForceSecond(values.Brakeforce, phase);
        }

        private void LogSlipThird(double value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label14, value.ToString(), null);
        }

        private void LogRearFlagFourth(bool value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetIsEnabled(Toggle8, value);
        }

        private void LogSpeedSecond(double value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label15, value.ToString(), null);
        }

        private void LogSpeedThird(double value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label16, value.ToString(), null);
        }

        private void LogRearFlagFifth(bool value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetIsEnabled(Toggle9, value);
        }

        private void LogCountThird(int value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label17, value.ToString(), null);
        }

        private void LogFlagSixth(bool value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetIsEnabled(Toggle10, value);
        }

        private void LogCountFourth(int value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label18, value.ToString(), null);
        }

        private void LogFlagSeventh(bool value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetIsEnabled(Toggle11, value);
        }

        private void LogWheelWeightThird(int value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label19, value.ToString(), null);
        }

        private void LogWheelWeightFourth(int value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label20, value.ToString(), null);
        }

        private void LogFlagEighth(bool value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetIsEnabled(Toggle12, value);
        }

        /// <summary>
        /// Writes a double with current-culture formatting into Label21, in the same way as the
        /// slip and speed setters.
        /// </summary>
        private void LogDoubleValue(double value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label21, value.ToString(), null);
        }

        private void LogFlagNinth(bool value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetIsEnabled(Toggle13, value);
        }

        private void LogDoubleSecond(double value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label22, value.ToString(), null);
        }

        private void LogFlagTenth(bool value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetIsEnabled(Toggle14, value);
        }

        /// <summary>
        /// Writes a long into Label23; long.ToString() prints all digits with no grouping
        /// separators, for example 1234567.
        /// </summary>
        private void LogLongValue(long value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label23, value.ToString(), null);
        }

        private void LogFlagEleventh(bool value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetIsEnabled(Toggle15, value);
        }

        private void LogLongSecond(long value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label24, value.ToString(), null);
        }

        private void LogFlagTwelfth(bool value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetIsEnabled(Toggle16, value);
        }

        private void LogLongThird(long value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label25, value.ToString(), null);
        }

        private void LogFlagThirteenth(bool value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetIsEnabled(Toggle17, value);
        }

        private void LogLongFourth(long value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label26, value.ToString(), null);
        }

        private void LogFlagFourteenth(bool value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetIsEnabled(Toggle18, value);
        }

        /// <summary>
        /// Like the other long setters, it targets exactly one label, here Label27, so each reading
        /// has its own method.
        /// </summary>
        private void LogLongFifth(long value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label27, value.ToString(), null);
        }

        private void LogFlagFifteenth(bool value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetIsEnabled(Toggle19, value);
        }

        private void LogLongSixth(long value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label28, value.ToString(), null);
        }

        private void LogFlagSixteenth(bool value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetIsEnabled(Toggle20, value);
        }

        private void LogLongSeventh(long value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label29, value.ToString(), null);
        }

        private void LogFlagSeventeenth(bool value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetIsEnabled(Toggle21, value);
        }

        private void LogLongEighth(long value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label30, value.ToString(), null);
        }

        private void LogFlagEighteenth(bool value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetIsEnabled(Toggle22, value);
        }

        private void LogBrakeForceSecond(int value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label31, value.ToString(), null);
        }

        private void LogBrakeForceThird(int value, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetText(Label32, value.ToString(), null);
        }

        /// <summary>
        /// Attaches the given command to ApplyButton, so the button's click and its enabled state
        /// follow that command.
        /// </summary>
        private void ApplyPrimaryCommand(IDelegateCommand command, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetCommand(ApplyButton, command, null);
        }

        /// <summary>
        /// Attaches the reset command to ResetButton in the same way, so the apply and reset
        /// actions stay on separate buttons.
        /// </summary>
        private void ApplySecondaryCommand(IDelegateCommand command, int phase)
        {
            if ((phase & UpdatePhaseMask) != 0)
                BindingHelper.SetCommand(ResetButton, command, null);
        }

        /// <summary>
        /// Writes the operator's plausibility choice from firstRadio into the view model. The
        /// guards run in order, so a call made before content is loaded or before a ViewModel is
        /// assigned is dropped without an error.
        /// </summary>
        private void SyncPlausibilityFlag()
        {
            if (!contentLoaded)
                return;
            if (page == null)
                return;
            if (page.ViewModel == null)
                return;
            // IsChecked is a nullable bool; reading .Value requires the radio button to be
            // definitely checked or unchecked, because a null state throws
            // InvalidOperationException.
            page.ViewModel.ValuesArePlausible = firstRadio.IsChecked.Value;
        }

        /// <summary>
        /// Copies Toggle1's checked state into ShowInChart.BrakeForceRear so the chart knows
        /// whether to show that series. It needs ShowInChart as well as the ViewModel, and each
        /// chart toggle has its own method so that one flag changes at a time.
        /// </summary>
        private void SyncBrakeForceRear()
        {
            if (!contentLoaded)
                return;
            if (page == null)
                return;
            if (page.ViewModel == null)
                return;
            if (page.ViewModel.ShowInChart == null)
                return;
            // Same nullable rule as for the radio button: Toggle1 must have a definite checked
            // state.
            page.ViewModel.ShowInChart.BrakeForceRear = Toggle1.IsChecked.Value;
        }

        /// <summary>
        /// Reads the checked state of Toggle2, the same control whose IsEnabled is set by
        /// LogRearFlag, and stores it as ShowInChart.SlipRear.
        /// </summary>
        private void SyncSlipRear()
        {
            if (!contentLoaded)
                return;
            if (page == null)
                return;
            if (page.ViewModel == null)
                return;
            if (page.ViewModel.ShowInChart == null)
                return;
            page.ViewModel.ShowInChart.SlipRear = Toggle2.IsChecked.Value;
        }

        /// <summary>
        /// Stores Toggle3's checked state in ShowInChart.SpeedRear; LogPlausibleFlag only controls
        /// whether Toggle3 is enabled.
        /// </summary>
        private void SyncSpeedRear()
        {
            if (!contentLoaded)
                return;
            if (page == null)
                return;
            if (page.ViewModel == null)
                return;
            if (page.ViewModel.ShowInChart == null)
                return;
            page.ViewModel.ShowInChart.SpeedRear = Toggle3.IsChecked.Value;
        }

        /// <summary>
        /// Stores Toggle4's checked state in ShowInChart.PedalForce, using the same guard order as
        /// the other chart setters.
        /// </summary>
        private void SyncPedalForce()
        {
            if (!contentLoaded)
                return;
            if (page == null)
                return;
            if (page.ViewModel == null)
                return;
            if (page.ViewModel.ShowInChart == null)
                return;
            page.ViewModel.ShowInChart.PedalForce = Toggle4.IsChecked.Value;
        }

        /// <summary>
        /// Stores Toggle5's checked state in ShowInChart.AxleWeightRear; if ShowInChart is null the
        /// choice is dropped and is not stored anywhere else.
        /// </summary>
        private void SyncAxleWeightRear()
        {
            if (!contentLoaded)
                return;
            if (page == null)
                return;
            if (page.ViewModel == null)
                return;
            if (page.ViewModel.ShowInChart == null)
                return;
            page.ViewModel.ShowInChart.AxleWeightRear = Toggle5.IsChecked.Value;
        }
    }
}
