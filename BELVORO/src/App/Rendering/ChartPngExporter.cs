/*
 * Renders a UI element to pixels and writes them as a PNG into the folder at the given path,
 * overwriting any file of the same name. If the element is a Grid, it first gets a light theme and
 * white backgrounds so the image has no dark or see-through areas. Every exception is caught and
 * logged, so the returned task always completes without error.
 */
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.Graphics.Imaging;
using Windows.Storage;
using Windows.Storage.Streams;

namespace App.Rendering
{
    internal static class ChartPngExporter
    {
        public static async Task SavePngAsync(Microsoft.UI.Xaml.UIElement element, string fileName, string folderName)
        {
            try
            {
                var targetbitmap = new Microsoft.UI.Xaml.Media.Imaging.RenderTargetBitmap();
                // Only a Grid gets restyled, and only its direct chart and legend children; nested
                // ones and other element types render as they are.
                if (element is Microsoft.UI.Xaml.Controls.Grid grid)
                {
                    var mybrush = new Microsoft.UI.Xaml.Media.SolidColorBrush(Microsoft.UI.Colors.White);
                    grid.RequestedTheme = Microsoft.UI.Xaml.ElementTheme.Light;
                    grid.Background = mybrush;

                    foreach (var child in grid.Children)
                    {
                        if (child is Telerik.UI.Xaml.Controls.Chart.RadCartesianChart chart)
                        {
                            chart.Background = mybrush;
                        }

                        if (child is Telerik.UI.Xaml.Controls.Primitives.RadLegendControl legend)
                        {
                            legend.Background = mybrush;
                        }
                    }
                }
                await targetbitmap.RenderAsync(element);

                // The buffer holds BGRA8 pixels, which is why the encoder below is given that
                // format.
                var pixels = (await targetbitmap.GetPixelsAsync()).ToArray();

                var folder = await StorageFolder.GetFolderFromPathAsync(folderName);
                var file = await folder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);

                using (var fileStream = await file.OpenAsync(FileAccessMode.ReadWrite))
                {
                    var encoder = await BitmapEncoder.CreateAsync(BitmapEncoder.PngEncoderId, fileStream);
                    // Size comes from the rendered bitmap, so it is in physical pixels; alpha is
                    // ignored, making the PNG opaque.
                    encoder.SetPixelData(BitmapPixelFormat.Bgra8,
                        BitmapAlphaMode.Ignore,
                        (uint)targetbitmap.PixelWidth,
                        (uint)targetbitmap.PixelHeight,
                        96,
                        96,
                        pixels);

                    await encoder.FlushAsync();
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine($"RenderPngAsync failed: {ex}");
            }
        }
    }
}
