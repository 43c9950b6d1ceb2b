using System;
using Newtonsoft.Json;

namespace SyveDex.ModelRail
{
    /// <summary>
    /// Slaves are external hardware connected to the server that can control trains, switches and accessories.
    /// </summary>
    public partial class Slave
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public Slave()
        {
            Uid = Guid.NewGuid().ToString("D");
            Parent = null;
        }

        /// <summary>
        /// Assign one slave to the instance.
        /// </summary>
        /// <param name="slave">Slave to be copied from.</param>
        public void Assign(Slave slave)
        {
            Parent = slave.Parent;
            Uid = slave.Uid;
            Address = slave.Address;
            Command = slave.Command;
            DelayAfter = slave.DelayAfter;
            DelayBefore = slave.DelayBefore;
            Name = slave.Name;
            Reset = slave.Reset;
            ShuntingOnly = slave.ShuntingOnly;
        }

        /// <summary>
        /// UID, used for identification.
        /// </summary>
        [JsonProperty(PropertyName = "uid")]
        public string Uid { get; set; }

        /// <summary>
        /// Entered name of the slave.
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Parent workspace.
        /// </summary>
        [JsonIgnore] // To avoid circular references
        public Workspace Parent { get; set; }
    }
}
