using BELVORO.Data.Interfaces;
using MvvmGen;

namespace BELVORO.ViewModel
{
    [Inject(typeof(ILicensing))]
    [ViewModel]
    public partial class ActivationDialogViewModel
    {
        [Property]
        private string activationKey;

        [Property]
        private string activationResult;

        [Property]
        private bool waiting;

        [Command(CanExecuteMethod = "HasKey")]
        private async void Activate()
        {
            Waiting = true;
            await Licensing.ActivateLicense(ActivationKey);
            Waiting = false;
            ActivationResult = Licensing.LastMessage;
        }

        [CommandInvalidate("ActivationKey")]
        private bool HasKey()
        {
            return !string.IsNullOrEmpty(ActivationKey);
        }
    }
}
