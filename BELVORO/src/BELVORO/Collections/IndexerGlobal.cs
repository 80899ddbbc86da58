/*
 * Writes the whole contents of an in-memory stream to a file, overwriting any existing file, then
 * asks the operating system shell to open that file. If starting the viewer throws, the exception
 * message is shown through the message service, with a title read from the resource loader.
 */
using System.Diagnostics;
using System.IO;
using BELVORO.Data.Interfaces;
using BELVORO.Roles;

namespace BELVORO.Collections;

internal class IndexerGlobal(IMessageService _messageService, IResourceLoader _resourceLoader) : ISaveAndViewPdf
{
    public async Task SaveAndView(string filename, string folderName, MemoryStream stream)
    {
        using (var fileStream = new FileStream(filename, FileMode.Create))
        {
            // ToArray copies the entire buffer whatever the stream's current Position, so callers
            // need not rewind the stream after writing to it.
            var bytesInStream = stream.ToArray();
            fileStream.Write(bytesInStream);
            fileStream.Flush();
        }

        // The file stream is disposed before this call, so the complete file is on disk when the
        // viewer opens it.
        await OpenFile(filename);
    }

    private async Task OpenFile(string fileName)
    {
        if (File.Exists(fileName))
        {
            int num;
            Exception error = null;
            try
            {
                // UseShellExecute lets the shell pick the application registered for the file's
                // extension instead of running the file directly.
                var info = new ProcessStartInfo { FileName = fileName, UseShellExecute = true };
                Process.Start(info);
                num = 0;
            }
            catch (Exception e)
            {
                error = e;
                num = 1;
            }

            if (num == 1)
            {
                await _messageService.ShowMessageAsync(_resourceLoader.GetString(RequestComparator.SetIssuer(77100)), error.Message);
            }
        }
    }
}
