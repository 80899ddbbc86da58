/*
 * Handles the rear-axle values section of the second checkpoint page in two directions. Button
 * click handlers forward to the page's view model, either copying into or clearing its own data
 * set, and do nothing while no view model is attached. The nested binding connector pushes
 * view-model values outward. Each Apply method spreads one Values object over four caption text
 * blocks. Each Write method formats a single number into a caption or passes a bool to a control's
 * IsEnabled, all gated by the same phase mask test. The Apply methods at the end run the other
 * way, reading checked states from the page's controls back into the view model and its
 * chart-visibility settings.
 */
using BELVORO.Data.Model;
using BELVORO.Data.ViewModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Windows.Storage.Pickers;
using WinRT.Interop;
using MvvmGen.Commands;
using Microsoft.UI.Xaml.Media.Imaging;


namespace BELVORO.Pages;

public sealed partial class Checkpoint2 : Page
{
    private void OnBtn_LadeSci3Click(object sender, RoutedEventArgs e)
    {
    }


    /// <summary>
    /// Calls Copy_Bodyview_To_My_Data on the view model; the copying itself happens there.
    /// </summary>
    private void OnBtn_LadeSci3Copymydata_Click(object sender, RoutedEventArgs e)
    {

        // Reading ViewModel once into a local makes the null check and the call act on the same
        // instance, even if the property changes in between.
        Cp2ViewModel vm = ViewModel;
        // A click before a view model is attached is ignored instead of throwing a
        // NullReferenceException.
        if (vm == null)
            return;

        vm.Copy_Bodyview_To_My_Data();
    }


    /// <summary>
    /// Mirrors the copy handler but calls Clear_My_Data, with the same early return when no view
    /// model is set.
    /// </summary>
    private void OnBtn_LadeSci3Cleanmydata_Click(object sender, RoutedEventArgs e)
    {

        Cp2ViewModel vm = ViewModel;
        if (vm == null)
            return;

        vm.Clear_My_Data();
    }


    private partial class BindingConnector
    {
        /// <summary>
        /// The unchecked cast lets the hex literal, which exceeds int.MaxValue, be stored as a
        /// negative int. It sets bit 0 and the top two bits, 30 and 31.
        /// </summary>
        private const int PhaseMask = unchecked((int)0xC0000001);

        /// <summary>
        /// True when phase shares at least one set bit with the mask. Phase 1 passes. Phase 2 gives
        /// 2 &amp; mask = 0 and fails. Any negative phase passes because bit 31 is set.
        /// </summary>
        private static bool ShouldUpdate(int phase) => (phase & PhaseMask) != 0;

        /// <summary>
        /// Writes Slip to captionText02, Speed to captionText04, WheelWeight to captionText08, and
        /// Brakeforce to captionText11 via WriteBrakeforceDeferred. A null value or a failing phase
        /// test leaves all four captions unchanged.
        /// </summary>
        private void ApplyValues(Values value, int phase)
        {
            if (value != null && ShouldUpdate(phase))
            {
                // Each writer repeats the phase test. Here it passes because the outer check
                // already did with the same phase, but the repeat keeps the writers correct when
                // they are called on their own.
                WriteSlip(value.Slip, phase);
                WriteSpeed(value.Speed, phase);
                WriteWheelWeight(value.WheelWeight, phase);
                WriteBrakeforceDeferred(value.Brakeforce, phase);
            }
        }

        /// <summary>
        /// double.ToString() uses the current culture, so 2.5 may show as "2,5" on a system whose
        /// culture uses a decimal comma.
        /// </summary>
        private void WriteSlip(double value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText02, value.ToString(), null);
        }

        /// <summary>
        /// Same guard as ApplyValues but with the other caption set: Slip to captionText03, Speed
        /// to captionText05, WheelWeight to captionText09, and Brakeforce to captionText10 through
        /// WriteBrakeforce.
        /// </summary>
        private void ApplyValuesDeferred(Values value, int phase)
        {
            if (value != null && ShouldUpdate(phase))
            {
                WriteSlipDeferred(value.Slip, phase);
                WriteSpeedDeferred(value.Speed, phase);
                WriteWheelWeightDeferred(value.WheelWeight, phase);
                WriteBrakeforce(value.Brakeforce, phase);
            }
        }

