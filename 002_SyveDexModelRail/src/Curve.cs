using System;
using System.Drawing;

namespace SyveDex.ModelRail
{
    /// <summary>
    /// Gleisbogen / Weiche am Änderungspunkt
    /// </summary>
    internal partial class Curve : Item
    {
        private readonly float Depth = 8;

        /// <summary>
        /// Rotation 
        /// </summary>
        public override void Rotate()
        {
            if (Rotation == 0)
            {
                Rotation = 90;
                return;
            }
            if (Rotation == 90)
            {
                Rotation = 135;
                return;
            }
            if (Rotation == 135)
            {
                Rotation = 180;
                return;
            }
            if (Rotation == 180)
            {
                Rotation = 0;
                return;
            }
        }

        /// <summary>
        /// Rendern des Items
        /// </summary>
        /// <param name="graphics">Grafik</param>
        /// <param name="mode">RenderMosu</param>
        /// <param name="selected">Selected</param>
        /// <param name="itemSize">Größe</param>
        /// <param name="route">Route</param>
        /// <param name="editMode">Editierung</param>
        public override void Render(Graphics graphics, RenderMode mode, bool selected, int itemSize, int route, bool editMode)
        {
            Rectangle bounds = new Rectangle(Position.X * itemSize, Position.Y * itemSize, itemSize, itemSize);
            Point[] points = Array.Empty<Point>();
            Pen pen1 = new Pen(Brushes.Black)
            {
                Width = Depth
            };


            if (Direction == ItemDirection.Right)
            {
                switch (Rotation)
                {
                    case 0:
                        points = new[] { new(bounds.X, bounds.Y + itemSize / 2), new Point(bounds.X + itemSize / 2, bounds.Y + itemSize / 2), new Point(bounds.X + itemSize, bounds.Y + itemSize) };
                        break;
                    case 45:
                        points = new[] { new(bounds.X, bounds.Y), new Point(bounds.X + itemSize / 2, bounds.Y + itemSize / 2), new Point(bounds.X + itemSize / 2, bounds.Y + itemSize) };
                        break;
                    case 90:
                        points = new[] { new(bounds.X, bounds.Y + itemSize), new Point(bounds.X + itemSize / 2, bounds.Y + itemSize / 2), new Point(bounds.X + itemSize, bounds.Y + itemSize / 2) };
                        break;
                    case 135:
                        points = new[] { new(bounds.X + itemSize, bounds.Y), new Point(bounds.X + itemSize / 2, bounds.Y + itemSize / 2), new Point(bounds.X, bounds.Y + itemSize / 2) };
                        break;
                    case 180:
                        points = new[] { new(bounds.X, bounds.Y), new Point(bounds.X + itemSize / 2, bounds.Y + itemSize / 2), new Point(bounds.X + itemSize, bounds.Y + itemSize / 2) };
                        break;
                    case 225:
                        points = new[] { new(bounds.X + itemSize / 2, bounds.Y), new Point(bounds.X + itemSize / 2, bounds.Y + itemSize / 2), new Point(bounds.X + itemSize, bounds.Y + itemSize) };
                        break;
                    case 270:
                        points = new[] { new(bounds.X + itemSize, bounds.Y), new Point(bounds.X + itemSize / 2, bounds.Y + itemSize / 2), new Point(bounds.X + itemSize / 2, bounds.Y + itemSize) };
                        break;
                    case 315:
                        points = new[] { new(bounds.X + itemSize, bounds.Y + itemSize / 2), new Point(bounds.X + itemSize / 2, bounds.Y + itemSize / 2), new Point(bounds.X, bounds.Y + itemSize) };
                        break;
                }
            }

            graphics.DrawLines(pen1, points);
            base.Render(graphics, mode, selected, itemSize, route, editMode);
        }
    }
}
