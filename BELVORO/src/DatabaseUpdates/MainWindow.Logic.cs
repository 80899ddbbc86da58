/*
 * Fetches a JSON description of the newest database over HTTP, downloads the matching blob into a
 * local directory when needed, and reports the outcome as a DatabaseInfo; two WinUI binding
 * converters turn booleans into brushes or visibility. RunUpdate calls GetDbVersionInfo, sets
 * LocalFile from the reported version, then calls DownloadDatabase, which writes to that LocalFile
 * path. Errors caught in RunUpdate become a DatabaseInfo pointing at the current version's file,
 * marked with either the HTTP status or NoInternet.
 */
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;

using Microsoft.Extensions.Logging;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;

using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace DatabaseUpdates {
    internal class DatabaseUpdater : IDatabaseUpdate
    {
        private readonly ILogger<DatabaseUpdater> logger;

        public DatabaseUpdater(ILogger<DatabaseUpdater> logger) {
            this.logger = logger;
        }

        public async Task<DatabaseInfo> GetDbVersionInfo(Uri infoUrl)
        {
            using var client = new HttpClient();
            // A JSON body of null yields an empty DatabaseInfo instead of a null result.
            return await client.GetFromJsonAsync<DatabaseInfo>(infoUrl) ?? new DatabaseInfo();
        }

        public async Task<DatabaseInfo> RunUpdate(int currentVersion, string databaseDirectory, string infoUrl, bool forceDownload)
        {
            try
            {
                DatabaseInfo databaseInfo = await GetDbVersionInfo(new Uri(infoUrl));
                // For example, version 7 and directory D give D/database-7.blob, which is where
                // DownloadDatabase writes.
                databaseInfo.LocalFile = Path.Combine(databaseDirectory, $"database-{databaseInfo.Version}.blob");
                HttpStatusCode? lastStatus = databaseInfo.LastStatus;
                // The non-short-circuit | binds tighter than &&, so the download runs only when
                // the combined condition is true. The condition holds when no status is recorded,
                // a Url is present and the server version is newer (current 5, server 6), or when
                // the local file is missing, or when forceDownload is set. Updated becomes true
                // only if the download succeeds.
                if (((!lastStatus.HasValue && !string.IsNullOrEmpty(databaseInfo.Url) && databaseInfo.Version > currentVersion) || !File.Exists(databaseInfo.LocalFile)) | forceDownload && await DownloadDatabase(new Uri(databaseInfo.Url), databaseInfo))
                    databaseInfo.Updated = true;
                // LastAccessed is set on this path whether or not a download happened.
                databaseInfo.LastAccessed = DateTime.Now;
                return databaseInfo;
            }
            catch (HttpRequestException ex)
            {
                HttpStatusCode? statusCode = ex.StatusCode;
                // A status code here means the server answered with an error, for example for the
                // info URL. The caller gets that status and falls back to the current version's
                // file.
                if (statusCode.HasValue)
                {
                    logger.LogError("RunUpdate: {Message}, Status={StatusCode}", ex.Message, ex.StatusCode);
                    return new DatabaseInfo
                    {
                        LastStatus = ex.StatusCode,
                        Version = currentVersion,
                        LocalFile = Path.Combine(databaseDirectory, $"database-{currentVersion}.blob")
                    };
                }
                // With no status, such as a failed connection, control falls through to the
                // NoInternet result.
                logger.LogError("RunUpdate: {Message}", ex.Message);
            }
            catch (Exception ex2)
            {
                // Any other exception, such as a malformed URI, bad JSON or a file error, also
                // ends in the NoInternet result.
                logger.LogError("RunUpdate: {Message}", ex2.Message);
            }
            return new DatabaseInfo
            {
                NoInternet = true,
                Version = currentVersion,
                LocalFile = Path.Combine(databaseDirectory, $"database-{currentVersion}.blob")
            };
        }

        private async Task<bool> DownloadDatabase(Uri databaseUrl, DatabaseInfo info)
        {
            using var client = new HttpClient();
            HttpResponseMessage response = await client.GetAsync(databaseUrl);
            // A failed status does not throw here. It is stored in info.LastStatus so RunUpdate's
            // caller sees it in the returned object.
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
            // FileMode.Create overwrites an existing file for the same version.
            await using FileStream fileStream = new FileStream(info.LocalFile, FileMode.Create);
            await response.Content.CopyToAsync(fileStream);
            return true;
        }
    }
}

namespace BELVORO.Converter {
    /// <summary>
    /// Returns a brush whose color defaults to Transparent for true and Red for false. A
    /// "true;false" parameter can override either color.
    /// </summary>
    public sealed class BooleanToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Windows.UI.Color trueColor = Colors.Transparent;
            Windows.UI.Color falseColor = Colors.Red;
            if (parameter != null)
            {
                string text = parameter.ToString();
                if (!string.IsNullOrEmpty(text))
                {
                    // "Green;Gray" sets both colors, while ";Blue" keeps Transparent for true.
                    // Parts after the second are ignored.
                    string[] array = text.Split(';');
                    int count = array.Length;
                    if (count > 0 && !string.IsNullOrEmpty(array[0]))
                    {
                        trueColor = ColorFromName(array[0]);
                    }
                    if (count > 1 && !string.IsNullOrEmpty(array[1]))
                    {
                        falseColor = ColorFromName(array[1]);
                    }
                }
            }
            return new SolidColorBrush((bool)value ? trueColor : falseColor);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting a brush back always yields false.
            return false;
        }

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // WinUI calls this language-based overload. The culture passed on is not used by the
            // conversion.
            return Convert(value, targetType, parameter, CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            return ConvertBack(value, targetType, parameter, CultureInfo.InvariantCulture);
        }

        public static Windows.UI.Color ColorFromName(string name)
        {
            // The name is parsed the way a XAML color attribute is, so named colors and hex forms
            // such as "#FF00FF00" both work.
            return (Windows.UI.Color)Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(Windows.UI.Color), name);
        }
    }

    public sealed class BooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool visibleWhen = true;
            if (parameter != null)
            {
                // The parameter selects which boolean shows the element, so "False" inverts the
                // mapping. A string parameter other than True or False throws a FormatException.
                visibleWhen = System.Convert.ToBoolean(parameter);
            }
            return (bool)value == visibleWhen ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Visible maps to true, and anything else, including non-Visibility values, maps to
            // false. The result is inverted when the parameter is false, mirroring Convert.
            bool result = value is Visibility && (Visibility)value == Visibility.Visible;
            if (parameter != null && !System.Convert.ToBoolean(parameter))
            {
                result = !result;
            }
            return result;
        }

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            return Convert(value, targetType, parameter, CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            return ConvertBack(value, targetType, parameter, CultureInfo.InvariantCulture);
        }
    }
}
