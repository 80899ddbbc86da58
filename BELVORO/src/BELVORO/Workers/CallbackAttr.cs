/*
 * Fetches a remote JSON description of a database version and, when needed, downloads the zip it
 * points to into a local directory. RunUpdate reads the description through GetDbVersionInfo,
 * decides whether to download, then lets AssetIdentifier stream the file to version_{Version}.zip.
 * HTTP failures that carry a status code return the current version with that status. Any other
 * failure returns the current version marked NoInternet.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

using BELVORO.Data.Model;

using Microsoft.Extensions.Logging;


namespace BELVORO.Workers;

internal class CallbackAttr : BELVORO.Data.Interfaces.IDatabaseUpdate
{
    private readonly ILogger<CallbackAttr> _StatusAttr;
    public CallbackAttr(ILogger<CallbackAttr> e) => _StatusAttr = e;
    public async Task<DatabaseInfo> GetDbVersionInfo(Uri infoUrl)
    {
        using var logService = new HttpClient();

        DatabaseInfo? info = await logService.GetFromJsonAsync<DatabaseInfo>(infoUrl);

        // A null JSON body yields a default DatabaseInfo, so callers never get null.
        return info ?? new();
    }

    public async Task<DatabaseInfo> RunUpdate(int currentVersion, string databaseDirectory, string infoUrl, bool forceDownload)
    {
        DatabaseInfo info;
        try
        {
            info = await GetDbVersionInfo(new Uri(infoUrl));
            info.LocalFile = System.IO.Path.Combine(databaseDirectory, $"version_{info.Version}.zip");

            // && binds tighter than ||, so forceDownload alone triggers a download. Otherwise
            // there must be no prior status, and either a URL plus a newer version (current 3,
            // remote 5) or a missing local file.
            if (info.LastStatus is null && (!string.IsNullOrEmpty(info.Url) && info.Version > currentVersion || !System.IO.File.Exists(info.LocalFile)) || forceDownload)
            {
                if (string.IsNullOrEmpty(info.Url))
                {
                    _StatusAttr.LogError("Update info does not contain a download URL");
                }
                else if (await AssetIdentifier(new Uri(info.Url), info))
                {
                    info.Updated = true;
                }
            }
            // Set on every successful check, even when nothing was downloaded.
            info.LastAccessed = DateTime.Now;
            return info;
        }
        catch (HttpRequestException ex)
        {
            // A status code means the server answered, so this is not treated as a lost
            // connection.
            if (ex.StatusCode.HasValue)
            {
                _StatusAttr.LogError("An error occurred during update: {Message}. Web Status: {StatusCode}", ex.Message, ex.StatusCode);
                DatabaseInfo nonInfo = new()
                {
                    LastStatus = ex.StatusCode,
                    Version = currentVersion,
                    LocalFile = System.IO.Path.Combine(databaseDirectory, $"version_{currentVersion}.zip"),
                };
                return nonInfo;
            }
            else _StatusAttr.LogError("Update execption: {Message}", ex.Message);

        }
        catch (Exception ex)
        {
            _StatusAttr.LogError("Update execption: {Message}", ex.Message);
        }

        // Reached by HTTP errors without a status code and by every other exception.
        DatabaseInfo nonWebInfo = new()
        {
            NoInternet = true,
            Version = currentVersion,
            LocalFile = System.IO.Path.Combine(databaseDirectory, $"version_{currentVersion}.zip")
        };

        return nonWebInfo;
    }

    async Task<bool> AssetIdentifier(Uri databaseUrl, DatabaseInfo info)
    {
        using var httpClient = new HttpClient();
        var response = await httpClient.GetAsync(databaseUrl);
        if (!response.IsSuccessStatusCode)
        {
            // Records the failure on the shared info, so RunUpdate leaves Updated false.
            info.LastStatus = response.StatusCode;
            _StatusAttr.LogError("Unable to check online update info, server replied {StatusCode}", response.StatusCode);
            return false;
        }
        if (info.LocalFile is null)
        {
            _StatusAttr.LogError("LocalFile is null");
            return false;
        }

        // FileMode.Create overwrites an existing zip for the same version.
        await using var fs = new System.IO.FileStream(info.LocalFile, System.IO.FileMode.Create);

        await response.Content.CopyToAsync(fs);
        return true;
    }
}
