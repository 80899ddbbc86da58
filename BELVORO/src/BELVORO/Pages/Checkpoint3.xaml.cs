/*
 * Exposes the view model that the page's bindings read, and when the operator leaves, saves the
 * chart area as "chart3.png" in the app data folder, then calls the base handler and detaches the
 * view model.
 */
using App.Rendering;
using BELVORO.Data.Model;
using BELVORO.Data.ViewModel;
using BELVORO.UserControls;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Navigation;
using System;
using Windows.Foundation;
using Windows.Foundation.Collections;

#pragma warning disable IDE0130
namespace BELVORO.Pages;
#pragma warning restore IDE0130

public sealed partial class Checkpoint3 : Page
{
    private readonly Cp3ViewModel viewModel;

    public Cp3ViewModel ViewModel => viewModel;

    public Checkpoint3()
    {
        viewModel = App.GetService<Cp3ViewModel>();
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
            // This runs before Detach, while the page is still being left and the chart grid still
            // shows the readings.
            await ChartPngExporter.SavePngAsync(ChartGrid, "chart3.png", ViewModel.AppDataFolder);
            base.OnNavigatingFrom(e);
            ViewModel.Detach();
        }
    }
}
