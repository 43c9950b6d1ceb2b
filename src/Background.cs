/*
 * Background drawing settings; EditPen outlines an item while the layout is edited.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SyveDex.ModelRail
{
    public static class Background
    {
        public static Pen EditPen = new Pen(Color.Orange, 1) { DashStyle = DashStyle.Dash };
    }
}
