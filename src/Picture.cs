/*
 * Draws a picture item: the file named by Storage["IMGSRC"], resolved against
 * Accessories.ImagesPath(), is loaded on each Render, turned to the item's rotation in 90-degree
 * steps and drawn at the cell's top-left corner. Without a usable file the cell is filled white
 * and framed with a red dashed line. Render does not call the base, so no selection frame or route
 * label is drawn for pictures.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using static System.IO.Path;

namespace SyveDex.ModelRail
{
    /// <summary>
    /// Bild
    /// </summary>
    public partial class Picture : Item
    {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Workspace</param>
        public Picture(Workspace parent) : base(parent)
        {
            // Type key "IMAGE".
            Type = Image;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Workspace</param>
        /// <param name="clone">Original</param>
        /// <param name="addon">Addon</param>
        public Picture(Workspace parent, Item clone, Addon addon) : base(parent)
        {
            Type = Image;
            Assign(clone);
            // addon must not be null, since its Parent is set before it is stored.
            addon.Parent = this;
            // Set after Assign, so this addon replaces whatever Assign may have put in Addon.
            Addon = addon;
        }

        /// <summary>
        /// Rotation an?
        /// </summary>
        /// <returns>true</returns>
        public override bool SupportsRotation()
        {
            return true;
        }

        /// <summary>
        /// Richung wählbar
        /// </summary>
        /// <returns>false</returns>
        public override bool SupportsDirection()
        {
            return false;
        }

        /// <summary>
        /// Start/Ziel - wählbar
        /// </summary>
        /// <returns>false</returns>
        public override bool SupportsStartOrTarget()
        {
            return false;
        }

        /// <summary>
        /// Beschriftung
        /// </summary>
        /// <returns></returns>
        public override string GetLabel()
        {
            return T._("Picture");
        }

        /// <summary>
        /// Rotation
        /// </summary>
        public override void Rotate()
        {
            // Each call turns 90 degrees, 0 to 90 to 180 to 270 and back to 0; any other value,
            // such as 45, is left unchanged and drawn unrotated.
            if (Rotation == 0)
            {
                Rotation = 90;
                return;
            }
            if (Rotation == 90)
            {
                Rotation = 180;
                return;
            }
            if (Rotation == 180)
            {
                Rotation = 270;
                return;
            }
            if (Rotation == 270)
            {
                Rotation = 0;
                return;
            }
        }

        /// <summary>
        /// Rendern im Gleisplan und im Designer
        /// </summary>
        /// <param name="graphics">Grafik</param>
        /// <param name="mode">Layout</param>
        /// <param name="selected">Ausgewählt</param>
        /// <param name="itemSize">Größe</param>
        /// <param name="route">Route</param>
        /// <param name="editMode">editiermodus</param>
        public override void Render(Graphics graphics, RenderMode mode, bool selected, int itemSize, int route, bool editMode)
        {
            // The smoothing mode stays set on the shared Graphics after this method returns.
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Point point = new(Position.X * itemSize, Position.Y * itemSize);
            Rectangle bounds = new(point.X, point.Y, itemSize, itemSize);

            // load picture from storage
            var imgsrc = string.Empty;
            if (Storage.ContainsKey("IMGSRC"))
            {
                // Path.Combine returns the stored value alone when it is an absolute path.
                imgsrc = Combine(Accessories.ImagesPath(), Storage["IMGSRC"]);
            }

            // A missing key, an empty name or a nonexistent file all lead to the placeholder
            // below.
            if (!string.IsNullOrEmpty(imgsrc) && File.Exists(imgsrc))
            {
                using Bitmap image = new Bitmap(imgsrc);
                // The bitmap is turned in memory before drawing; 0 and any unlisted angle draw it
                // as loaded.
                switch (Rotation)
                {
                    case 90:
                        image.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        break;
                    case 180:
                        image.RotateFlip(RotateFlipType.Rotate180FlipNone);
                        break;
                    case 270:
                        image.RotateFlip(RotateFlipType.Rotate270FlipNone);
                        break;
                }
                // Drawn at the image's own size, not scaled to itemSize, so a large image covers
                // neighbouring cells.
                graphics.DrawImage(image, point);
            }
            else
            {
                // Clears the cell to white before the red dashed frame marks the missing image.
                graphics.FillRectangle(Brushes.White, bounds);
                // Visualize missing image
                using Pen pen1 = new(Brushes.Red)
                {
                    DashStyle = DashStyle.Dash,
                    Width = 2
                };
                graphics.DrawRectangle(pen1, bounds);
            }
        }
    }
}
