/*
 * Writes an in-memory PDF to disk, then opens it with the shell's default handler, showing a
 * localized error if the launch fails.
 */
using System.Diagnostics;
using BELVORO.Data.Interfaces;
using Microsoft.UI.Xaml.Controls;

namespace Services;

internal class PdfSaveAndView(IMessageService message, IResourceLoader resourceLoader) : ISaveAndViewPdf {

    private readonly IMessageService _message = message;
    private readonly IResourceLoader _resourceLoader = resourceLoader;

    public async Task SaveAndView(string filename, string fileName, MemoryStream stream){
        // FileMode.Create overwrites any existing file; the using block closes it before the
        // viewer is launched.
        using(var file = new FileStream(filename, FileMode.Create)){
            // ToArray copies the whole buffer, whatever the stream's current position.
            var bytes = stream.ToArray();
            file.Write(bytes);
            file.Flush();
        }

        await LaunchFileAsync(filename);
    }

    private async Task LaunchFileAsync(string fileName){
        // A missing file is skipped silently. Only launch errors are caught here, so write
        // failures reach the caller.
        if(File.Exists(fileName)){
            try{
                Process.Start(new ProcessStartInfo{FileName = fileName, UseShellExecute = true});}
            catch(Exception ex){
                await _message.ShowMessageAsync(_resourceLoader.GetString(@"Error"), ex.Message);
            }
        }
    }

}
