/*
 * Keeps the dialog's view model in a readonly field and exposes it through a read-only property.
 */
namespace BELVORO.Dialogs
{
    public sealed partial class DeactivationDialog : global::Microsoft.UI.Xaml.Controls.ContentDialog
    {
        private readonly global::BELVORO.ViewModel.DeactivationDialogViewModel viewModel;
        /// <summary>
        /// Each read returns the same instance, since the readonly field cannot change after
        /// construction.
        /// </summary>
        public global::BELVORO.ViewModel.DeactivationDialogViewModel ViewModel => viewModel;
    }
}
