/*
 * Forwards each resource-name lookup unchanged to a Windows ResourceLoader to get a localized
 * string.
 */
using BELVORO.Data.Interfaces;
using Windows.ApplicationModel.Resources;

namespace BELVORO.Infrastructure;

public class ResourceProvider : IResourceLoader
{
    private readonly ResourceLoader _resourceLoader = new();

    public string GetString(string resourceName)
    {
        return _resourceLoader.GetString(resourceName);
    }
}
