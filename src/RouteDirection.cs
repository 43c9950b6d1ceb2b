/*
 * Search direction for Neighbours and GetRoute; Right drops the first collected item.
 */
namespace SyveDex.ModelRail
{
    public enum RouteDirection
    {
        Right,
        Left
    }
}
