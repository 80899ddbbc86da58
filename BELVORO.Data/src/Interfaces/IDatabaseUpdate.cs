/*
 * Fetches the newest type database from the download server when needed.
 */
using BELVORO.Data.Model;

namespace BELVORO.Data.Interfaces
{
    public interface IDatabaseUpdate
    {
        Task<DatabaseInfo?> RunUpdate(int currentVersion, string databaseDirectory, string infoUrl, bool forceDownload);
    }
}
