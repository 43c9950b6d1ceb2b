/*
 * Item is the base for every layout piece. Grid position, rotation, direction, two accessory
 * addresses, eight output slots, a 1-based default output, key-value storage and an optional
 * add-on are saved to JSON. Parent, State, RouteIndex and the three command lists exist only at
 * runtime. Subclasses override the Supports methods, Render, GetLabel and the output, function and
 * resource providers, whose base versions return empty or zero results. Assign copies a piece
 * under a new Uid, EqualsItem compares two pieces, and ExchangeOutputs swaps two output slots and
 * reorders the matching accessory commands.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace SyveDex.ModelRail
{
    public partial class Item
    {


        // Exchange outputs
        public void ExchangeOutputs(int idx1, int idx2)
        {
            if (Direction == ItemDirection.Normal)
            {
                int tmp = Outputs[idx1];
                Outputs[idx1] = Outputs[idx2];
                Outputs[idx2] = tmp;
                // Default is 1-based with 0 meaning none, so it follows the swapped slot: Default
                // 1 with idx1 0 and idx2 1 becomes 2. The second-half swap leaves Default as it
                // is.
                if (Default > 0)
                {
                    if (Default == idx1 + 1)
                        Default = idx2 + 1;
                    else if (Default == idx2 + 1)
                        Default = idx1 + 1;
                }
            }
            else
            {
                int tmp = Outputs[idx1 + Outputs.Length / 2];
                Outputs[idx1 + Outputs.Length / 2] = Outputs[idx2 + Outputs.Length / 2];
                Outputs[idx2 + Outputs.Length / 2] = tmp;
            }
            // Collects, in list order, the accessory commands on the address for the current
            // direction: the first address for Normal, the second otherwise.
            List<Command> commands = new List<Command>();
            for (int idx = 0; idx < Commands.Count; idx++)
            {
                if (Commands[idx].Type != "Accessory")
                    continue;
                if (Direction == ItemDirection.Normal && Commands[idx].Address == Addresses[0])
                    commands.Add(Commands[idx]);
                if (Direction != ItemDirection.Normal && Commands[idx].Address == Addresses[1])
                    commands.Add(Commands[idx]);
            }
            // Puts each matching command at its partner position in the other half of the
            // matching ones, counted in pos. For a turnout with two commands, Count/2 is 1: the
            // first takes commands[1], then the second takes commands[0], so the two swap; other
            // commands keep their places. Command objects are moved, not edited, so each keeps its
            // Action and State.
            int pos = -1;
            for (int idx = 0; idx < Commands.Count; idx++)
            {
                if (Commands[idx].Type != "Accessory")
                    continue;
                if (Direction == ItemDirection.Normal && Commands[idx].Address == Addresses[0])
                    Commands[idx] = commands[++pos < commands.Count / 2 ? commands.Count / 2 + pos : pos - commands.Count / 2];
                if (Direction != ItemDirection.Normal && Commands[idx].Address == Addresses[1])
                    Commands[idx] = commands[++pos < commands.Count / 2 ? commands.Count / 2 + pos : pos - commands.Count / 2];
            }
        }

        // Assign other item
        public void Assign(Item clone)
        {
            // Commands, Defaults, Slaves and Parent are not copied; Parent is set by the caller
            // through SetParent.
            Type = clone.Type;
            // The copy always gets a new Guid, so it never shares an identity with the clone;
            // EqualsItem does not compare Uid.
            Uid = Guid.NewGuid().ToString();
            Direction = clone.Direction;
            Default = clone.Default;
            if (clone.Area != null)
                Area = clone.Area;
            else
                Area = null;
            Name = clone.Name;
            Position = new Point(clone.Position.X, clone.Position.Y);
            Rotation = clone.Rotation;
            // clone.Addresses needs at least two entries and clone.Outputs at least eight; only
            // the first eight outputs are copied.
            Addresses = new int[2];
            Addresses[0] = clone.Addresses[0];
            Addresses[1] = clone.Addresses[1];
            Outputs = new int[8];
            for (int idx = 0; idx < 8; idx++)
                Outputs[idx] = clone.Outputs[idx];
            Storage = new Dictionary<string, string>();
            // A null Storage on the clone gives an empty dictionary here.
            if (clone.Storage != null)
            {
                foreach (KeyValuePair<string, string> kvp in clone.Storage)
                    Storage[kvp.Key] = kvp.Value;
            }
            // State exists only at runtime and always starts at None on a copy.
            State = ItemState.None;
            StartOrTarget = clone.StartOrTarget;
            // The add-on class follows the copied Type: Track gets a Signal, while Turnout and
            // DoubleTurnout get a Switch, each filled by Addon.Assign. For other types with a
            // clone add-on, Addon keeps its previous value; a null clone add-on clears it.
            if (clone.Addon != null)
            {
                if (Type == Item.Track)
                {
                    Addon = new Signal(this);
                    Addon.Assign(clone.Addon);
                }
                if (Type == Item.DoubleTurnout || Type == Item.Turnout)
                {
                    Addon = new Switch(this);
                    Addon.Assign(clone.Addon);
                }
            }
            else
                Addon = null;
        }

        // Equals Item and directions
        public bool EqualsItem(Item item)
        {
            // True only when both the simple check (start-or-target flag and position) and the
            // full check pass.
            if (EqualsSimple(item))
            {
                if (EqualsMax(item))
                    return true;
            }
            return false;
        }

        // Equals simple items
        private bool EqualsSimple(Item item)
        {
            if (StartOrTarget != item.StartOrTarget)
                return false;
            else if (Position != item.Position)
                return false;
            return true;
        }


        // Equals maximum items
        private bool EqualsMax(Item item)
        {
            // Rotation, Type and Direction are always compared, but the remaining fields only when
            // Direction is not Normal. Two Normal pieces at the same place with the same type and
            // rotation therefore count as equal even if their names or addresses differ.
            if (Rotation != item.Rotation)
                return false;
            else if (Type != item.Type)
                return false;
            else if (Direction != item.Direction)
                return false;
            else if (Direction != ItemDirection.Normal)
            {
                if (Default != item.Default)
                    return false;
                if (Area != item.Area)
                    return false;
                else if (Name != item.Name)
                    return false;
                else if (Addresses[0] != item.Addresses[0])
                    return false;
                else if (Addresses[1] != item.Addresses[1])
                    return false;
                else if (Addon != null && item.Addon == null)
                    return false;
                else if (Addon == null && item.Addon != null)
                    return false;
                else if (Addon != null && item.Addon != null)
                {
                    // Add-ons are compared by scalar fields and list sizes first, then element by
                    // element.
                    if (Addon.Type != item.Addon.Type)
                        return false;
                    else if (Addon.Uid != item.Addon.Uid)
                        return false;
                    else if (Addon.SignalType != item.Addon.SignalType)
                        return false;
                    else if (Addon.Functions != item.Addon.Functions)
                        return false;
                    else if (Addon.Addresses[0] != item.Addon.Addresses[0])
                        return false;
                    else if (Addon.Addresses[1] != item.Addon.Addresses[1])
                        return false;
                    else if (Addon.States.Count != item.Addon.States.Count)
                        return false;
                    else if (Addon.Infos.Count != item.Addon.Infos.Count)
                        return false;
                    else if (Addon.Slaves.Count != item.Addon.Slaves.Count)
                        return false;
                    else if (Addon.LinkedTo != item.Addon.LinkedTo)
                        return false;
                    else if (Addon.LinkedUid != item.Addon.LinkedUid)
                        return false;
                    else
                    {
                        for (int idx = 0; idx < Addon.States.Count; idx++)
                        {
                            if (Addon.States[idx].Number != item.Addon.States[idx].Number)
                                return false;
                            else if (Addon.States[idx].Address != item.Addon.States[idx].Address)
                                return false;
                            else if (Addon.States[idx].Command != item.Addon.States[idx].Command)
                                return false;
                            else if (Addon.States[idx].Name != item.Addon.States[idx].Name)
                                return false;
                            else if (Addon.States[idx].Resource != item.Addon.States[idx].Resource)
                                return false;
                        }
                        // With equal counts, finding every key with an equal value in the other
                        // dictionary proves both hold the same pairs.
                        foreach (KeyValuePair<string, string> kvp in Addon.Infos)
                        {
                            if (!item.Addon.Infos.TryGetValue(kvp.Key, out string value) || value != kvp.Value)
                                return false;
                        }
                        // Slave uids must match in the same order.
                        for (int idx = 0; idx < Addon.Slaves.Count; idx++)
                        {
                            if (Addon.Slaves[idx] != item.Addon.Slaves[idx])
                                return false;
                        }
                    }
                }
            }
            // Outputs, Storage and Uid never take part in the comparison.
            return true;
        }

        /// <summary>
        ///  Direction
        /// </summary>
        [JsonProperty(PropertyName = "direction")]
        public ItemDirection Direction { get; set; }

        /// <summary>
        /// Default output
        /// </summary>
        [JsonProperty(PropertyName = "defaultOutput")]
        public int Default { get; set; }


        /// <summary>
        /// Area
        /// </summary>
        [JsonProperty(PropertyName = "area")]
        public string Area { get; set; }

        /// <summary>
        /// Position
        /// </summary>
        [JsonProperty(PropertyName = "position")]
        public Point Position { get; set; }

        /// <summary>
        /// Rotation
        /// </summary>
        [JsonProperty(PropertyName = "rotation")]
        public int Rotation { get; set; }

        /// <summary>
        /// Addresses
        /// </summary>
        [JsonProperty(PropertyName = "addresses")]
        public int[] Addresses { get; set; }

        /// <summary>
        /// Outputs
        /// </summary>
        [JsonProperty(PropertyName = "commands")]
        public int[] Outputs { get; set; }

        /// <summary>
        /// Start or Target
        /// </summary>
        [JsonProperty(PropertyName = "startOrTarget")]
        public bool StartOrTarget { get; set; }

        /// <summary>
        /// UID, the name the workspace reads for Uid
        /// </summary>
        [JsonIgnore]
        public string UID { get => Uid; set => Uid = value; }

        /// <summary>
        /// Column of Position
        /// </summary>
        [JsonIgnore]
        public int X { get => Position.X; set => Position = new Point(value, Position.Y); }

        /// <summary>
        /// Row of Position
        /// </summary>
        [JsonIgnore]
        public int Y { get => Position.Y; set => Position = new Point(Position.X, value); }

        /// <summary>
        /// Connections by command ("straight", "revert", "signal", or a direction name) and
        /// target key; FindRoutes fills the connections from the layout.
        /// </summary>
        [JsonProperty(PropertyName = "command")]
        public Dictionary<string, CommandTargets> Command { get; set; } = new();

        /// <summary>
        /// The item's accessory as the workspace reads it: its first address, its port and delay
        /// </summary>
        [JsonIgnore]
        public Accessory Accessory => new Accessory() { Address = Addresses.Length > 0 ? Addresses[0] : 0, DccAddress = Addresses.Length > 0 ? Addresses[0] : 0, Port = DccCommand != DigitalCommand.Red, DelayTime = DelayTime };

        /// <summary>
        /// Command whose port the accessory switches in its normal position
        /// </summary>
        [JsonProperty(PropertyName = "dccCommand")]
        public DigitalCommand DccCommand { get; set; }

        /// <summary>
        /// Delay time of the item
        /// </summary>
        [JsonProperty(PropertyName = "delayTime")]
        public int DelayTime { get; set; }

        /// <summary>
        /// Connects back to its master (slave items)
        /// </summary>
        [JsonProperty(PropertyName = "revert")]
        public bool Revert { get; set; }

        /// <summary>
        /// Type name of older layouts; EnsureTypes moves it into Type
        /// </summary>
        [JsonProperty(PropertyName = "itemType")]
        public string ItemType { get; set; }

        /// <summary>
        /// Command text shown while a route runs
        /// </summary>
        [JsonIgnore]
        public string DisplayCommand { get; set; }

        /// <summary>
        /// Start and target items end a route search
        /// </summary>
        [JsonIgnore]
        public bool Selectable => StartOrTarget;

        /// <summary>
        /// A route must begin and end at such an item
        /// </summary>
        [JsonIgnore]
        public bool MustRoute => StartOrTarget;

        /// <summary>
        /// Pieces of track take part in routes, texts and pictures do not
        /// </summary>
        [JsonIgnore]
        public bool RouteItem => Type != Text && Type != Image;

        /// <summary>
        /// Item from which the route search reached this one
        /// </summary>
        [JsonIgnore]
        public Item ParentItem { get; set; }

        /// <summary>
        /// Search direction of the item
        /// </summary>
        [JsonIgnore]
        public RouteDirection Dir { get; set; }

        /// <summary>
        /// Which side of this item a search in Dir leaves by
        /// </summary>
        [JsonIgnore]
        public RouteLink Link { get; } = new RouteLink();

        /// <summary>
        /// Cells this item connects to on each side; FindRoutes fills them
        /// </summary>
        [JsonIgnore]
        public Dictionary<RouteDirection, List<Point>> ConnectedCells { get; } = new();

        /// <summary>
        /// Cells the item connects to: Left toward smaller, Right toward larger X (or Y when
        /// upright). A turnout or double turnout also branches one row down on its Right side
        /// (Rotation 0 or 90) or one row up on its Left side (180 or 270).
        /// </summary>
        public void Connect()
        {
            ConnectedCells.Clear();
            int dx = 1, dy = 0;
            if (Rotation == 90 || Rotation == 270)
            {
                dx = 0;
                dy = 1;
            }
            else if (Rotation == 45 || Rotation == 225)
                dy = 1;
            else if (Rotation == 135 || Rotation == 315)
                dy = -1;
            ConnectedCells[RouteDirection.Left] = new List<Point>() { new Point(X - dx, Y - dy) };
            ConnectedCells[RouteDirection.Right] = new List<Point>() { new Point(X + dx, Y + dy) };
            if (this is Turnout || this is DoubleTurnout || Type == Turnout || Type == DoubleTurnout)
            {
                if (Rotation == 0)
                    ConnectedCells[RouteDirection.Right].Add(new Point(X + 1, Y + 1));
                else if (Rotation == 90)
                    ConnectedCells[RouteDirection.Right].Add(new Point(X - 1, Y + 1));
                else if (Rotation == 180)
                    ConnectedCells[RouteDirection.Left].Add(new Point(X - 1, Y - 1));
                else
                    ConnectedCells[RouteDirection.Left].Add(new Point(X + 1, Y - 1));
            }
        }

        /// <summary>
        /// Draws the item into its cell of the workspace: renderers that draw at Position times
        /// itemSize are moved into rect, the turnouts and the crossing, which draw around the
        /// origin over twice the cell, are moved to its centre at half scale. The item's add-on then
        /// draws itself in the cell in View mode.
        /// </summary>
        public void Render(Graphics graphics, Rectangle rect, Workspace workspace, RenderMode mode, int activeRoute, int resetRoute, RouteState state, Rectangle screen, Rectangle[] area, int itemSize, bool editMode)
        {
            var saved = graphics.Save();
            if (this is Turnout || this is DoubleTurnout || this is Crossing)
            {
                graphics.TranslateTransform(rect.X + rect.Width / 2f, rect.Y + rect.Height / 2f);
                graphics.ScaleTransform(0.5f, 0.5f);
            }
            else
                graphics.TranslateTransform(rect.X - X * itemSize, rect.Y - Y * itemSize);
            int route = activeRoute != 0 && activeRoute != resetRoute && Command.Values.Any(c => c.Any(t => t.Value?.RouteIndex == activeRoute)) ? activeRoute : 0;
            Render(graphics, mode, workspace.SelectedItem == this, itemSize, route, editMode);
            graphics.Restore(saved);
            Addon?.Render(graphics, RenderMode.View, rect, route);
        }

    }

}
