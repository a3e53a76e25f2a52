using System.Collections.Concurrent;

using CymeRel.Common;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CymeRel.Tests;

/// <summary>
/// A fresh HOME for one test, so user config and credentials start empty, with the program pointed
/// at the stand-ins of stubs/ that the README's test command starts.
/// </summary>
public sealed class TestHome : IDisposable
{
    public const string StandInHost = "localhost:8443";

    public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "cymerel-test-" + Guid.NewGuid().ToString("N"));

    public TestHome()
    {
        Directory.CreateDirectory(Path);
        Environment.SetEnvironmentVariable("HOME", Path);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", System.IO.Path.Combine(Path, ".config"));
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", System.IO.Path.Combine(Path, ".local", "share"));
        Environment.SetEnvironmentVariable("STUB_BROWSER_LOGIN", null);
    }

    public UserConfigManager ConfigManager { get; } = new UserConfigManager(Constants.CompanyName, Constants.ProductName);

    /// <summary>
    /// Writes the user config the program will read, pointed at the Veldalin stand-in.
    /// </summary>
    public UserConfig WriteConfig(Action<UserConfig>? change = null)
    {
        var config = new UserConfig { VeldalinLoginHost = StandInHost, VeldalinApiHost = StandInHost };
        change?.Invoke(config);
        ConfigManager.Write(config);
        return config;
    }

    public string Downloads => System.IO.Path.Combine(Path, "Downloads");

    public void Dispose()
    {
        // The folder stays: Mono keeps the data protection keys of the first HOME it used.
        Environment.SetEnvironmentVariable("STUB_BROWSER_LOGIN", null);
    }
}

/// <summary>
/// A Controller driven as MainForm drives it, recording every state it enters.
/// </summary>
public sealed class ControllerRun
{
    private readonly BlockingCollection<State> _states = new BlockingCollection<State>();

    public Controller Controller { get; } = new Controller();

    public ControllerRun(bool test = false, bool license = false)
    {
        Controller.Options = new CommandLineOptions { Test = test, License = license };
        Controller.StateChange += _states.Add;
    }

    /// <summary>
    /// Waits for the expected state, failing on any other state that ends a run.
    /// </summary>
    public void WaitFor(State expected, int seconds = 60)
    {
        var deadline = DateTime.Now.AddSeconds(seconds);
        while (_states.TryTake(out var state, deadline - DateTime.Now > TimeSpan.Zero ? deadline - DateTime.Now : TimeSpan.Zero))
        {
            if (state == expected)
            {
                return;
            }
            Assert.False(state == State.ErrorMessage || state == State.Quit || state == State.ExportFailedMessage, $"reached {state} waiting for {expected}");
        }
        Assert.Fail($"{expected} not reached in {seconds} s");
    }

    public ControllerRun Start(State expected)
    {
        Controller.Start();
        WaitFor(expected);
        return this;
    }

    public void Fire(TransitionEvent transitionEvent, State expected)
    {
        Controller.FireTransitionEvent(transitionEvent);
        WaitFor(expected);
    }

    /// <summary>
    /// From a fresh start to the add screen: Veldalin sign-in in the browser, OPC settings entered.
    /// </summary>
    public static ControllerRun ToAddConfiguration(bool test = false)
    {
        var run = new ControllerRun(test).Start(State.OpcConfiguration);
        run.Controller.StoreOpcConfig(TestHome.StandInHost, "planner", "planner-pass");
        run.Fire(TransitionEvent.OpcConfigurationEntered, State.AddProjectConfiguration);
        return run;
    }
}
