/*
 * Track draws a straight line through the origin, horizontal or vertical. It can rotate and be
 * start or target but takes no direction. Each constructor ends with a Signal add-on: the clone
 * constructors replace the one Assign copied unless an add-on is passed in. Render picks pens by
 * mode, selection and route, and edit mode adds an outline.
 */
using System.Collections.Generic;
using System.Drawing;

namespace SyveDex.ModelRail
{
    public class Track : Item
    {


        // Ctor
        public Track()
        {
            // CreateDefaults here is the base no-op.
            CreateDefaults();
            Addon = new Signal(this);
        }

        // Ctr
        public Track(Workspace parent)
        {
            SetParent(parent);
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

        // Ctor with addon
        public Track(Workspace parent, Item clone, Addon addon) :
            base()
        {
            SetParent(parent);
            Assign(clone);
            Addon = addon;
        }

        // Has rotation
        public override bool SupportsRotation() {
            return true;
        }

        // Has no directions
        public override bool SupportsDirection()
        {
            return false;
        }

        // Support start or target
        public override bool SupportsStartOrTarget()
        {
            return true;
        }

        // Rotate
        public override void Rotate()
        {
            // Steps from 0 to 90 to 180 and back to 0, since 180 + 90 reaches 270 and resets; 270
            // is never kept.
            Rotation += 90;
            if (Rotation >= 270)
                Rotation = 0;
        }

        // Label text
        public override string GetLabel()
        {
            return State != ItemState.None ? "Aktiv" : "Info";
        }

        // Render
        public override void Render(Graphics graphics, RenderMode mode, bool selected, int itemSize, int route, bool editMode)
        {
            // Render items
            if (mode == RenderMode.Active)
            {
                // Only Rotation 90 draws vertically, so 0 and 180 look the same; with itemSize 20
                // the line spans -20 to 20. Active mode uses LinePen2 only when the track is Used
                // on route 0.
                if (State == ItemState.Used)
                    graphics.DrawLine(route == 0 ? GlobalSettings.LinePen2 : GlobalSettings.LinePen, Rotation == 90 ? 0 : -itemSize, Rotation == 90 ? -itemSize : 0, Rotation == 90 ? 0 : itemSize, Rotation == 90 ? itemSize : 0);
                else
                    graphics.DrawLine(GlobalSettings.LinePen, Rotation == 90 ? 0 : -itemSize, Rotation == 90 ? -itemSize : 0, Rotation == 90 ? 0 : itemSize, Rotation == 90 ? itemSize : 0);
            }
            else if (mode == RenderMode.Scan)
                graphics.DrawLine(selected ? GlobalSettings.LinePen2Gray : GlobalSettings.LinePen2, Rotation == 90 ? 0 : -itemSize, Rotation == 90 ? -itemSize : 0, Rotation == 90 ? 0 : itemSize, Rotation == 90 ? itemSize : 0);
            else
                graphics.DrawLine(selected ? GlobalSettings.LinePenGray : GlobalSettings.LinePen, Rotation == 90 ? 0 : -itemSize, Rotation == 90 ? -itemSize : 0, Rotation == 90 ? 0 : itemSize, Rotation == 90 ? itemSize : 0);

            if (editMode)
            {
                // The same closing eight-point outline as the crossing; with Rotation 90 and
                // itemSize 20 it reaches x = 30 and -30 instead of 35 and -35.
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
