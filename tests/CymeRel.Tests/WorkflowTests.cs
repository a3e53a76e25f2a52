/*
 * Runs the Controller through its states against the services: Veldalin sign-in, OPC settings,
 * adding a pairing, then export and upload, and the next start. Pairing builds each ProjectConfig
 * from the lists the Controller loaded. The other tests cover a refused OPC sign-in, an empty
 * company list, a failed export download, an account without companies and the test switch.
 */
using CymeRel.Common;

namespace CymeRel.Tests;

/// <summary>
/// The workflow from the program's start to the upload, against the stand-ins.
/// </summary>
public class WorkflowTests
{
    /// <summary>
    /// The two projects are found by name with Single, so a name that is missing or that appears
    /// twice fails the test. The company is the one whose projects include the Veldalin name.
    /// </summary>
    private static ProjectConfig Pairing(Controller controller, string opcProject, string veldalinProject, bool baseline = false, bool compress = false)
    {
        var opc = controller.OpcProjects.Single(p => p.Name == opcProject);
        var company = controller.VeldalinCompanies.Single(c => c.Projects.Any(p => p.Name == veldalinProject));
        var veldalin = company.Projects.Single(p => p.Name == veldalinProject);
        return new ProjectConfig
        {
            ConfigurationName = opcProject + " to " + veldalinProject,
            OpcProjectID = opc.ID,
            OpcWorkspaceID = opc.WorkspaceID,
            OpcProjectName = opc.Name,
            VeldalinCompanyID = company.ID,
            VeldalinCompanyName = company.Name,
            VeldalinProjectID = veldalin.ID,
            VeldalinProjectName = veldalin.Name,
            IncludeBaseline = baseline,
            CompressFile = compress,
        };
    }

    [Fact]
    public void ExportsAndUploadsThenNextRunUsesSavedSettings()
    {
        using var home = new TestHome();
        home.WriteConfig();
        var run = ControllerRun.ToAddConfiguration();
        var controller = run.Controller;

        // The test takes a file named authorize in Downloads as the sign-in page opened in the
        // browser.
        Assert.True(File.Exists(Path.Combine(home.Downloads, "authorize")));
        Assert.Equal("site.manager@example.com", controller.VeldalinUserEmail);
        Assert.Equal(new[] { "Archive Store", "Depot Extension", "Harbour Bridge", "Riverside Tower", "School Refit" }, controller.OpcProjects.Select(p => p.Name));
        Assert.Equal(new[] { "Acme Build", "Bolt Civil" }, controller.VeldalinCompanies.Select(c => c.Name));
        Assert.Equal(new[] { "Bridge Works", "Tower Block" }, controller.VeldalinCompanies[0].Projects.Select(p => p.Name));

        var config = Pairing(controller, "Riverside Tower", "Bridge Works", baseline: true, compress: true);
        // No schedule has been uploaded yet, so no summary is expected.
        Assert.Null(controller.LoadVeldalinProjectSummary(config));
        controller.AddProjectConfig(config);
        run.Fire(TransitionEvent.ProjectAdded, State.ProjectExportDone);

        var summary = controller.LoadVeldalinProjectSummary(config)!;
        // The services read this date from the first Project element of the uploaded XML,
        // unzipping it first since CompressFile is set.
        Assert.Equal(new DateTime(2026, 11, 30, 8, 0, 0), summary.DataDate!.Value.DateTime);
        Assert.True(summary.UploadedAt > DateTimeOffset.Now.AddMinutes(-5));

        // The next start signs in with the stored refresh token, not in the browser.
        Directory.Delete(home.Downloads, true);
        var next = new ControllerRun().Start(State.SelectProjectConfiguration);
        Assert.False(Directory.Exists(home.Downloads));
        var saved = next.Controller.ProjectConfigurations.Single();
        Assert.Equal(config.ConfigurationName, saved.ConfigurationName);
        Assert.True(saved.IncludeBaseline && saved.CompressFile);

        next.Controller.RemoveProjectConfig(saved);
        // Removing the only configuration leads back to the add screen and leaves the stored list
        // empty.
        next.Fire(TransitionEvent.RemoveConfigurationSelected, State.AddProjectConfiguration);
        Assert.Empty(home.ConfigManager.Read()!.Projects);
    }

    [Fact]
    public void RefusedOpcSignInReturnsToSettings()
    {
        using var home = new TestHome();
        home.WriteConfig();
        var run = new ControllerRun().Start(State.OpcConfiguration);

        run.Controller.StoreOpcConfig(TestHome.StandInHost, "planner", "wrong");
        // Ok after the not-valid message returns to the OPC settings, so the same run can try
        // again below.
        run.Fire(TransitionEvent.OpcConfigurationEntered, State.OpcConfigurationNotValidMessage);
        run.Fire(TransitionEvent.MessageOk, State.OpcConfiguration);

        // A host whose token endpoint answers Not Found is refused the same way.
        run.Controller.StoreOpcConfig(TestHome.StandInHost + "/none/", "planner", "planner-pass");
        run.Fire(TransitionEvent.OpcConfigurationEntered, State.OpcConfigurationNotValidMessage);
    }

    [Fact]
    public void AddScreenShowsWhenNoCompanyIsLoaded()
    {
        using var home = new TestHome();
        // The shared instance is emptied so the control is shown with no company loaded.
        Controller.Instance.VeldalinCompanies.Clear();
        using var control = new ProjectConfigControl();

        control.Show();

        Assert.True(control.Visible);
    }

    [Fact]
    public void FailedDownloadShowsExportFailed()
    {
        using var home = new TestHome();
        home.WriteConfig();
        var run = ControllerRun.ToAddConfiguration();

        run.Controller.AddProjectConfig(Pairing(run.Controller, "Archive Store", "Ring Road"));
        run.Fire(TransitionEvent.ProjectAdded, State.ExportFailedMessage);
        run.Fire(TransitionEvent.MessageOk, State.Quit);
    }

    [Fact]
    public void AccountWithoutCompaniesEndsInErrorAndClearsTokens()
    {
        using var home = new TestHome();
        home.WriteConfig();
        // The browser sign-in is made to use an account that has no companies; TestHome clears
        // this variable again on Dispose.
        Environment.SetEnvironmentVariable("STUB_BROWSER_LOGIN", "no.company@example.com");
        var run = new ControllerRun().Start(State.OpcConfiguration);
        Assert.NotEqual("", new Veldalin.Tokens().RefreshToken);

        run.Controller.StoreOpcConfig(TestHome.StandInHost, "planner", "planner-pass");
        run.Fire(TransitionEvent.OpcConfigurationEntered, State.ErrorMessage);

        // The error raised while loading companies is expected to clear the refresh token that
        // sign-in stored.
        Assert.Equal("", new Veldalin.Tokens().RefreshToken);
        run.Fire(TransitionEvent.MessageOk, State.Quit);
    }

    [Fact]
    public void TestSwitchRunsThroughTestConnection()
    {
        using var home = new TestHome();
        home.WriteConfig();
        var run = ControllerRun.ToAddConfiguration(test: true);

        // With the test switch, the OPC list is expected to hold the two test projects instead of
        // the account's own.
        Assert.Equal(new[] { "Test Project 1", "Test Project 2" }, run.Controller.OpcProjects.Select(p => p.Name));
        run.Controller.AddProjectConfig(Pairing(run.Controller, "Test Project 1", "Tower Block"));
        run.Fire(TransitionEvent.ProjectAdded, State.ProjectExportDone);
    }
}
