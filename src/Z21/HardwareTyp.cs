/*
 * Station hardware variants, plus None.
 */
namespace SyveDex.ModelRail.Z21
{
    public enum HardwareTyp
    {
        Z21_OLD,
        Z21_NEW,
        SMARTRAIL,
        z21_SMALL,
        None
    }
}
