/*
 * Event data for OnExecute, handing a speed value to handlers.
 */
namespace SyveDex.ModelRail
{
    /// <summary>
    /// Definition of event arguments for excecution passed to OnCommand, OnAction or OnThreadChange
    /// in a Route. Mainly for experimental uses, maybe to be used for DCC speed if all DCC-addresses are known.
    /// </summary>
    public class EExecuteArguments
    {
        /// <summary>
        /// Drive speed from 0 .. 127.
        /// </summary>
        public int Speed { get; set; }

        /// <summary>
        /// Constructs the event arguments.
        /// </summary>
        /// <param name="speed">Speed for train</param>
        public EExecuteArguments(int speed) => Speed = speed;
    }
}
