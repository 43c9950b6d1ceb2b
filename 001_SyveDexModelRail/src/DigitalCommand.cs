/*
 * Two digital command states for accessory outputs: green and red.
 */
namespace SyveDex.ModelRail
{
    public enum DigitalCommand
    {
        Green,
        Red,
        TurnoutNormalN,
        TurnoutReverseN,
        DoubleTurnoutNormalE,
        DoubleTurnoutNormalN,
        DoubleTurnoutReverseE,
        DoubleTurnoutReverseN
    }
}