        private void WriteSlipDeferred(double value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText03, value.ToString(), null);
        }

        /// <summary>
        /// Flag writers pass the bool to SetIsEnabled, not to the checked state; optionCheck02's
        /// IsChecked is what ApplySlipRear reads back into the view model.
        /// </summary>
        private void WriteFlagOne(bool value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetIsEnabled(optionCheck02, value);
        }

        private void WriteSpeed(double value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText04, value.ToString(), null);
        }

        private void WriteSpeedDeferred(double value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText05, value.ToString(), null);
        }

        private void WriteFlagTwo(bool value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetIsEnabled(optionCheck03, value);
        }

        /// <summary>
        /// Count writers format an int with ToString(), so the caption shows a whole number with no
        /// decimal part.
        /// </summary>
        private void WriteCountOne(int value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText06, value.ToString(), null);
        }

        private void WriteFlagThree(bool value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetIsEnabled(optionCheck04, value);
        }

        private void WriteCountTwo(int value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText07, value.ToString(), null);
        }

        private void WriteFlagFour(bool value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetIsEnabled(optionCheck05, value);
        }

        /// <summary>
        /// WheelWeight arrives as an int, unlike Slip and Speed, which are doubles.
        /// </summary>
        private void WriteWheelWeight(int value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText08, value.ToString(), null);
        }

        private void WriteWheelWeightDeferred(int value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText09, value.ToString(), null);
        }

        private void WriteFlagFive(bool value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetIsEnabled(optionCheck06, value);
        }

        /// <summary>
        /// WriteBrakeforce targets captionText10 and WriteBrakeforceDeferred targets captionText11.
        /// ApplyValues calls the latter and ApplyValuesDeferred the former, so changing either
        /// writer moves the brake force shown by the other Apply method.
        /// </summary>
        private void WriteBrakeforce(int value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText10, value.ToString(), null);
        }

        private void WriteBrakeforceDeferred(int value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText11, value.ToString(), null);
        }

        /// <summary>
        /// Unlike the numbered flag writers before it, this one drives brakeForceCheck.
        /// </summary>
        private void WriteFlagSix(bool value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetIsEnabled(brakeForceCheck, value);
        }

        /// <summary>
        /// Third caption set: Slip to captionText13, Speed to captionText15, WheelWeight to
        /// captionText19, and Brakeforce to captionText32, with the same null and phase guard.
        /// </summary>
        private void ApplyValuesChecked(Values value, int phase)
        {
            if (value != null && ShouldUpdate(phase))
            {
                WriteSlipTrend(value.Slip, phase);
                WriteSpeedRate(value.Speed, phase);
                WriteWheelWeightTrend(value.WheelWeight, phase);
                WriteBrakeforceTrend(value.Brakeforce, phase);
            }
        }

        private void WriteSlipTrend(double value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText13, value.ToString(), null);
        }

        /// <summary>
        /// Fourth caption set: Slip to captionText14, Speed to captionText16, WheelWeight to
        /// captionText20, and Brakeforce to captionText31.
        /// </summary>
        private void ApplyValuesBatch(Values value, int phase)
        {
            if (value != null && ShouldUpdate(phase))
            {
                WriteSlipRate(value.Slip, phase);
                WriteSpeedTrend(value.Speed, phase);
                WriteWheelWeightRate(value.WheelWeight, phase);
                WriteBrakeforceRate(value.Brakeforce, phase);
            }
        }

        private void WriteSlipRate(double value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText14, value.ToString(), null);
        }

        private void WriteFlagSeven(bool value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetIsEnabled(optionCheck08, value);
        }

        private void WriteSpeedRate(double value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText15, value.ToString(), null);
        }

        private void WriteSpeedTrend(double value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText16, value.ToString(), null);
        }

        private void WriteFlagEight(bool value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetIsEnabled(optionCheck09, value);
        }

        private void WriteCountThree(int value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText17, value.ToString(), null);
        }

        private void WriteFlagNine(bool value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetIsEnabled(optionCheck10, value);
        }

        private void WriteCountFour(int value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText18, value.ToString(), null);
        }

        /// <summary>
        /// Like WriteFlagSix, this targets a named check box, axleWeightCheck, instead of a
        /// numbered option check.
        /// </summary>
        private void WriteFlagTen(bool value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetIsEnabled(axleWeightCheck, value);
        }

        private void WriteWheelWeightTrend(int value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText19, value.ToString(), null);
        }

        private void WriteWheelWeightRate(int value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText20, value.ToString(), null);
        }

        private void WriteFlagEleven(bool value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetIsEnabled(optionCheck12, value);
        }

        /// <summary>
        /// Distance values are doubles, so the same current-culture decimal formatting applies as
        /// for Slip.
        /// </summary>
        private void WriteDistance(double value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText21, value.ToString(), null);
        }

        private void WriteFlagTwelve(bool value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetIsEnabled(optionCheck13, value);
        }

        private void WriteDistanceRate(double value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText22, value.ToString(), null);
        }

        private void WriteFlagThirteen(bool value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetIsEnabled(optionCheck14, value);
        }

        /// <summary>
        /// Offset writers take a long, and long.ToString() prints the full 64-bit value, so values
        /// beyond the int range display without truncation.
        /// </summary>
        private void WriteOffset(long value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText23, value.ToString(), null);
        }

        private void WriteFlagFourteen(bool value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetIsEnabled(optionCheck15, value);
        }

        private void WriteOffsetRate(long value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText24, value.ToString(), null);
        }

        private void WriteFlagFifteen(bool value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetIsEnabled(optionCheck16, value);
        }

        private void WriteOffsetTrend(long value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText25, value.ToString(), null);
        }

        private void WriteFlagSixteen(bool value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetIsEnabled(optionCheck17, value);
        }

        private void WriteOffsetLevel(long value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText26, value.ToString(), null);
        }

        private void WriteFlagSeventeen(bool value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetIsEnabled(optionCheck18, value);
        }

        private void WriteOffsetBase(long value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText27, value.ToString(), null);
        }

        private void WriteFlagEighteen(bool value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetIsEnabled(optionCheck19, value);
        }

        private void WriteOffsetStep(long value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText28, value.ToString(), null);
        }

        private void WriteFlagNineteen(bool value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetIsEnabled(optionCheck20, value);
        }

        private void WriteOffsetSpan(long value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText29, value.ToString(), null);
        }

        private void WriteFlagTwenty(bool value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetIsEnabled(optionCheck21, value);
        }

        private void WriteOffsetGain(long value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText30, value.ToString(), null);
        }

        private void WriteFlagTwentyOne(bool value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetIsEnabled(optionCheck22, value);
        }

        private void WriteBrakeforceRate(int value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText31, value.ToString(), null);
        }

        private void WriteBrakeforceTrend(int value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetText(captionText32, value.ToString(), null);
        }

        /// <summary>
        /// A command passed with a failing phase never reaches primaryButton, which keeps whatever
        /// command it had before.
        /// </summary>
        private void BindCommandOne(IDelegateCommand value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetCommand(primaryButton, value, null);
        }

        private void BindCommandTwo(IDelegateCommand value, int phase)
        {
            if (ShouldUpdate(phase))
                BindingHelper.SetCommand(secondaryButton, value, null);
        }

        /// <summary>
        /// Runs in the reverse direction, copying radioFirst's checked state into
        /// ValuesArePlausible. It does nothing unless the connector is active and both owner and
        /// its view model exist.
        /// </summary>
        private void ApplyValuesPlausible()
        {
            if (isActive && owner != null && owner.ViewModel != null)
            {
                Cp2ViewModel vm = owner.ViewModel;
                // IsChecked is a bool?, and .Value throws InvalidOperationException when it is
                // null, so radioFirst must be checked or unchecked when this runs.
                vm.ValuesArePlausible = radioFirst.IsChecked.Value;
            }
        }

        /// <summary>
        /// Copies optionCheck01's checked state into ShowInChart.BrakeForceRear. The extra
        /// ShowInChart null check is needed because the write goes through a property of the view
        /// model, not the view model itself.
        /// </summary>
        private void ApplyBrakeForceRear()
        {
            if (isActive && owner != null && owner.ViewModel != null && owner.ViewModel.ShowInChart != null)
            {
                ShowInChart showInChart = owner.ViewModel.ShowInChart;
                // Same bool? rule as in ApplyValuesPlausible: an indeterminate optionCheck01 makes
                // .Value throw.
                showInChart.BrakeForceRear = optionCheck01.IsChecked.Value;
            }
        }

        /// <summary>
        /// optionCheck02 feeds SlipRear here, while WriteFlagOne sets its IsEnabled, so the view
        /// model both enables this box and reads its result.
        /// </summary>
        private void ApplySlipRear()
        {
            if (isActive && owner != null && owner.ViewModel != null && owner.ViewModel.ShowInChart != null)
            {
                ShowInChart showInChart = owner.ViewModel.ShowInChart;
                showInChart.SlipRear = optionCheck02.IsChecked.Value;
            }
        }

        /// <summary>
        /// Maps optionCheck03 to SpeedRear; WriteFlagTwo sets whether it is enabled.
        /// </summary>
        private void ApplySpeedRear()
        {
            if (isActive && owner != null && owner.ViewModel != null && owner.ViewModel.ShowInChart != null)
            {
                ShowInChart showInChart = owner.ViewModel.ShowInChart;
                showInChart.SpeedRear = optionCheck03.IsChecked.Value;
            }
        }

        /// <summary>
        /// Maps optionCheck04 to PedalForce; WriteFlagThree sets whether it is enabled.
        /// </summary>
        private void ApplyPedalForce()
        {
            if (isActive && owner != null && owner.ViewModel != null && owner.ViewModel.ShowInChart != null)
            {
                ShowInChart showInChart = owner.ViewModel.ShowInChart;
                showInChart.PedalForce = optionCheck04.IsChecked.Value;
            }
        }

        /// <summary>
        /// Maps optionCheck05 to AxleWeightRear; WriteFlagFour sets whether it is enabled. The
        /// separate axleWeightCheck driven by WriteFlagTen is not read here.
        /// </summary>
        private void ApplyAxleWeightRear()
        {
            if (isActive && owner != null && owner.ViewModel != null && owner.ViewModel.ShowInChart != null)
            {
                ShowInChart showInChart = owner.ViewModel.ShowInChart;
                showInChart.AxleWeightRear = optionCheck05.IsChecked.Value;
            }
        }
    }
}
