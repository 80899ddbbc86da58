/*
 * Runs license release through the injected licensing service, then shows the service's last
 * message as the dialog result.
 */
using BELVORO.Data.Interfaces;
using MvvmGen;
using MvvmGen.ViewModels;

namespace BELVORO.ViewModel;

[ViewModel]
[Inject(typeof(ILicensing))]
public partial class DeactivationDialogViewModel : ViewModelBase
{
    [Property]
    private string? deactivationResult;

    [Property]
    private bool waiting;

    [Command]
    public async void Deactivate()
    {
        // Waiting is true only while the release is awaited.
        Waiting = true;
        await Licensing.ReleaseLicense();
        Waiting = false;
        DeactivationResult = Licensing.LastMessage;
    }
}
