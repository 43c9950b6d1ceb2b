/*
 * Left or right; SetSlave turns these into "left" and "right" route keys.
 */
namespace SyveDex.ModelRail
{
    public enum ItemDirection
    {
        Left,
        Right,
        Normal,
        Unknown,
        NotAvailable
    }
}
