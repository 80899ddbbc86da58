/*
 * Renders a UI element to a PNG file in a given folder. When the element is a Grid, it temporarily
 * sets a light theme and white backgrounds on the grid and on its chart and legend children,
 * renders, then restores the saved values. The captured pixels are then encoded as a BGRA PNG at
 * 96 DPI.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using System.Runtime.InteropServices.WindowsRuntime;
using Telerik.UI.Xaml.Controls.Chart;
using Windows.Graphics.Imaging;
using Windows.Storage;
using Windows.Storage.Streams;

namespace BELVORO.Annotations
{
    internal static class ElementImageExporter
    {
        public static async Task SaveAsPng(UIElement element, string fileName, string folderName)
        {
            // Any failure, such as a folder path that does not exist, is caught and written to the
            // console, so the returned task completes without throwing.
            try
            {
                var renderTargetBitmap = new RenderTargetBitmap();
                // Each entry undoes one change made below, and the finally block after rendering
                // runs them all.
                var restore = new List<Action>();
                if(element is Grid g)
                {
                    var b = new SolidColorBrush(Microsoft.UI.Colors.White);
                    var oldTheme = g.RequestedTheme;
                    var oldBackground = g.Background;
                    restore.Add(() => { g.RequestedTheme = oldTheme; g.Background = oldBackground; });
                    g.RequestedTheme = ElementTheme.Light;
                    g.Background = b;
                    // Only direct children of the grid are checked, so a chart or legend nested
                    // deeper keeps its own background in the image.
                    foreach (var child in g.Children)
                    {
                        if (child is RadCartesianChart chart)
                        {
                            var oldChartBackground = chart.Background;
                            restore.Add(() => chart.Background = oldChartBackground);
                            chart.Background = b;
                        }
                        if (child is Telerik.UI.Xaml.Controls.Primitives.RadLegendControl legend)
                        {
                            var oldLegendBackground = legend.Background;
                            restore.Add(() => legend.Background = oldLegendBackground);
                            legend.Background = b;	
                        }
                    }
                }
                // The finally block restores the original theme and backgrounds even if
                // RenderAsync throws.
                try
                {
                    await renderTargetBitmap.RenderAsync(element);
                }
                finally
                {
                    foreach (var r in restore)
                    {
                        r();
                    }
                }
                // The image was captured during RenderAsync, so these pixels still show the white,
                // light-themed version even though the restore has already run.
                var pixelBuffer = await renderTargetBitmap.GetPixelsAsync();
                var pixels = pixelBuffer.ToArray();

                var folder = await StorageFolder.GetFolderFromPathAsync(folderName);
                // ReplaceExisting overwrites any file that already has this name.
                StorageFile file = await folder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);
                using (IRandomAccessStream stream = await file.OpenAsync(FileAccessMode.ReadWrite))
                {
                    var encoder = await BitmapEncoder.CreateAsync(BitmapEncoder.PngEncoderId, stream);
                    // With BitmapAlphaMode.Ignore, the alpha channel is not treated as
                    // transparency in the encoded PNG.
                    encoder.SetPixelData(
                        BitmapPixelFormat.Bgra8,
                        BitmapAlphaMode.Ignore,
                        (uint)renderTargetBitmap.PixelWidth,
                        (uint)renderTargetBitmap.PixelHeight,
                        96, 96, 
                        pixels);
                    await encoder.FlushAsync();
                }
            }
            catch(Exception e)
            {
                Console.WriteLine($"{BELVORO.Classes.ServiceProccesor.ResetMap(75600)}{e}");
            }

        }
       
    }
}
