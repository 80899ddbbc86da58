/*
 * database-info.json as the download server publishes it (version, url, created, status), and the
 * outcome of one update run: where the file lies, whether it was downloaded, whether the server
 * could be reached.
 */
using System.Net;
using System.Text.Json.Serialization;

namespace BELVORO.Data.Model
{
    public class DatabaseInfo
    {
        public int Version { get; set; }
        public string Url { get; set; } = string.Empty;
        public DateTime Created { get; set; }

        [JsonPropertyName("status")]
        public HttpStatusCode? LastStatus { get; set; }

        public string? LocalFile { get; set; }
        public bool Updated { get; set; }
        public bool NoInternet { get; set; }
        public DateTime LastAccessed { get; set; }
    }
}
