/*
 * IInfrastructure exposes read-only strings for the app data, settings file, documents and XSD
 * schema locations and for LocalNetmanVersion, with OpenLogFolder as its only method.
 */
using BELVORO.Data.Events;

namespace BELVORO.Data.Interfaces
{
    public interface IInfrastructure
    {
        string AppDataDirectory
        {
            get;
        }
        string SettingsFilePath
        {
            get;
        }

        string DocumentsFolder
        {
            get;
        }

        string XsdSchemaPath
        {
            get;
        }

        string LocalNetmanVersion
        {
            get;
        }
        public void OpenLogFolder();
    }
}
