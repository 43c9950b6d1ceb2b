using Newtonsoft.Json;
using System.Collections.Generic;
using System.Drawing;

namespace SyveDex.ModelRail
{
    public class Addon
    {
        public static string Signal = "SIGNAL";
        public static string Switch = "SWITCH";

        public Addon()
        {
            Uid = System.Guid.NewGuid().ToString("D");
            Slaves = new List<string>();
        }

        public Addon(Item parent)
        {
            Uid = System.Guid.NewGuid().ToString("D");
            Parent = parent;
            Slaves = new List<string>();
        }

        public virtual void Render(Graphics graphics, RenderMode mode, Rectangle area, int route)
        {

        }

        public virtual void CreateDefaults()
        {

        }

        [JsonIgnore]
        public Item Parent { get; set; }

        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }
        [JsonProperty(PropertyName = "uid")]
        public string Uid { get; set; }
        [JsonProperty(PropertyName = "signal")]
        public SignalType SignalType { get; set; }
        [JsonProperty(PropertyName = "functions")]
        public int Functions { get; set; }
        [JsonProperty(PropertyName = "addresses")]
        public int[] Addresses { get; set; }
        [JsonProperty(PropertyName = "states")]
        public List<DigitalState> States { get; set; }
        [JsonProperty(PropertyName = "infos")]
        public Dictionary<string, string> Infos { get; set; }
        [JsonProperty(PropertyName = "slaves")]
        public List<string> Slaves { get; set; }
        [JsonProperty(PropertyName = "linkedTo")]
        public bool LinkedTo { get; set; }
        [JsonProperty(PropertyName = "linkedUid")]
        public string LinkedUid { get; set; }

        public void Assign(Addon clone)
        {
            Uid = clone.Uid;
            this.SignalType = clone.SignalType;
            Functions = clone.Functions;
            Addresses = clone.Addresses;
            States = clone.States;
            Infos = clone.Infos;
            Slaves = clone.Slaves;
            LinkedTo = clone.LinkedTo;
            LinkedUid = clone.LinkedUid;
        }
    }
}
