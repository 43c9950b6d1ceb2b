/*
 * Drawing helpers that return new GraphicsPath, Bitmap and Brush objects owned by the caller, plus
 * RenderMode, which Workspace.Render passes to every item.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SyveDex.ModelRail
{
    public enum RenderMode
    {
        UI,
        Symbol,
        Preview
    }

    public static class MyGraphics
    {
        /// <summary>
        /// The arc size is the bounding box of each corner ellipse, so radius acts as the corner
        /// diameter: 8 gives quarter circles of radius 4. CloseFigure adds the straight edges
        /// between the four arcs, which run clockwise from the top-left.
        /// </summary>
        public static GraphicsPath RoundedRect(Rectangle bounds, int radius)
        {
            GraphicsPath path = new();
            path.AddArc(bounds.X, bounds.Y, radius, radius, 180, 90);
            path.AddArc(bounds.X + bounds.Width - radius, bounds.Y, radius, radius, 270, 90);
            path.AddArc(bounds.X + bounds.Width - radius, bounds.Y + bounds.Height - radius, radius, radius, 0, 90);
            path.AddArc(bounds.X, bounds.Y + bounds.Height - radius, radius, radius, 90, 90);
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Like RoundedRect, but each corner ellipse is widened or narrowed by crazy, which gives
        /// uneven corners; with crazy 0 the path matches RoundedRect exactly.
        /// </summary>
        public static GraphicsPath RoundedCrazyRect(Rectangle bounds, int radius, int crazy)
        {
            GraphicsPath path = new();
            path.AddArc(bounds.X + crazy, bounds.Y, radius - crazy, radius, 180, 90);
            path.AddArc(bounds.X + bounds.Width - radius, bounds.Y, radius - crazy, radius + crazy, 270, 90);
            path.AddArc(bounds.X + bounds.Width - radius, bounds.Y + bounds.Height - radius - crazy, radius + crazy, radius - crazy, 0, 90);
            path.AddArc(bounds.X, bounds.Y + bounds.Height - radius, radius - crazy, radius + crazy, 90, 90);
            path.CloseFigure();
            return path;
        }
        /// <summary>
        /// Two four-sided outlines inside bounds. The first slants its left and bottom edges by
        /// slant pixels; the second cuts its top-right corner and slants its bottom edge. With
        /// slant 0 both are the plain rectangle.
        /// </summary>
        public static GraphicsPath[] Shunting(Rectangle bounds, int slant)
        {
            GraphicsPath[] toReturn = new GraphicsPath[2];
            toReturn[0] = new();
            toReturn[0].AddPolygon(new Point[] { new(bounds.X + slant, bounds.Y), new(bounds.Right, bounds.Y), new(bounds.Right, bounds.Y + bounds.Height - slant), new(bounds.X, bounds.Bottom) });
            toReturn[0].CloseFigure();
            toReturn[1] = new();
            toReturn[1].AddPolygon(new Point[] { new(bounds.X, bounds.Y), new(bounds.X + bounds.Width - slant, bounds.Y), new(bounds.X + bounds.Width, bounds.Bottom - slant), new(bounds.X, bounds.Bottom) });
            toReturn[1].CloseFigure();
            return toReturn;
        }
        /// <summary>
        /// The output is a square four times the width of "00 00" in 8-pixel bold monospace,
        /// whatever the source size. The rotation pivots at half the source's width and height in
        /// from the output's corner, and the source is drawn centred in the output. A light cyan
        /// rectangle the size of the output is drawn under the same rotation.
        /// </summary>
        public static Bitmap RotateImage(Bitmap bmp, float angle)
        {
            Bitmap rotatedImage;
            using (Graphics gfx = Graphics.FromImage(bmp))
            {
                SizeF size = gfx.MeasureString("00 00", new Font(FontFamily.GenericMonospace, 8, FontStyle.Bold, GraphicsUnit.Pixel));
                rotatedImage = new(Math.Abs((int)size.Width) * 4, Math.Abs((int)size.Width) * 4);

                rotatedImage.SetResolution(bmp.HorizontalResolution, bmp.VerticalResolution);

                using Graphics g = Graphics.FromImage(rotatedImage);
                g.TranslateTransform(bmp.Width / 2, bmp.Height / 2);
                g.RotateTransform(angle);
                g.TranslateTransform(-bmp.Width / 2, -bmp.Height / 2);
                g.DrawImage(bmp, new RectangleF(((rotatedImage.Width - bmp.Width) / 2f), (rotatedImage.Height - bmp.Height) / 2f, bmp.Width, bmp.Height));
                g.DrawRectangle(Pens.LightCyan, 0, 0, rotatedImage.Width - 1, rotatedImage.Height - 1);
            }
            return rotatedImage;
        }
        /// <summary>
        /// Fully opaque brush; a new one is created on every call.
        /// </summary>
        public static Brush FromRGB(byte r, byte g, byte b)
        => new SolidBrush(Color.FromArgb(255, r, g, b));
    }
}
