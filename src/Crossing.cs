using System.Drawing;

namespace SyveDex.ModelRail
{
    /// <summary>
    /// Provides a crossing.
    /// </summary>
    partial class Crossing : Item
    {
        private readonly float Depth = 8f;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="parent">Parent workspace.</param>
        public Crossing(Workspace parent) : base(parent)
        {
            Type = Item.Crossing;
            // To avoid ItemDirection.NotAvailable
            Direction = ItemDirection.Right;
        }

        /// <summary>
        /// Copy item with specified workspace as parent.
        /// </summary>
        /// <param name="parent">Parent workspace.</param>
        /// <param name="clone">Item to be cloned.</param>
        public Crossing(Workspace parent, Item clone) : base(parent)
        {
            Type = Item.Crossing;
            Assign(clone);
        }

        /// <inheritdoc/>
        public override bool SupportsStartOrTarget()
        {
            return base.SupportsStartOrTarget();
        }

        /// <inheritdoc/>
        public override void Rotate()
        {
            // Crossings need only three possibilities
            if (Rotation == 0)
            {
                Rotation = 45;
                return;
            }

            if (Rotation == 45)
            {
                Rotation = 90;
                return;
            }

            if (Rotation == 90)
            {
                Rotation = 0;
                return;
            }
        }

    }
}
