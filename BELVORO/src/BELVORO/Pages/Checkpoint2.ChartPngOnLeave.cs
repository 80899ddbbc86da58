/*
 * Saves the control btn as chart2.png in the view model's app data folder when the page is
 * navigated away from, then detaches the view model.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;

namespace BELVORO.Pages
{
    public sealed partial class Checkpoint2 : Page
    {
        protected override async void OnNavigatingFrom (NavigatingCancelEventArgs e)
        {
            // With no view model there is no folder to save into, so the export, base call and
            // detach are all skipped.
            if (ViewModel is not null)
            {
                await ChartExport.PngExporter.SavePngAsync(btn, "chart2.png", ViewModel.AppDataFolder);
                base.OnNavigatingFrom(e);
                // Detach runs only after the awaited export has finished and the base handler has
                // run.
                ViewModel.Detach();
            }
        }
    }
}
