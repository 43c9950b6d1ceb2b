/*
 * DigitalState names one selectable output of an item: a number, the accessory address, the
 * digital command to send, a display name and an image resource path, saved under lower-case JSON
 * names.
 */
using Newtonsoft.Json;

namespace SyveDex.ModelRail
{
    /// <summary>
    /// Digitaler Zustand
    /// </summary>
    public class DigitalState
    {
        /// <summary>
        /// Nummer
        /// </summary>
        [JsonProperty(PropertyName = "number")]
        public int Number { get; set; }

        /// <summary>
        /// Adresse
        /// </summary>
        [JsonProperty(PropertyName = "address")]
        public int Address { get; set; }

        /// <summary>
        /// Befehl
        /// </summary>
        [JsonProperty(PropertyName = "command")]
        public DigitalCommand Command { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Resource
        /// </summary>
        [JsonProperty(PropertyName = "resource")]
        public string Resource { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="number">Number</param>
        /// <param name="address">Adresse</param>
        /// <param name="command">Befehl</param>
        /// <param name="name">Name</param>
        /// <param name="resource">Resource</param>
        public DigitalState(int number, int address, DigitalCommand command, string name, string? resource = null)
        {
            Number = number;
            Address = address;
            Command = command;
            Name = name;
            Resource = !string.IsNullOrEmpty(resource) ? resource : "";
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DigitalState()
        {
            Number = 1;
            Address = 0;
            Command = DigitalCommand.Green;
            Name = "";
            Resource = "";
        }
    }
}
