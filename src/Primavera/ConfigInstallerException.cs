/*
 * Exception that carries only a message, passed to the base Exception.
 */
namespace CymeRel.Primavera;

internal class ConfigInstallerException : Exception
{
    public ConfigInstallerException(string message) : base(message)
    {
    }
}
