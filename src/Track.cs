/*
 * Draws a straight track: a thick black line across the cell at the item's angle, a thinner inner
 * line coloured by whether the cell is on a route, and, for start or target tracks, a round marker
 * coloured by State. The base Render then adds addons, labels and the selection frame. Rotate
 * cycles through six angles and skips 90 and 270, though Render can draw those too.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SyveDex.ModelRail
{
    /// <summary>
    /// Gleis
    /// </summary>
    public partial class Track : Item
    {
        /// <summary>
        /// Outer line width in pixels; the inner line uses half of it, 4.
        /// </summary>
        private readonly float Depth = 8;
        /// <summary>
        /// Inset of the inner line from each side: with itemSize 40 it runs from x + 15 to x + 25,
        /// 10 pixels long; at itemSize 30 or less its ends meet or cross.
        /// </summary>
        private readonly int Spacer = 15;
        /// <summary>
        /// Diameter in pixels of the start/target marker.
        /// </summary>
        private readonly int Starter = 10;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Workspace</param>
        public Track(Workspace parent) : base(parent)
        {
            Type = Track;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Workspace</param>
        /// <param name="clone">Original</param>
        /// <param name="addon">Addon</param>
        public Track(Workspace parent, Item clone, Addon addon) : base(parent)
        {
            Type = Track;
            Assign(clone);
            addon.Parent = this;
            // addon must not be null; it replaces whatever Assign put in Addon.
            Addon = addon;
        }

        /// <summary>
        /// Rotation an?
        /// </summary>
        /// <returns>true</returns>
        public override bool SupportsRotation()
        {
            return true;
        }

        /// <summary>
        /// Richung wählbar
        /// </summary>
        /// <returns>false</returns>
        public override bool SupportsDirection()
        {
            // The base returns false, so tracks offer no direction choice.
            return base.SupportsDirection();
        }

        /// <summary>
        /// Start/Ziel - wählbar
        /// </summary>
        /// <returns>true</returns>
        public override bool SupportsStartOrTarget()
        {
            // Allows the start/target marker that Render draws when StartOrTarget is set.
            return true;
        }

        /// <summary>
        /// Rotation - vorgabe
        /// </summary>
        public override void Rotate()
        {
            // Order 0, 45, 135, 180, 225, 315, then 0; 90 and 270 are skipped, and a track already
            // at 90, 270 or any other unlisted angle is left unchanged.
            if (Rotation == 0)
            {
                Rotation = 45;
                return;
            }
            if (Rotation == 45)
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
                Rotation = 225;
                return;
            }
            if (Rotation == 225)
            {
                Rotation = 315;
                return;
            }
            if (Rotation == 315)
            {
                Rotation = 0;
                return;
            }
        }

        /// <summary>
        /// Beschriftung
        /// </summary>
        /// <returns></returns>
        public override string GetLabel()
        {
            return T._("Track");
        }

        /// <summary>
        /// Rendern im Gleisplan und im Designer
        /// </summary>
        /// <param name="graphics">Grafik</param>
        /// <param name="mode">Layout</param>
        /// <param name="selected">Ausgewählt</param>
        /// <param name="itemSize">Größe</param>
        /// <param name="route">Route</param>
        /// <param name="editMode">editiermodus</param>
        public override void Render(Graphics graphics, RenderMode mode, bool selected, int itemSize, int route, bool editMode)
        {
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle bounds = new Rectangle(Position.X * itemSize, Position.Y * itemSize, itemSize, itemSize);
            // Default horizontal line through the middle, kept for 0, 180 and any angle not listed
            // below.
            var sp1 = new Point(bounds.X, bounds.Y + itemSize / 2);
            var sp2 = new Point(bounds.X + itemSize, bounds.Y + itemSize / 2);
            using Pen pen1 = new Pen(Brushes.Black)
            {
                Width = Depth
            };

            switch (Rotation)
            {
                // Both draw the diagonal from the top-left to the bottom-right corner.
                case 45:
                case 225:
                    sp1 = new Point(bounds.X, bounds.Y);
                    sp2 = new Point(bounds.X + itemSize, bounds.Y + itemSize);
                    break;
                // Vertical line through the middle.
                case 90:
                case 270:
                    sp1 = new Point(bounds.X + itemSize / 2, bounds.Y);
                    sp2 = new Point(bounds.X + itemSize / 2, bounds.Y + itemSize);
                    break;
                // Bottom-left to top-right; 315 draws the same diagonal from the other end.
                case 135:
                    sp1 = new Point(bounds.X, bounds.Y + itemSize);
                    sp2 = new Point(bounds.X + itemSize, bounds.Y);
                    break;
                case 315:
                    sp1 = new Point(bounds.X + itemSize, bounds.Y);
                    sp2 = new Point(bounds.X, bounds.Y + itemSize);
                    break;
            }

            graphics.DrawLine(pen1, sp1, sp2);

            // The inner line is built horizontal and then rotated about the cell centre, so one
            // definition follows every angle.
            GraphicsPath graphicsPath1 = new GraphicsPath();
            sp1 = new Point(bounds.X + Spacer, bounds.Y + itemSize / 2);
            sp2 = new Point(bounds.X + itemSize - Spacer, bounds.Y + itemSize / 2);

            // The pen created first is disposed before it is replaced, so only one pen is left to
            // free below.
            Pen pen2 = new Pen(Globals.ColorRouteOff);
            if (route > 0)
            {
                pen2.Dispose();
                pen2 = new Pen(Globals.ColorRouteOn);
            }
            pen2.Width = Depth / 2;
            graphicsPath1.AddLine(sp1, sp2);
            using Matrix matrix = new Matrix();
            // Positive angles turn clockwise on screen, since y grows downward, so 45 lines up
            // with the top-left to bottom-right diagonal drawn above.
            matrix.RotateAt(Rotation, new PointF(bounds.X + itemSize / 2, bounds.Y + itemSize / 2));
            graphicsPath1.Transform(matrix);

            graphics.DrawPath(pen2, graphicsPath1);
            graphicsPath1.Dispose();
            pen2.Dispose();

            // Starter
            if (StartOrTarget)
            {
                // White unless State is Start (green) or Target (red).
                SolidBrush brush = new SolidBrush(Color.White);
                if (State == ItemState.Start)
                {
                    brush.Dispose();
                    brush = new SolidBrush(Color.Green);
                }
                if (State == ItemState.Target)
                {
                    brush.Dispose();
                    brush = new SolidBrush(Color.Red);
                }
                // Centred square for the circle: itemSize 40 gives its top-left at (x + 15, y +
                // 15) with size 10.
                var p = new Rectangle(new Point(bounds.X + itemSize / 2 - Starter / 2, bounds.Y + itemSize / 2 - Starter / 2), new Size(Starter, Starter));
                graphics.FillEllipse(brush, p);
                brush.Dispose();
                using Pen pen3 = new Pen(Brushes.DarkGray)
                {
                    Width = 1
                };
                graphics.DrawEllipse(pen3, p);
            }

            // Drawn last so labels and the selection frame lie over the track.
            base.Render(graphics, mode, selected, itemSize, route, editMode);
        }
    }
}
