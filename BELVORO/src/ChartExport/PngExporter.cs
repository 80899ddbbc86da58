/*
 * Renders a XAML element to a PNG file in a folder given by path. If the element is a Grid, it
 * first sets a light theme and white backgrounds on the grid and its direct chart and legend
 * children, and these changes remain on the element afterward. The BGRA pixels are encoded as PNG
 * at 96 DPI, replacing any file with the same name.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Telerik.UI.Xaml.Controls.Chart;
using Telerik.UI.Xaml.Controls.Primitives;
using Windows.Graphics.Imaging;
using Windows.Storage;

namespace ChartExport
{
    internal static class PngExporter
    {
        public static async Task SavePngAsync(UIElement element, string fileName, string folderName)
        {
            try
            {
                var bmp = new RenderTargetBitmap();
                if (element is Grid grid)
                {
                    var background = new SolidColorBrush(Microsoft.UI.Colors.White);
                    grid.RequestedTheme = ElementTheme.Light;   // forces light colors
                    grid.Background = background;               // white panel behind chart
                    foreach (var child in grid.Children)
                    {
                        // Only direct children are checked, so nested charts or legends keep their
                        // own backgrounds.
                        if (child is RadCartesianChart chart) chart.Background = background;
                        if (child is RadLegendControl legend) legend.Background = background;
                    }
                }
                await bmp.RenderAsync(element);
                var pixels = await bmp.GetPixelsAsync();
                var bytes = pixels.ToArray();

                var folder = await StorageFolder.GetFolderFromPathAsync(folderName);
                var file = await folder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);
                using (var stream = await file.OpenAsync(FileAccessMode.ReadWrite))
                {
                    var encoder = await BitmapEncoder.CreateAsync(BitmapEncoder.PngEncoderId, stream);
                    // Alpha is ignored, so the PNG is opaque, and the size comes from the bitmap
                    // to match the byte array.
                    encoder.SetPixelData(BitmapPixelFormat.Bgra8, BitmapAlphaMode.Ignore,
                        (uint)bmp.PixelWidth, (uint)bmp.PixelHeight, 96, 96, bytes);
                    await encoder.FlushAsync();
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed, so callers cannot tell whether the file was written.
                Console.WriteLine("RenderPngAsync failed: " + ex);
            }
        }
    }
}
