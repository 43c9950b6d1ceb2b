/*
 * Signal add-on that draws a small marker inside a given rectangle. In edit mode the marker is a
 * slash and a circle; otherwise the shape is chosen by SignalType and drawn with LinePen2 when
 * route is 0. Both constructors run CreateDefaults first so the collections exist before Assign or
 * serialization use them.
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
