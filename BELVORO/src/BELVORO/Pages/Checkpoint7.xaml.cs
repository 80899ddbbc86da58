/*
 * Page code-behind that takes its view model from the app's service container, attaching it on
 * arrival and detaching it once navigation away begins.
 */
using BELVORO.ViewModel;
using Microsoft.UI.Xaml.Navigation;
namespace BELVORO.Pages;
public sealed partial class Checkpoint7
{
    public Cp7ViewModel ViewModel { get; }

    public Checkpoint7()
    {
        // Assigned before InitializeComponent, so markup built there can already read ViewModel.
        ViewModel = App.GetService<Cp7ViewModel>();
        InitializeComponent();
    }
    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        ViewModel?.Attach();
    }

    protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
    {
        base.OnNavigatingFrom(e);
        ViewModel?.Detach();
    }
}
