using System.Collections.Generic;
using System.Drawing;

namespace SyveDex.ModelRail
{
    /// <summary>
    /// DKW - Doppelte Kreuzungsweiche
    /// </summary>
    internal class DoubleTurnout : Item
    {
        private readonly float Depth = 8;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Workspace</param>
        public DoubleTurnout(Workspace parent) : base(parent)
        {
            Type = DoubleTurnout;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Workspace</param>
        /// <param name="clone">Original</param>
        public DoubleTurnout(Workspace parent, Item clone) : base(parent)
        {
            Type = DoubleTurnout;
            Assign(clone);
        }

        /// <summary>
        /// Default erzeugen
        /// </summary>
        public override void CreateDefaults()
        {
            Addresses = new int[2];
        }

        /// <summary>
        /// Zustände und Ausgaben
        /// </summary>
        /// <returns>Ausgaben</returns>
        public override Dictionary<int, List<DigitalState>>? GetOutputs()
        {
            Dictionary<int, List<DigitalState>> dictionary = new();

            string name = string.Format("{0} = {1} : " + T._("Green"), 1, Addresses[0]);
            DigitalState state1 = new DigitalState(1, Addresses[0], DigitalCommand.Green, name);

            name = string.Format("{0} = {1} : " + T._("Red"), 2, Addresses[1]);
            DigitalState state2 = new DigitalState(2, Addresses[1], DigitalCommand.Red, name);

            name = string.Format("{0} = {1} : " + T._("Red"), 3, Addresses[0]);
            DigitalState state3 = new DigitalState(3, Addresses[0], DigitalCommand.Red, name);

            name = string.Format("{0} = {1} : " + T._("Green"), 4, Addresses[1]);
            DigitalState state4 = new DigitalState(4, Addresses[1], DigitalCommand.Green, name);

            if (Outputs.Length > 0)
            {
                for (int i = 0; i < Outputs.Length; ++i)
                {
                    if (Outputs[i] == 1)
                    {
                        dictionary.Add(i, new List<DigitalState> { state1, state2 });
                    }
                    if (Outputs[i] == 2)
                    {
                        dictionary.Add(i, new List<DigitalState> { state3, state4 });
                    }
                    if (Outputs[i] == 3)
                    {
                        dictionary.Add(i, new List<DigitalState> { state1, state4 });
                    }
                    if (Outputs[i] == 4)
                    {
                        dictionary.Add(i, new List<DigitalState> { state3, state2 });
                    }
                }
            }
            else
            {
                dictionary.Add(0, new List<DigitalState> { state1, state2 });
                dictionary.Add(1, new List<DigitalState> { state3, state4 });
                dictionary.Add(2, new List<DigitalState> { state1, state4 });
                dictionary.Add(3, new List<DigitalState> { state3, state2 });
                Outputs = new[] { 1, 2, 3, 4 };
            }
            return dictionary;
        }

        /// <summary>
        /// Infos
        /// </summary>
        /// <returns>Info</returns>
        public override string[] GetFunctions()
        {
            return new[] { T._("Straight1"), T._("Straight2"), T._("Turnout21"), T._("Turnout22") };
        }

        /// <summary>
        /// Resources
        /// </summary>
        /// <returns>Resource</returns>
        public override string[] GetResources()
        {
            return new[] { "DoubleTurnout_Straight1", "DoubleTurnout_Straight2", "DoubleTurnout_Curve1", "DoubleTurnout_Curve2" };
        }

        /// <summary>
        /// Anzan der Befehle
        /// </summary>
        /// <returns>Anzahl</returns>
        public override int CommandsBySwitch()
        {
            return 2;
        }

        /// <summary>
        /// Rotation wählbar?
        /// </summary>
        /// <returns>false</returns>
        public override bool SupportsRotation()
        {
            return false;
        }

        /// <summary>
        /// Richtung wählbar
        /// </summary>
        /// <returns>true</returns>
        public override bool SupportsDirection()
        {
            return true;
        }

        /// <summary>
        /// Als Start oder Ziel wählbar
        /// </summary>
        /// <returns>Vorgabe der Basisklasse</returns>
        public override bool SupportsStartOrTarget()
        {
            return base.SupportsStartOrTarget();
        }

        /// <summary>
        /// Bezeichnung
        /// </summary>
        /// <returns>Bezeichnung</returns>
        public override string GetLabel()
        {
            return T._("Double turnout");
        }

        /// <summary>
        /// Art der Anzeige
        /// </summary>
        /// <param name="graphics">Grafik</param>
        /// <param name="mode">Anzeige-Modus</param>
        /// <param name="selected">gewählt</param>
        /// <param name="itemSize">Größe</param>
        /// <param name="route">Route</param>
        /// <param name="editMode">Editierung</param>
        public override void Render(Graphics graphics, RenderMode mode, bool selected, int itemSize, int route, bool editMode)
        {
            Rectangle bounds = new Rectangle(Position.X * itemSize, Position.Y * itemSize, itemSize, itemSize);
            Pen pen1 = new Pen(Brushes.Black) { Width = Depth };
            Pen pen2 = new Pen(Brushes.Black)
            {
                Width = Depth - 2
            };

            switch (Direction)
            {
                case ItemDirection.Left:
                    {
                        graphics.DrawLine(pen1, new Point(bounds.X, bounds.Y + itemSize / 2), new Point(bounds.X + itemSize, bounds.Y + itemSize / 2));
                        graphics.DrawLine(pen1, new Point(bounds.X + itemSize, bounds.Y), new Point(bounds.X, bounds.Y + itemSize));

                        // M-Bogen 1
                        graphics.DrawCurve(pen2, new[]
                        {
                            new Point(bounds.X, bounds.Y + itemSize / 2),
                            new Point(bounds.X + itemSize / 2, bounds.Y + itemSize / 2 - 10),
                            new Point(bounds.X + itemSize, bounds.Y)
                        });
                        // M-Bogen 2
                        graphics.DrawCurve(pen2, new[]
                        {
                            new Point(bounds.X, bounds.Y + itemSize),
                            new Point(bounds.X + itemSize / 2, bounds.Y + itemSize / 2 + 10),
                            new Point(bounds.X + itemSize, bounds.Y + itemSize / 2)
                        });

                        break;
                    }
                case ItemDirection.Right:
                    {
                        graphics.DrawLine(pen1, new Point(bounds.X, bounds.Y + itemSize / 2), new Point(bounds.X + itemSize, bounds.Y + itemSize / 2));
                        graphics.DrawLine(pen1, new Point(bounds.X, bounds.Y), new Point(bounds.X + itemSize, bounds.Y + itemSize));

                        // M-Bogen 1
                        graphics.DrawCurve(pen2, new[]
                        {
                            new Point(bounds.X, bounds.Y + itemSize / 2),
                            new Point(bounds.X + itemSize / 2, bounds.Y + itemSize / 2 + 10),
                            new Point(bounds.X + itemSize, bounds.Y + itemSize)
                        });
                        // M-Bogen 2
                        graphics.DrawCurve(pen2, new[]
                        {
                            new Point(bounds.X, bounds.Y),
                            new Point(bounds.X + itemSize / 2, bounds.Y + itemSize / 2 - 10),
                            new Point(bounds.X + itemSize, bounds.Y + itemSize / 2)
                        });

                        break;
                    }
            }
            base.Render(graphics, mode, selected, itemSize, route, editMode);
        }
    }
}
