using BELVORO.ViewModel;
using Microsoft.UI.Xaml.Controls;

namespace BELVORO.Dialogs;

public sealed partial class ActivationDialog : ContentDialog
{
   private readonly ActivationDialogViewModel viewModel;

   /// <summary>
   /// Returns the readonly field, so callers always get the instance set at construction.
   /// </summary>
   public ActivationDialogViewModel ViewModel => viewModel;
}
