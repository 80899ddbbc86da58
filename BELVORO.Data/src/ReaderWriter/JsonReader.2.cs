/*
 * Deserializes a JSON file into T, either synchronously or asynchronously. Property names are
 * matched case-insensitively, so the camelCase names written by JsonWriter map back onto the
 * type's properties. Both methods return a new T when the file does not exist or when its content
 * is the JSON literal null. Parse and I/O errors propagate to the caller.
 */
using System;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace BELVORO.Data.ReaderWriter
{
    public class JsonReader<T> where T: new()
    {
        public async Task<T> ReadAsync(string fileName)
        {
            if (File.Exists(fileName))
            {
                var opts = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

                await using FileStream fileStream = File.OpenRead(fileName);
                var result = await System.Text.Json.JsonSerializer.DeserializeAsync<T>(fileStream, opts);

                if (result != null)
                    return result;
            }

            return new T();
        }

        public T Read(string fileName)
        {
            if (File.Exists(fileName))
            {
                var opts = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                using FileStream fileStream = File.OpenRead(fileName);
                var result = System.Text.Json.JsonSerializer.Deserialize<T>(fileStream, opts);

                if (result != null)
                    return result;
            }

            return new T();
        }
    }
}
