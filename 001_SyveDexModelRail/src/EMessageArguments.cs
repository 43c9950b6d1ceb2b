/*
 * Event data for OnMessage, carrying the message text to handlers.
 */
namespace SyveDex.ModelRail
{
    public partial class EMessageArguments
    {
    }
}
