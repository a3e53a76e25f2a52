/*
 * Runs the app as a Stateless state machine, where the UI fires transition events and states with
 * entry work run a Perform method on a thread-pool task that fires the next event when done. The
 * usual path checks the license or trial in Start, authenticates with Veldalin, then with OPC, and
 * loads data from both. It then lets the user pick or add a project configuration, exports the OPC
 * project to a temp file, authenticates again and uploads that file. User config, OPC credentials
 * and Veldalin tokens each persist through their own store, and an exception in entry work ends in
 * ErrorMessage.
 */
using Meziantou.Framework.Win32;

using Stateless;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

using CymeRel.Common;

namespace CymeRel
{
  public class Controller
  {
    /// <summary>
    /// Shared instance used by the UI; creating it reads the user config and validates any stored
    /// license.
    /// </summary>
    public static Controller Instance { get; } = new Controller();
    public CommandLineOptions Options { get; set; } = new CommandLineOptions();

    /// <summary>
    /// Set by LicenseControl just before it fires LicenseEntered; PerformValidateLicense reads it
    /// on entering ValidateLicense.
    /// </summary>
    public string LicenseText { get; set; } = string.Empty;

    /// <summary>
    /// Target of export and upload; AddProjectConfig sets it, and PerformOpcExport and
    /// PerformVeldalinScheduleUpload read it.
    /// </summary>
    public ProjectConfig SelectedProjectConfig { get; set; } = new ProjectConfig();

    public readonly List<ProjectConfig> SelectedProjectConfigs = new List<ProjectConfig>();

    private readonly UserConfigManager _userConfigManager = new UserConfigManager(Constants.CompanyName, Constants.ProductName);

    private readonly StateMachine<State, TransitionEvent> _sm;

    private readonly UserConfig _userConfig;

    private readonly Opc.Credentials _opcCredentials;

    private readonly Veldalin.Tokens _veldalinTokens;

    /// <summary>
    /// Computed once in the constructor; a license saved later by PerformValidateLicense does not
    /// change it in this instance.
    /// </summary>
    private readonly bool _licenseValid = false;

    private Opc.IConnection? _opcConnection = null;
    /// <summary>
    /// Created on first use and then kept, so Options must be assigned before any Perform method
    /// touches OPC; the --test switch selects Opc.TestConnection.
    /// </summary>
    private Opc.IConnection OpcConnection
    {
      get
      {
        if (_opcConnection == null)
        {
          _opcConnection = Options.Test ? new Opc.TestConnection() : new Opc.Connection();
        }
        return _opcConnection;
      }
    }

    public string VeldalinUserEmail => _userConfig.VeldalinUserEmail;

    public string OpcUrl => _userConfig.OpcUrl;

    public string OpcUser => _opcCredentials.User;

    public string OpcPassword => _opcCredentials.Password;

    /// <summary>
    /// Written by PerformOpcExport and read by PerformVeldalinScheduleUpload, so the export state
    /// must run before the import state in the same session.
    /// </summary>
    private string ExportFile = string.Empty;

    public readonly List<Opc.Project> OpcProjects = new List<Opc.Project>();

    public List<ProjectConfig> ProjectConfigurations => _userConfig.Projects;

    public readonly List<Veldalin.Company> VeldalinCompanies = new List<Veldalin.Company>();

    /// <summary>
    /// The empty handler means raising it never meets null; since most events are fired from
    /// Perform methods on thread-pool tasks, handlers can run off the UI thread.
    /// </summary>
    public event StateChangeEvent StateChange = x => { };

    /// <summary>
    /// TimeSpan.Days truncates, so 25.5 days elapsed gives 21 - 25 = -4 (expired) and 20.9 days
    /// gives 21 - 20 = 1.
    /// </summary>
    private int TrialRemainingDays => Constants.TrialDays - (DateTime.Now - new DateTimeGuid(_userConfig.ID).DateTime).Days;

