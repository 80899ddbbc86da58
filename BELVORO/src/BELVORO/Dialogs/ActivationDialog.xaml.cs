/*
 * Exposes the dialog's view model so the XAML's x:Bind bindings can reach it.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using BELVORO.ViewModel;
namespace BELVORO.Dialogs;
public sealed partial class ActivationDialog : ContentDialog {
    private readonly ActivationDialogViewModel viewModel;
    public ActivationDialogViewModel ViewModel => viewModel;

    public ActivationDialog()
    {
        viewModel = App.GetService<ActivationDialogViewModel>();
        InitializeComponent();
    }
}
