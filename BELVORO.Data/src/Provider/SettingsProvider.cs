/*
 * Wraps the JSON reader and writer for Settings and logs failures through the injected logger.
 * Reads turn a missing file or any caught exception into a new Settings. A failed save is logged
 * and then rethrown, so the caller still sees the error.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using BELVORO.Data.ReaderWriter;
using Microsoft.Extensions.Logging;

namespace BELVORO.Data.Provider
{
    public class SettingsProvider : ISettingsProvider
    {
        private readonly ILogger<SettingsProvider> logger;

        public SettingsProvider(ILogger<SettingsProvider> logger) => this.logger = logger;

        public async Task SaveSettingsAsync(Settings settings, string fileName)
        {
            try
            {
                JsonWriter<Settings> writer = new ReaderWriter.JsonWriter<Settings>();
                await writer.WriteAsync(settings, fileName);
            }
            catch (Exception e)
            {
                logger.LogError("SaveSettingsAsync: {e}", e);
                // A bare throw rethrows the same exception with its original stack trace after
                // logging.
                throw;
            }
        }

        public async Task<Settings> ReadSettingsAsync(string fileName)
        {
            if (File.Exists(fileName))
            {
                try
                {
                    JsonReader<Settings> reader = new ReaderWriter.JsonReader<Settings>();
                    return await reader.ReadAsync(fileName);
                }
                catch (Exception e)
                {
                    // After logging, execution continues past the if and returns defaults, so a
                    // corrupt file reads as a new Settings.
                    logger.LogError("ReadSettingsAsync: {e}", e);
                }
            }
            Settings result = new Settings();
            return result;
        }

        public Settings ReadSettings(string fileName)
        {
            if (!File.Exists(fileName))
                return new Settings();
            try
            {
                JsonReader<Settings> result = new ReaderWriter.JsonReader<Settings>();
                // Read also returns defaults when the file holds JSON null, and any exception it
                // throws lands in the catch below.
                return result.Read(fileName);
            }
            catch (Exception e)
            {
                logger.LogError("ReadSettings: {e}", e);
                return new Settings();
            }
        }
    }
}
