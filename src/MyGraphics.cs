/*
 * Drawing helpers that return new GraphicsPath, Bitmap and Brush objects owned by the caller, plus
 * RenderMode, which Workspace.Render passes to every item.
 */
using System;
using System.Drawing;

namespace SyveDex.ModelRail
{
    public enum RenderMode
    {
        UI,
        Symbol,
        Preview,
        Active,
        Edit,
        Normal,
        Print,
        Scan,
        View
    }

    public static partial class MyGraphics
    {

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
                using Font font = new(FontFamily.GenericMonospace, 8, FontStyle.Bold, GraphicsUnit.Pixel);
                SizeF size = gfx.MeasureString("00 00", font);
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
