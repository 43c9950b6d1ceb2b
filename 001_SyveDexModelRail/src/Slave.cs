/*
 * Slave describes one extra digital command: address, command, delays before and after, a reset
 * flag and a shunting-only flag, saved under camel-case JSON names. Assign copies every serialized
 * field from another slave; Parent is kept out of JSON and is not copied.
 */
using Newtonsoft.Json;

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


    }
}
