/*
 * Base type for every entry of the track plan: it holds the grid position, addresses, outputs,
 * addon, free-form storage and a unique id, saved through Json.NET attributes, plus a Workspace
 * reference given by the constructor or by SetParent. Subclasses override the capability checks,
 * Rotate, GetOutputs and Render; Curve and Track call this Render after their own drawing, so its
 * addon, route labels and selection frame lie on top. The neighbour lookups search the parent's
 * item list for the adjacent grid cell, so they depend on the parent being set.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace SyveDex.ModelRail
{
    /// <summary>
    /// Ein Eintrag im Gleisplan
    /// </summary>
    public partial class Item
    {
        /// <summary>
        /// Null after the parameterless constructor until SetParent runs; Parent returns it
        /// unchecked.
        /// </summary>
        private Workspace? FParent;

        /// <summary>
        /// Default constructor
        /// </summary>
        public Item()
        {
            Position = new Point(0, 0);
            Addresses = Array.Empty<int>();
            StartOrTarget = false;
            Outputs = Array.Empty<int>();
            FParent = null;
            // Each construction creates a new GUID string as the item's id.
            Uid = Guid.NewGuid().ToString();
            Addon = null;
            Storage = new();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Eltern</param>
        public Item(Workspace? parent)
        {
            Position = new Point(0, 0);
            Addresses = Array.Empty<int>();
            Outputs = Array.Empty<int>();
            StartOrTarget = false;
            FParent = parent;
            Uid = Guid.NewGuid().ToString();
            Addon = null;
            Storage = new();
        }

        /// <summary>
        /// Default erzeugen
        /// </summary>
        public virtual void CreateDefaults()
        {
        }

        /// <summary>
        /// Zustände und Ausgaben
        /// </summary>
        /// <returns>Ausgaben</returns>
        public virtual Dictionary<int, List<DigitalState>>? GetOutputs()
        {
            // Null means the item has no switchable outputs; DoubleTurnout returns a filled
            // dictionary instead.
            return null;
        }

        /// <summary>
        /// Infos
        /// </summary>
        /// <returns>Info</returns>
        public virtual string[] GetFunctions()
        {
            return Array.Empty<string>();
        }

        /// <summary>
        /// Resources
        /// </summary>
        /// <returns>Resource</returns>
        public virtual string[] GetResources()
        {
            return Array.Empty<string>();
        }

        /// <summary>
        /// Anzan der Befehle
        /// </summary>
        /// <returns>Anzahl</returns>
        public virtual int CommandsBySwitch()
        {
            // Zero commands per switching by default; DoubleTurnout returns 2.
            return 0;
        }

        /// <summary>
        /// Addon
        /// </summary>
        [JsonProperty(PropertyName = "addon", TypeNameHandling = TypeNameHandling.Objects)]
        public Addon? Addon { get; set; }

        /// <summary>
        /// Routennummer
        /// </summary>
        [JsonIgnore]
        public int RouteIndex { get; set; }

        /// <summary>
        /// Art des Items
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        /// <summary>
        /// Speicher
        /// </summary>
        [JsonProperty(PropertyName = "storage")]
        public Dictionary<string, string> Storage { get; set; }

        /// <summary>
        /// Befehle
        /// </summary>
        [JsonIgnore]
        public List<Command>? Commands { get; set; }

        /// <summary>
        /// Standard Befehle
        /// </summary>
        [JsonIgnore]
        public List<Command>? Defaults { get; set; }

        /// <summary>
        /// Slaves
        /// </summary>
        [JsonIgnore]
        public List<Command>? Slaves { get; set; }

        /// <summary>
        /// UID
        /// </summary>
        [JsonProperty(PropertyName = "uid")]
        public string Uid { get; set; }

        /// <summary>
        /// Richtung anpassbar?
        /// </summary>
        /// <returns>false</returns>
        public virtual bool SupportsDirection()
        {
            return false;
        }

        /// <summary>
        /// Item links?
        /// </summary>
        /// <returns>Item links</returns>
        public Item? Left()
        {
            // Column 0 has nothing to its left, so this returns before touching Parent; otherwise
            // the first item at column X - 1 in the same row is returned, or null if that cell is
            // empty. If several items share the cell, list order decides.
            if (Position.X <= 0)
            {
                return null;
            }
            return Parent.Items.FirstOrDefault(x => x.Position.X == Position.X - 1 && x.Position.Y == Position.Y);
        }

        /// <summary>
        /// Item rechts?
        /// </summary>
        /// <returns>Item rechts</returns>
        public Item? Right()
        {
            // MaxX is treated as the last column; an item there has no right neighbour.
            if (Position.X >= Parent.MaxX)
            {
                return null;
            }
            return Parent.Items.FirstOrDefault(x => x.Position.X == Position.X + 1 && x.Position.Y == Position.Y);
        }

        /// <summary>
        /// Item oben?
        /// </summary>
        /// <returns>Item oben</returns>
        public Item? Top()
        {
            // Row 0 is the top row, so nothing lies above it.
            if (Position.Y <= 0)
            {
                return null;
            }
            return Parent.Items.FirstOrDefault(x => x.Position.X == Position.X && x.Position.Y == Position.Y - 1);
        }

        /// <summary>
        /// Item unten?
        /// </summary>
        /// <returns>Item ganz unten</returns>
        public Item? Bottom()
        {
            // MaxY is treated as the last row, mirroring the check in Right.
            if (Position.Y >= Parent.MaxY)
            {
                return null;
            }
            return Parent.Items.FirstOrDefault(x => x.Position.X == Position.X && x.Position.Y == Position.Y + 1);
        }

        /// <summary>
        /// Name
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Rotation
        /// </summary>
        public virtual void Rotate()
        {
            // Default flip between 0 and 180; any other angle, such as 90, becomes 0.
            Rotation = Rotation == 0 ? 180 : 0;
        }

        /// <summary>
        /// Rotation erlaubt ?
        /// </summary>
        /// <returns>false</returns>
        public virtual bool SupportsRotation()
        {
            // Base items cannot be rotated; Curve, Picture, Text and Track override this.
            return false;
        }

        /// <summary>
        /// Rendern des Gleisplans
        /// </summary>
        /// <param name="graphics">Zeichenfläche</param>
        /// <param name="mode">picture oder Anzeige</param>
        /// <param name="selected">Ausgewählt?</param>
        /// <param name="itemSize">Größe eines Item-Rechtecks</param>
        /// <param name="route">Routennummer</param>
        /// <param name="editMode">Editierung akitv</param>
        public virtual void Render(Graphics graphics, RenderMode mode, bool selected, int itemSize, int route, bool editMode)
        {
            // Only RenderMode.Normal draws anything here; other modes leave the cell as the
            // subclass drew it.
            if (mode == RenderMode.Normal)
            {
                // Pixel origin of the cell: Position (3, 2) with itemSize 40 gives (120, 80).
                var px = Position.X * itemSize;
                var py = Position.Y * itemSize;

                // Signal and switch addons are drawn only on items whose Type is "TRACK"; each
                // cast relies on Addon.Type matching the concrete addon class.
                if (Type == Track)
                {
                    if (Addon != null && Addon.Type == SyveDex.ModelRail.Addon.Signal)
                    {
                        ((Signal)Addon).Render(graphics, mode, new Rectangle(px, py, itemSize, itemSize), route);
                    }
                    if (Addon != null && Addon.Type == SyveDex.ModelRail.Addon.Switch)
                    {
                        ((Switch)Addon).Render(graphics, mode, new Rectangle(px, py, itemSize, itemSize), route);
                    }
                }

                // Speed label: shown for a cell on an active route that has no commands and no
                // addon, when Globals.ShowSpeedLabels is on.
                if (route > 0 && Commands == null && Addon == null && Globals.ShowSpeedLabels)
                {
                    var posx1 = px + 5;
                    var posy1 = py + 2;
                    var formText = "";
                    // If the route is unknown or no drive command has the route's speed, formText
                    // stays empty and an empty string is drawn.
                    if (Parent.Routes != null && Parent.Routes.ContainsKey(route))
                    {
                        // The first drive command whose Speed equals the route's speed supplies
                        // the text.
                        var driveCommand = Globals.DriveCommands.FirstOrDefault(x => x.Speed == Parent.Routes[route].Speed);
                        if (driveCommand != null)
                        {
                            formText = driveCommand.Text;
                        }
                    }

                    using Font drawFont1 = new Font("Courier New", 8);
                    using SolidBrush drawBrush1 = new SolidBrush(Color.Red);
                    graphics.DrawString(formText, drawFont1, drawBrush1, posx1, posy1);
                }

                // Command label for an item on a route with at least one command and no addon;
                // only Commands[0] is shown.
                if (route > 0 && Commands != null && Commands.Count > 0 && Addon == null)
                {
                    var posx1 = px + 2;
                    // 15 pixels above the bottom edge, so the label sits in the lower part of the
                    // cell.
                    var posy1 = py + itemSize - 15;
                    using Font drawFont1 = new Font("Courier New", 8);
                    using SolidBrush drawBrush1 = new SolidBrush(Color.Red);
                    var formText = Convert.ToString(route);

                    // Route and address joined by "*": route 3 and address 12 give "3*12".
                    formText += "*" + Convert.ToString(Commands[0].Address);
                    // Turnouts append "-" for STRAIGHT, otherwise "\" when Direction is Right and
                    // "/" for any other direction; e.g. "3*12\".
                    if (Type == Turnout)
                    {
                        if (Direction == ItemDirection.Right)
                        {
                            formText += (Commands[0].Action == "STRAIGHT") ? "-" : @"\";
                        }
                        else
                        {
                            formText += (Commands[0].Action == "STRAIGHT") ? "-" : "/";
                        }
                    }
                    // Double turnouts append S1, S2, T1 or T2 for the four actions; any other
                    // action adds nothing.
                    if (Type == DoubleTurnout)
                    {
                        if (Commands[0].Action == "STRAIGHT1") formText += "S1";
                        if (Commands[0].Action == "STRAIGHT2") formText += "S2";
                        if (Commands[0].Action == "TURNOUT1") formText += "T1";
                        if (Commands[0].Action == "TURNOUT2") formText += "T2";
                    }
                    graphics.DrawString(formText, drawFont1, drawBrush1, posx1, posy1);
                }

                // The green selection frame appears only when the item is selected in edit mode.
                if (selected && editMode)
                {
                    var p = new Rectangle(px, py, itemSize, itemSize);
                    using var pen = new Pen(Brushes.Green)
                    {
                        Width = 0.5f,
                        DashStyle = DashStyle.Solid
                    };
                    graphics.DrawRectangle(pen, p);
                }
            }
        }

        /// <summary>
        /// Akutelles Workspace (plan)
        /// </summary>
        [JsonIgnore]
        public Workspace Parent
        {
            get { return FParent; }
        }

        /// <summary>
        /// setzt das aktuelle workspace
        /// </summary>
        /// <param name="parent">Workspace</param>
        public void SetParent(Workspace parent)
        {
            // Items made with the parameterless constructor need this before Left, Right, Top,
            // Bottom or a route label use Parent.
            FParent = parent;
        }

        /// <summary>
        /// Aktueller Zustand
        /// </summary>
        [JsonIgnore]
        public ItemState State { get; set; }

        /// <summary>
        /// Wie auch mit default an True  => Start oder Ziel
        /// </summary>
        public virtual bool SupportsStartOrTarget()
        {
            // Base items are never start or target; Track overrides this to true.
            return false;
        }

        /// <summary>
        /// Bezeichnung
        /// </summary>
        /// <returns>Bezeichnung</returns>
        public virtual string GetLabel()
        {
            // Plain name; the subclasses here return a translated fixed label instead.
            return Name;
        }

        /// <summary>
        /// Typ Track
        /// </summary>
        public static readonly string Track = "TRACK";

        /// <summary>
        /// Typ Turnout
        /// </summary>
        public static readonly string Turnout = "TURNOUT";

        /// <summary>
        /// Typ Curve
        /// </summary>
        public static readonly string Curve = "CURVE";

        /// <summary>
        /// Typ Crossing
        /// </summary>
        public static readonly string Crossing = "CROSSING";

        /// <summary>
        /// Typ DoubleTurnout
        /// </summary>
        public static readonly string DoubleTurnout = "DOUBLE";

        /// <summary>
        /// Typ Image
        /// </summary>
        public static readonly string Image = "IMAGE";

        /// <summary>
        /// Typ Text
        /// </summary>
        public static readonly string Text = "TEXT";
    }
}
