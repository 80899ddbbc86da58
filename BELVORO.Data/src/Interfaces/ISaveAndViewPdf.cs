/*
 * Writes a finished PDF to a file and opens it for viewing.
 */
namespace BELVORO.Data.Interfaces
{
    public interface ISaveAndViewPdf
    {
        Task SaveAndView(string filename, string resultFilename, MemoryStream stream);
    }
}
