using BELVORO.Data.Interfaces;

namespace BELVORO.Data.Tests;

/// <summary>
/// Answers each resource key with the key itself, so tests can look for the keys in the results.
/// </summary>
public class KeyResourceLoader : IResourceLoader
{
    public string GetString(string resourceName) => resourceName;
}

/// <summary>
/// Records the messages shown and answers every yes/no question with Answer.
/// </summary>
public class RecordingMessageService : IMessageService
{
    public List<(string Title, string Message)> Shown { get; } = new();
    public bool Answer { get; set; } = true;

    public Task ShowMessageAsync(string title, string message)
    {
        Shown.Add((title, message));
        return Task.CompletedTask;
    }

    public Task<bool> ShowYesNoMessageAsync(string title, string message)
    {
        Shown.Add((title, message));
        return Task.FromResult(Answer);
    }
}

/// <summary>
/// Folders under a fresh temporary directory; the schemas come from the test's output folder.
/// </summary>
public class TempInfrastructure : IInfrastructure
{
    public string AppDataDirectory { get; } = Directory.CreateTempSubdirectory("belvoro-").FullName;
    public string SettingsFilePath => Path.Combine(AppDataDirectory, "settings.json");
    public string DocumentsFolder => AppDataDirectory;
    public string XsdSchemaPath => Path.Combine(AppContext.BaseDirectory, "Schemas");
    public string LocalNetmanVersion => string.Empty;
    public void OpenLogFolder() { }
}

/// <summary>
/// Keeps the PDF the program would write and open, and the file name it was given.
/// </summary>
public class SavedPdf : ISaveAndViewPdf
{
    public string? FileName { get; private set; }
    public byte[]? Bytes { get; private set; }

    public Task SaveAndView(string filename, string resultFilename, MemoryStream stream)
    {
        FileName = filename;
        Bytes = stream.ToArray();
        return Task.CompletedTask;
    }
}
