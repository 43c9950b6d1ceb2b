/*
 * The constructors of Track that give the track a new Signal add-on. The plain one leaves Type
 * unset; the copying one takes Type and the rest from the clone through Assign, then replaces the
 * add-on Assign copied.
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
