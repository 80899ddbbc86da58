/*
 * Overrides the page's navigating-away hook to export the header grid as an image before handing
 * off to base handling and releasing the view model.
 */
using App.Rendering;
using BELVORO.Base;
using BELVORO.Core;
using BELVORO_Base.Pages;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using MvvmGen;
using System;

namespace BELVORO.Pages;

[Inject<Checkpoint2ViewModel>(Name = "ViewModel", PropertyAccessModifier = AccessModifier.Public)]
public sealed partial class Checkpoint2 : Page
{
    protected override async void OnNavigatingFrom(NavigatingCancelEventArgs e)
    {
        // With no view model, nothing below runs, not even the base handler.
        if (ViewModel is not null)
        {
            await ChartPngExporter.SavePngAsync(headerGrid, "chart2.png", ViewModel.AppDataFolder);
            base.OnNavigatingFrom(e);
            // Detach comes last because the export above still reads the folder from the view
            // model.
            ViewModel.Detach();
        }
    }
}
