/*
 * Builds small layouts in code and checks Workspace behaviour: how signals and switches draw,
 * route finding and the commands it yields, the JSON round trip, removal of an item together with
 * its slave, placement of added items, address lookups, parent limits, the address range of a
 * selection, and validation. BuildLayout and WithSignalAndSwitch are also used by ItemTests. Tests
 * refer to items by index, so the order of the Add calls in BuildLayout matters.
 */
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
            // Names each item after its type and coordinates; StartOrTarget marks the item as a
            // possible end of a route.
            Item Add(string type, int x, int y, bool end = false)
            {
                Item item = ItemConverter.Create(workspace, type);
                item.Position = new Point(x, y);
                item.Name = type + x + y;
                item.StartOrTarget = end;
                workspace.Items.Add(item);
                return item;
            }
            // Index 0 is the start track at (1, 1), 1 the turnout at (2, 1), 2 the target track at
            // (3, 1) and 3 the branch track at (3, 2), which is not an end.
            Add(Item.Track, 1, 1, true);
            Item turnout = Add(Item.Turnout, 2, 1);
            // The address is set before CreateDefaults, and the route tests later expect commands
            // at address 5.
            turnout.Addresses[0] = 5;
            turnout.CreateDefaults();
            Add(Item.Track, 3, 1, true);
            Add(Item.Track, 3, 2);
            return workspace;
        }

        // A main signal on the target track and a switch on the branch track, as the window adds them
        internal static Workspace WithSignalAndSwitch(Workspace workspace)
        {
            // Links each addon and its item both ways before calling the addon's CreateDefaults.
            foreach ((Item item, Addon addon) in new (Item, Addon)[] { (workspace.Items[2], new Signal()), (workspace.Items[3], new Switch()) })
            {
                addon.Parent = item;
                item.Addon = addon;
                addon.CreateDefaults();
            }
            ((Signal)workspace.Items[2].Addon).SignalType = SignalType.Main;
            return workspace;
        }

        [Test]
        public void SignalAndSwitchDrawInTheirCells()
        {
            Bitmap Draw(Workspace workspace)
            {
                Bitmap bitmap = new(160, 120);
                using Graphics graphics = Graphics.FromImage(bitmap);
                // Renders the whole 160 by 120 area with no selection rectangles and the Execute
                // route state.
                workspace.Render(graphics, new Rectangle(0, 0, 160, 120), new Rectangle[0], 0, 0, RouteState.Execute, false);
                return bitmap;
            }
            Bitmap plain = Draw(BuildLayout()), added = Draw(WithSignalAndSwitch(BuildLayout()));
            // These are the cells of the signal and switch items; more than 20 pixels differing
            // from the plain layout inside a Globals.ItemSize square shows the addon drew in its
            // own cell.
            foreach (Point cell in new[] { new Point(3, 1), new Point(3, 2) })
            {
                int differing = 0;
                for (int x = cell.X * Globals.ItemSize; x < (cell.X + 1) * Globals.ItemSize; x++)
                    for (int y = cell.Y * Globals.ItemSize; y < (cell.Y + 1) * Globals.ItemSize; y++)
                        if (plain.GetPixel(x, y) != added.GetPixel(x, y))
                            differing++;
                Assert.That(differing, Is.GreaterThan(20), "cell " + cell);
            }
        }

        [Test]
        public void RouteAcrossTurnoutTakesItsStraightCommand()
        {
            Workspace workspace = BuildLayout();
            // The first route found gets number 1, and its item list holds only the turnout
            // between the two ends.
            int number = workspace.AddRoute(workspace.Items[0], workspace.Items[2]);
            Assert.That(number, Is.EqualTo(1));
            Assert.That(workspace.Routes[1].Items, Is.EqualTo(new[] { workspace.Items[1] }));
            var commands = workspace.GetCommands()[1];
            // GetCommands is indexed by route number; the route needs one command, straight, on
            // address 5 with New 1.
            Assert.That(commands.Select(c => (c.Action, c.Adresse, c.New)), Is.EqualTo(new[] { ("straight", 5, 1) }));
        }

        [Test]
        public void RouteOntoTheBranchTakesRevertAndUnconnectedEndsGiveNone()
        {
            Workspace workspace = BuildLayout();
            // Marking the branch track as an end makes it a valid route target.
            workspace.Items[3].StartOrTarget = true;
            // Upright at rotation 0 the branch track does not reach the turnout.
            Assert.That(workspace.AddRoute(workspace.Items[0], workspace.Items[3]), Is.EqualTo(0));
            // At 45 degrees the branch track reaches the turnout, so a route is found and needs
            // the turnout's revert command.
            workspace.Items[3].Rotation = 45;
            int number = workspace.AddRoute(workspace.Items[0], workspace.Items[3]);
            Assert.That(workspace.GetCommands()[number].Single().Action, Is.EqualTo("revert"));
            // GetItemRoute reports the new route's number for the turnout it crosses.
            Assert.That(workspace.GetItemRoute(workspace.Items[1]), Is.EqualTo(number));
        }

        [Test]
        public void SavedLayoutLoadsBackEqualAsItsClasses()
        {
            Workspace workspace = BuildLayout();
            workspace.AddRoute(workspace.Items[0], workspace.Items[2]);
            // After the round trip each item is its subclass again, keeps its Uid and has the
            // loaded workspace as Parent.
            Workspace loaded = Workspace.FromJson(workspace.ToJson());
            Assert.That(loaded.Items.Select(i => i.GetType()), Is.EqualTo(new[] { typeof(Track), typeof(Turnout), typeof(Track), typeof(Track) }));
            for (int i = 0; i < workspace.Items.Count; i++)
            {
                Assert.That(loaded.Items[i].EqualsItem(workspace.Items[i]), Is.True);
                Assert.That(loaded.Items[i].Uid, Is.EqualTo(workspace.Items[i].Uid));
                Assert.That(loaded.Items[i].Parent, Is.SameAs(loaded));
            }
            // The turnout's straight target "1" keeps RouteIndex 1 from the route added before
            // saving.
            Assert.That(loaded.Items[1].Command["straight"]["1"].RouteIndex, Is.EqualTo(1));
        }

        [Test]
        public void DeletingAnItemWithASlaveDropsItAndItsSlave()
        {
            // As the window's Slave... and Löschen do it
            Workspace workspace = BuildLayout();
            Item item = workspace.Items[0];
            Slave slave = workspace.AddSlave();
            // The slave's Uid and MasterUid are both set to the item's UID, tying it to the item
            // before it is added.
            slave.Uid = slave.MasterUid = item.UID;
            workspace.Slaves.Add(slave);
            workspace.Select(item);
            // Remove deletes the selected item; after a JSON round trip no slave is left, so its
            // slave went with it.
            workspace.Remove();
            Assert.That(workspace.Items, Does.Not.Contain(item));
            Assert.That(Workspace.FromJson(workspace.ToJson()).Slaves, Is.Empty);
        }

        [Test]
        public void AddedItemsFindAPlaceFromAnEmptyLayoutOn()
        {
            Workspace workspace = new();
            Item first = ItemConverter.Create(workspace, Item.Track);
            first.Position = new Point(5, 5);
            // The position (5, 5) is not kept: in an empty layout AddItem places the item at (0,
            // 0).
            workspace.AddItem(first);
            Assert.That(workspace.Items, Is.EqualTo(new[] { first }));
            Assert.That(first.Position, Is.EqualTo(new Point(0, 0)));
        }

        [Test]
        public void ItemsWithAnAddressAreFoundAlongTheirChainOnly()
        {
            // Three tracks in a row, none at address 9; both outer ones are tied to the middle one.
            Workspace workspace = BuildLayout();
            // Drops the branch track and puts a plain track in the turnout's place, then
            // FindRoutes rebuilds the routes for the new row.
            workspace.Items.RemoveAt(3);
            workspace.Items[1] = ItemConverter.Create(workspace, Item.Track);
            workspace.Items[1].Position = new Point(2, 1);
            workspace.FindRoutes();
            Item left = workspace.Items[0], middle = workspace.Items[1], right = workspace.Items[2];
            // Both outer tracks come back, left first, though neither holds address 9.
            Assert.That(workspace.GetAllItemsWithAddress(9, middle.UID, middle.UID), Is.EqualTo(new[] { left.UID, right.UID }));
        }

        [Test]
        public void DccSignalsAfterOneWithAParentGetTheirLimits()
        {
            Workspace workspace = new();
            Item Add(string name)
            {
                // Items are made with the plain Item constructor and Type "DCCSignal", each with
                // straight and revert commands whose target "1" connects to "none".
                Item item = new(workspace) { Type = "DCCSignal", Name = name };
                foreach (string key in new[] { "straight", "revert" })
                {
                    item.Command[key] = new();
                    item.Command[key]["1"] = new CommandTarget() { Connects = { "none" } };
                }
                workspace.Items.Add(item);
                return item;
            }
            Item first = Add("first"), second = Add("second");
            // Each signal names the other as ParentItem, and SetParent then gives both straight
            // targets a DelLimit of 1.
            first.ParentItem = second;
            second.ParentItem = first;
            workspace.SetParent();
            Assert.That(first.Command["straight"]["1"].DelLimit, Is.EqualTo(1));
            Assert.That(second.Command["straight"]["1"].DelLimit, Is.EqualTo(1));
        }

        [Test]
        public void AddressRangeOfTheSelection()
        {
            Workspace workspace = BuildLayout();
            Item[] items = workspace.Items.ToArray();
            // The turnout alone holds the lowest address, 5: the track at 8 is the reference.
            items[0].Addresses[0] = 8;
            workspace.Select(items[1]);
            // The lower bound -3 is 5 minus 8, and the upper bound is MaxAccessories plus the same
            // 3.
            Assert.That(workspace.GetMaxRange(), Is.EqualTo(new Point(-3, Z21.Z21.MaxAccessories + 3)));
            // An unaddressed selection in a layout with no even address, then with two.
            items[0].Addresses[0] = 0;
            workspace.Select(items[2]);
            Assert.That(workspace.GetMaxRange(), Is.EqualTo(new Point(3, 4)));
            items[0].Addresses[0] = 8;
            items[1].Addresses[0] = 4;
            // Giving items 0 and 1 the even addresses 8 and 4 leaves the range at (3, 4).
            Assert.That(workspace.GetMaxRange(), Is.EqualTo(new Point(3, 4)));
        }

        [Test]
        public void SignalAndSwitchLoadBackAsTheirClasses()
        {
            Workspace workspace = WithSignalAndSwitch(BuildLayout());
            Workspace loaded = Workspace.FromJson(workspace.ToJson());
            Assert.That(loaded.Items[2].Addon, Is.TypeOf<Signal>());
            // The signal type set after CreateDefaults survives the round trip, and the switch's
            // Parent is the loaded item, not the original.
            Assert.That(loaded.Items[2].Addon.SignalType, Is.EqualTo(SignalType.Main));
            Assert.That(loaded.Items[3].Addon, Is.TypeOf<Switch>());
            Assert.That(loaded.Items[3].Addon.Parent, Is.SameAs(loaded.Items[3]));
        }

        [Test]
        public void OlderTypeNamesMoveIntoType()
        {
            // The first item uses the older "itemType" key and a position written as text; the
            // second already uses "type".
            string json = "{\"items\":[{\"itemType\":\"Turnout\",\"position\":\"2, 3\",\"addresses\":[4,0]},{\"type\":\"DoubleTurnout\",\"addresses\":[1,2]}]}";
            Workspace loaded = Workspace.FromJson(json);
            Assert.That(loaded.Items[0], Is.TypeOf<Turnout>());
            Assert.That(loaded.Items[0].Type, Is.EqualTo("Turnout"));
            // Loading moves the old value into Type and leaves ItemType null, and the position
            // text parses to (2, 3).
            Assert.That(loaded.Items[0].ItemType, Is.Null);
            Assert.That(loaded.Items[0].Position, Is.EqualTo(new Point(2, 3)));
            Assert.That(loaded.Items[1], Is.TypeOf<DoubleTurnout>());
        }

        [Test]
        public void ValidationReportsAddressFaults()
        {
            Workspace workspace = new();
            Item Add(string type, int address)
            {
                // Each item gets its type as a string and one address, with the second slot 0.
                Item item = new Item(workspace) { Type = type, Addresses = new[] { address, 0 } };
                workspace.Items.Add(item);
                return item;
            }
            Add("Start", 0);
            Add("Start", 3);
            Add("DCCSignal", 5);
            Add("DCCSignal", 5);
            Add("Signal", 6);
            // The findings are compared in order: a NoDccAddress warning, a ToFewStartOrEnds note,
            // then two MutipleDccAddress errors, and two DCCSignal items share address 5.
            var findings = workspace.Validate().Select(r => (r.Weighting, r.Reason)).ToList();
            Assert.That(findings, Is.EqualTo(new[]
            {
                (ValidatorWeighting.Warning, ValidatorReason.NoDccAddress),
                (ValidatorWeighting.Note, ValidatorReason.ToFewStartOrEnds),
                (ValidatorWeighting.Error, ValidatorReason.MutipleDccAddress),
                (ValidatorWeighting.Error, ValidatorReason.MutipleDccAddress)
            }));
            // An empty workspace gives no findings at all, not even ToFewStartOrEnds.
            Assert.That(new Workspace().Validate(), Is.Empty);
        }
    }
}
