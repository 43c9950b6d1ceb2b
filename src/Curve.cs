/*
 * Curve draws a bent track in its cell: two legs that meet in the centre, laid out for its Right
 * direction and turned in eight steps of 45 degrees. It takes no direction choice and cannot be
 * start or target.
 */
using System;
using System.Drawing;

namespace SyveDex.ModelRail
{
    /// <summary>
    /// Gleisbogen / Weiche am Änderungspunkt
    /// </summary>
    internal class Curve : Item
    {
        /// <summary>
        /// Pen width in pixels for both legs of the curve; Render builds its pen from it.
        /// </summary>
        private readonly float Depth = 8;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Workspace</param>
        public Curve(Workspace parent) : base(parent)
        {
            // Type receives the inherited string key Item.Curve, "CURVE", which the base Render
            // compares against, so none of its track, turnout or double turnout branches apply to
            // a curve.
            Type = Curve;
            // Render only has point sets for ItemDirection.Right, and SupportsDirection returns
            // false, so this is the direction a curve built here keeps.
            Direction = ItemDirection.Right;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Workspace</param>
        /// <param name="clone">Original</param>
        public Curve(Workspace parent, Item clone) : base(parent)
        {
            Type = Curve;
            // Direction is not set in this constructor; it is whatever Assign leaves it, and any
            // value other than Right leaves Render's point array empty.
            Assign(clone);
        }

        /// <summary>
        /// Rotation an?
        /// </summary>
        /// <returns>true</returns>
        public override bool SupportsRotation()
        {
            // Lets the editor call Rotate, which steps through eight angles.
            return true;
        }

        /// <summary>
        /// Richtung wählbar?
        /// </summary>
        /// <returns>false</returns>
        public override bool SupportsDirection()
        {
            // No direction choice is offered, so Direction stays at the value set when the item
            // was built.
            return false;
        }

        /// <summary>
        /// Start/Ziel oder ?
        /// </summary>
        /// <returns>Vorgabe der Basisklasse</returns>
        public override bool SupportsStartOrTarget()
        {
            // The base returns false, so a curve cannot be start or target.
            return base.SupportsStartOrTarget();
        }

        /// <summary>
        /// Rotation 
        /// </summary>
        public override void Rotate()
        {
            // Each call advances 45 degrees, 0, 45, ... 315 and back to 0; e.g. 315 becomes 0. A
            // value outside these eight, such as 30, matches no branch and stays unchanged.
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
                Rotation = 270;
                return;
            }
            if (Rotation == 270)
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
        /// Bezeichnung
        /// </summary>
        /// <returns>Bezeichnung</returns>
        public override string GetLabel()
        {
            return T._("Curve");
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
            // Grid cell in pixels: Position (3, 2) with itemSize 40 gives the rectangle (120, 80,
            // 40, 40).
            Rectangle bounds = new Rectangle(Position.X * itemSize, Position.Y * itemSize, itemSize, itemSize);
            // Stays empty unless Direction is Right and Rotation is one of the eight cases.
            Point[] points = Array.Empty<Point>();
            using Pen pen1 = new Pen(Brushes.Black)
            {
                Width = Depth
            };


            if (Direction == ItemDirection.Right)
            {
                // Each case lists an entry point on the cell edge, the cell centre and an exit
                // point, so the bend is always at the centre; itemSize / 2 is integer division, so
                // 41 gives 20.
                switch (Rotation)
                {
                    // Left edge middle, centre, bottom-right corner; with itemSize 40 at the
                    // origin this is (0, 20), (20, 20), (40, 40).
                    case 0:
                        points = new[] { new(bounds.X, bounds.Y + itemSize / 2), new Point(bounds.X + itemSize / 2, bounds.Y + itemSize / 2), new Point(bounds.X + itemSize, bounds.Y + itemSize) };
                        break;
                    // Top-left corner, centre, bottom middle.
                    case 45:
                        points = new[] { new(bounds.X, bounds.Y), new Point(bounds.X + itemSize / 2, bounds.Y + itemSize / 2), new Point(bounds.X + itemSize / 2, bounds.Y + itemSize) };
                        break;
                    // Bottom-left corner, centre, right middle.
                    case 90:
                        points = new[] { new(bounds.X, bounds.Y + itemSize), new Point(bounds.X + itemSize / 2, bounds.Y + itemSize / 2), new Point(bounds.X + itemSize, bounds.Y + itemSize / 2) };
                        break;
                    // Top-right corner, centre, left middle.
                    case 135:
                        points = new[] { new(bounds.X + itemSize, bounds.Y), new Point(bounds.X + itemSize / 2, bounds.Y + itemSize / 2), new Point(bounds.X, bounds.Y + itemSize / 2) };
                        break;
                    // Top-left corner, centre, right middle.
                    case 180:
                        points = new[] { new(bounds.X, bounds.Y), new Point(bounds.X + itemSize / 2, bounds.Y + itemSize / 2), new Point(bounds.X + itemSize, bounds.Y + itemSize / 2) };
                        break;
                    // Top middle, centre, bottom-right corner.
                    case 225:
                        points = new[] { new(bounds.X + itemSize / 2, bounds.Y), new Point(bounds.X + itemSize / 2, bounds.Y + itemSize / 2), new Point(bounds.X + itemSize, bounds.Y + itemSize) };
                        break;
                    // Top-right corner, centre, bottom middle.
                    case 270:
                        points = new[] { new(bounds.X + itemSize, bounds.Y), new Point(bounds.X + itemSize / 2, bounds.Y + itemSize / 2), new Point(bounds.X + itemSize / 2, bounds.Y + itemSize) };
                        break;
                    // Right middle, centre, bottom-left corner.
                    case 315:
                        points = new[] { new(bounds.X + itemSize, bounds.Y + itemSize / 2), new Point(bounds.X + itemSize / 2, bounds.Y + itemSize / 2), new Point(bounds.X, bounds.Y + itemSize) };
                        break;
                }
            }

            // DrawLines joins the three points into two connected segments with the 8-pixel pen.
            graphics.DrawLines(pen1, points);
            // The base adds route labels and the selection frame on top of the drawn curve.
            base.Render(graphics, mode, selected, itemSize, route, editMode);
        }
    }
}
