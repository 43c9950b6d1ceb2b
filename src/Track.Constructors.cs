/*
 * Track draws a straight line through the origin, horizontal or vertical. It can rotate and be
 * start or target but takes no direction. Each constructor ends with a Signal add-on: the clone
 * constructors replace the one Assign copied unless an add-on is passed in. Render picks pens by
 * mode, selection and route, and edit mode adds an outline.
 */
using System.Drawing;

namespace SyveDex.ModelRail
{
    public partial class Track : Item
    {


        // Ctor
        public Track()
        {
            // CreateDefaults here is the base no-op.
            CreateDefaults();
            Addon = new Signal(this);
        }

        // Ctor
        public Track(Workspace parent, Item clone) :
            base()
        {
            SetParent(parent);
            Assign(clone);
            Addon = new Signal(this);
        }

    }

}
