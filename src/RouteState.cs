/*
 * Stages a route passes through, from off through calculation, execution and reset.
 */
namespace SyveDex.ModelRail
{
    public enum RouteState
    {
        Off,
        StartPoint,
        EndPoint,
        Calculating,
        Ready,
        Execute,
        Finished,
        Resetting,
        Default
    }
}
