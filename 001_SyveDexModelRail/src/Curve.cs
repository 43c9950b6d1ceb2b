/*
 * Curve draws a quarter circle of radius itemSize around the origin. Like the crossing, it cannot
 * be rotated, given a direction or used as start or target. Pens follow mode, selection and route,
 * and edit mode adds the same eight-point outline used by the straight pieces.
 */
using System.Collections.Generic;
using System.Drawing;

namespace SyveDex.ModelRail
{
    internal class Curve : Item
    {

        // Ctor
        public Curve(Workspace parent)
        {
            SetParent(parent);
            Type = Item.Curve;
        }

        // Ctor
        public Curve(Workspace parent, Item clone)
        {
            SetParent(parent);
            // Type is set after Assign because Assign copies the clone's Type and picks the add-on
            // from it.
            Assign(clone);
            Type = Item.Curve;
        }

        // Has rotation
        public override bool SupportsRotation()
        {
            return false;
        }

        // Has no directions
        public override bool SupportsDirection()
        {
            return false;
        }

        // No rotation 
        public override void Rotate()
        {
        }

        public override bool SupportsStartOrTarget()
        {
            return false;
        }

        // Label text
        public override string GetLabel()
        {
            return State != ItemState.None || (Direction != ItemDirection.Unknown && Direction != ItemDirection.Normal) ? "Aktiv" : "Info";
        }

        // Render
        public override void Render(Graphics graphics, RenderMode mode, bool selected, int itemSize, int route, bool editMode)
        {

            if (mode == RenderMode.Active)
            {
                // The arc box spans -itemSize to itemSize. Start angle 0 sweeps clockwise from
                // (itemSize,0) to (0,itemSize). Rotation 90, which Rotate never produces, starts
                // at 270 and sweeps from (0,-itemSize) to (itemSize,0). Active mode highlights
                // with LinePen2 only when the curve is Used on route 0.
                if (State == ItemState.Used)
                    graphics.DrawArc(route == 0 ? GlobalSettings.LinePen2 : GlobalSettings.LinePen, 0 - itemSize, 0 - itemSize, itemSize * 2, itemSize * 2, Rotation == 90 ? 270 : 0, 90);
                else
                    graphics.DrawArc(GlobalSettings.LinePen, 0 - itemSize, 0 - itemSize, itemSize * 2, itemSize * 2, Rotation == 90 ? 270 : 0, 90);
            }
            else
            {
                // Scan uses the LinePen2 pens and other modes the LinePen pens, gray when
                // selected.
                if (mode == RenderMode.Scan)
                    graphics.DrawArc(selected ? GlobalSettings.LinePen2Gray : GlobalSettings.LinePen2, 0 - itemSize, 0 - itemSize, itemSize * 2, itemSize * 2, Rotation == 90 ? 270 : 0, 90);
                else
                    graphics.DrawArc(selected ? GlobalSettings.LinePenGray : GlobalSettings.LinePen, 0 - itemSize, 0 - itemSize, itemSize * 2, itemSize * 2, Rotation == 90 ? 270 : 0, 90);
            }

            if (editMode)
            {
                // The first and last points match so the outline closes; for example, itemSize 20
                // gives x from -35 to 35.
                List<PointF> points = new List<PointF>();
                points.Add(new PointF(0 + 2, Rotation == 90 ? itemSize / 2 + 2 : itemSize + 2));
                points.Add(new PointF(0 - 2, Rotation == 90 ? -itemSize / 2 + 2 : -itemSize + 2));
                points.Add(new PointF(Rotation == 90 ? itemSize / 2 + 20 : itemSize + 15, 4));
                points.Add(new PointF(Rotation == 90 ? itemSize / 2 + 20 : itemSize + 15, 0));
                points.Add(new PointF(Rotation == 90 ? -itemSize / 2 - 20 : -itemSize - 15, 0));
                points.Add(new PointF(Rotation == 90 ? -itemSize / 2 - 20 : -itemSize - 15, 4));
                points.Add(new PointF(0 - 2, Rotation == 90 ? -itemSize / 2 + 2 : -itemSize + 2));
                points.Add(new PointF(0 + 2, Rotation == 90 ? itemSize / 2 + 2 : itemSize + 2));
                graphics.DrawLines(Background.EditPen, points.ToArray());
            }
        }
    }
}
