/*
 * Edits a Primavera.Config.xml file so that a named external-application entry either exists with
 * fixed settings or is gone, under both the P6EPPM and P6Professional External_Applications nodes.
 * The static helpers find candidate directories: each subfolder of the P6 Professional folder
 * under a root, joined with a subfolder name and kept only if it holds the config file. Each
 * public edit reloads the file and uses _modified to track whether anything actually changed. Only
 * then does it write a timestamped backup copy and overwrite the file.
 */
using System.IO;
using System.Xml;

namespace CymeRel.Primavera;

public class ConfigManager
{
    private const string ConfigFileName = "Primavera.Config";
    private const string ConfigFileNameAndExtension = ConfigFileName + ".xml";
    private const string EppmElementPath = "/PRIMAVERA/P6EPPM/External_Applications";
    private const string ProfessionalElementPath = "/PRIMAVERA/P6Professional/External_Applications";

    /// <summary>
    /// One document is reused by every call; Load replaces its contents, so no edit carries over
    /// from one call to the next.
    /// </summary>
    private readonly XmlDocument _config = new();
    private readonly string _directory;
    private readonly string _path;
    /// <summary>
    /// Set by any append, removal or text change since the last Load; Save does not write when it
    /// is false.
    /// </summary>
    private bool _modified;

    public ConfigManager(string directory)
    {
        _directory = directory;
        _path = Path.Combine(_directory, ConfigFileNameAndExtension);
    }

    public static List<string> PrimaveraUserConfigDirectories()
    {
        return PrimaveraDirectories(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ""
        );
    }

    public static List<string> PrimaveraSystemConfigDirectories()
    {
        return PrimaveraDirectories(
            Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Data"
        );
    }

    public static List<string> PrimaveraDirectories(string rootFolder, string subFolder)
    {
        var primaveraDirectory = Path.Combine(rootFolder, "Oracle", "Primavera P6", "P6 Professional");
        if (!Directory.Exists(primaveraDirectory)) return new List<string>();
        // With subFolder "Data", a folder X under P6 Professional yields X\Data if
        // X\Data\Primavera.Config.xml exists; an empty subFolder keeps X itself.
        return Directory.GetDirectories(primaveraDirectory)
            .Select(d => Path.Combine(d, subFolder))
            .Where(d => File.Exists(Path.Combine(d, ConfigFileNameAndExtension)))
            .ToList();
    }

    public string Backup()
    {
        var timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
        var backupPath = Path.Combine(_directory, ConfigFileName + "." + timestamp + ".xml");
        File.Copy(_path, backupPath, true);
        return backupPath;
    }

    public bool AddConfiguration(MenuConfig connector)
    {
        Load();
        var eppm = _config.SelectSingleNode(EppmElementPath);
        var professional = _config.SelectSingleNode(ProfessionalElementPath);
        // Fails only when neither parent node exists; if just one of the two is missing, the
        // helper's null check skips it.
        if (eppm == null && professional == null) return false;
        CreateOrUpdateConfiguration(connector, eppm);
        CreateOrUpdateConfiguration(connector, professional);
        // Writes only if the entry was added or some value differed.
        Save();
        return true;
    }

    public bool RemoveConfiguration(string menuName)
    {
        Load();
        var eppm = _config.SelectSingleNode(EppmElementPath);
        var professional = _config.SelectSingleNode(ProfessionalElementPath);
        if (eppm == null && professional == null) return false;
        RemoveConfiguration(menuName, eppm);
        RemoveConfiguration(menuName, professional);
        Save();
        return true;
    }

    private void Load()
    {
        _config.Load(_path);
        _modified = false;
    }

    private void Save()
    {
        // Backup copies the file still on disk, so the copy holds the state from before this edit.
        if (!_modified) return;
        Backup();
        _config.Save(_path);
    }

    private void CreateOrUpdateConfiguration(MenuConfig connector, XmlNode parent)
    {
        if (parent == null) return;
        // The menu name becomes the element name, so "Export to Veldalin" becomes
        // Export_to_Veldalin.
        var name = GenerateElementName(connector.MenuName);
        var connectorElement = (XmlElement)parent.SelectSingleNode(name);
        if (connectorElement == null)
        {
            connectorElement = _config.CreateElement(name);
            parent.AppendChild(connectorElement);
            _modified = true;
        }

        // Every child is set even on an existing entry, so a changed path or parameter list is
        // rewritten, while unchanged values leave _modified alone.
        CreateOrUpdateElement(connectorElement, "Default", "");
        CreateOrUpdateElement(connectorElement, "Menu_Name", connector.MenuName);
        CreateOrUpdateElement(connectorElement, "APIApplication", "N");
        CreateOrUpdateElement(connectorElement, "Application", connector.Application);
        CreateOrUpdateElement(connectorElement, "EnableIfNoProjects", "N");
        CreateOrUpdateElement(connectorElement, "Parameters", connector.Parameters);
        CreateOrUpdateElement(connectorElement, "VisibleInMenu", "Y");
        CreateOrUpdateElement(connectorElement, "Working_Dir", connector.WorkingDir);
    }

    private void RemoveConfiguration(String menuName, XmlNode parent)
    {
        if (parent == null) return;
        var name = GenerateElementName(menuName);
        var connectorElement = (XmlElement)parent.SelectSingleNode(name);
        if (connectorElement == null) return;
        parent.RemoveChild(connectorElement);
        _modified = true;
    }

    private void CreateOrUpdateElement(XmlNode parent, string name, string value)
    {
        var element = parent.SelectSingleNode(name);
        if (element == null)
        {
            parent.AppendChild(CreateElement(name, value));
            _modified = true;
        }
        else
        {
            // Equal text is not a change, so rerunning an install with the same values writes no
            // file and no backup.
            if (element.InnerText == value) return;
            element.InnerText = value;
            _modified = true;
        }
    }

    private XmlElement CreateElement(string name, string value)
    {
        var element = _config.CreateElement(name);
        element.InnerText = value;
        return element;
    }

    private static string GenerateElementName(string menuName)
    {
        return menuName.Replace(' ', '_');
    }
}
