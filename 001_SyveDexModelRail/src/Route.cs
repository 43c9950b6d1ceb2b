/*
 * Route pairs an ordered list of layout items with a speed.
 */
using System.Collections.Generic;

namespace SyveDex.ModelRail
{
    public class Route
    {
        public List<Item> Items { get; set; }
        public int Speed { get; set; }
    }
}