    public Controller()
    {
      // Read first because _licenseValid and TrialRemainingDays both depend on this config.
      _userConfig = _userConfigManager.Read();
      _opcCredentials = new Opc.Credentials();
      _veldalinTokens = new Veldalin.Tokens();
      _licenseValid = _userConfig.License != null && new LicenseManager().ValidateLicense(_userConfig.License);

      // Starts in Ready, where Start picks the first event.
      _sm = new StateMachine<State, TransitionEvent>(State.Ready);
      _sm.OnTransitioned(x => StateChange(x.Destination));

      _sm.Configure(State.Ready)
          .Permit(TransitionEvent.StartVeldalinAuthentication, State.VeldalinAuthentication)
          .Permit(TransitionEvent.StartLicense, State.EnterLicense)
          .Permit(TransitionEvent.StartLicenseInvalid, State.LicenseInvalid)
          .Permit(TransitionEvent.StartVersionNotLicensed, State.VersionNotLicensed)
          .Permit(TransitionEvent.StartTrialExpired, State.TrialExpired)
          .Permit(TransitionEvent.ErrorOccurred, State.ErrorMessage);

      _sm.Configure(State.EnterLicense)
          .Permit(TransitionEvent.LicenseEntered, State.ValidateLicense)
          .Permit(TransitionEvent.ErrorOccurred, State.ErrorMessage);

      _sm.Configure(State.TrialExpired)
          .Permit(TransitionEvent.LicenseEntered, State.ValidateLicense)
          .Permit(TransitionEvent.ErrorOccurred, State.ErrorMessage);

      _sm.Configure(State.LicenseInvalid)
          .Permit(TransitionEvent.LicenseEntered, State.ValidateLicense)
          .Permit(TransitionEvent.ErrorOccurred, State.ErrorMessage);

      _sm.Configure(State.VersionNotLicensed)
          .Permit(TransitionEvent.LicenseEntered, State.ValidateLicense)
          .Permit(TransitionEvent.ErrorOccurred, State.ErrorMessage);

      // This and every later state with entry work runs it through Invoke, and each of them
      // permits ErrorOccurred, which HandleException fires on an exception.
      _sm.Configure(State.ValidateLicense)
          .OnEntry(() => Invoke(PerformValidateLicense))
          .Permit(TransitionEvent.LicenseValidated, State.LicenseValid)
          .Permit(TransitionEvent.LicenseNotValidated, State.LicenseNotValid)
          .Permit(TransitionEvent.ErrorOccurred, State.ErrorMessage);

      // A successfully entered license leads to Quit rather than on into authentication.
      _sm.Configure(State.LicenseValid)
          .Permit(TransitionEvent.MessageOk, State.Quit);

      _sm.Configure(State.LicenseNotValid)
          .Permit(TransitionEvent.MessageOk, State.EnterLicense)
          .Permit(TransitionEvent.MessageCancel, State.Quit);

      // A failed OPC login loops through OpcConfigurationNotValidMessage, OK, OpcConfiguration and
      // newly entered settings back to here until Authenticate reports Success.
      _sm.Configure(State.OpcAuthentication)
          .OnEntry(() => Invoke(PerformOpcAuthentication))
          .Permit(TransitionEvent.OpcNotConfigured, State.OpcConfiguration)
          .Permit(TransitionEvent.OpcConfigurationNotValid, State.OpcConfigurationNotValidMessage)
          .Permit(TransitionEvent.OpcAuthenticated, State.LoadOpcData)
          .Permit(TransitionEvent.ErrorOccurred, State.ErrorMessage);

      _sm.Configure(State.OpcConfiguration)
          .Permit(TransitionEvent.OpcConfigurationEntered, State.OpcAuthentication);

      _sm.Configure(State.OpcConfigurationNotValidMessage)
          .Permit(TransitionEvent.MessageOk, State.OpcConfiguration);

      // The same authentication runs again before import. VeldalinAuthenticated leads to
      // OpcAuthentication here but to VeldalinImport there, so the method must not assume its
      // caller.
      _sm.Configure(State.VeldalinAuthentication)
          .OnEntry(() => Invoke(PerformVeldalinAuthentication))
          .Permit(TransitionEvent.VeldalinAuthenticated, State.OpcAuthentication)
          .Permit(TransitionEvent.ErrorOccurred, State.ErrorMessage);

      _sm.Configure(State.LoadOpcData)
          .OnEntry(() => Invoke(PerformLoadOpcData))
          .Permit(TransitionEvent.OpcDataLoaded, State.LoadVeldalinData)
          .Permit(TransitionEvent.OpcDataLoadFailed, State.ErrorMessage)
          .Permit(TransitionEvent.ErrorOccurred, State.ErrorMessage);

      _sm.Configure(State.LoadVeldalinData)
          .OnEntry(() => Invoke(PerformLoadVeldalinData))
          .Permit(TransitionEvent.VeldalinDataLoaded, State.ProjectConfiguration)
          .Permit(TransitionEvent.ErrorOccurred, State.ErrorMessage);

      _sm.Configure(State.ProjectConfiguration)
          .OnEntry(() => Invoke(PerformProjectConfiguration))
          .Permit(TransitionEvent.ProjectConfigurationsPresent, State.SelectProjectConfiguration)
          .Permit(TransitionEvent.ProjectConfigurationsAbsent, State.AddProjectConfiguration)
          .Permit(TransitionEvent.ErrorOccurred, State.ErrorMessage);

      // Removing a configuration returns to ProjectConfiguration, which sends the user to
      // AddProjectConfiguration once the list is empty.
      _sm.Configure(State.SelectProjectConfiguration)
          .Permit(TransitionEvent.NewConfigurationSelected, State.AddProjectConfiguration)
          .Permit(TransitionEvent.ExportConfigurationSelected, State.OpcExport)
          .Permit(TransitionEvent.RemoveConfigurationSelected, State.ProjectConfiguration)
          .Permit(TransitionEvent.ErrorOccurred, State.ErrorMessage);

      _sm.Configure(State.AddProjectConfiguration)
          .Permit(TransitionEvent.ProjectAdded, State.OpcExport)
          .Permit(TransitionEvent.ErrorOccurred, State.ErrorMessage);

      _sm.Configure(State.OpcExport)
          .OnEntry(() => Invoke(PerformOpcExport))
          .Permit(TransitionEvent.OpcExportComplete, State.VeldalinImportAuthentication)
          .Permit(TransitionEvent.OpcExportFailed, State.ExportFailedMessage)
          .Permit(TransitionEvent.ErrorOccurred, State.ErrorMessage);

      _sm.Configure(State.VeldalinImportAuthentication)
          .OnEntry(() => Invoke(PerformVeldalinAuthentication))
          .Permit(TransitionEvent.VeldalinAuthenticated, State.VeldalinImport)
          .Permit(TransitionEvent.ErrorOccurred, State.ErrorMessage);

      _sm.Configure(State.VeldalinImport)
          .OnEntry(() => Invoke(PerformVeldalinScheduleUpload))
          .Permit(TransitionEvent.ImportComplete, State.ProjectExportDone)
          .Permit(TransitionEvent.ErrorOccurred, State.ErrorMessage);

      _sm.Configure(State.ExportFailedMessage)
          .Permit(TransitionEvent.MessageOk, State.Quit);

      _sm.Configure(State.ErrorMessage)
          .Permit(TransitionEvent.MessageOk, State.Quit);
    }

