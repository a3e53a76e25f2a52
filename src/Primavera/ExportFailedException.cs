/*
 * Exception without a message, passed to the notifier when an export process fails.
 */
namespace CymeRel.Primavera;

internal class ExportFailedException : Exception
{
    public ExportFailedException() { }
}
