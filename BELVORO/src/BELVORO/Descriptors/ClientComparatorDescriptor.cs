/*
 * Renders a UI element to a bitmap and saves it as a PNG in the given folder, replacing any file
 * of the same name. When the element is a Grid, it is first switched to the light theme, and the
 * grid and its direct chart and legend children are painted white. Each change records an undo
 * action, and these run after rendering whether it succeeds or fails. Any exception is written to
 * the console instead of being passed to the caller.
 */
using System.Runtime.InteropServices.WindowsRuntime;
using BELVORO.Roles;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Telerik.UI.Xaml.Controls.Chart;
using Telerik.UI.Xaml.Controls.Primitives;

namespace BELVORO.Descriptors;

internal static class ClientComparatorDescriptor
{
    public static async Task FillParser(UIElement element, string fileName, string folderName)
    {
        try
        {
            // Render the UIElement to a bitmap
            var renderTargetBitmap = new RenderTargetBitmap();
            // Each entry puts back values captured before they were changed. For an element that
            // is not a Grid, the list stays empty and nothing is restored.
            var restore = new List<Action>();
            //...but we only need luminosity -> force the background color white?
            if (element is Grid grid)
            {
                var whiteBrush = new SolidColorBrush(Microsoft.UI.Colors.White);
                var originalTheme = grid.RequestedTheme;
                var originalBackground = grid.Background;
                restore.Add(() => { grid.RequestedTheme = originalTheme; grid.Background = originalBackground; });
                grid.RequestedTheme = ElementTheme.Light;
                grid.Background = whiteBrush;

                //očiti deficit dokumentacije -> grafi u Settings i Year su različitog tipa i svaki mora pojedinačno modificirati
                foreach (var childElement in grid.Children)
                {
                    // Only direct children of the grid are checked, so charts nested deeper keep
                    // their own background in the image.
                    if (childElement is RadCartesianChart cartesianChart)
                    {
                        var originalChartBackground = cartesianChart.Background;
                        restore.Add(() => cartesianChart.Background = originalChartBackground);
                        cartesianChart.Background = whiteBrush;
                    }
                    else if (childElement is RadLegendControl legendControl)
                    {
                        var originalLegendBackground = legendControl.Background;
                        restore.Add(() => legendControl.Background = originalLegendBackground);
                        legendControl.Background = whiteBrush;
                    }
                }
            }

            try
            {
                await renderTargetBitmap.RenderAsync(element);
            }
            finally
            {
                // This runs in finally so the on-screen appearance comes back even if RenderAsync
                // throws.
                foreach (var action in restore) action();
            }

            // Copy the rendered pixels to a buffer
            var pixelBuffer = await renderTargetBitmap.GetPixelsAsync();
            var pixelArray = pixelBuffer.ToArray();

            // Get the folder to store the file
            var folder = await Windows.Storage.StorageFolder.GetFolderFromPathAsync(folderName);

            // Create a file to store the PNG image
            var file = await folder.CreateFileAsync(fileName, Windows.Storage.CreationCollisionOption.ReplaceExisting);

            // Write the pixel buffer to the file as a PNG image
            using var fileStream = await file.OpenAsync(Windows.Storage.FileAccessMode.ReadWrite);
            // The stream is opened ReadWrite because the encoder writes the PNG through it. The
            // using declaration closes it when the method ends.
            var encoder = await Windows.Graphics.Imaging.BitmapEncoder
                .CreateAsync(Windows.Graphics.Imaging.BitmapEncoder.PngEncoderId, fileStream);
            // Bgra8 matches the pixel layout that GetPixelsAsync returns, four bytes per pixel.
            // Alpha is ignored, so the saved image is opaque.
            encoder.SetPixelData(Windows.Graphics.Imaging.BitmapPixelFormat.Bgra8,
                Windows.Graphics.Imaging.BitmapAlphaMode.Ignore,
                (uint)renderTargetBitmap.PixelWidth,
                (uint)renderTargetBitmap.PixelHeight, 96, 96,
                pixelArray);
            // Nothing is written to the file until FlushAsync completes.
            await encoder.FlushAsync();
        }
        catch (Exception e)
        {
            Console.WriteLine(RequestComparator.SetIssuer(77114) + e);
        }
    }
}
