/*
 * Message-only exception reported through the notifier when menu configuration setup fails.
 */
namespace CymeRel.Primavera;

internal class ConfigException : Exception
{
    public ConfigException(string message) : base(message)
    {
    }
}
