/*
 * Signal kinds; Signals and TypedSignals map them to Signal, Yards and Shunting items.
 */
namespace SyveDex.ModelRail
{
    public enum SignalType
    {
        Main,
        Approach,
        Shunting,
        None
    }
}
