/*
 * Signal add-on, a main, approach or shunting signal by SignalType: preview mode draws the whole
 * signal, view mode its lamps in its cell, lit by the action of the route. The constructors run
 * CreateDefaults first so the collections exist before Assign or serialization use them.
 */
using System.Drawing;

namespace SyveDex.ModelRail
{
    public partial class Signal : Addon
    {

        // Ctor
        public Signal()
        {
            CreateDefaults();
        }

        // Ctor with parent
        public Signal(Item parent)
        {
            CreateDefaults();
            Parent = parent;
        }

        // Ctor with address, delay time and the UID of the item the signal guards
        public Signal(int address, int delayTime, string linkedUid)
            : this()
        {
            Addresses[0] = address;
            Infos["delayTime"] = delayTime.ToString();
            LinkedUid = linkedUid;
        }
        // Name
        public string Name { get; set; }
        // Label text
        public string Label { get; set; }
        // May stop on green
        public bool CanStopOnGreen { get; set; }
        // Create defaults
        public override void CreateDefaults()
        {
            Type = Item.Track;
            // None matches no case in Render, so outside edit mode nothing is drawn until
            // SignalType is changed.
            SignalType = SignalType.None;
            Addresses = new int[2];
            States = new System.Collections.Generic.List<DigitalState>();
            Infos = new System.Collections.Generic.Dictionary<string, string>();
            Slaves = new System.Collections.Generic.List<string>();
        }

    }

}