    /// <summary>
    /// Checks run in order and the first match wins: a stored but invalid license, a license
    /// expiring before this build's date, an expired trial with no license, the --license switch,
    /// otherwise normal authentication. So a stored license skips the trial check, and --license is
    /// ignored when an earlier check matches.
    /// </summary>
    public void Start()
    {
      if (_userConfig.License != null && !_licenseValid)
      {
        FireTransitionEvent(TransitionEvent.StartLicenseInvalid);
        return;
      }

      if (_userConfig.License != null && _userConfig.License.Expiry < Constants.BuildDate)
      {
        FireTransitionEvent(TransitionEvent.StartVersionNotLicensed);
        return;
      }

      if (TrialRemainingDays <= 0 && _userConfig.License == null)
      {
        FireTransitionEvent(TransitionEvent.StartTrialExpired);
        return;
      }

      if (Options.License)
      {
        FireTransitionEvent(TransitionEvent.StartLicense);
        return;
      }

      FireTransitionEvent(TransitionEvent.StartVeldalinAuthentication);
    }

    private delegate void TargetMethod();

    /// <summary>
    /// The entry action returns without waiting for the work; the continuation only handles faults,
    /// passing the task's AggregateException to HandleException.
    /// </summary>
    private void Invoke(TargetMethod x)
    {
      Task.Run(() => x.Invoke()).ContinueWith(t =>
      {
        if (t.IsFaulted)
        {
          HandleException(t.Exception);
        }
      });
    }

