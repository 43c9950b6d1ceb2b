/*
 * Picture is a layout piece with no drawing or label of its own that always carries a Signal
 * add-on. It cannot rotate, take a direction or be start or target. Its Type comes only from a
 * clone through Assign.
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
