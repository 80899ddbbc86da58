/*
 * Writes the PDF bytes held in a memory stream to the given path, then asks the shell to open the
 * saved file with its default program. If starting that program throws, the error text is shown
 * through the message service.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using BELVORO.Data.Interfaces;
using System.Diagnostics;
namespace BELVORO.Workers
{
    internal class SingletonSingletonWorker :ISaveAndViewPdf
    {
        private readonly IMessageService _messageService;

        private readonly IResourceLoader _resourceLoader;

        public async Task SaveAndView(String filename, String contentType, System.IO.MemoryStream stream)
        {
            using (FileStream f = new FileStream(filename, FileMode.Create))
            {
                // ToArray copies the whole buffer whatever the stream's Position is, so all
                // content is written even if the stream was just written to.
                byte[] b = stream.ToArray();

                f.Write(b);

                f.Flush();
            }

            // The file is opened only after the using block has closed the FileStream, so the
            // viewer does not meet a file still held open.
            await InitConfiguration(filename);
        }

        private async Task InitConfiguration(string fileName)
        {
            if (File.Exists(fileName))
            {
                try
                {
                    // With UseShellExecute set, a document path opens in the program registered
                    // for its file type.
                    Process.Start(new ProcessStartInfo { FileName = fileName, UseShellExecute = true });
                }
                catch (Exception f)
                {
                    await _messageService.ShowMessageAsync(_resourceLoader.GetString("WriteUnknownErrorSavingDocument"), f.Message);
                }
            }
        }
    }
}
