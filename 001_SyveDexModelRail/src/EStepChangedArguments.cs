/*
 * Event data holding the RouteState that a step change moves to.
 */
namespace SyveDex.ModelRail
{
    public partial class EStepChangedArguments
    {
    }
}
