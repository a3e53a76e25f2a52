/*
 * Tests the OPC connection and the Veldalin schedule upload directly, without the controller: a
 * host that cannot form a URI, the baseline an export includes, and an upload made with a token
 * that was never issued.
 */
using System.Xml.Linq;

using CymeRel.Common;

namespace CymeRel.Tests;

public class OpcAndVeldalinTests
{
    [Fact]
    public void HostThatCannotFormUriIsRefusedBeforeAnyRequest()
    {
        using var home = new TestHome();
        // The space in the host is what the test relies on to make a URI impossible.
        Assert.Equal(Opc.AuthenticationStatus.HostUriProblem, new Opc.Connection().Authenticate("bad host", "planner", "planner-pass"));
    }

    [Theory]
    [InlineData(101, 2, "Riverside current")]   // CURRENT before ORIGINAL and others
    [InlineData(102, 1, "Harbour original")]    // ORIGINAL when there is no CURRENT
    [InlineData(103, 1, "Depot first")]         // else the first
    [InlineData(104, 2, "School only")]         // a single baseline whatever its type
    public void ExportIncludesTheChosenBaseline(int projectID, int workspaceID, string baseline)
    {
        using var home = new TestHome();
        var connection = new Opc.Connection();
        Assert.Equal(Opc.AuthenticationStatus.Success, connection.Authenticate(TestHome.StandInHost, "planner", "planner-pass"));
        var file = Path.GetTempFileName();

        var config = new ProjectConfig { OpcProjectID = projectID, OpcWorkspaceID = workspaceID, IncludeBaseline = true };
        Assert.True(connection.ExportProject(config, file));

        var names = XDocument.Load(file).Root!.Elements().Select(p => p.Elements().Single(e => e.Name.LocalName == "Name").Value);
        // The export holds the project first and the baseline as the second Project element, so
        // the second Name is the baseline's.
        Assert.Equal(baseline, names.ElementAt(1));
        File.Delete(file);
    }

    [Fact]
    public void RefusedUploadThrowsNotifiedException()
    {
        using var home = new TestHome();
        var file = Path.GetTempFileName();
        var schedule = new Veldalin.Schedule
        {
            AccessToken = "never-issued",
            ApiHost = TestHome.StandInHost,
            VeldalinCompanyID = "11",
            VeldalinProjectID = "501",
            FilePath = file,
        };

        // The services do not know the token and answer the upload with Not Found; the test
        // expects that refusal to surface as a NotifiedException.
        Assert.Throws<NotifiedException>(() => schedule.Upload());
    }
}
