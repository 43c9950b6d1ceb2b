using System;
using System.Drawing;

namespace SyveDex.ModelRail
{
    /// <summary>
    /// Provides a crossing.
    /// </summary>
    class Crossing : Item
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
        public override bool SupportsRotation()
        {
            return true;
        }

        /// <inheritdoc/>
        public override bool SupportsDirection()
        {
            return false;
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

        /// <inheritdoc/>
        public override string GetLabel()
        {
            return T._("Crossing");
        }

        /// <inheritdoc/>
        public override void Render(Graphics graphics, RenderMode mode, bool selected, int itemSize, int route, bool editMode)
        {
            Rectangle itemArea = new Rectangle(Position.X * itemSize, Position.Y * itemSize, itemSize, itemSize);

            Pen pen = new Pen(Brushes.Black) { Width = Depth };
            switch (Rotation)
            {
                case 0:
                    graphics.DrawLine(pen, new Point(itemArea.X, itemArea.Y), new Point(itemArea.X + itemSize, itemArea.Y + itemSize));
                    graphics.DrawLine(pen, new Point(itemArea.X, itemArea.Y + itemSize / 2), new Point(itemArea.X + itemSize, itemArea.Y + itemSize / 2));
                    break;

                case 45:
                    graphics.DrawLine(pen, new Point(itemArea.X, itemArea.Y + itemSize), new Point(itemArea.X + itemSize, itemArea.Y));
                    graphics.DrawLine(pen, new Point(itemArea.X, itemArea.Y + itemSize / 2), new Point(itemArea.X + itemSize, itemArea.Y + itemSize / 2));
                    break;

                case 90:
                    graphics.DrawLine(pen, new Point(itemArea.X, itemArea.Y), new Point(itemArea.X + itemSize, itemArea.Y + itemSize));
                    graphics.DrawLine(pen, new Point(itemArea.X, itemArea.Y + itemSize), new Point(itemArea.X + itemSize, itemArea.Y));
                    break;
            }

            base.Render(graphics, mode, selected, itemSize, route, editMode);
        }
    }
}
