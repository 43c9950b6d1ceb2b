/*
 * Event data for OnExecute, handing a speed value to handlers.
 */
namespace SyveDex.ModelRail
{
    public partial class EExecuteArguments
    {
    }
}
