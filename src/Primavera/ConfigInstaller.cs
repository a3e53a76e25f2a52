/*
 * Installs or removes a Primavera external-application menu entry that launches CymeRel.exe, in
 * either the per-user or the system-wide config directories found by ConfigManager. Each directory
 * gets its own ConfigManager, and a failure in one directory is reported through the notifier
 * without stopping the others. Install returns true if at least one directory succeeded; Remove
 * reports NoConfig when no directories exist, Failed when none succeeded and Success otherwise.
 */
using System.IO;
using System.Reflection;

namespace CymeRel.Primavera;

public class ConfigInstaller
{
    private const string MenuName = "Export to Veldalin";

    public bool UserInstall()
    {
        return Install(ConfigManager.PrimaveraUserConfigDirectories());
    }

    public bool SystemInstall()
    {
        return Install(ConfigManager.PrimaveraSystemConfigDirectories());
    }

    private bool Install(List<string> configDirectories)
    {
        if (configDirectories.Count == 0)
        {
            Program.Notifier.Notify(new ConfigException("No configuration directories found when installing"));
            return false;
        }

        // The executable and the working directory are both taken from the folder that holds this
        // assembly.
        var assemblyPath = Path.GetDirectoryName(Assembly.GetAssembly(typeof(ConfigInstaller))?.Location);
        if (assemblyPath == null)
        {
            Program.Notifier.Notify(new ConfigException("Unable to find assembly path"));
            return false;
        }

        var menuConfig = new MenuConfig
        {
            Application = Path.Combine(assemblyPath, "CymeRel.exe"),
            MenuName = MenuName,
            Parameters = "--path=\"$RUNDIR\" --alias=\"$ALIASNAME\" --user=\"$USER\" --password=\"$AESPASSWORD\" " +
                         "--projectid=\"$PROJECT_IDS\"",
            WorkingDir = assemblyPath
        };

        // Counts the directories that were updated; for example, two directories with one failure
        // still return true.
        var success = 0;
        foreach (var dir in configDirectories)
        {
            var configManager = new ConfigManager(dir);
            if (configManager.AddConfiguration(menuConfig))
            {
                success++;
            }
            else
            {
                Program.Notifier.Notify(new ConfigException("Unable to add configuration in: " + dir));
            }
        }

        return success > 0;
    }

    public RemoveResult UserRemove()
    {
        return Remove(ConfigManager.PrimaveraUserConfigDirectories());
    }

    public RemoveResult SystemRemove()
    {
        return Remove(ConfigManager.PrimaveraSystemConfigDirectories());
    }

    private RemoveResult Remove(List<string> configDirectories)
    {
        if (configDirectories.Count == 0) return RemoveResult.NoConfig;

        var removeCount = 0;
        foreach (var dir in configDirectories)
        {
            var configManager = new ConfigManager(dir);
            if (configManager.RemoveConfiguration(MenuName))
            {
                removeCount++;
            }
            else
            {
                Program.Notifier.Notify(new ConfigException("Unable to remove configuration in: " + dir));
            }
        }

        if (removeCount <= 0) return RemoveResult.Failed;
        return RemoveResult.Success;
    }
}