    private void HandleException(Exception? ex)
    {
      if (ex == null)
      {
        return;
      }

      // The error is reported first, then ErrorOccurred moves to ErrorMessage, whose only exit is
      // MessageOk to Quit.
      Program.Notifier.Notify(ex);
      FireTransitionEvent(TransitionEvent.ErrorOccurred);
    }

    /// <summary>
    /// Stateless throws InvalidOperationException when the current state does not permit the event,
    /// so callers fire only events valid for the state being shown.
    /// </summary>
    public void FireTransitionEvent(TransitionEvent transitionEvent)
    {
      _sm.Fire(transitionEvent);
    }

    /// <summary>
    /// Saves the whole user config after the add and makes the new entry the one export and upload
    /// will use.
    /// </summary>
    public void AddProjectConfig(ProjectConfig projectConfig)
    {
      _userConfig.Projects.Add(projectConfig);
      _userConfigManager.Write(_userConfig);
      SelectedProjectConfig = projectConfig;
    }

    /// <summary>
    /// Only the stored list changes; SelectedProjectConfig keeps whatever it held.
    /// </summary>
    public void RemoveProjectConfig(ProjectConfig projectConfig)
    {
      _userConfig.Projects.Remove(projectConfig);
      _userConfigManager.Write(_userConfig);
    }

    /// <summary>
    /// The URL goes into the user config file, while user and password are saved separately through
    /// Opc.Credentials.
    /// </summary>
    public void StoreOpcConfig(string url, string user, string password)
    {
      _userConfig.OpcUrl = url;
      _userConfigManager.Write(_userConfig);
      _opcCredentials.User = user;
      _opcCredentials.Password = password;
      _opcCredentials.Save();
    }

    public void MessageOK()
    {
      FireTransitionEvent(TransitionEvent.MessageOk);
    }

    public void MessageCancel()
    {
      FireTransitionEvent(TransitionEvent.MessageCancel);
    }

    /// <summary>
    /// The getter has side effects: when a check is due it moves NextUpdateCheck seven days ahead
    /// and saves it before calling UpdateManager, so a failed check still waits a week. No check
    /// runs once a stored license has passed its expiry.
    /// </summary>
    public bool UpdateAvailable
    {
      get
      {
        if (DateTime.Now < _userConfig.NextUpdateCheck || (_userConfig.License != null && DateTime.Now > _userConfig.License.Expiry))
        {
          return false;
        }

        _userConfig.NextUpdateCheck = DateTime.Now.AddDays(7);
        _userConfigManager.Write(_userConfig);

        return new UpdateManager().UpdateAvailable(Constants.DownloadUrlPrefix);
      }
    }

