/*
 * Signal add-on that draws a small marker inside a given rectangle. In edit mode the marker is a
 * slash and a circle; otherwise the shape is chosen by SignalType and drawn with LinePen2 when
 * route is 0. Both constructors run CreateDefaults first so the collections exist before Assign or
 * serialization use them.
 */
using System;
using System.Drawing;

namespace SyveDex.ModelRail
{
    public class Signal : Addon
    {

        // Ctor
        public Signal()
        {
            CreateDefaults();
        }

        // Ctor with parent
        public Signal(Item parent)
        {
            CreateDefaults();
            Parent = parent;
        }

        // Render item
        public override void Render(Graphics graphics, RenderMode mode, Rectangle area, int route)
        {
            // Edit mode draws the same slash and circle for every signal type and returns early.
            if (mode == RenderMode.Edit)
            {
                graphics.DrawLine(GlobalSettings.LinePen, area.X, area.Y + area.Height, area.X + area.Width, area.Y);
                graphics.DrawEllipse(Background.EditPen, area.X, area.Y, area.Width, area.Height);
                return;
            }
            // Half sizes give the quarter box for the Complex arc; for example, a 20 by 20 area
            // gives a 10 by 10 box.
            double width = area.Width / 2.0;
            double height = area.Height / 2.0;
            switch (SignalType)
            {
                case SignalType.Simple:
                    if (route == 0)
                    {
                        graphics.DrawLine(GlobalSettings.LinePen2, area.X, area.Y + area.Height, area.X + area.Width, area.Y);
                        graphics.DrawEllipse(GlobalSettings.LinePen2, area.X, area.Y, area.Width, area.Height);
                    }
                    else
                    {
                        graphics.DrawLine(GlobalSettings.LinePen, area.X, area.Y + area.Height, area.X + area.Width, area.Y);
                        graphics.DrawEllipse(GlobalSettings.LinePen, area.X, area.Y, area.Width, area.Height);
                    }
                    break;
                case SignalType.Complex:
                    // Reads Parent.Direction, so a Complex signal needs the parent set through the
                    // second constructor. Normal direction sweeps 0 to 90 degrees in the
                    // lower-right box at offset (width, height); any other direction sweeps 180 to
                    // 270 in the upper-left box.
                    if (Parent.Direction == ItemDirection.Normal)
                        graphics.DrawArc(route == 0 ? GlobalSettings.LinePen2 : GlobalSettings.LinePen, area.X + (int) width, area.Y + (int) height, (int) width, (int) height, 0, 90);
                    else
                        graphics.DrawArc(route == 0 ? GlobalSettings.LinePen2 : GlobalSettings.LinePen, area.X, area.Y, (int)width, (int)height, 180, 90);
                    break;
            }
        }

        // Create defaults
        public override void CreateDefaults()
        {
            Type = Item.Track;
            // None matches no case in Render, so outside edit mode nothing is drawn until
            // SignalType is changed.
            SignalType = SignalType.None;
            Addresses = new int[2];
            States = new System.Collections.Generic.List<DigitalState>();
            Infos = new System.Collections.Generic.Dictionary<string, string>();
            Slaves = new System.Collections.Generic.List<string>();
        }

    }

}
