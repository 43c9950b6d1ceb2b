/*
 * The constructors of Text that give the text a new Signal add-on. The plain one leaves Type
 * unset; the copying one takes Type and the rest from the clone through Assign.
 */
namespace SyveDex.ModelRail
{
    public partial class Text : Item
    {


        // Ctor
        public Text()
        {
            // CreateDefaults here is the base no-op.
            CreateDefaults();
            Addon = new Signal(this);
        }

        // Ctor
        public Text(Workspace parent, Item clone) :
            base()
        {
            SetParent(parent);
            Assign(clone);
            // Replaces the add-on copied by Assign with a new empty Signal.
            Addon = new Signal(this);
        }

    }

}