    public void DownloadUpdate()
    {
      // Uses cmd's start command to open the download address with the system's default handler,
      // without a console window.
      Process.Start(new ProcessStartInfo("cmd", $"/c start {Constants.DownloadUrlPrefix}/setup.zip") { CreateNoWindow = true });
    }

    private void PerformOpcExport()
    {
      // For example, OpcProjectID 42 with CompressFile set gives connector-42.zip in the temp
      // folder, and 42 without it gives connector-42.xml.
      var exportFileExtension = SelectedProjectConfig.CompressFile ? "zip" : "xml";
      ExportFile = Path.Combine(Path.GetTempPath(), $"connector-{SelectedProjectConfig.OpcProjectID}.{exportFileExtension}");
      var result = OpcConnection.ExportProject(SelectedProjectConfig, ExportFile);
      // A false result goes to ExportFailedMessage and then Quit, not to ErrorMessage.
      var transitionEvent = result ? TransitionEvent.OpcExportComplete : TransitionEvent.OpcExportFailed;
      FireTransitionEvent(transitionEvent);
    }

    private void PerformLoadVeldalinData()
    {
      var data = new Veldalin.Data() {
        AccessToken = _veldalinTokens.AccessToken,
        ApiHost = _userConfig.VeldalinApiHost,
      };
      data.Load(VeldalinCompanies);

      // No companies counts as an error: the stored tokens are cleared, the exception is reported,
      // and ErrorOccurred is fired directly instead of thrown.
      if (VeldalinCompanies.Count == 0)
      {
        _veldalinTokens.Clear();
        Program.Notifier.Notify(new Veldalin.NoCompaniesException());
        FireTransitionEvent(TransitionEvent.ErrorOccurred);
        return;
      }

      FireTransitionEvent(TransitionEvent.VeldalinDataLoaded);
    }

    private void PerformProjectConfiguration()
    {
      var transitionEvent = _userConfig.Projects.Count == 0 ? TransitionEvent.ProjectConfigurationsAbsent : TransitionEvent.ProjectConfigurationsPresent;
      FireTransitionEvent(transitionEvent);
    }

    private void PerformLoadOpcData()
    {
      // LoadProjects fills the shared OpcProjects list; false leads to ErrorMessage just as an
      // exception would.
      var result = OpcConnection.LoadProjects(OpcProjects);
      var transitionEvent = result ? TransitionEvent.OpcDataLoaded : TransitionEvent.OpcDataLoadFailed;
      FireTransitionEvent(transitionEvent);
    }

    private void PerformVeldalinScheduleUpload()
    {
      // Uses the token from the authentication state that ran just before, and the file
      // PerformOpcExport wrote.
      var schedule = new Veldalin.Schedule() {
        AccessToken = _veldalinTokens.AccessToken,
        ApiHost = _userConfig.VeldalinApiHost,
        VeldalinCompanyID = SelectedProjectConfig.VeldalinCompanyID,
        VeldalinProjectID = SelectedProjectConfig.VeldalinProjectID,
        FilePath = ExportFile,
      };
      schedule.Upload();
      FireTransitionEvent(TransitionEvent.ImportComplete);
    }

    private void PerformOpcAuthentication()
    {
      // A missing or empty user or password skips the server call and goes straight to
      // OpcConfiguration.
      if (_opcCredentials.User == null || _opcCredentials.User.Length == 0 ||
          _opcCredentials.Password == null || _opcCredentials.Password.Length == 0)
      {
        FireTransitionEvent(TransitionEvent.OpcNotConfigured);
        return;
      }

      var result = OpcConnection.Authenticate(_userConfig.OpcUrl, _opcCredentials.User, _opcCredentials.Password);
      // Any status other than Success is treated as a bad configuration.
      var transitionEvent = result == Opc.AuthenticationStatus.Success ? TransitionEvent.OpcAuthenticated : TransitionEvent.OpcConfigurationNotValid;
      FireTransitionEvent(transitionEvent);
    }

