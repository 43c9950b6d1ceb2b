/*
 * One target of an item command: the route it belongs to, the UIDs of the items it connects to,
 * how many connected items GetAllItemsWithAddress collects, and the actions it runs.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SyveDex.ModelRail
{
    public class CommandTarget
    {
        [JsonProperty(PropertyName = "routeIndex")]
        public int? RouteIndex { get; set; }
        [JsonProperty(PropertyName = "connects")]
        public List<string> Connects { get; set; } = new();
        [JsonProperty(PropertyName = "delLimit")]
        public int DelLimit { get; set; }
        [JsonProperty(PropertyName = "actions")]
        public List<string> Actions { get; set; } = new();
    }

    /// <summary>
    /// The targets of one item command, in order, each with its key; the string indexer finds a
    /// target by key and throws KeyNotFoundException when none has it.
    /// </summary>
    public class CommandTargets : List<CommandTargets.Entry>
    {
        public class Entry
        {
            [JsonProperty(PropertyName = "key")]
            public string Key { get; set; }
            [JsonProperty(PropertyName = "value")]
            public CommandTarget Value { get; set; }
        }

        public CommandTarget this[string key]
        {
            get => Find(e => e.Key == key)?.Value ?? throw new KeyNotFoundException(key);
            set
            {
                Entry entry = Find(e => e.Key == key);
                if (entry == null)
                    Add(new Entry() { Key = key, Value = value });
                else
                    entry.Value = value;
            }
        }
    }
}
