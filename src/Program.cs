/*
 * Starts the application: it parses the command line into the Controller singleton, offers a
 * pending update, and runs MainForm only when no update is available or the offer is declined.
 */
using CommandLine;

using CymeRel.Common;

namespace CymeRel
{
  internal static class Program
  {
    public static Notifier Notifier { get; } = new Notifier(Constants.BugsnagApiKey);

    [STAThread]
    static void Main(string[] args)
    {
      var options = Parser.Default.ParseArguments<CommandLineOptions>(args).Value;
      // Null when parsing did not succeed, so nothing starts.
      if (options == null)
      {
        return;
      }
      Controller.Instance.Options = options;

      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);

      if (Controller.Instance.UpdateAvailable &&
          MessageBox.Show("A new version of OPC CymeRel is available. Download it now?", "OPC CymeRel", MessageBoxButtons.YesNo) == DialogResult.Yes)
      {
        Controller.Instance.DownloadUpdate();
        return;
      }

      Application.Run(new MainForm());
    }
  }
}
