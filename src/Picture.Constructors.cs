/*
 * The constructors of Picture that give the picture a new Signal add-on. The plain one leaves Type
 * unset; the copying one takes Type and the rest from the clone through Assign.
 */
namespace SyveDex.ModelRail
{
    public partial class Picture : Item
    {

        // Ctor
        public Picture()
        {
            // CreateDefaults here is the base no-op.
            CreateDefaults();
            Addon = new Signal(this);
        }

        // Ctor
        public Picture(Workspace parent, Item clone) :
            base()
        {
            SetParent(parent);
            Assign(clone);
            // Replaces the add-on copied by Assign with a new empty Signal.
            Addon = new Signal(this);
        }

    }

}
