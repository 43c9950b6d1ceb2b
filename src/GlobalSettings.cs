/*
 * Pens the item renderers draw with: LinePen for a track, LinePen2 for a track on the active
 * route, FontPen for the thin marks, each with a gray form for selected items.
 */
using System.Drawing;

namespace SyveDex.ModelRail
{
    public static class GlobalSettings
    {
        public static Pen LinePen = new Pen(Color.White, 3);
        public static Pen LinePenGray = new Pen(Color.Gray, 3);
        public static Pen LinePen2 = new Pen(Color.LimeGreen, 3);
        public static Pen LinePen2Gray = new Pen(Color.DarkGray, 3);
        public static Pen FontPen = new Pen(Color.White, 1);
        public static Pen FontPenGray = new Pen(Color.Gray, 1);
    }
}