    private void PerformVeldalinAuthentication()
    {
      // The decrypted defaults go to the constructor, and the object initializer then sets the
      // user-config client values, hosts and current tokens on top.
      var auth = new Veldalin.Auth(
        EncryptedStringConverter.DecryptString(Constants.DefaultVeldalinClientID),
        EncryptedStringConverter.DecryptString(Constants.DefaultVeldalinClientSecret),
        Constants.VeldalinAuthenticationSuccessMessage) {
        ClientID = _userConfig.VeldalinClientID,
        ClientSecret = _userConfig.VeldalinClientSecret,
        LoginHost = _userConfig.VeldalinLoginHost,
        ApiHost = _userConfig.VeldalinApiHost,
        AccessToken = _veldalinTokens.AccessToken,
        AccessTokenExpires = _veldalinTokens.AccessTokenExpires,
        RefreshToken = _veldalinTokens.RefreshToken,
      };
      auth.Authenticate();
      // Tokens and email are saved only when Authenticate reports new tokens; the lowercased email
      // is written only if non-empty and different.
      if (auth.TokensUpdated)
      {
        var email = auth.UserEmail.ToLower();
        if (email.Length > 0 && email != _userConfig.VeldalinUserEmail)
        {
          _userConfig.VeldalinUserEmail = email;
          _userConfigManager.Write(_userConfig);
        }

        _veldalinTokens.AccessToken = auth.AccessToken;
        _veldalinTokens.AccessTokenExpires = auth.AccessTokenExpires;
        _veldalinTokens.RefreshToken = auth.RefreshToken;
        _veldalinTokens.Save();
      }
      // The destination depends on the current state: OpcAuthentication from
      // VeldalinAuthentication, VeldalinImport from VeldalinImportAuthentication.
      FireTransitionEvent(TransitionEvent.VeldalinAuthenticated);
    }

    /// <summary>
    /// Order of cases: valid license past expiry, valid license with its expiry as a short date in
    /// the current culture, then trial days left (for example 21 - 5 = 16); otherwise a support
    /// link, which also covers a stored but invalid license.
    /// </summary>
    public string StatusBarMessage()
    {
      if (_userConfig.License != null)
      {
        if (_licenseValid)
        {
          if (DateTime.Now > _userConfig.License.Expiry)
          {
            return "LICENSE EXPIRED: purchase a new license for support and updates";
          }
          var dateTimeFormatInfo = CultureInfo.CurrentCulture.DateTimeFormat;
          return "LICENSED: support and updates until " + _userConfig.License.Expiry.ToString(dateTimeFormatInfo.ShortDatePattern);
        }
        return "[support@privotia.com](mailto:support@privotia.com)";
      }
      else if (TrialRemainingDays > 0)
      {
        return $"TRIAL: {TrialRemainingDays} days remaining";
      }
      return "[support@privotia.com](mailto:support@privotia.com)";
    }

    private void PerformValidateLicense()
    {
      // Null or not Valid goes to LicenseNotValid, where OK returns to EnterLicense and Cancel
      // quits.
      var license = new LicenseManager().Read(LicenseText);
      if (license == null || !license.Valid)
      {
        FireTransitionEvent(TransitionEvent.LicenseNotValidated);
        return;
      }

      // Only persisted here; _licenseValid keeps its constructor value in this instance.
      _userConfig.License = license;
      _userConfigManager.Write(_userConfig);

      FireTransitionEvent(TransitionEvent.LicenseValidated);
    }

    /// <summary>
    /// Runs synchronously on the caller's thread with the current access token, outside the state
    /// machine.
    /// </summary>
    public Veldalin.ProjectSummary LoadVeldalinProjectSummary(ProjectConfig config)
    {
      var data = new Veldalin.Data() {
        AccessToken = _veldalinTokens.AccessToken,
        ApiHost = _userConfig.VeldalinApiHost,
      };
      return data.GetProjectSummary(config);
    }
  }
}
