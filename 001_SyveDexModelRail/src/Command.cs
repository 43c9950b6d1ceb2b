/*
 * Command is one digital instruction: an address, an action text, a type string that item code
 * filters on "Accessory", the DigitalCommand state and delays before and after sending.
 */
using System;

namespace SyveDex.ModelRail
{
    public class Command
    {
        public int Address { get; set; }
        public string Action { get; set; }
        public string Type { get; set; }
        public DigitalCommand State { get; set; }
        public int DelayBefore { get; set; }
        public int DelayAfter { get; set; }
    }
}
