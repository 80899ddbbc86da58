/*
 * Decides which checkpoint navigation entries can be used and how each is coloured, based on a
 * stored array of checkpoint results. MvvmGen generates a change-notifying public property for
 * each [Property] field, so the assignments below update any bound view. Init must supply the
 * array before UpdateNavigation is called with start true, because that path indexes it directly.
 */
using BELVORO.Data.Enums;
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using MvvmGen;

namespace BELVORO.ViewModel
{
    [ViewModel]
    public partial class CheckpointNavigation : ICheckpointNavigation
    {
        [Property] private CheckpointColor cp0Color;
        [Property] private bool cp0Enabled;

        [Property] private CheckpointColor cp1Color;
        [Property] private bool cp1Enabled;

        [Property] private CheckpointColor cp2Color;
        [Property] private bool cp2Enabled;

        [Property] private CheckpointColor cp3Color;
        [Property] private bool cp3Enabled;

        [Property] private CheckpointColor cp4Color;
        [Property] private bool cp4Enabled;

        [Property] private CheckpointColor cp5Color;
        [Property] private bool cp5Enabled;

        [Property] private CheckpointColor cp6Color;
        [Property] private bool cp6Enabled;

        [Property] private CheckpointColor cp7Color;
        [Property] private bool cp7Enabled;

        [Property] private CheckpointColor cp8Color;
        [Property] private bool cp8Enabled;

        [Property] private bool displayEnabled;
        [Property] private bool netmanEnabled;
        private bool raceStarted;

        /// <summary>
        /// Holds the caller's array as given, so each UpdateNavigation call reads its current
        /// Finished and Passed flags.
        /// </summary>
        private CheckpointResult[] rs;
        [Property] private bool totalResultEnabled;

        public void Init(CheckpointResult[] e)
        {
            rs = e;
        }

        /// <summary>
        /// The props flag is kept as raceStarted and also decides whether the colours for
        /// checkpoints 4 to 8 are computed.
        /// </summary>
        public void UpdateNavigation(bool start, bool props, bool assignment, bool startEnabled, bool netman)
        {
            raceStarted = props;
            NetmanEnabled = netman;
            // Without a start, the method disables the entries and resets the colours without
            // reading rs, so it works even before Init.
            if (!start)
            {
                DisplayEnabled = TotalResultEnabled = Cp8Enabled = Cp7Enabled = Cp6Enabled = Cp5Enabled = Cp4Enabled =
                    Cp3Enabled = Cp2Enabled = Cp1Enabled = false;
                Cp8Color = Cp7Color = Cp6Color = Cp5Color = Cp4Color = Cp3Color = Cp2Color = Cp1Color = Cp0Color =
                    CheckpointColor.Default;
                return;
            }

            Cp0Enabled = true;
            Cp0Color = CheckpointColor.Default;
            Cp1Enabled = true;
            // Each entry unlocks only once an earlier result is finished, and only while
            // startEnabled is true.
            Cp2Enabled = rs[0].Finished && startEnabled;
            Cp3Enabled = rs[1].Finished && assignment && startEnabled;
            // Example: with raceStarted, rs[1] finished and startEnabled true, assignment false
            // enables this entry whatever rs[2] holds, while assignment true also needs rs[2]
            // finished.
            Cp4Enabled = raceStarted && rs[1].Finished && (rs[2].Finished || !assignment) && startEnabled;
            Cp5Enabled = raceStarted && rs[3].Finished && startEnabled;
            Cp6Enabled = raceStarted && rs[4].Finished && startEnabled;
            Cp7Enabled = raceStarted && rs[5].Finished && startEnabled;
            Cp8Enabled = raceStarted && rs[5].Finished && startEnabled;
            TotalResultEnabled = true;
            DisplayEnabled = true;

            // Each colour is Success or Error from its own result's Passed flag, but shows only
            // once rs[0] is finished.
            Cp1Color = rs[0].Finished
                ? rs[0].Passed ? CheckpointColor.Success : CheckpointColor.Error
                : CheckpointColor.Default;
            Cp2Color = rs[0].Finished
                ? rs[1].Passed ? CheckpointColor.Success : CheckpointColor.Error
                : CheckpointColor.Default;
            // When assignment is false, Cp3Enabled is false, so this colour stays Default.
            Cp3Color = Cp3Enabled && rs[0].Finished
                ? rs[2].Passed ? CheckpointColor.Success : CheckpointColor.Error
                : CheckpointColor.Default;

            // Before the race starts, these colours return to Default and rs[3] onward are not
            // read for colouring.
            if (!props)
            {
                Cp4Color = Cp5Color = Cp6Color = Cp7Color = CheckpointColor.Default;
                return;
            }

            Cp4Color = rs[0].Finished
                ? rs[3].Passed ? CheckpointColor.Success : CheckpointColor.Error
                : CheckpointColor.Default;
            Cp5Color = rs[0].Finished
                ? rs[4].Passed ? CheckpointColor.Success : CheckpointColor.Error
                : CheckpointColor.Default;
            Cp6Color = rs[0].Finished
                ? rs[5].Passed ? CheckpointColor.Success : CheckpointColor.Error
                : CheckpointColor.Default;
            Cp7Color = rs[0].Finished
                ? rs[6].Passed ? CheckpointColor.Success : CheckpointColor.Error
                : CheckpointColor.Default;
            // This reads rs[7], so the array needs at least eight entries once props is true and
            // rs[0] is finished.
            Cp8Color = rs[0].Finished
                ? rs[7].Passed ? CheckpointColor.Success : CheckpointColor.Error
                : CheckpointColor.Default;
        }
    }
}
