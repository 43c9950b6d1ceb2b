/*
 * Event data for OnMessage, carrying the message text to handlers.
 */
using System;

namespace SyveDex.ModelRail
{
    /// <summary>
    /// Definition of event arguments to be used for text messages which shall be passed between a thread and it's calling main window.
    /// </summary>
    public class EMessageArguments
    {
        /// <summary>
        /// Text of the message.
        /// </summary>
        public String Text { get; set; }

        /// <summary>
        /// Constructs the event arguments.
        /// </summary>
        /// <param name="msg">Text message</param>
        public EMessageArguments(String msg) => Text = msg;
    }
}
