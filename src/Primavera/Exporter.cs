/*
 * Runs Primavera.ImportExport.exe from the connection's path to export a project and its baseline
 * to a file, writing a log to a given path. Arguments builds the command line from the connection
 * and the IDs. On a non-zero exit code the notifier receives the executable, the arguments with
 * the password masked, and the captured standard output.
 */
using System.Diagnostics;
using System.IO;

namespace CymeRel.Primavera;

public class Exporter
{
    private readonly Connection _connection;

    public Exporter(Connection connection)
    {
        _connection = connection;
    }

    public bool Export(string projectID, string baselineProjectID, string file, string log)
    {
        using var process = new Process();
        var startInfo = process.StartInfo;
        startInfo.UseShellExecute = false;
        startInfo.RedirectStandardOutput = true;
        startInfo.WorkingDirectory = _connection.Path;
        startInfo.FileName = Path.Combine(_connection.Path, "Primavera.ImportExport.exe");
        startInfo.Arguments = Arguments(projectID, baselineProjectID, file, log);
        process.Start();
        // Output is read to the end before waiting, because waiting first could block once the
        // redirected pipe fills.
        var output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        var success = process.ExitCode == 0;
        if (!success)
        {
            var attributes = new Dictionary<string, string>
                { { "filename", startInfo.FileName }, { "arguments", Arguments(projectID, baselineProjectID, file, log, "********") }, { "output", output } };
            Program.Notifier.Notify(new ExportFailedException(), attributes);
        }

        return success;
    }

    private string Arguments(string projectID, string baselineProjectID, string file, string log, string password = null)
    {
        // Both IDs go into one comma-joined value, for example project 12 with baseline 34 gives
        // "12,34".
        string[] projectIds = [projectID, baselineProjectID];
        var args = new List<string>
        {
            "importexport.executionmode=NET",
            "/language=en",
            "/username=\"" + Escape(_connection.User) + "\"",
            "/password=\"" + Escape(password ?? _connection.Password) + "\"",
            "export.projectid=\"" + Escape(string.Join(",", projectIds)) + "\"",
            "importexport.mode=export",
            "importexport.type=f",
            "includelayouts=0",
            "importexport.filepath=\"" + Escape(file) + "\"",
            "importexport.logpath=\"" + Escape(log) + "\"",
            "/alias=\"" + Escape(_connection.Alias) + "\"",
            "compressedxml=0"
        };
        return string.Join(" ", args);
    }

    private static string Escape(string value)
    {
        // Backslash-escapes double quotes so a value cannot end its quoted argument early; a null
        // stays null, and the concatenation then gives an empty value.
        return value?.Replace("\"", "\\\"");
    }
}
