/*
 * Exposes the dialog's view model to its XAML, whose compiled bindings read the result text, the
 * busy flag and the deactivate command through this property.
 */
namespace BELVORO.Dialogs
{
    public sealed partial class DeactivationDialog : global::Microsoft.UI.Xaml.Controls.ContentDialog
    {
        private readonly global::BELVORO.ViewModel.DeactivationDialogViewModel viewModel;

        public DeactivationDialog()
        {
            viewModel = App.GetService<global::BELVORO.ViewModel.DeactivationDialogViewModel>();
            InitializeComponent();
        }

        /// <summary>
        /// Accesses the viewModel for the current page.
        /// </summary>
        public global::BELVORO.ViewModel.DeactivationDialogViewModel ViewModel 
        { 
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // The OneWay bindings only refresh the text and ring when the view model raises
                // change notifications.
                return this.viewModel ;
            }
        }
    }
}
