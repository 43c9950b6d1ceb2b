/*
 * Switch add-on that draws two dots across its item's track, green while the item has commands,
 * and the item's name when signal labels are shown; print mode draws nothing. CreateDefaults gives
 * it one address with an OFF and an ON state.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SyveDex.ModelRail
{
    /// <summary>
    /// Provides a switch where the two routes are represented with switches on the end of the element direction.
    /// </summary>
    public class Switch : Addon
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Switch()
        {
            Type = Addon.Switch;
        }

        /// <summary>
        /// Creates a switch with its parent set.
        /// </summary>
        /// <param name="parent">Parent item.</param>
        public Switch(Item parent) : base(parent)
        {
            Type = Addon.Switch;
        }

        private Brush[] GetSwitchColor()
        {
            if (Parent.Commands != null && Parent.Commands.Count > 0)
            {
                return new[] { Brushes.LightGreen };
            }

            return new[] { Brushes.Black };
        }

        /// <inheritdoc/>
        public override void Render(Graphics graphics, RenderMode mode, Rectangle area, int route)
        {
            // We do not need this drawings for the more useful print mode
            if (mode != RenderMode.Print)
            {
                // The real switch switches are 90° rotated relatively to the element
                int size = 8;

                if (Parent.Rotation == 0 || Parent.Rotation == 180)
                {
                    int left = area.X + ((area.Width / 2) - (size / 2));

                    int top = area.Y + 2 + (size / 2);

                    int bottom = area.Y + area.Height - size - (size / 2) - 2;

                    graphics.FillEllipse(GetSwitchColor()[0], new Rectangle(left, top, size, size));
                    graphics.FillEllipse(GetSwitchColor()[0], new Rectangle(left, bottom, size, size));
                }

                if (Parent.Rotation == 45 || Parent.Rotation == 225) // or 45 + 180°
                {
                    int topTopRightCornerX = area.X + area.Width - size - (size / 2) - 2;
                    int topTopRightCornerY = area.Y + 2 + (size / 2);

                    int bottomBottomRightCornerX = area.X + 2 + (size / 2);
                    int bottomBottomRightCornerY = area.Y + area.Height - size - (size / 2) - 2;

                    graphics.FillEllipse(GetSwitchColor()[0], new Rectangle(topTopRightCornerX, topTopRightCornerY, size, size));
                    graphics.FillEllipse(GetSwitchColor()[0], new Rectangle(bottomBottomRightCornerX, bottomBottomRightCornerY, size, size));
                }

                if (Parent.Rotation == 135 || Parent.Rotation == 315) // or 135 + 180°
                {
                    int topTopLeftCornerX = area.X + 2 + (size / 2);
                    int topTopLeftCornerY = area.Y + 2 + (size / 2);

                    int bottomBottomLeftCornerX = area.X + area.Width - size - (size / 2) - 2;
                    int bottomBottomLeftCornerY = area.Y + area.Height - size - (size / 2) - 2;

                    graphics.FillEllipse(GetSwitchColor()[0], new Rectangle(topTopLeftCornerX, topTopLeftCornerY, size, size));
                    graphics.FillEllipse(GetSwitchColor()[0], new Rectangle(bottomBottomLeftCornerX, bottomBottomLeftCornerY, size, size));
                }

                if (Globals.ShowSignalLabels)
                {
                    TextFormatFlags textFormatFlags = TextFormatFlags.Bottom;
                    using Font f = new Font("Courier New", 8);
                    string name = Parent.Name;

                    // Check for a special rotation
                    if (Parent.Rotation == 315)
                    {
                        textFormatFlags = TextFormatFlags.Bottom | TextFormatFlags.Right;
                    }

                    if (Parent.Rotation == 135 || Parent.Rotation == 180)
                    {
                        textFormatFlags = TextFormatFlags.Left;
                    }

                    if (Parent.Rotation == 225)
                    {
                        textFormatFlags = TextFormatFlags.Right;
                    }

                    TextRenderer.DrawText(graphics, name, f, area, Color.Black, textFormatFlags);
                }
            }
        }

        /// <inheritdoc/>
        public override void CreateDefaults()
        {
            Addresses = new int[1];
            States = new List<DigitalState> {
                    new DigitalState(1, 0, DigitalCommand.Red, "OFF", "Switch_Off"),
                    new DigitalState(2, 0, DigitalCommand.Green, "ON", "Switch_On"),
                };

            // Turnouts are set off by default
            Parent.Default = 0;
        }
    }
}
