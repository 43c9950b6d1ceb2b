/*
 * Crossing draws two crossing straight lines centred on the origin. It cannot be rotated, given a
 * direction or used as start or target. Its label becomes "Aktiv" when it has a state, or a
 * direction other than Unknown or Normal. Render picks pens by mode, selection and route, and edit
 * mode adds an outline.
 */
using System.Collections.Generic;
using System.Drawing;

namespace SyveDex.ModelRail
{
    internal partial class Crossing : Item
    {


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


        // Label text
        public override string GetLabel()
        {
            return State != ItemState.None || (Direction != ItemDirection.Unknown && Direction != ItemDirection.Normal) ? "Aktiv" : "Info";
        }

        // Render
        public override void Render(Graphics graphics, RenderMode mode, bool selected, int itemSize, int route, bool editMode)
        {
            // Render items
            if (mode == RenderMode.Active)
            {
                // In active mode only the horizontal line can be highlighted: it uses LinePen2
                // when the crossing is Used on route 0, while the vertical line always uses
                // LinePen. With itemSize 20 the lines run from -20 to 20, or from -10 to 10 when a
                // Rotation of 90 was copied in.
                if (State == ItemState.Used)
                    graphics.DrawLine(route == 0 ? GlobalSettings.LinePen2 : GlobalSettings.LinePen, Rotation == 90 ? -itemSize / 2 : -itemSize, 0, Rotation == 90 ? itemSize / 2 : itemSize, 0);
                else
                    graphics.DrawLine(GlobalSettings.LinePen, Rotation == 90 ? -itemSize / 2 : -itemSize, 0, Rotation == 90 ? itemSize / 2 : itemSize, 0);
                graphics.DrawLine(GlobalSettings.LinePen, 0, Rotation == 90 ? itemSize / 2 : itemSize, 0, Rotation == 90 ? -itemSize / 2 : -itemSize);
            }
            else
            {
                // Scan uses the LinePen2 pens and other modes the LinePen pens, with the gray
                // variant when selected; the vertical line uses FontPen.
                if (mode == RenderMode.Scan)
                    graphics.DrawLine(selected ? GlobalSettings.LinePen2Gray : GlobalSettings.LinePen2, Rotation == 90 ? -itemSize / 2 : -itemSize, 0, Rotation == 90 ? itemSize / 2 : itemSize, 0);
                else
                    graphics.DrawLine(selected ? GlobalSettings.LinePenGray : GlobalSettings.LinePen, Rotation == 90 ? -itemSize / 2 : -itemSize, 0, Rotation == 90 ? itemSize / 2 : itemSize, 0);
                graphics.DrawLine(selected ? GlobalSettings.FontPenGray : GlobalSettings.FontPen, 0, Rotation == 90 ? itemSize / 2 : itemSize, 0, Rotation == 90 ? -itemSize / 2 : -itemSize);
            }

            if (editMode)
            {
                // Eight-point polyline around the piece whose first and last points match, so the
                // outline closes. With itemSize 20 and Rotation 0 it runs (2,22), (-2,-18),
                // (35,4), (35,0), (-35,0), (-35,4), (-2,-18), (2,22).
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
