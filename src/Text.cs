/*
 * Draws a text item: Storage["TEXT"] is turned into a glyph outline using optional FONT, SIZE and
 * COLOR entries from Storage, rotated about the cell's top-left corner and filled. Rotate steps
 * through 0, 90, 180 and 270. An empty or missing text draws a black dash-dot-dot frame around the
 * cell instead. Render does not call the base, so no selection frame or route label appears.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SyveDex.ModelRail
{
    /// <summary>
    /// Text
    /// </summary>
    public partial class Text : Item
    {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Workspace</param>
        public Text(Workspace parent) : base(parent)
        {
            // Type key "TEXT".
            Type = Text;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Workspace</param>
        /// <param name="clone">Original</param>
        /// <param name="addon">Addon</param>
        public Text(Workspace parent, Item clone, Addon addon) : base(parent)
        {
            Type = Text;
            Assign(clone);
            // addon must not be null; its Parent is set before it replaces whatever Assign put in
            // Addon.
            addon.Parent = this;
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
            return T._("Text");
        }

        /// <summary>
        /// Rotation
        /// </summary>
        public override void Rotate()
        {
            // Each call turns 90 degrees and wraps from 270 to 0; any other value stays unchanged.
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
            // The smoothing mode stays set on the shared Graphics after returning.
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Point point = new Point(Position.X * itemSize, Position.Y * itemSize);
            Rectangle bounds = new Rectangle(point.X, point.Y, itemSize, itemSize);

            // load text from storage
            var text = string.Empty;
            if (Storage.ContainsKey("TEXT"))
            {
                text = Storage["TEXT"];
            }

            // Text is drawn only when non-empty; the font family comes from FONT, falling back to
            // Courier New.
            if (!string.IsNullOrEmpty(text))
            {
                using GraphicsPath graphicsPath = new GraphicsPath();
                using FontFamily family = new FontFamily((Storage.ContainsKey("FONT")) ? Storage["FONT"] : "Courier New");
                // Passed as the style argument of AddString, so 0 means regular style; the em size
                // comes from size.
                int emSize = 0;
                // Default em size 10; a SIZE value that is not a whole number makes
                // Convert.ToInt32 throw FormatException.
                int size = (Storage.ContainsKey("SIZE")) ? Convert.ToInt32(Storage["SIZE"]) : 10;
                StringFormat format = StringFormat.GenericDefault;
                // The text starts at the cell's top-left corner and is not clipped to the cell, so
                // long text runs into neighbouring cells.
                graphicsPath.AddString(text, family, emSize, size, new Point(point.X, point.Y), format);

                if (Rotation != 0)
                {
                    using Matrix matrix = new Matrix();
                    // Rotating about the top-left corner rather than the centre swings the text
                    // around that corner; at 90 it runs downward from it.
                    matrix.RotateAt(Rotation, new Point(point.X, point.Y));
                    graphicsPath.Transform(matrix);
                }

                Color color = Color.Black;
                if (Storage.ContainsKey("COLOR"))
                {
                    // Accepts HTML forms such as "#FF0000" or a colour name; black is used when
                    // COLOR is absent.
                    color = ColorTranslator.FromHtml(Storage["COLOR"]);
                }

                using SolidBrush brush = new SolidBrush(color);
                graphics.FillPath(brush, graphicsPath);
            }
            else
            {
                // Visualize missing text
                using Pen pen1 = new Pen(Brushes.Black)
                {
                    DashStyle = DashStyle.DashDotDot,
                    Width = 1
                };
                // Marks the cell when there is no text to draw.
                graphics.DrawRectangle(pen1, bounds);
            }
        }
    }
}
