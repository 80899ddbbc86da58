/*
 * Deactivate raises Waiting, awaits the injected licensing service's release, lowers Waiting, then
 * exposes the service's last message as DeactivationResult.
 */
using BELVORO.Data.Interfaces;
using MvvmGen;
using MvvmGen.Commands;
using MvvmGen.ViewModels;
using System;
using System.Runtime.CompilerServices;

namespace BELVORO.ViewModel
{
    [ViewModel]
    [Inject(typeof(ILicensing))]
    public partial class DeactivationDialogViewModel : ViewModelBase
    {
        [Property]
        private string deactivationResult;

        [Property]
        private bool waiting;

        [Command]
        public async void Deactivate()
        {
            Waiting = true;
            await Licensing.ReleaseLicense();
            Waiting = false;
            // Read after the await, so it holds the message from this release.
            DeactivationResult = Licensing.LastMessage;
        }
    }
}
