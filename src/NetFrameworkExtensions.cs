/*
 * Supplies blocking HTTP send and read, KeyValuePair deconstruction for foreach, splitting on a
 * whole string, and dictionary lookup with a fallback, each by delegating to an existing API.
 */
namespace CymeRel;

/// <summary>
/// The .NET 5+ calls the code makes that .NET Framework 4.8 lacks, as extension methods.
/// </summary>
internal static class NetFrameworkExtensions
{
    public static HttpResponseMessage Send(this HttpClient client, HttpRequestMessage request)
    {
        // Task.Run moves the await off the caller's synchronization context, so blocking here does
        // not wait on a WinForms UI thread.
        return Task.Run(() => client.SendAsync(request)).GetAwaiter().GetResult();
    }

    public static Stream ReadAsStream(this HttpContent content)
    {
        return Task.Run(() => content.ReadAsStreamAsync()).GetAwaiter().GetResult();
    }

    public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
    {
        key = pair.Key;
        value = pair.Value;
    }

    public static string[] Split(this string value, string separator)
    {
        // Empty entries are kept: "a,,b" split on "," gives three parts.
        return value.Split(new[] { separator }, StringSplitOptions.None);
    }

    public static TValue GetValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
    {
        return dictionary.TryGetValue(key, out var value) ? value : defaultValue;
    }
}
