/*
 * Switch add-on that draws a slash and a circle in the given rectangle. Edit mode uses the edit
 * pen; otherwise the pen is chosen by route. Both constructors run CreateDefaults so the
 * collections exist before use.
 */
using SyveDex.ModelRail;
using System;
using System.Drawing;

namespace SyveDex.ModelRail
{
    public class Switch : Addon
    {

        // Ctor
        public Switch()
        {
            CreateDefaults();
        }

        // Ctor with parent
        public Switch(Item parent)
        {
            CreateDefaults();
            Parent = parent;
        }

        // Render item
        public override void Render(Graphics graphics, RenderMode mode, Rectangle area, int route)
        {
            if (mode == RenderMode.Edit)
            {
                graphics.DrawLine(GlobalSettings.LinePen, area.X, area.Y + area.Height, area.X + area.Width, area.Y);
                graphics.DrawEllipse(Background.EditPen, area.X, area.Y, area.Width, area.Height);
                return;
            }
            // Route 0 draws with LinePen and route 1 with LinePen2, the reverse of a simple
            // signal; any other route draws nothing.
            switch (route)
            {
                case 0:
                    graphics.DrawLine(GlobalSettings.LinePen, area.X, area.Y + area.Height, area.X + area.Width, area.Y);
                    graphics.DrawEllipse(GlobalSettings.LinePen, area.X, area.Y, area.Width, area.Height);
                    break;
                case 1:
                    graphics.DrawLine(GlobalSettings.LinePen2, area.X, area.Y + area.Height, area.X + area.Width, area.Y);
                    graphics.DrawEllipse(GlobalSettings.LinePen2, area.X, area.Y, area.Width, area.Height);
                    break;
            }
        }

        // Create defaults
        public override void CreateDefaults()
        {
            // SignalType is not set here and keeps its default value.
            Type = Item.Track;
            Addresses = new int[2];
            States = new System.Collections.Generic.List<DigitalState>();
            Infos = new System.Collections.Generic.Dictionary<string, string>();
            Slaves = new System.Collections.Generic.List<string>();
        }
    }
}
