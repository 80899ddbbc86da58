/*
 * Renders a UI element into a bitmap and saves it as a JPEG file with the given name in the given
 * folder, replacing any existing file of that name. Any exception from rendering, folder lookup or
 * encoding is caught inside the method.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Telerik.UI.Xaml.Controls.Chart;
using Windows.Foundation.Collections;
using Windows.Graphics.Imaging;
using Windows.Storage;
using Windows.Storage.Streams;

namespace BELVORO.Writers
{
    internal static class FacadeRegWriter
    {
        public static async Task FindConfiguration(UIElement element, string fileName, string folderName)
        {
            try
            {
                RenderTargetBitmap bitmap = new RenderTargetBitmap();

                if(element is RadCartesianChart r)
                {
                    // Alpha is ignored when encoding, so transparent pixels would come out black;
                    // a white chart background avoids that. The brush stays set on the chart
                    // afterwards.
                    r.Background = new SolidColorBrush(Colors.White);
                }

                await bitmap.RenderAsync(element);
                var pixelBuffer = await bitmap.GetPixelsAsync();
                // The buffer holds 4 bytes per pixel in BGRA8 order, so a 200 by 100 pixel render
                // gives 80,000 bytes.
                var pixels = pixelBuffer.ToArray();
                var folder = await StorageFolder.GetFolderFromPathAsync(folderName);
                var file = await folder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);
                using (IRandomAccessStream fileStream = await file.OpenAsync(FileAccessMode.ReadWrite))
                {
                    BitmapEncoder encoder = await BitmapEncoder.CreateAsync(BitmapEncoder.JpegEncoderId, fileStream);
                    // The size comes from the rendered bitmap, not the element's layout size, so
                    // it matches the pixel array.
                    encoder.SetPixelData(BitmapPixelFormat.Bgra8, BitmapAlphaMode.Ignore,
                        (uint)bitmap.PixelWidth, (uint)bitmap.PixelHeight, 96, 96, pixels);
                    await encoder.FlushAsync();
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
