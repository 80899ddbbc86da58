/*
 * Leaving the page saves the third chart as chart3.png in the view model's app data folder, then
 * detaches the view model.
 */
using BELVORO.Data.Model;
using BELVORO.Data.ViewModel;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using System;
using Windows.System;
using Windows.UI.Core;

namespace BELVORO.Pages;

public sealed partial class Checkpoint3 : Page
{
    public Cp3ViewModel ViewModel { get; }

    protected async override void OnNavigatingFrom(NavigatingCancelEventArgs e)
    {
        // Without a view model there is no target folder, so nothing is saved or detached.
        if (ViewModel == null)
        {
            return;
        }

        // Save the 3rd chart as image
        await ChartExport.PngExporter.SavePngAsync(chart_3, "chart3.png", ViewModel.AppDataFolder);

        base.OnNavigatingFrom(e);

        // Detach the ViewModel
        ViewModel.Detach();
    }
}
