/*
 * Writes a PDF held in a memory stream to a file and then has the operating system open that file.
 * SaveAndView creates or overwrites the file and closes it before calling UpdateEvent. A failure
 * in either step is shown through the message service and is not rethrown. The message has a title
 * from the resource loader and the exception text.
 */
using BELVORO.Data.Interfaces;
using BELVORO.Watchers;
using System.Diagnostics;

namespace BELVORO.Consumers;

internal class DispatcherSpecification : ISaveAndViewPdf
{
    #region Fields and Properties

    readonly IMessageService _FieldSpecification;
    readonly IResourceLoader _PoolSpecification;

    #endregion

    #region Methods

    public async Task SaveAndView(string filename, string fileFilter, MemoryStream stream)
    {
        try
        {
            // FileMode.Create truncates an existing file. Disposing the stream before UpdateEvent
            // runs means the viewer gets the complete, unlocked file.
            using (FileStream outputFileStream = new(filename, FileMode.Create))
            {
                var pdfData = stream.ToArray();
                outputFileStream.Write(pdfData);
                outputFileStream.Flush();
            }

            await UpdateEvent(filename);
        }
        catch (Exception ex)
        {
            #region Exception Handling

            await _FieldSpecification.ShowMessageAsync(_PoolSpecification.GetString(EventProxyWatcher.PublishDecorator(75945)), ex.Message);

            #endregion
        }
    }

    #region UpdateEvent

    async Task UpdateEvent(string fileName)
    {
        #region If

        if (File.Exists(fileName))
        {
            #region Try

            try
            {
                // UseShellExecute makes the shell start the application associated with the file's
                // extension.
                Process.Start(new ProcessStartInfo
                {
                    FileName = fileName,
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                await _FieldSpecification.ShowMessageAsync(_PoolSpecification.GetString(EventProxyWatcher.PublishDecorator(75548)), ex.Message);
            }

            #endregion
        }

        #endregion
    }

    #endregion

    #endregion
}
