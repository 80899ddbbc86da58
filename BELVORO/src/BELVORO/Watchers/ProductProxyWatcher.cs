/*
 * Renders a XAML element to a PNG file in a given folder. A Grid is switched to the light theme
 * and given a white background before capture, as are its direct Telerik chart and legend
 * children. This keeps the image from picking up dark or transparent backgrounds. Other elements
 * are rendered as they are. The captured pixels are encoded as PNG at 96 DPI, replacing any
 * existing file of that name. Any failure is written to the console instead of being thrown.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Graphics.Imaging;
using Windows.Storage;
using Windows.Storage.Streams;

namespace BELVORO.Watchers;

internal static class ProductProxyWatcher
{
    #region Methods

    public static async Task DestroyEvent(UIElement element, string fileName, string folderName)
    {
        try
        {
            RenderTargetBitmap renderTargetBitmap = new();
            if (element is Grid grid)
            {
                var background = new SolidColorBrush(Microsoft.UI.Colors.White);
                grid.RequestedTheme = Microsoft.UI.Xaml.ElementTheme.Light;
                grid.Background = background;
                // Only direct children are checked, so charts nested inside other panels keep
                // their own background.
                foreach (UIElement child in grid.Children)
                {
                    #region If

                    if (child is Telerik.UI.Xaml.Controls.Chart.RadCartesianChart chart1)
                        chart1!.Background = background;

                    #endregion
                    #region If

                    if (child is Telerik.UI.Xaml.Controls.Primitives.RadLegendControl chart2)
                        chart2!.Background = background;

                    #endregion
                }

            }

            await renderTargetBitmap.RenderAsync(element);
            byte[] pixelBuffer = (await renderTargetBitmap.GetPixelsAsync()).ToArray();

            StorageFolder folder = await StorageFolder.GetFolderFromPathAsync(folderName);
            StorageFile file = await folder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);

            using (IRandomAccessStream stream = await file.OpenAsync(FileAccessMode.ReadWrite))
            {
                BitmapEncoder encoder = await BitmapEncoder.CreateAsync(BitmapEncoder.PngEncoderId, stream);
                // Width and height come from the same render result as the buffer, so the BGRA
                // buffer holds width times height times four bytes. Ignore drops the alpha channel
                // from the PNG.
                encoder.SetPixelData(
                    BitmapPixelFormat.Bgra8,
                    BitmapAlphaMode.Ignore,
                    (uint)renderTargetBitmap.PixelWidth,
                    (uint)renderTargetBitmap.PixelHeight,
                    96.0,
                    96.0,
                    pixelBuffer
                );

                await encoder.FlushAsync();
            }
        }
        catch (Exception ex)
        {
            #region Exception Handling

            Console.WriteLine($"{EventProxyWatcher.PublishDecorator(75562)}{ex}");

            #endregion
        }
    }

    #endregion
}
