/*
 * Event data holding the RouteState that a step change moves to.
 */
namespace SyveDex.ModelRail
{
    public class EStepChangedArguments
    {
        public RouteState NewState { get; set; }
    }
}
