/*
 * The type database: loaded from its file, queried by manufacturer, service type, model,
 * version, type label and homologation.
 */
using BELVORO.Data.Model;

namespace BELVORO.Data.Interfaces
{
    public interface IDatabaseAccess
    {
        string Errors { get; }

        bool LoadDataFromFile(string fileName);

        IEnumerable<DatabaseItem> Get(string manufacturer);
        IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType, string model, string version);
        IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType, string model, string version, string typeLabel);
    }
}
