/*
 * Checks how the Primavera exporter passes arguments to the utility and how ProjectProperties
 * reads a project file.
 */
namespace CymeRel.Tests;

public class PrimaveraTests
{
    [Fact]
    public void ExporterPassesPasswordWithSpaceAndQuoteWhole()
    {
        using var home = new TestHome();
        var utility = Path.Combine(home.Path, "Primavera.ImportExport.exe");
        // The utility is replaced by a shell script that writes each argument it gets on its own
        // line, so the test can see how the password arrived; chmod makes it runnable, which ties
        // this test to a Unix host.
        File.WriteAllText(utility, "#!/bin/sh\nprintf '%s\\n' \"$@\" > \"$(dirname \"$0\")/arguments\"\n");
        System.Diagnostics.Process.Start("chmod", "+x " + utility).WaitForExit();
        var connection = new Primavera.Connection { Path = home.Path, Alias = "PPM", User = "admin", Password = "pass word\"1" };

        Assert.True(new Primavera.Exporter(connection).Export("P1", "P2", "out.xml", "out.log"));

        Assert.Contains("/password=pass word\"1", File.ReadAllLines(Path.Combine(home.Path, "arguments")));
    }

    [Fact]
    public void ProjectPropertiesKeepsChildAfterEmptyElement()
    {
        using var home = new TestHome();
        var file = Path.Combine(home.Path, "project.xml");
        // The empty Id comes right before Name, which must still be read.
        File.WriteAllText(file, "<APIBusinessObjects><Project><Id/><Name>Riverside Tower</Name></Project></APIBusinessObjects>");
        var properties = new Primavera.ProjectProperties();

        properties.Read(file);

        Assert.Equal("Riverside Tower", properties["Name"]);
    }
}
