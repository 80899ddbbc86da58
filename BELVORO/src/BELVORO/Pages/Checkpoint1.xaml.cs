/*
 * Page code-behind that gets its view model once from App.GetService, exposes it to the x:Bind
 * bindings, and calls Detach on it whenever navigation leaves the page.
 */
using BELVORO.Data.ViewModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Navigation;

namespace BELVORO.Pages;

public sealed partial class Checkpoint1 : Page
{
    // create view model (data bindings are defined in Checkpoint1.xaml)
    private readonly Cp1ViewModel viewModel = App.GetService<Cp1ViewModel>();
    public Cp1ViewModel ViewModel => viewModel;

    public Checkpoint1()
    {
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
        // The null-conditional call skips Detach when the service lookup returned null.
        ViewModel?.Detach();
    }
}
