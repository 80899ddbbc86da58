/*
 * Loads and saves Settings as JSON files through JsonReader and JsonWriter, creating a new reader
 * or writer on each call, so the logger is the only shared state. Reads are lenient: a missing
 * file or a failed read is logged and replaced by a default Settings object, so callers always get
 * an instance. Saves are strict: errors are logged and then rethrown.
 */
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using BELVORO.Data.ReaderWriter;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Threading.Tasks;

namespace BELVORO.Data.Provider
{
    public class SettingsProvider : ISettingsProvider
    {
        readonly ILogger<SettingsProvider> logger;

        public SettingsProvider(ILogger<SettingsProvider> logger)
        {
            this.logger = logger;
        }

        public async Task SaveSettingsAsync(Settings settings, string? fileName = null)
        {
            try
            {
                var wr = new JsonWriter<Settings>();
                await wr.WriteAsync(settings, fileName);
            }
            catch (Exception e)
            {
                logger.LogError("SaveSettingsAsync: {e}", e);
                // Rethrowing tells the caller the file was not written, unlike the read methods,
                // which swallow errors.
                throw;
            }

            return;
        }

        public async Task<Settings> ReadSettingsAsync(string? fileName = null)
        {
            // File.Exists returns false for a null path, so calling without a file name returns
            // default Settings instead of throwing.
            if (File.Exists(fileName))
            {
                try
                {
                    var r = new JsonReader<Settings>();
                    return await r.ReadAsync(fileName);
                }
                catch (Exception e)
                {
                    logger.LogError("ReadSettingsAsync: {e}", e);
                }
            }

            return new Settings();
        }

        public Settings ReadSettings(string? fileName = null)
        {
            if (File.Exists(fileName))
            {
                try
                {
                    var r = new JsonReader<Settings>();
                    return r.Read(fileName);
                }
                catch (Exception e)
                {
                    logger.LogError("ReadSettings: {e}", e);
                }
            }

            return new Settings();
        }
    }
}
