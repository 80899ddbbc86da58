/*
 * Contract for reading settings synchronously or asynchronously and saving them, each with an
 * optional file path.
 */
using System.Threading.Tasks;

namespace BELVORO.Data.Interfaces
{
    public interface ISettingsProvider
    {
        public Task<Model.Settings> ReadSettingsAsync(string? fileName = null);
        public Model.Settings ReadSettings(string? fileName = null);
        public Task SaveSettingsAsync(Model.Settings settings, string? fileName = null);
    }
}
