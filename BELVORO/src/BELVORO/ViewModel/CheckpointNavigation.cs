/*
 * Works out which of nine checkpoint navigation steps are enabled and what colour each one shows.
 * It uses a result array handed over once through Init and the flags passed to each
 * UpdateNavigation call. Init must run before UpdateNavigation is called with cp0Result true,
 * because that branch indexes the stored array.
 */
namespace BELVORO.ViewModel;

using BELVORO.Data.Enums;
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using MvvmGen;
using MvvmGen.ViewModels;

[ViewModel]
public partial class CheckpointNavigation : ViewModelBase, ICheckpointNavigation
{
    /// <summary>
    /// Each [Property] field backs a generated property of the same name without the underscore;
    /// the method assigns those properties so that bound views are notified of changes.
    /// </summary>
    [Property] private CheckpointColor _cp0Color;
    [Property] private bool _cp0Enabled;
    [Property] private CheckpointColor _cp1Color;
    [Property] private bool _cp1Enabled;
    [Property] private CheckpointColor _cp2Color;
    [Property] private bool _cp2Enabled;
    [Property] private CheckpointColor _cp3Color;
    [Property] private bool _cp3Enabled;
    [Property] private CheckpointColor _cp4Color;
    [Property] private bool _cp4Enabled;
    [Property] private CheckpointColor _cp5Color;
    [Property] private bool _cp5Enabled;
    [Property] private CheckpointColor _cp6Color;
    [Property] private bool _cp6Enabled;
    [Property] private CheckpointColor _cp7Color;
    [Property] private bool _cp7Enabled;
    [Property] private CheckpointColor _cp8Color;
    [Property] private bool _cp8Enabled;
    [Property] private bool _displayEnabled;
    [Property] private bool _netmanEnabled;
    private bool             _vendingMode;
    /// <summary>
    /// Holds the caller's array itself rather than a copy, so changes to its entries show on the
    /// next UpdateNavigation call; entry n supplies the Passed flag for the colour of checkpoint
    /// n+1.
    /// </summary>
    private CheckpointResult[] _cpResult;
    [Property] private bool _totalResultEnabled;

    public void Init(CheckpointResult[] resultData)
    {
        _cpResult = resultData;
    }

    /// <summary>
    /// Funktion um alle ausnutzbaren Checkpoints zu aktivieren.
    /// </summary>
    public void UpdateNavigation(bool cp0Result, bool startCheckpoint, bool smx, bool refreeStarted,
        bool netmanEnabled)
    {
        _vendingMode = startCheckpoint;
        NetmanEnabled = netmanEnabled;

        if (cp0Result)
        {
            Cp0Enabled = true;
            Cp0Color = CheckpointColor.Default;
            Cp1Enabled = true;
            // Bool & does not short-circuit, so the entry is read even when refreeStarted is
            // false; the step opens only when entry 0 is finished and refreeStarted is true.
            Cp2Enabled = _cpResult[0].Finished & refreeStarted;
            Cp3Enabled = _cpResult[1].Finished & smx & refreeStarted;
            // Example: in vending mode, with entry 1 finished, smx false and refreeStarted true,
            // checkpoint 4 is enabled even though entry 2 is unfinished, because checkpoint 3
            // cannot be enabled without smx.
            Cp4Enabled = (_vendingMode && _cpResult[1].Finished && (_cpResult[2].Finished || !smx)) & refreeStarted;
            Cp5Enabled = (_vendingMode && _cpResult[3].Finished) & refreeStarted;
            Cp6Enabled = (_vendingMode && _cpResult[4].Finished) & refreeStarted;
            Cp7Enabled = (_vendingMode && _cpResult[5].Finished) & refreeStarted;
            Cp8Enabled = (_vendingMode && _cpResult[5].Finished) & refreeStarted;
            TotalResultEnabled = true;
            DisplayEnabled = true;

            // Colours stay Default until entry 0 is finished, then turn Green or Red from the
            // Passed flag; with entry 0 finished and not passed, checkpoint 1 shows Red.
            Cp1Color = _cpResult[0].Finished ? _cpResult[0].Passed ? CheckpointColor.Green : CheckpointColor.Red : CheckpointColor.Default;
            Cp2Color = _cpResult[0].Finished ? _cpResult[1].Passed ? CheckpointColor.Green : CheckpointColor.Red : CheckpointColor.Default;
            // Reads the Cp3Enabled value set a few lines above, so the enable assignments must
            // stay before this colour step.
            Cp3Color = Cp3Enabled && _cpResult[0].Finished ? _cpResult[2].Passed ? CheckpointColor.Green : CheckpointColor.Red : CheckpointColor.Default;
            if (startCheckpoint)
            {
                Cp4Color = _cpResult[0].Finished ? _cpResult[3].Passed ? CheckpointColor.Green : CheckpointColor.Red : CheckpointColor.Default;
                Cp5Color = _cpResult[0].Finished ? _cpResult[4].Passed ? CheckpointColor.Green : CheckpointColor.Red : CheckpointColor.Default;
                Cp6Color = _cpResult[0].Finished ? _cpResult[5].Passed ? CheckpointColor.Green : CheckpointColor.Red : CheckpointColor.Default;
                Cp7Color = _cpResult[0].Finished ? _cpResult[6].Passed ? CheckpointColor.Green : CheckpointColor.Red : CheckpointColor.Default;
                Cp8Color = _cpResult[0].Finished ? _cpResult[7].Passed ? CheckpointColor.Green : CheckpointColor.Red : CheckpointColor.Default;
                return;
            }

            Cp4Color = Cp5Color = Cp6Color = Cp7Color = CheckpointColor.Default;
            return;
        }

        // Without cp0Result every step except checkpoint 0 is disabled, Cp0Enabled keeps its
        // previous value, and all colours go back to Default without reading the result array.
        Cp1Enabled = false;
        Cp2Enabled = false;
        Cp3Enabled = false;
        Cp4Enabled = false;
        Cp5Enabled = false;
        Cp6Enabled = false;
        Cp7Enabled = false;
        Cp8Enabled = false;
        TotalResultEnabled = false;
        DisplayEnabled = false;
        Cp0Color = CheckpointColor.Default;
        Cp1Color = CheckpointColor.Default;
        Cp2Color = CheckpointColor.Default;
        Cp3Color = CheckpointColor.Default;
        Cp4Color = CheckpointColor.Default;
        Cp5Color = CheckpointColor.Default;
        Cp6Color = CheckpointColor.Default;
        Cp7Color = CheckpointColor.Default;
        Cp8Color = CheckpointColor.Default;
    }
}
