/*
 * Event data carrying one string value, set once by the constructor and read-only to handlers.
 */
using System;

namespace SyveDex.ModelRail
{
    public class ConsoleWriterEventArgs : EventArgs
    {
        public string Value
        {
            get;
            private set;
        }

        public ConsoleWriterEventArgs(string value)
        {
            Value = value;
        }
    }
}
