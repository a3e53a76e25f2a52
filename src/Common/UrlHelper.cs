using System.Diagnostics;

namespace CymeRel.Common;
internal class UrlHelper
{
    public static void OpenUrl(string url)
    {
        // UseShellExecute lets the default browser open the URL; without it, .NET would try to run
        // it as an executable.
        Process.Start(new ProcessStartInfo { FileName = url, UseShellExecute = true });
    }
}
