/*
 * Severity of a Validate result: error, warning or note.
 */
namespace SyveDex.ModelRail
{
    public enum ValidatorWeighting
    {
        Error,
        Warning,
        Note
    }
}
