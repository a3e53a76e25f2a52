/*
 * Tests update checks and downloads, and the opening of a link, against the download site of the
 * services. Files the program opens in the browser are expected in Downloads under the test HOME.
 */
using System.IO.Compression;

using CymeRel.Common;

namespace CymeRel.Tests;

public class UpdateAndHelpTests
{
    private static string WaitForFile(string path)
    {
        // The loop polls up to 100 times at 200 ms each, 20 seconds in all. It then waits another
        // half second so a file still being written can finish, and it returns the path whether or
        // not the file appeared.
        for (var i = 0; i < 100 && !File.Exists(path); i++)
        {
            Thread.Sleep(200);
        }
        Thread.Sleep(500);
        return path;
    }

    [Fact]
    public void UpdateManagerFindsNoUpdateWithoutVersionFile()
    {
        using var home = new TestHome();
        Assert.False(new UpdateManager().UpdateAvailable("https://" + TestHome.StandInHost + "/downloads/no-such-product"));
    }

    [Fact]
    public void ControllerChecksForUpdatesAtMostOnceAWeekAndDownloads()
    {
        using var home = new TestHome();
        home.WriteConfig();
        var controller = new Controller();

        Assert.True(controller.UpdateAvailable);
        // The first read is expected to check and move NextUpdateCheck about a week ahead, so a
        // second read in that week finds no update.
        Assert.False(controller.UpdateAvailable);
        Assert.True(home.ConfigManager.Read()!.NextUpdateCheck > DateTime.Now.AddDays(6));

        controller.DownloadUpdate();
        using var setup = ZipFile.OpenRead(WaitForFile(Path.Combine(home.Downloads, "setup.zip")));
        Assert.NotEmpty(setup.Entries);
    }

    [Fact]
    public void NoUpdateCheckOnceStoredLicenseExpired()
    {
        using var home = new TestHome();
        home.WriteConfig(c => c.License = new License { Expiry = DateTime.Now.AddDays(-1), Signature = Convert.ToBase64String(new byte[128]) });

        Assert.False(new Controller().UpdateAvailable);
        Assert.Equal(default, home.ConfigManager.Read()!.NextUpdateCheck);
    }

    [Fact]
    public void HelpLinkOpensInBrowser()
    {
        using var home = new TestHome();

        UrlHelper.OpenUrl("https://" + TestHome.StandInHost + "/downloads/opc-cymerel/version.txt");

        Assert.Equal("99.0.0", File.ReadAllText(WaitForFile(Path.Combine(home.Downloads, "version.txt"))));
    }
}
