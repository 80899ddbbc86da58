/*
 * Loads an object of type T from a JSON file, either synchronously or asynchronously. When the
 * file is absent or holds JSON null, it falls back to a freshly constructed T. Parse and I/O
 * errors are not caught here and reach the caller.
 */
using System;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace BELVORO.Data.ReaderWriter
{
    public class JsonReader<T>
      where T : new()
    {
        public async Task<T> ReadAsync(string fileName)
        {
            if (File.Exists(fileName))
            {
                // Case-insensitive matching lets the camelCase names written by JsonWriter bind to
                // the properties of T.
                JsonSerializerOptions options = new JsonSerializerOptions {PropertyNameCaseInsensitive = true};
                var stream = File.OpenRead(fileName);
                try
                {
                    T value = await JsonSerializer.DeserializeAsync<T>(stream, options);
                    // A file whose whole content is null deserializes to null, so control falls
                    // through to the new T below.
                    if (value != null)
                        return value;
                }
                finally
                {
                    if (stream != null)
                        await stream.DisposeAsync();
                }
            }
            T result = new T();
            return result;
      }

      public T Read(string fileName)
      {
        if (File.Exists(fileName))
        {
            JsonSerializerOptions options = new JsonSerializerOptions {PropertyNameCaseInsensitive = true};
            var stream = File.OpenRead(fileName);
            try
            {
                T value = JsonSerializer.Deserialize<T>(stream, options);
                if (value != null)
                    return value;
          }
          finally
          {
            stream?.Dispose();
          }
        }
        T result = new T();
        return result;
      }
    }
}
