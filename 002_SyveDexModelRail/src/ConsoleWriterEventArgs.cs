using System;

namespace SyveDex.ModelRail
{
    public partial class ConsoleWriterEventArgs : EventArgs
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
