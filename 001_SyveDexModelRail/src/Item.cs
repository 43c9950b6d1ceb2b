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
            // Puts each matching command at its partner position in the other half of Commands.
            // For a turnout with two commands, Count/2 is 1: position 0 takes commands[1], then
            // position 1 takes commands[0], so the two swap. Command objects are moved, not
            // edited, so each keeps its Action and State.
            for (int idx = 0; idx < Commands.Count; idx++)
            {
                if (Commands[idx].Type != "Accessory")
                    continue;
                if (Direction == ItemDirection.Normal && Commands[idx].Address == Addresses[0])
                    Commands[idx] = commands[idx < Commands.Count / 2 ? Commands.Count / 2 + idx : idx - Commands.Count / 2];
                if (Direction != ItemDirection.Normal && Commands[idx].Address == Addresses[1])
                    Commands[idx] = commands[idx < Commands.Count / 2 ? Commands.Count / 2 + idx : idx - Commands.Count / 2];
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

    }

}
