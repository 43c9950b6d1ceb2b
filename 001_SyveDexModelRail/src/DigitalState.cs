/*
 * DigitalState names one selectable output of an item: a number, the accessory address, the
 * digital command to send, a display name and an image resource path, saved under lower-case JSON
 * names.
 */
using Newtonsoft.Json;

namespace SyveDex.ModelRail
{
    public class DigitalState
    {
        // Number
        [JsonProperty(PropertyName = "number")]
        public int Number { get; set; }

        // Address
        [JsonProperty(PropertyName = "address")]
        public int Address { get; set; }

        // Command
        [JsonProperty(PropertyName = "command")]
        public DigitalCommand Command { get; set; }

        // Name
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        // Resource
        [JsonProperty(PropertyName = "resource")]
        public string Resource { get; set; }
    }
}
