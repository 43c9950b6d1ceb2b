/*
 * A TextWriter that raises WriteEvent for Write(string), and WriteLineEvent for WriteLine(string)
 * with a newline appended, before handing the text to the base writer. Subscribers to these events
 * receive the written text as it arrives.
 */
using System;
using System.IO;
using System.Text;

namespace SyveDex.ModelRail
{
    public class ConsoleWriter : TextWriter
    {
        public override void Write(string value)
        {
            WriteEvent?.Invoke(this, new ConsoleWriterEventArgs(value));

            base.Write(value);
        }

        public override void WriteLine(string value)
        {
            WriteLineEvent?.Invoke(this, new ConsoleWriterEventArgs(value + Environment.NewLine));

            base.WriteLine(value);
        }

        /// <summary>
        /// UTF-8 is reported because TextWriter requires every subclass to name an encoding.
        /// </summary>
        public override Encoding Encoding => Encoding.UTF8;

        public event EventHandler<ConsoleWriterEventArgs> WriteEvent;
        public event EventHandler<ConsoleWriterEventArgs> WriteLineEvent;
    }
}
