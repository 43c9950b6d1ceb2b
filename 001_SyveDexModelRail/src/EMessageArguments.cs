/*
 * Event data for OnMessage, carrying the message text to handlers.
 */
namespace SyveDex.ModelRail
{
    public class EMessageArguments
    {
        public string Text { get; set; }
    }
}
