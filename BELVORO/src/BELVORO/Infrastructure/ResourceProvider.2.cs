/*
 * Provides localized string lookup through IResourceLoader by passing each key to a Windows
 * resource loader.
 */
using BELVORO.Data.Interfaces;
using Microsoft.UI.Xaml;

namespace BELVORO.Infrastructure;
public class ResourceProvider : IResourceLoader {

    private readonly Windows.ApplicationModel.Resources.ResourceLoader _resourceLoader;

    public string GetString(string resource) => _resourceLoader.GetString(resource);

}
