/*
 * Writes the bytes of an in-memory stream to a file and then hands that file to the operating
 * system shell to open. Errors in either step are reported through the message service and are not
 * thrown to the caller.
 */
using System.Diagnostics;
using BELVORO.Data.Interfaces;
using BELVORO.Wrappers;

namespace BELVORO.Wrappers
{
    class SaveAndViewPdf : ISaveAndViewPdf
    {
        private readonly IMessageService _messageService;
        private readonly IResourceLoader _resourceLoader;

        public async Task SaveAndView(string filename,string name, MemoryStream stream)
        {
            try
            {
                // FileMode.Create replaces any existing file at this path.
                using (FileStream outputFileStream = new(filename, FileMode.Create))
                {
                    // ToArray copies the whole stream, whatever its current Position.
                    var buffer = stream.ToArray();
                    outputFileStream.Write(buffer);
                    outputFileStream.Flush();
                }
                // The using block has already closed the file, so the write is complete before the
                // shell opens it.
                await OpenFile(filename);
            }
            catch(Exception ex)
            {
                await _messageService.ShowMessageAsync(_resourceLoader.GetString("Error Creating the file"), ex.Message);

            }
        }

        private async Task OpenFile(string fileName)
        {
            // If the file is missing, nothing is opened and no message is shown.
            if (File.Exists(fileName))
            {
                try
                {
                    // With UseShellExecute set, the application associated with the file type
                    // opens it.
                    Process.Start(new ProcessStartInfo() { FileName = fileName, UseShellExecute = true });
                }
                catch (Exception ex)
                {
                    await _messageService.ShowMessageAsync(_resourceLoader.GetString(BELVORO.Classes.ServiceProccesor.ResetMap(75586)), ex.Message);
                }
            }
        }
    }
}
