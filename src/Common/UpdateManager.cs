/*
 * Checks for a newer release by fetching version.txt under a URL prefix and comparing its contents
 * with Constants.Version.
 */
using System;

namespace CymeRel.Common;

internal class UpdateManager
{
    public bool UpdateAvailable(string urlPrefix)
    {
        using var httpClient = new HttpClient();
        HttpResponseMessage result;
        try
        {            
            result = httpClient.Send(new HttpRequestMessage(HttpMethod.Get, urlPrefix + "/version.txt"));
        }
        catch (System.Exception e)
        {
            // Network failures are reported and treated as no update being available.
            Program.Notifier.Notify(e);
            return false;
        }
        using var reader = new StreamReader(result.Content.ReadAsStream());
        var content = reader.ReadToEnd();
        if (result.StatusCode != System.Net.HttpStatusCode.OK)
        {
            return false;
        }
        // Parses text such as "2.1", which compares greater than 2.0.5 because the minor part 1
        // exceeds 0.
        Version latest = new Version(content);
        return latest > Constants.Version;
    }
}
