/*
 * Command is one digital instruction: an address, an action text, a type string that item code
 * filters on "Accessory", the DigitalCommand state and delays before and after sending.
 */
using SyveDex.ModelRail.Z21;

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
        // Target key the command was built from
        public int New { get; set; }
        // Port of the normal position
        public ZubehoerPort Off { get; set; }
        // Accessory address
        public int Adresse { get; set; }
        public DigitalCommand DccCommand { get; set; }
        // Uid of the item
        public string UID { get; set; }
        // Time in ms the port stays switched on
        public int Delay { get; set; }
    }
}
