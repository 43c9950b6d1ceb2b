/*
 * Slave describes one extra digital command: address, command, delays before and after, a reset
 * flag and a shunting-only flag, saved under camel-case JSON names. Assign copies every serialized
 * field from another slave; Parent is kept out of JSON and is not copied.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SyveDex.ModelRail
{
    public partial class Slave
    {


        // Address
        [JsonProperty(PropertyName = "address")]
        public int Address { get; set; }

        // Command
        [JsonProperty(PropertyName = "command")]
        public DigitalCommand Command { get; set; }

        // DelayBefore
        [JsonProperty(PropertyName = "delayBefore")]
        public int DelayBefore { get; set; }

        // DelayAfter
        [JsonProperty(PropertyName = "delayAfter")]
        public int DelayAfter { get; set; }

        // Reset
        [JsonProperty(PropertyName = "resetAfter")]
        public bool Reset { get; set; }

        // ShuntingOnly
        [JsonProperty(PropertyName = "shuntingOnly")]
        public bool ShuntingOnly { get; set; }
        // Ctor with workspace
        public Slave(Workspace parent)
            : this()
        {
            Parent = parent;
        }
        // Uid of the master item
        [JsonProperty(PropertyName = "masterUid")]
        public string MasterUid { get; set; }
        // Position of the slave's item
        [JsonProperty(PropertyName = "x")]
        public int X { get; set; }
        [JsonProperty(PropertyName = "y")]
        public int Y { get; set; }
        // DelayTime
        [JsonProperty(PropertyName = "delayTime")]
        public int DelayTime { get; set; }
        // SortOrder
        [JsonProperty(PropertyName = "sortOrder")]
        public int SortOrder { get; set; }
        // Copy of the item that RemoveSlave puts back into the layout
        [JsonIgnore]
        public Item Object { get; set; }
        // The master's targets while SetSlave or RemoveSlave runs: command key, target key, target
        [JsonIgnore]
        public List<(string Route, string Key, CommandTarget Object)> Commands { get; } = new();
        // Set on shutdown to stop the slave
        [JsonIgnore]
        public bool Cancel { get; set; }


    }
}
