/*
 * Signal add-on that draws a small marker inside a given rectangle. In edit mode the marker is a
 * slash and a circle; otherwise the shape is chosen by SignalType and drawn with LinePen2 when
 * route is 0. Both constructors run CreateDefaults first so the collections exist before Assign or
 * serialization use them.
 */
using System;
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
