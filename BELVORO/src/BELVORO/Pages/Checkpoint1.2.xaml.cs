/*
 * Partial page class that detaches its view model once navigation away from the page begins.
 */
namespace BELVORO.Pages;

public sealed partial class Checkpoint1
{
    private readonly Data.ViewModel.Cp1ViewModel _viewModel;

    protected override void OnNavigatingFrom(Microsoft.UI.Xaml.Navigation.NavigatingCancelEventArgs e)
    {
        base.OnNavigatingFrom(e);
        // Skipped when no view model is set.
        ViewModel?.Detach();
    }


    public Data.ViewModel.Cp1ViewModel? ViewModel => _viewModel;
}
