/*
 * Accessory is a catalogue entry with a name, description, address, a list of states and a list of
 * image paths. Each state holds a text, a digital command and a used flag. Assign copies another
 * entry, creating new state objects and a new image list so nothing is shared.
 */
using System.Collections.Generic;

namespace SyveDex.ModelRail
{
    public partial class Accessory
    {
        // Port switched in the normal position: true for green
        public bool Port { get; set; }
        // Address the command station switches
        public int DccAddress { get; set; }
        // Delay time
        public int DelayTime { get; set; }

        // Assign clone
        public void Assign(Accessory acc)
        {
            Name = acc.Name;
            Description = acc.Description;
            Address = acc.Address;
            // acc.States and acc.Images must both be non-null; an empty list simply yields an
            // empty copy.
            States = new List<AccessoryState>();
            for (int idx = 0; idx < acc.States.Count; idx++)
            {
                States.Add(new AccessoryState());
                States[States.Count - 1].Text = acc.States[idx].Text;
                States[States.Count - 1].Command = acc.States[idx].Command;
                States[States.Count - 1].Used = acc.States[idx].Used;
            }
            Images = new List<string>();
            for (int idx = 0; idx < acc.Images.Count; idx++)
            {
                Images.Add(acc.Images[idx]);
            }
        }
    }
}
