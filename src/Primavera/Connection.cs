/*
 * Install path, database alias and credentials used by Exporter, each empty by default.
 */
namespace CymeRel.Primavera;

public class Connection
{
    public string Path { get; set; } = string.Empty;
    public string Alias { get; set; } = string.Empty;
    public string User { get; set; } = string.Empty;
    public string Password { get; set; } = string.Empty;
}
