/*
 * Digital command states for accessory outputs: green and red, and the normal and reverse
 * positions of turnouts and double turnouts.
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
