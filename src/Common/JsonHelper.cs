/*
 * Small JSON utilities: one reads an HTTP response body synchronously into a string-keyed
 * dictionary, the other writes any object as indented JSON to a file.
 */
using System.Text.Json;

namespace CymeRel.Common;

public class JsonHelper
{
    public static Dictionary<string, object> ToJson(HttpResponseMessage response)
    {
        StreamReader reader = new StreamReader(response.Content.ReadAsStream());
        string content = reader.ReadToEnd();
        // Values arrive as JsonElement, and a body of literal null throws.
        return JsonSerializer.Deserialize<Dictionary<string, object>>(content) ?? throw new Exception();
    }

    public static void WriteToFile(string file, object value)
    {
        using var stream = File.Create(file);
        JsonSerializer.Serialize(stream, value, new JsonSerializerOptions { WriteIndented = true });
    }
}
