/*
 * Station kinds reported in version replies, plus Other and None.
 */
namespace SyveDex.ModelRail.Z21
{
    public enum VersionTyp
    {
        Z21,
        z21,
        Other,
        None
    }
}
