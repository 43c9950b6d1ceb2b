/*
 * How a route item is passed: a search running in Dir leaves it by its Right side, one running
 * the other way by its Left side.
 */
namespace SyveDex.ModelRail
{
    public class RouteLink
    {
        public RouteDirection Dir { get; set; } = RouteDirection.Right;
        public RouteSide Right { get; } = new RouteSide() { Dir = RouteDirection.Right };
        public RouteSide Left { get; } = new RouteSide() { Dir = RouteDirection.Left };
    }

    public class RouteSide
    {
        public RouteDirection Dir { get; set; }
    }
}
