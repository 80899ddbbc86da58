/*
 * Fetches a JSON version description, downloads a newer database file into a given directory when
 * warranted, and returns a DatabaseInfo describing the outcome. RunUpdate drives the flow through
 * GetDbVersionInfo and DownloadDatabase, and turns every failure into a logged fallback result
 * that keeps the caller's current version.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;

namespace DatabaseUpdate
{
    internal class DatabaseUpdater : IDatabaseUpdate
    {
        readonly ILogger<DatabaseUpdater> logger;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DatabaseUpdater(ILogger<DatabaseUpdater> logger)
        {
            this.logger = logger;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<DatabaseInfo> GetDbVersionInfo(Uri infoUrl)
        {
            using var httpClient = new HttpClient();

            // A JSON body of null yields an empty DatabaseInfo rather than null, while a
            // non-success HTTP status throws HttpRequestException for RunUpdate to catch.
            return await httpClient.GetFromJsonAsync<DatabaseInfo>(infoUrl) ?? new();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<DatabaseInfo?> RunUpdate(int currentVersion, string databaseDirectory, string infoUrl, bool forceDownload)
        {
            try
            {
                var info = await GetDbVersionInfo(new Uri(infoUrl));

                // The path follows the server-reported version, so version 7 in directory D gives
                // D/database-7.blob, the same path the existence check reads and the download
                // writes.
                info.LocalFile = Path.Combine(
                    databaseDirectory,
                    $"database-{info.Version}.blob");

                // By the grouping, a download happens when the server gave no status, offers a URL
                // and a newer version (8 over a current 7), or when the local file is missing, or
                // whenever forceDownload is set.
                if ((info.LastStatus == null && !string.IsNullOrEmpty(info.Url) && info.Version > currentVersion
                    || !File.Exists(info.LocalFile)) || forceDownload)
                {
                    if (!string.IsNullOrEmpty(info.Url) && await DownloadDatabase(new Uri(info.Url), info))
                    {
                        info.Updated = true;
                    }
                    else
                    {
                        info.Version = currentVersion;
                        info.LocalFile = Path.Combine(
                            databaseDirectory,
                            $"database-{currentVersion}.blob");
                    }
                }

                info.LastAccessed = DateTime.Now;

                return info;
            }
            catch (HttpRequestException hre)
            {
                // Only errors carrying an HTTP status are reported through LastStatus; status-less
                // ones fall through to the NoInternet result below.
                if (hre.StatusCode is not null)
                {
                    logger.LogError("RunUpdate: {Message}, Status={StatusCode}", hre.Message, hre.StatusCode);

                    return new()
                    {
                        LastStatus = hre.StatusCode,
                        Version = currentVersion,
                        LocalFile = Path.Combine(
                            databaseDirectory,
                            $"database-{currentVersion}.blob"),
                    };
                }
                else
                {
                    logger.LogError("RunUpdate: {Message}", hre.Message);
                }
            }
            catch (Exception e)
            {
                logger.LogError("RunUpdate: {Message}", e.Message);
            }

            // Reached for status-less HTTP errors and for any other exception, including a
            // malformed infoUrl.
            return new()
            {
                NoInternet = true,
                Version = currentVersion,
                LocalFile = Path.Combine(
                    databaseDirectory,
                    $"database-{currentVersion}.blob"),
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        async Task<bool> DownloadDatabase(Uri databaseUrl, DatabaseInfo info)
        {
            using var httpClient = new HttpClient();

            var response = await httpClient.GetAsync(databaseUrl);

            if (!response.IsSuccessStatusCode)
            {
                info.LastStatus = response.StatusCode;

                logger.LogError("DownloadDatabase: failed with {StatusCode}", response.StatusCode);

                return false;
            }

            if (info.LocalFile == null)
            {
                logger.LogError("DownloadDatabase: failed, local file is null");

                return false;
            }

            // FileMode.Create replaces an existing file of the same name, and the stream is closed
            // before true is returned.
            await using (var fileStream = new FileStream(info.LocalFile, FileMode.Create))
            {
                await response.Content.CopyToAsync(fileStream);
            }

            return true;
        }
    }
}
