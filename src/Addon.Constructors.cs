/*
 * Constructors give each new addon its own GUID string as Uid and an empty Slaves list, and can
 * also record a parent item.
 */
using System.Collections.Generic;

namespace SyveDex.ModelRail
{
    public partial class Addon
    {

        public Addon()
        {
            // The "D" format gives the 36-character hyphenated GUID form.
            Uid = System.Guid.NewGuid().ToString("D");
            Slaves = new List<string>();
        }

        public Addon(Item parent)
        {
            Uid = System.Guid.NewGuid().ToString("D");
            Parent = parent;
            Slaves = new List<string>();
        }

        /// <summary>
        /// The base body does nothing, so overriding types supply any defaults.
        /// </summary>
        public virtual void CreateDefaults()
        {

        }

    }
}
