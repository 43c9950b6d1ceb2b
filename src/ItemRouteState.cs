/*
 * Whether an item is free, part of a route, or blocked.
 */
namespace SyveDex.ModelRail
{
    public enum ItemRouteState
    {
        Free,
        Routed,
        Blocked
    }
}
