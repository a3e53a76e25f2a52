namespace CymeRel.Primavera;

/// <summary>
/// Outcome of ConfigInstaller.Remove.
/// </summary>
public enum RemoveResult
{
    NoConfig,
    Failed,
    Success,
}
