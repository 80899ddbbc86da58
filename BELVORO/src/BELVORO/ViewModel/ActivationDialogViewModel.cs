/*
 * Backs a licence activation dialog by sending the entered key to the injected licensing service,
 * showing the service's last message and enabling activation only when a key is entered.
 */
using BELVORO.Data.Interfaces;
using MvvmGen;



namespace BELVORO.ViewModel;



[Inject(typeof(ILicensing))]
[ViewModel]
public partial class ActivationDialogViewModel
{
	// Active properties
	[Property] private string activationKey;
	[Property] private string activationResult;
	[Property] private bool waiting;



	[Command(CanExecuteMethod = nameof(HasKey))]
	private async void Activate()
	{
		Waiting = true;
		await Licensing.ActivateLicense(ActivationKey);
		Waiting = false;
		// Read after the await, so the message describes this activation.
		ActivationResult = Licensing.LastMessage;
	}



	/// <summary>
	/// Re-checks whether Activate may run whenever ActivationKey changes.
	/// </summary>
	[CommandInvalidate(nameof(ActivationKey))]
	private bool HasKey()
	{
		return !string.IsNullOrEmpty(ActivationKey);
	}
}
