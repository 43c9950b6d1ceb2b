/*
 * Route pairs an ordered list of layout items with a speed.
 */
using SyveDex.ModelRail.Z21;
using System.Collections.Generic;
using System.Linq;

namespace SyveDex.ModelRail
{
    public class Route
    {
        public List<Item> Items { get; set; }
        public int Speed { get; set; }
        // Items at which the route stops for a signal, with that signal
        public List<(Item, Signal)> SignalStopList { get; set; } = new();

        // Switches the route: sends the command of every target of the route's items that
        // carries this route's number and an address through the command station, a "revert" target on the
        // port opposite to the item's normal one, and shows the command on the item.
        public void Start(List<Item> items)
        {
            if (Items.Count == 0)
                return;
            // The route's number and the layout's command lists are the same for every item.
            Workspace workspace = Items[0].Parent;
            int number = workspace.Routes.First(r => r.Value == this).Key;
            if (!workspace.GetCommands().TryGetValue(number, out var commands))
                return;
            foreach (Item item in Items)
            {
                foreach (Command command in commands.Where(c => c.UID == item.UID && c.Adresse > 0))
                {
                    var port = command.Action == "revert" ? (command.Off == ZubehoerPort.Green ? ZubehoerPort.Red : ZubehoerPort.Green) : command.Off;
                    item.DisplayCommand = command.Action;
                    Globals.DCC.SendAccessoryCmd(new ZubehoerData() { Adresse = new ZubehoerAdresse() { Value = (ushort)command.Adresse }, Port = port, Delay = command.Delay, Q1 = Globals.Q1 });
                }
            }
        }
    }
}
