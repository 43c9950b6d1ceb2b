/*
 * Builds GraphicsPath outlines for drawing: a rectangle with rounded corners, a variant whose
 * top-right corner is split into two 45° arcs, and a shunting symbol made of two paths. The corner
 * shapes reuse one square of the diameter's size, moving it from corner to corner so that each
 * AddArc draws part of a circle, and CloseFigure adds the straight edges between them.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;

namespace SyveDex.ModelRail
{
    public static partial class MyGraphics
    {
        public static GraphicsPath RoundedRect(Rectangle bounds, int radius)
        {
            // With bounds (0,0,100,50) and radius 10, the 20-pixel arc square sits at x 0 and 80
            // and at y 0 and 30, going clockwise from the top-left corner.
            int diameter = radius * 2;
            Size size = new Size(diameter, diameter);
            Rectangle arc = new Rectangle(bounds.Location, size);
            GraphicsPath path = new GraphicsPath();

            if (radius == 0)
            {
                path.AddRectangle(bounds);
                return path;
            }
            path.AddArc(arc, 180, 90);

            arc.X = bounds.Right - diameter;
            path.AddArc(arc, 270, 90);

            arc.Y = bounds.Bottom - diameter;
            path.AddArc(arc, 0, 90);

            arc.X = bounds.Left;
            path.AddArc(arc, 90, 90);

            path.CloseFigure();
            return path;
        }

        public static GraphicsPath RoundedChamferedRect(Rectangle bounds, int radius, int chamfer)
        {
            // With bounds (0,0,100,60), radius 10 and chamfer 20, the 270° arc sits at x 60, the
            // 315° arc at x 80 and y 30, and the bottom arcs at y 40; a zero radius or a zero
            // chamfer gives a plain rectangle.
            int diameter = radius * 2;
            Size size = new Size(diameter, diameter);
            Rectangle arc = new Rectangle(bounds.Location, size);
            GraphicsPath path = new GraphicsPath();
            
            if (radius == 0 || chamfer == 0)
            {
                path.AddRectangle(bounds);
                return path;
            }
            path.AddArc(arc, 180, 90);

            arc.X = bounds.Right - diameter - chamfer;
            path.AddArc(arc, 270, 45);

            arc.X = bounds.Right - diameter;
            arc.Y = bounds.Bottom - diameter - chamfer / 2;
            path.AddArc(arc, 315, 45);

            arc.Y = bounds.Bottom - diameter;
            path.AddArc(arc, 0, 90);

            arc.X = bounds.Left;
            path.AddArc(arc, 90, 90);

            path.CloseFigure();
            return path;
        }

        public static GraphicsPath [] Shunting(Rectangle bounds, int slant)
        {
            // The first path joins a 6×2 stub, centred on the left edge, to a body moved 6 pixels
            // right and inset 2 pixels at top and bottom; the second path is a triangle at the
            // body's bottom-right corner that reaches slant pixels along each edge.
            List<GraphicsPath> result = new();

            GraphicsPath path = new();
            path.AddRectangle(new Rectangle(bounds.X, bounds.Y + bounds.Height / 2 - 1, 6, 2));
            Rectangle rect = new(bounds.X + 6, bounds.Y + 2, bounds.Width - 4, bounds.Height - 4);
            
            path.AddRectangle(rect);
            result.Add(path);

            GraphicsPath path2 = new();
            Point [] shape = new Point [] {
                new Point(rect.X + rect.Width - slant, rect.Y + rect.Height),  
                new Point(rect.X + rect.Width, rect.Y + rect.Height - slant),
                new Point(rect.X + rect.Width + 1, rect.Y + rect.Height + 1) };

            path2.AddPolygon(shape);
            result.Add(path2);

            return result.ToArray();
        }

    }
}
