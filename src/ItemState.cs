/*
 * Search marks: GetRoute marks visited items Start and the end item Target.
 */
namespace SyveDex.ModelRail
{
    public enum ItemState
    {
        Normal,
        Start,
        Target,
        None,
        Used
    }
}
