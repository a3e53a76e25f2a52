/*
 * Drives the program's start through ControllerRun to check the window title, the trial status, an
 * ended trial, a stored license whose signature fails, the license switch, and entered license
 * text that fails validation.
 */
using CymeRel.Common;

namespace CymeRel.Tests;

public class StartAndLicenseTests
{
    /// <summary>
    /// This is 128 bytes counting up from 0, in Base64, which the tests use as a signature that
    /// does not match the license fields.
    /// </summary>
    private static readonly string WrongSignature = Convert.ToBase64String(Enumerable.Range(0, 128).Select(i => (byte)i).ToArray());

    [Fact]
    public void MainWindowOpensWithVersionAndTrialStatus()
    {
        using var home = new TestHome();
        using var form = new MainForm();

        Assert.Equal("OPC CymeRel " + Constants.Version.ToString(3), form.Text);
        // With no config in the fresh HOME, a first start is expected to show 21 days left.
        Assert.Equal("TRIAL: 21 days remaining", new Controller().StatusBarMessage());
    }

    [Fact]
    public void TrialThatEndedGoesToTrialExpired()
    {
        using var home = new TestHome();
        // The config ID carries a date. Setting it 51 days back is expected to put the start past
        // the end of the trial.
        home.WriteConfig(c => c.ID = new DateTimeGuid(DateTime.Now.AddDays(-51)).Guid);

        var run = new ControllerRun().Start(State.TrialExpired);

        Assert.Equal("[support@privotia.com](mailto:support@privotia.com)", run.Controller.StatusBarMessage());
    }

    [Fact]
    public void StoredLicenseWithWrongSignatureIsInvalid()
    {
        using var home = new TestHome();
        home.WriteConfig(c => c.License = new License { Name = "A", Email = "a@example.com", Order = "1", Expiry = DateTime.Now.AddYears(1), Signature = WrongSignature });

        var run = new ControllerRun(license: true).Start(State.LicenseInvalid);

        Assert.Equal("[support@privotia.com](mailto:support@privotia.com)", run.Controller.StatusBarMessage());
    }

    [Fact]
    public void LicenseSwitchOpensLicenseEntry()
    {
        using var home = new TestHome();
        home.WriteConfig();

        new ControllerRun(license: true).Start(State.EnterLicense);
    }

    [Theory]
    [InlineData("not a licence")]
    [InlineData("Name: A\nEmail: a@example.com\nOrder: '1'\nExpiry: 2030-01-31 00:00:00\nSignature: WRONG")]
    public void EnteredLicenseThatFailsValidationIsNotSaved(string text)
    {
        using var home = new TestHome();
        home.WriteConfig();
        var run = new ControllerRun(license: true).Start(State.EnterLicense);

        run.Controller.LicenseText = text.Replace("WRONG", WrongSignature);
        // A license that fails validation shows the not-valid message. Ok returns to license entry
        // and Cancel quits, and neither path writes the license to the config.
        run.Fire(TransitionEvent.LicenseEntered, State.LicenseNotValid);
        run.Fire(TransitionEvent.MessageOk, State.EnterLicense);
        run.Fire(TransitionEvent.LicenseEntered, State.LicenseNotValid);
        run.Fire(TransitionEvent.MessageCancel, State.Quit);

        Assert.Null(home.ConfigManager.Read()!.License);
    }
}
