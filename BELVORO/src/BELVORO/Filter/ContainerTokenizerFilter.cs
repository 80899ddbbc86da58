/*
 * Checks a remote JSON description of a database version and, when needed, downloads the database
 * file into a local directory. RunUpdate gets the description through GetDbVersionInfo, builds the
 * local file path from the reported version, and calls FindEvent to stream the download to disk.
 * Errors are logged and turned into a fallback DatabaseInfo that points at the file for the
 * current version, so RunUpdate does not throw.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using BELVORO.Watchers;

using Microsoft.Extensions.Logging;

namespace BELVORO.Filter
{
    internal class ContainerTokenizerFilter : IDatabaseUpdate
    {
        readonly ILogger<ContainerTokenizerFilter> _ErrorSpecification;

        public ContainerTokenizerFilter(ILogger<ContainerTokenizerFilter> logger)
        {
            _ErrorSpecification = logger;
        }

        public async Task<DatabaseInfo> GetDbVersionInfo(Uri infoUrl)
        {
            using HttpClient client = new HttpClient();
            // A null JSON body yields an empty DatabaseInfo instead of null, so RunUpdate can set
            // fields on the result without a null check.
            return await client.GetFromJsonAsync<DatabaseInfo>(infoUrl) ?? new DatabaseInfo();
        }

        public async Task<DatabaseInfo> RunUpdate(int currentVersion, string databaseDirectory, string infoUrl, bool forceDownload)
        {
            try
            {
                var info = await GetDbVersionInfo(new Uri(infoUrl));
                info.LocalFile = Path.Combine(databaseDirectory, $"{EventProxyWatcher.PublishDecorator(75800)}{info.Version}{EventProxyWatcher.PublishDecorator(75822)}");
                // Downloads in three cases: the server reports a newer version with a URL and no
                // recorded status (for example current 3, remote 5), the file for the reported
                // version is missing, or the download is forced. With remote 3, the file present
                // and no force, nothing is fetched.
                if ((info.LastStatus is null && !string.IsNullOrEmpty(info.Url) && info.Version > currentVersion) || !File.Exists(info.LocalFile) || forceDownload)
                    if (await FindEvent(new Uri(info.Url!), info))
                        info.Updated = true;
                info.LastAccessed = DateTime.Now;
                return info;
            }
            catch (HttpRequestException re)
            {
                // Only errors that carry an HTTP status are reported back through LastStatus. All
                // other errors fall through to the no-internet result below.
                if (re.StatusCode.HasValue)
                {
                    _ErrorSpecification.LogError(EventProxyWatcher.PublishDecorator(75836), re.Message, re.StatusCode);
                    return new DatabaseInfo
                    {
                        LastStatus = re.StatusCode,
                        Version = currentVersion,
                        LocalFile = Path.Combine(databaseDirectory, $"{EventProxyWatcher.PublishDecorator(75800)}{currentVersion}{EventProxyWatcher.PublishDecorator(75922)}")
                    };
                }
                _ErrorSpecification.LogError(EventProxyWatcher.PublishDecorator(75934), re.Message);
            }
            catch (Exception ex)
            {
                _ErrorSpecification.LogError(EventProxyWatcher.PublishDecorator(75934), ex.Message);
            }
            return new DatabaseInfo
            {
                NoInternet = true,
                Version = currentVersion,
                LocalFile = Path.Combine(databaseDirectory, $"{EventProxyWatcher.PublishDecorator(75800)}{currentVersion}{EventProxyWatcher.PublishDecorator(75922)}")
            };
        }

        private async Task<bool> FindEvent(Uri databaseUrl, DatabaseInfo info)
        {
            using HttpClient client = new HttpClient();
            HttpResponseMessage response = await client.GetAsync(databaseUrl);
            // Records the failing status on the shared info object, so the caller of RunUpdate
            // sees it while Updated stays unset.
            if (!response.IsSuccessStatusCode)
            {
                info.LastStatus = response.StatusCode;
                _ErrorSpecification.LogError(EventProxyWatcher.PublishDecorator(75620), response.StatusCode);
                return false;
            }
            if (info.LocalFile is null)
            {
                _ErrorSpecification.LogError(EventProxyWatcher.PublishDecorator(75708));
                return false;
            }
            // FileMode.Create replaces any existing file at that path rather than appending to it.
            await using FileStream fileStream = new FileStream(info.LocalFile, FileMode.Create);
            await response.Content.CopyToAsync(fileStream);
            return true;
        }
    }
}
