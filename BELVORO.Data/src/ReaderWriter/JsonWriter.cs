/*
 * Serializes an object to a JSON file with camelCase property names and indented output, replacing
 * any file already at that path.
 */
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace BELVORO.Data.ReaderWriter
{
    public class JsonWriter<T>
    {
      public async Task WriteAsync(T anObject, string fileName)
      {
        JsonSerializerOptions jsonSerializerOptions = new JsonSerializerOptions();
        jsonSerializerOptions.PropertyNamingPolicy = JsonNamingPolicy.CamelCase;
        jsonSerializerOptions.WriteIndented = true;
        JsonSerializerOptions options = jsonSerializerOptions;
        var stream = File.Create(fileName);
        try
        {
          await JsonSerializer.SerializeAsync(stream, anObject, options);
        }
        finally
        {
          // The finally block releases the file handle even when serialization throws, and the
          // exception still propagates.
          if (stream != null)
            await stream.DisposeAsync();
        }
      }
    }
}
