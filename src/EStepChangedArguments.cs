/*
 * Event data holding the RouteState that a step change moves to.
 */
namespace SyveDex.ModelRail
{
    /// <summary>
    /// Definition of event arguments for route steps passed to OnThreadChange in a Route.
    /// </summary>
    public class EStepChangedArguments
    {
        /// <summary>
        /// New state of the route.
        /// </summary>
        public RouteState NewState { get; set; }

        /// <summary>
        /// Constructs the event arguments.
        /// </summary>
        /// <param name="newState">New state of the route</param>
        public EStepChangedArguments(RouteState newState) => NewState = newState;
    }
}
