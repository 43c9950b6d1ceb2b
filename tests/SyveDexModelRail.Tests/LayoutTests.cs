using NUnit.Framework;
using System.Drawing;
using System.Linq;

namespace SyveDex.ModelRail.Tests
{
    public class LayoutTests
    {
        // Start track, turnout with address 5, target track, and a track on the turnout's branch
        internal static Workspace BuildLayout()
        {
            Workspace workspace = new();
            Item Add(string type, int x, int y, bool end = false)
            {
                Item item = ItemConverter.Create(workspace, type);
                item.Position = new Point(x, y);
                item.Name = type + x + y;
                item.StartOrTarget = end;
                workspace.Items.Add(item);
                return item;
            }
            Add(Item.Track, 1, 1, true);
            Item turnout = Add(Item.Turnout, 2, 1);
            turnout.Addresses[0] = 5;
            turnout.CreateDefaults();
            Add(Item.Track, 3, 1, true);
            Add(Item.Track, 3, 2);
            return workspace;
        }

        [Test]
        public void RouteAcrossTurnoutTakesItsStraightCommand()
        {
            Workspace workspace = BuildLayout();
            int number = workspace.AddRoute(workspace.Items[0], workspace.Items[2]);
            Assert.That(number, Is.EqualTo(1));
            Assert.That(workspace.Routes[1].Items, Is.EqualTo(new[] { workspace.Items[1] }));
            var commands = workspace.GetCommands()[1];
            Assert.That(commands.Select(c => (c.Action, c.Adresse)), Is.EqualTo(new[] { ("straight", 5) }));
        }
    }
}
