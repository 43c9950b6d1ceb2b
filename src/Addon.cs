/*
 * Holds an add-on attached to one layout item, a signal or a switch. It carries two digital
 * addresses, a function count, digital states, info pairs, slave uids and a link flag with its
 * uid, all written to JSON under lower-case names with Parent left out. Subclasses override Render
 * and CreateDefaults. Assign copies another add-on into this one, building fresh collections and
 * fresh state objects so later edits on either side stay apart. Assign never touches Parent, so
 * the caller must set it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Drawing;

namespace SyveDex.ModelRail
{
    public partial class Addon
    {
        public static string Signal = "Signal";
        public static string Switch = "Switch";


        // Render Item at specific place
        public virtual void Render(Graphics graphics, RenderMode mode, Rectangle area, int route)
        {
        }

        // Assign clone to Item
        public void Assign(Addon clone)
        {
            Type = clone.Type;
            Uid = clone.Uid;
            SignalType = clone.SignalType;
            Functions = clone.Functions;
            // Always rebuilt with exactly two slots; clone.Addresses must hold at least two
            // entries or this copy throws.
            Addresses = new int[2];
            Addresses[0] = clone.Addresses[0];
            Addresses[1] = clone.Addresses[1];
            // Each state is copied field by field into a new DigitalState, so the clone's state
            // objects are not shared.
            States = new List<DigitalState>();
            foreach (DigitalState state in clone.States)
            {
                States.Add(new DigitalState());
                States[States.Count - 1].Number = state.Number;
                States[States.Count - 1].Address = state.Address;
                States[States.Count - 1].Command = state.Command;
                States[States.Count - 1].Name = state.Name;
                States[States.Count - 1].Resource = state.Resource;
            }
            Infos = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> kvp in clone.Infos)
            {
                // Keys from a dictionary are unique, so this indexer assignment never overwrites
                // an entry within the loop.
                Infos[kvp.Key] = kvp.Value;
            }
            Slaves = new List<string>();
            foreach (string uid in clone.Slaves)
            {
                // Order is kept, which matters because EqualsMax compares slave uids index by
                // index.
                Slaves.Add(uid);
            }
            LinkedTo = clone.LinkedTo;
            LinkedUid = clone.LinkedUid;
        }

        // Parent
        [JsonIgnore]
        public Item Parent { get; set; }

        // Type
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        // Uid
        [JsonProperty(PropertyName = "uid")]
        public string Uid { get; set; }

        // Signal type
        [JsonProperty(PropertyName = "signal")]
        public SignalType SignalType { get; set; }

        // Functions
        [JsonProperty(PropertyName = "functions")]
        public int Functions { get; set; }

        // Addresses
        [JsonProperty(PropertyName = "addresses")]
        public int[] Addresses { get; set; }

        // Digital states
        [JsonProperty(PropertyName = "states")]
        public List<DigitalState> States { get; set; }

        // Infos
        [JsonProperty(PropertyName = "infos")]
        public Dictionary<string, string> Infos { get; set; }

        // Slaves
        [JsonProperty(PropertyName = "slaves")]
        public List<string> Slaves { get; set; }

        // Linked To
        [JsonProperty(PropertyName = "linkedTo")]
        public bool LinkedTo { get; set; }

        // Linked To Uid
        [JsonProperty(PropertyName = "linkedUid")]
        public string LinkedUid { get; set; }
    }
}
