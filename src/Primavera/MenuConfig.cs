/*
 * Data for one Primavera menu entry written by ConfigManager, with every string empty by default.
 */
namespace CymeRel.Primavera;

public class MenuConfig
{
    public string MenuName { get; set; } = string.Empty;
    public string Application { get; set; } = string.Empty;
    public string Parameters { get; set; } = string.Empty;
    public string WorkingDir { get; set; } = string.Empty;
}
