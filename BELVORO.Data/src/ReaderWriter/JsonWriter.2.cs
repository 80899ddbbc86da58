/*
 * Serializes an object to a file as indented camelCase JSON. File.Create overwrites any existing
 * file, and the stream is disposed once serialization completes.
 */
using System;
using System.Text.Json;
using System.IO;
using System.Threading.Tasks;

namespace BELVORO.Data.ReaderWriter
{
    public class JsonWriter<T>
    {
        public async Task WriteAsync(T anObject, string fileName)
        {
            var opts = new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                WriteIndented = true
            };

            await using FileStream fileStream = File.Create(fileName);
            await System.Text.Json.JsonSerializer.SerializeAsync<T>(fileStream, anObject, opts);
        }
    }
}
