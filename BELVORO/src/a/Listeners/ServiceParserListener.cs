/*
 * Checks a remote JSON description of a database and downloads the database file when it is
 * needed. RunUpdate fetches the description with GetDbVersionInfo, builds the local file path from
 * the directory and version, and calls DownloadDatabase only under the conditions tested below.
 * DownloadDatabase writes any failed HTTP status onto the same DatabaseInfo it was given. Errors
 * come back as a DatabaseInfo for the current version instead of as exceptions.
 */
using BELVORO.Data;
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
namespace a.Listeners;
internal class ServiceParserListener : IDatabaseUpdate
{
	private readonly ILogger<ServiceParserListener> _logger;
	public ServiceParserListener(ILogger<ServiceParserListener> logger)
	{
		_logger = logger;
	}
	public async Task<DatabaseInfo> GetDbVersionInfo(Uri infoUrl)
	{
		using HttpClient httpClient = new();
		// A null JSON body yields an empty DatabaseInfo rather than null, so RunUpdate can set its
		// fields.
		DatabaseInfo items = await httpClient.GetFromJsonAsync<DatabaseInfo>(infoUrl) ?? new DatabaseInfo();
		return items;
	}
	private async Task<bool> DownloadDatabase(Uri databaseUrl, DatabaseInfo info)
	{
		using HttpClient client = new();
		bool result;
		HttpResponseMessage response = await client.GetAsync(databaseUrl);
		// The status is stored on info so RunUpdate's caller can see it, and no file is written.
		if (!response.IsSuccessStatusCode)
		{
			info.LastStatus = response.StatusCode;
			_logger.LogError(BELVORO.Roles.RequestComparator.SetIssuer(77172), response.StatusCode);
			result = false;
		}
		else if (info.LocalFile == null)
		{
			_logger.LogError(BELVORO.Roles.RequestComparator.SetIssuer(77260));
			result = false;
		}
		else
		{
			// FileMode.Create replaces any existing file at that path.
			await using (FileStream destination = new(info.LocalFile, FileMode.Create))
			{
				await response.Content.CopyToAsync(destination);
			}
			result = true;
		}
		return result;
	}
	public async Task<DatabaseInfo> RunUpdate(int currentVersion, string databaseDirectory, string infoUrl, bool forceDownload)
	{
		DatabaseInfo item;
		try
		{
			item = await GetDbVersionInfo(new Uri(infoUrl));
			item.LocalFile = Path.Combine(databaseDirectory, $"{BELVORO.Roles.RequestComparator.SetIssuer(77352)}{item.Version}{BELVORO.Roles.RequestComparator.SetIssuer(77374)}");
			// && binds tighter than ||. With currentVersion 3, remote Version 4 and no LastStatus,
			// it downloads. With Version 3, it downloads only if the file is absent or
			// forceDownload is true. An empty Url blocks the download even when forced.
			if (!string.IsNullOrEmpty(item.Url) && ((item.LastStatus == null && item.Version > currentVersion || !File.Exists(item.LocalFile)) | forceDownload))
			{
				if (await DownloadDatabase(new Uri(item.Url), item))
				{
					item.Updated = true;
				}
			}
			// This is set even when no download ran or the download failed.
			item.LastAccessed = DateTime.Now;
			return item;
		}
		catch (HttpRequestException ex)
		{
			// An HTTP error with a status code returns that status for the current version. Other
			// errors fall through to the NoInternet result below.
			if (ex.StatusCode != null)
			{
				_logger.LogError(BELVORO.Roles.RequestComparator.SetIssuer(77388), ex.Message, ex.StatusCode);
				item = new DatabaseInfo
				{
					LastStatus = ex.StatusCode,
					Version = currentVersion,
					LocalFile = Path.Combine(databaseDirectory, $"{BELVORO.Roles.RequestComparator.SetIssuer(77352)}{currentVersion}{BELVORO.Roles.RequestComparator.SetIssuer(77474)}")
				};
				return item;
			}
			_logger.LogError(BELVORO.Roles.RequestComparator.SetIssuer(77486), ex.Message);
		}
		catch (Exception ex2)
		{
			_logger.LogError(BELVORO.Roles.RequestComparator.SetIssuer(77486), ex2.Message);
		}
		item = new DatabaseInfo
		{
			NoInternet = true,
			Version = currentVersion,
			LocalFile = Path.Combine(databaseDirectory, $"{BELVORO.Roles.RequestComparator.SetIssuer(77352)}{currentVersion}{BELVORO.Roles.RequestComparator.SetIssuer(77474)}")
		};
		return item;
	}
}
