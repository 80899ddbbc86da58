/*
 * Code-behind of the plausibility page (Checkpoint2.xaml beside it): takes Cp2ViewModel from the
 * container, makes it the checkpoint handler when the page is shown, and on leaving saves the chart
 * area as "chart2.png" in the app data folder before detaching the view model.
 */
using App.Rendering;
using BELVORO.Data.ViewModel;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;

namespace BELVORO.Pages;

public sealed partial class Checkpoint2 : Page
{
    private readonly Cp2ViewModel viewModel;

    public Cp2ViewModel ViewModel => viewModel;

    public Checkpoint2()
    {
        viewModel = App.GetService<Cp2ViewModel>();
        InitializeComponent();
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        ViewModel?.Attach();
    }

    protected async override void OnNavigatingFrom(NavigatingCancelEventArgs e)
    {
        if (ViewModel != null)
        {
            await ChartPngExporter.SavePngAsync(ChartGrid, "chart2.png", ViewModel.AppDataFolder);
            base.OnNavigatingFrom(e);
            ViewModel.Detach();
        }
    }
}
