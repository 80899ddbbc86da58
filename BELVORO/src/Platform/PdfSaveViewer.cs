/*
 * Writes an in-memory PDF to the given file and asks the shell to open it in the default viewer.
 * If the launch fails, the exception message is shown through the message service under a
 * localized "Error" title, and the exception does not propagate.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using BELVORO.Data.Interfaces;

namespace Platform;

internal class PdfSaveViewer(IMessageService messageService, IResourceLoader resourceLoader) : ISaveAndViewPdf
{
    private readonly IMessageService _messageService = messageService;
    private readonly IResourceLoader _resourceLoader = resourceLoader;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public async Task SaveAndView(string filename, string resultFilename, MemoryStream stream)
    {
        // FileMode.Create overwrites an existing file, and the using block closes the file before
        // the viewer opens it.
        using (var fileStream = new FileStream(filename, FileMode.Create))
        {
            // ToArray copies the whole buffer no matter where the stream's Position is.
            var data = stream.ToArray();
            fileStream.Write(data);
            fileStream.Flush();
        }

        await OpenFile(filename);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private async Task OpenFile(string fileName)
    {
        // If the file does not exist, nothing is opened and no message is shown.
        if (File.Exists(fileName))
        {
            try
            {
                ProcessStartInfo psi = new()
                {
                    FileName = fileName,
                    UseShellExecute = true,
                };
                Process.Start(psi);
            }
            catch (Exception e)
            {
                await _messageService.ShowMessageAsync(_resourceLoader.GetString("Error"), e.Message);
            }
        }
    }
}
