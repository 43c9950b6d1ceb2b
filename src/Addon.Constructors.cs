using Newtonsoft.Json;
using System.Collections.Generic;
using System.Drawing;

namespace SyveDex.ModelRail
{
    public partial class Addon
    {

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

        public virtual void CreateDefaults()
        {

        }

    }
}
