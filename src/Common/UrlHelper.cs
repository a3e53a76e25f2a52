/*
 * Opens a URL in its default handler, using xdg-open on Unix and shell execution elsewhere.
 */
using System.Diagnostics;

namespace CymeRel.Common;
internal class UrlHelper
{
    public static void OpenUrl(string url)
    {
        if (Environment.OSVersion.Platform == PlatformID.Unix) { Process.Start("xdg-open", url); return; }
        Process.Start(new ProcessStartInfo { FileName = url, UseShellExecute = true });
    }
}
