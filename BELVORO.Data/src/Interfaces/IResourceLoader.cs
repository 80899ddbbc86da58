/*
 * Looks up a localized string by its resource key.
 */
namespace BELVORO.Data.Interfaces
{
    public interface IResourceLoader
    {
        string GetString(string resourceName);
    }
}
