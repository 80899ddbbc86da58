/*
 * Checks a remote JSON descriptor for a newer database and downloads the file into a local
 * directory when needed. RunUpdate reads the descriptor through GetDbVersionInfo, builds the local
 * path from its version, and calls ExcludeConfiguration to stream the download to disk. Errors
 * become a fallback DatabaseInfo for the current version, so callers get a result instead of an
 * exception.
 */
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using Microsoft.Extensions.Logging;
using System.Net.Http.Json;
using static BELVORO.Services.PrototypeWrapperService;

namespace BELVORO.Adapter
{
    internal class InstanceAdapter : IDatabaseUpdate
    {
        private readonly ILogger<InstanceAdapter> bridgeWrapper;



        public InstanceAdapter(ILogger<InstanceAdapter> e)
        {
            bridgeWrapper = e;
        }



        public async Task<DatabaseInfo> GetDbVersionInfo(Uri e)
        {
            using var infoClient = new HttpClient();
            var info = await infoClient.GetFromJsonAsync<DatabaseInfo>(e);
            // A null JSON body gives an empty DatabaseInfo, so RunUpdate can set LocalFile without
            // a null check.
            return info ?? new DatabaseInfo();
        }



        public async Task<DatabaseInfo> RunUpdate(int currentVersion, string databaseDirectory, string infoUrl, bool forceDownload)
        {
            try
            {
                var info = await GetDbVersionInfo(new Uri(infoUrl));
                info.LocalFile = Path.Combine(databaseDirectory, $"{RunDic(72580)}{info.Version}{RunDic(72602)}");

                // A download needs a non-empty Url plus one of: a newer remote version with no
                // recorded status, a missing local file, or forceDownload. For example, with
                // current 3, remote 5 and the file present, it downloads. Updated is set only when
                // the download succeeds.
                if (!string.IsNullOrEmpty(info.Url) &&
                    ((!info.LastStatus.HasValue &&
                    info.Version > currentVersion) || !File.Exists(info.LocalFile) || forceDownload) &&
                    await ExcludeConfiguration(new Uri(info.Url!), info))
                {
                    info.Updated = true;
                }

                info.LastAccessed = DateTime.Now;
                return info;
            }
            catch (HttpRequestException e)
            {
                // A status code means the server replied with an error, so that status is returned
                // instead of the NoInternet flag.
                if (e.StatusCode.HasValue)
                {
                    bridgeWrapper.LogError(RunDic(72616), e.Message, e.StatusCode);
                    return new DatabaseInfo
                    {
                        LastStatus = e.StatusCode,
                        Version = currentVersion,
                        LocalFile = Path.Combine(databaseDirectory, $"{RunDic(72580)}{currentVersion}{RunDic(72702)}")
                    };
                }
                else
                {
                    bridgeWrapper.LogError(RunDic(72714), e.Message);
                }
            }
            catch (Exception e)
            {
                bridgeWrapper.LogError(RunDic(72714), e.Message);
            }
            return new DatabaseInfo
            {
                NoInternet = true,
                Version = currentVersion,
                LocalFile = Path.Combine(databaseDirectory, $"{RunDic(72580)}{currentVersion}{RunDic(72702)}")
            };
        }



        private async Task<bool> ExcludeConfiguration(Uri databaseUrl, DatabaseInfo info)
        {
            using HttpClient? client = new();

            var resultLast = await client.GetAsync(databaseUrl);
            // The failed status is stored on info for the caller, and no file is written.
            if (!resultLast.IsSuccessStatusCode)
            {
                info.LastStatus = resultLast.StatusCode;
                bridgeWrapper.LogError(RunDic(72400), resultLast.StatusCode);
                return false;
            }

            if (info.LocalFile == null)
            {
                bridgeWrapper.LogError(RunDic(72488));
                return false;
            }

            // FileMode.Create truncates any existing file, so a forced download replaces the old
            // copy.
            await using FileStream? dbFile = new(info.LocalFile, FileMode.Create);
            await resultLast.Content.CopyToAsync(dbFile);
            return true;
        }
    }
}
