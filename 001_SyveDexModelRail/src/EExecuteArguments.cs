/*
 * Event data for OnExecute, handing a speed value to handlers.
 */
namespace SyveDex.ModelRail
{
    public class EExecuteArguments
    {
        public int Speed { get; set; }
    }
}
