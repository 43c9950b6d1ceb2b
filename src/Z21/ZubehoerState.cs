/*
 * Reported accessory state: Unknown, NotSwitched, Red, Green or Error.
 */
namespace SyveDex.ModelRail.Z21
{
    public enum ZubehoerState
    {
        Unknown,
        NotSwitched,
        Red,
        Green,
        Error
    }

}
