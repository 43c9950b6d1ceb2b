/*
 * Keeps the layout as an Items list plus Slaves records, and serializes them to JSON together with
 * the view origin and the derived size fields. Route work flows from Neighbours through
 * PartRouteHasConnection into the recursive GetRoute, while GetCommands and GetDefaults turn item
 * commands into accessory command lists grouped by route. Editing goes through SelectedItem:
 * Remove deletes whatever is selected, and AddItem, SetSlave and RemoveSlave each call it first,
 * so the selection at call time decides what leaves the layout. Render paints every item on an ItemSize
 * grid with selectable items last, and Validate reports address problems.
 */
using Newtonsoft.Json;
using SyveDex.ModelRail.Z21;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using static SyveDex.ModelRail.T;


namespace SyveDex.ModelRail
{
    /// <summary>
    /// Handler signatures for the Workspace events declared further down; only the execute and
    /// message events pass an argument object.
    /// </summary>
    public delegate void DoStart(object sender);
    public delegate void DoExecute(object sender, EExecuteArguments e);
    public delegate void DoMessage(object sender, EMessageArguments e);
    public delegate void DoAborted(object sender);
    public delegate void DoCalculationDone(object sender);
    public delegate void DoReseted(object sender);
    public delegate void DoShunting(object sender);
    
    public partial class Workspace
    {
        /// <summary>
        /// Builds one command list per route from every target of every item command; targets
        /// without a value fall under key 0. int.Parse on the target key throws FormatException
        /// when a key is not numeric.
        /// </summary>
        public Dictionary<int, List<Command>> GetCommands()
        {
            Dictionary<int, List<Command>> toReturn = new();

            // Example: an item command whose target "1" has RouteIndex 3 adds a Command with New 1
            // to list 3. An accessory Port of true maps Off to Green and false to Red, and every
            // entry gets Globals.AccessorySwitchTime as Delay.
            foreach (var item in Items)
                foreach (var command in item.Command)
                    foreach (var target in command.Value)
                        if (!toReturn.ContainsKey(target.Value?.RouteIndex ?? 0))
                            toReturn.Add(target.Value?.RouteIndex ?? 0, new List<Command>() { new() { Action = command.Key, New = int.Parse(target.Key), Off = item.Accessory.Port ? ZubehoerPort.Green : ZubehoerPort.Red, Adresse = item.Accessory.Address, DccCommand = item.DccCommand, UID = item.UID, Delay = Globals.AccessorySwitchTime } });
                        else
                            toReturn[target.Value?.RouteIndex ?? 0].Add(new() { Action = command.Key, New = int.Parse(target.Key), Off = item.Accessory.Port ? ZubehoerPort.Green : ZubehoerPort.Red, Adresse = item.Accessory.Address, DccCommand = item.DccCommand, UID = item.UID, Delay = Globals.AccessorySwitchTime });

            // Befehlsliste umsortieren, Befehle folgen welchem UID als erstes
            foreach (var route in toReturn)
            {
                List<Command> toOrder;
                // For each DCCSwitch in Items order, its first command in the route moves to the
                // front; OrderBy is stable and false sorts before true, so the rest keep their
                // order. Each pass moves to the front, so the last DCCSwitch found ends first:
                // with [A, B, C] and DCCSwitches B then C in Items, B gives [B, A, C] and C gives
                // [C, B, A].
                foreach (var item in Items.Where(i => i.Type == "DCCSwitch"))
                    if (route.Value.Any(c => c.UID == item.UID))
                    {
                        var cmd = route.Value.Where(c => c.UID == item.UID).First();
                        toOrder = route.Value.OrderBy(c => c != cmd).ToList();
                        // The list is refilled in place so the dictionary entry itself is not
                        // replaced while toReturn is being enumerated.
                        route.Value.Clear();
                        route.Value.AddRange(toOrder);
                    }
            }

            return toReturn;
        }
        /// <summary>
        /// Collects the commands of items flagged Default into one list under key 0, with Delay
        /// left at its default instead of AccessorySwitchTime. The scan returns as soon as it has
        /// added a command whose target key is above zero, so that command is last and later items
        /// are not visited; if no such target exists, every default command is returned.
        /// </summary>
        public Dictionary<int, List<Command>> GetDefaults()
        {
            Dictionary<int, List<Command>> toReturn = new()
            {
                { 0, new() }
            };

            foreach (var item in Items)
                if (item.Default > 0)
                    foreach (var command in item.Command)
                        foreach (var target in command.Value)
                            {
                                toReturn[0].Add(new() { Action = command.Key, New = int.Parse(target.Key), Off = item.Accessory.Port ? ZubehoerPort.Green : ZubehoerPort.Red, Adresse = item.Accessory.Address, DccCommand = item.DccCommand, UID = item.UID });
                                if (int.Parse(target.Key) > 0)
                                    return toReturn;
                            }

            return toReturn;
        }
        /// <summary>
        /// Selects Default items of the four switch and signal types that have at least one command
        /// with a target keyed "1"; the items themselves are returned, not commands.
        /// </summary>
        public List<Item> GetDefaultCommandsForLayout()
        {
            return (from c in Items
                    where c.Default > 0 && (c.Type == "Switch" || c.Type == "DCCSwitch" || c.Type == "Signal" || c.Type == "DCCSignal")
                    && c.Command.Any(t => t.Value.Any(e => e.Key == "1"))
                    select c).ToList<Item>();
        }
        /// <summary>
        /// Returns the RouteIndex of the first target, in command then target order, that has one;
        /// when none does it returns -1, whereas GetCommands files such targets under 0.
        /// </summary>
        public int GetItemRoute(Item item)
        {
            foreach (var command in item.Command)
                foreach (var target in command.Value)
                    if (target.Value?.RouteIndex != null)
                        return (int)target.Value.RouteIndex;
            return -1;
        }
        public event DoStart OnStart;
        public event DoExecute OnExecute;
        public event DoMessage OnMessage;
        public event DoAborted OnAborted;
        public event DoCalculationDone OnCalculationDone;
        public event DoReseted OnReseted;
        public event DoShunting OnShunting;
        /// <summary>
        /// Route objects keyed by route number, not serialized; GetRoute, StartRouting and
        /// IsLastItemInRoute index it directly, so the key they use must exist.
        /// </summary>
        [JsonIgnore]
        public Dictionary<int, Route> Routes { get; private set; } = new();
        [JsonProperty(PropertyName = "items")]
        public List<Item> Items { get; set; } = new();
        [JsonProperty(PropertyName = "position")]
        public Point Position { get; set; } = new(0, 0);
        /// <summary>
        /// Layout width in pixels, three cells beyond the largest X: with largest X 10 and ItemSize 32
        /// it is (4 + 10 - 1) * 32 = 416. Max throws on an empty Items list, and Render reads this
        /// property.
        /// </summary>
        [JsonProperty(PropertyName = "maxX")]
        public int MaxX => (4 + Items.Select(t => t.X).Max() - 1) * Globals.ItemSize;
        [JsonProperty(PropertyName = "maxY")]
        public int MaxY => (4 + Items.Select(t => t.Y).Max() - 1) * Globals.ItemSize;
        [JsonProperty(PropertyName = "itemSize")]
        public int ItemSize => Globals.ItemSize;
        [JsonProperty(PropertyName = "slaves")]
        public List<Slave> Slaves { get; set; } = new();

        /// <summary>
        /// A route item counts as a neighbour when its Position appears in item.ConnectedCells under
        /// a key taken from the candidate itself: its Link.Right.Dir when its Link.Dir equals dir,
        /// otherwise its Link.Left.Dir. A missing key means no connection, and results keep Items
        /// order.
        /// </summary>
        public Item[] Neighbours(Item item, RouteDirection dir)
        {
            return Items.Where(n => n.RouteItem).Where(e => item.ConnectedCells.ContainsKey(e.Link.Dir == dir ? e.Link.Right.Dir : e.Link.Left.Dir) && item.ConnectedCells[e.Link.Dir == dir ? e.Link.Right.Dir : e.Link.Left.Dir].Contains(e.Position)).ToArray();
        }
        /// <summary>
        /// Depth-first walk through non-selectable neighbours only, returning true once target is
        /// met along such a chain. A selectable neighbour ends its branch without being compared,
        /// so a connection that passes through a selectable item does not count.
        /// </summary>
        public bool PartRouteHasConnection(Item item, Item target, RouteDirection dir)
        {
            foreach (Item n in Neighbours(item, dir))
            {
                if (!n.Selectable)
                {
                    if (n == target)
                        return true;
                    if (PartRouteHasConnection(n, target, dir))
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Depth-first route search from start toward target, or toward the first suitable
        /// selectable item when target is null. items and found are passed by ref, so every
        /// recursion level extends one list and sets one flag. Visited items are marked Start and
        /// the end item Target; starting again from an item already marked Target throws.
        /// </summary>
        public void GetRoute(Item start, Item target, RouteDirection dir, ref List<Item> items, ref bool found)
        {
            if (start.State == ItemState.Target)
                throw new Exception("Es können nicht mehr als zwei Pfade zusammengeführt werden!");
            start.State = ItemState.Start;

            Item[] neighbours = Neighbours(start, dir);
            List<Item> pending = new();

            // With a route active, its SignalStopList can override the target: any neighbour
            // listed there becomes the target, the last listed one winning. A start that is listed
            // itself counts as a signal stop, which keeps a DCCSignal start out of items.
            bool isSignalStop = false;
            if (ActiveRoute != 0)
                foreach (var r in Routes[ActiveRoute].SignalStopList)
                {
                    if (start.UID == r.Item1.UID)
                        isSignalStop = true;
                    if (neighbours.Contains(r.Item1))
                        target = r.Item1;
                }

            foreach (Item item in neighbours)
            {
                // start is added once, before its neighbours are examined, unless it is selectable
                // or a DCCSignal at a signal stop.
                if (!items.Contains(start) && !start.Selectable && !(start.Type == "DCCSignal" && isSignalStop))
                    items.Add(start);

                item.ParentItem = start;

                // A selectable neighbour not yet marked Target ends the search here. One that
                // connects back to start through non-selectable items is passed over unless it is
                // the target itself.
                if (item.Selectable && item.State != ItemState.Target && (!PartRouteHasConnection(item, start, dir) || item == target))
                {
                    if (target == null || item == target)
                    {
                        if (!item.Selectable && !(item.Type == "DCCSignal" && isSignalStop))
                            items.Add(item);

                        // In the Right direction the list's first entry is removed once the end is
                        // reached.
                        if (dir == RouteDirection.Right)
                            items.RemoveAt(0);

                        item.State = ItemState.Target;

                        found = true;

                        // With an explicit target the search stops at once; with a null target it
                        // goes on through the remaining neighbours.
                        if (target != null)
                            return;
                    }
                }
                else
                    if (!item.Selectable && !items.Contains(item) && !(item.Type == "DCCSignal" && isSignalStop))
                        pending.Add(item);

                // pending is not emptied between neighbours, so items queued for an earlier neighbour
                // are searched again on later iterations.
                foreach (Item next in pending)
                    GetRoute(start: next, target: target, dir, items: ref items, found: ref found);
            }

            // When this level ends with found still false, Remove deletes the current
            // SelectedItem, FindRoutes is called and the shared list is emptied.
            if (!found)
            {
                Remove();
                FindRoutes();
                items.Clear();
                found = false;
            }
        }
        /// <summary>
        /// Collects UIDs of items tied to father and follows each chain recursively until an item
        /// with the given DCC address ends it. For every other item only its first non-null target
        /// is examined. A first connection equal to father (or to source when both are the same)
        /// adds the item. Unless the item's address matches, the straight/1 connection of an item
        /// so tied becomes the father for the next level where it leads to another item than
        /// father, so tied items need a straight/1 target with a connection or the indexer throws.
        /// </summary>
        public List<string> GetAllItemsWithAddress(int address, string father, string source)
        {
            List<string> childs = new();
            if (Items.Count == 0)
                return childs;
            foreach (Item child in Items.Where(e => e.UID != source))
            {
                bool done = false;
                foreach (var command in child.Command)
                {
                    foreach (var target in command.Value)
                    {
                        if (target.Value is null)
                            continue;
                        // A matching DCCSignal is always added. Any other item is added only while
                        // the whole result holds fewer than DelLimit entries, with DelLimit 0 or
                        // below meaning no limit: DelLimit 1 with one UID already collected skips
                        // it. Duplicates are filtered on this path only.
                        bool tied = target.Value.Connects.Count != 0 && target.Value.Connects[0] == (source == father ? source : father);
                        if (tied)
                            if (child.Type == "DCCSignal")
                            {
                                childs.Add(child.UID);
                                done = true;
                                break;
                            }
                            else
                            {
                                if (childs.Count < target.Value.DelLimit || target.Value.DelLimit <= 0)
                                    if (!childs.Contains(child.UID))
                                        childs.Add(child.UID);
                            }
                        // Unless a DCCSignal matched above, an item holding the wanted address
                        // ends its branch here; a tied item with any other address continues the
                        // chain from its straight/1 connection, unless that leads back to father.
                        if (child.Accessory.DccAddress == address)
                        {
                            done = true;
                            break;
                        }
                        else
                        {
                            if (tied && child.Command["straight"]["1"].Connects[0] != father)
                                childs.AddRange(GetAllItemsWithAddress(address, child.Command["straight"]["1"].Connects[0], child.UID));
                            done = true;
                            break;
                        }
                    }
                    if (done)
                        break;
                }
                // For a DCCSignal, a Slaves entry with the same Uid replaces DelayTime. With a
                // positive delay, the item's own UID is appended once per such slave, even if it
                // has already been collected.
                if (child.Type == "DCCSignal" && Slaves.Count > 0)
                {
                    child.DelayTime = Slaves.Find(i => i.Uid == child.UID)?.DelayTime ?? child.DelayTime;
                    if (child.DelayTime > 0)
                        foreach (Slave slave in Slaves.Where(i => i.Uid == child.UID && i.DelayTime > 0))
                            childs.Add(slave.Uid);
                }
            }
            return childs;
        }
        /// <summary>
        /// Collects findings into an array: a null Items list gives one error, and an empty one
        /// gives none. Only the second Start item gets a note, so three starts still give one note.
        /// Missing addresses are warnings for Start, Signal and DCCSignal items.
        /// </summary>
        public ValidatorResult[] Validate()
        {
            List<ValidatorResult> errors = new();

            if (Items is null)
                return new[] { new ValidatorResult(this, ValidatorWeighting.Error, ValidatorReason.NoItems, _("Es wurden noch keine Items platziert!")) };

            int cnt = 0;
            foreach (Item item in Items.Where(e => e.Type == "Start"))
            {
                cnt++;
                if (cnt == 2)
                    errors.Add(new(item, ValidatorWeighting.Note, ValidatorReason.ToFewStartOrEnds, _("Es ist mehr als ein Startpunkt vorhanden!")));

                if (item.Accessory.DccAddress == 0)
                    errors.Add(new(item, ValidatorWeighting.Warning, ValidatorReason.NoDccAddress, _("Es wurde noch keine DCC Adresse vergeben!")));
            }

            foreach (Item item in Items)
            {
                if (item.Type == "Signal" || item.Type == "DCCSignal")
                    if (item.Accessory.DccAddress == 0)
                        errors.Add(new(item, ValidatorWeighting.Warning, ValidatorReason.NoDccAddress, _("Es wurde noch keine DCC Adresse vergeben!")));
                if (item.Type != "DCCSignal")
                    continue;
                // A DCCSignal whose address is held by more than one item, itself included, is an
                // error, reported once per such DCCSignal. Two DCCSignals at address 5 give two
                // errors, and a DCCSignal and a switch at 5 give one. Address 0 counts too, so
                // unaddressed DCCSignals also collide.
                if (Items.Where(entry => entry.Accessory.DccAddress == item.Accessory.DccAddress).Count() > 1)
                    errors.Add(new ValidatorResult(item, ValidatorWeighting.Error, ValidatorReason.MutipleDccAddress, string.Format(_("Die DCC Adresse {0} ist bereits im Layout vorhanden und doppelt!"), item.Accessory.DccAddress)));
            }


            return errors.ToArray();
        }
        /// <summary>
        /// Moves the older ItemType value into Type for items that were loaded without a Type and
        /// clears ItemType; items that already have a Type keep it.
        /// </summary>
        public void EnsureTypes()
        {
            foreach (Item item in Items.Where(x => x.Type == null))
            {
                item.Type = item.ItemType;
                item.ItemType = null;
            }
        }
        /// <summary>
        /// Returns the stored instance with the same UID; First throws when that UID is not in
        /// Items.
        /// </summary>
        public Item GetEditItem(Item item)
        => Items.Where(i => i.UID == item.UID).First();
        /// <summary>
        /// Returns the addon of the stored instance with the same UID.
        /// </summary>
        public Addon GetEditAddon(Item item)
        => Items.Where(i => i.UID == item.UID).First().Addon;
        /// <summary>
        /// Paints each item into an ItemSize-sized cell offset by Position. With ItemSize 32 and Position (10,
        /// 20), an item at (3, 2) gets the 32-pixel square at (106, 84). Selectable items are
        /// deferred and painted after all others, so they end up on top. mode is always UI here, so
        /// anti-aliasing and ClearType grid fitting are switched on for the drawing.
        /// </summary>
        public void Render(Graphics graphics, Rectangle screen, Rectangle[] area, int activeRoute, int resetRoute, RouteState state, bool editMode, bool offScreen = false)
        {
            RenderMode mode = RenderMode.UI;

            // On screen, the Graphics' own smoothing and text settings are saved and restored
            // afterwards; off screen, they are left at anti-aliasing and ClearType grid fitting.
            var smoothing = SmoothingMode.AntiAlias;
            var textHint = TextRenderingHint.ClearTypeGridFit;
            if (!offScreen)
            {
                smoothing = graphics.SmoothingMode;
                textHint = graphics.TextRenderingHint;
            }

            graphics.SmoothingMode = mode == RenderMode.Symbol ? SmoothingMode.Default : SmoothingMode.AntiAlias;
            graphics.TextRenderingHint = mode == RenderMode.Symbol ? TextRenderingHint.SingleBitPerPixel : TextRenderingHint.ClearTypeGridFit;
            // A single region covering the layout; reading MaxX and MaxY here means Render needs
            // at least one item.
            List<Rectangle> rect = new()
            {
                new Rectangle(new Point(Position.X, Position.Y), new Size(MaxX, MaxY))
            };
            Point size = new(Globals.ItemSize, Globals.ItemSize);

            // render
            List<(Item, Rectangle)> onTop = new();
            // alreadyDone stops an item from being deferred twice across regions; the continue
            // means a deferred item is drawn only in the onTop pass.
            List<Item> alreadyDone = new();
            foreach (Rectangle rectangle in rect)
            {
                foreach (Item item in Items)
                {
                    Rectangle itemRect = new(new Point((item.X * size.X) + rectangle.X, (item.Y * size.Y) + rectangle.Y), new Size(size.X, size.Y));
                    {
                        if (item.Selectable && !alreadyDone.Contains(item))
                        {
                            onTop.Add((item, itemRect));
                            alreadyDone.Add(item);
                            continue;
                        }
                        item.Render(graphics, itemRect, this, mode, activeRoute, resetRoute, state, screen, area, ItemSize, editMode);
                    }
                }
                foreach (var pair in onTop)
                    pair.Item1.Render(graphics, pair.Item2, this, mode, activeRoute, resetRoute, state, screen, area, ItemSize, editMode);
            }

            graphics.SmoothingMode = smoothing;
            graphics.TextRenderingHint = textHint;
        }
        /// <summary>
        /// Clears every item's DisplayCommand and starts the route stored under ActiveRoute with
        /// the full item list; that key must exist in Routes.
        /// </summary>
        public void StartRouting()
        {
            Items.ForEach(i => i.DisplayCommand = "");
            Routes[ActiveRoute].Start(Items);
        }
        /// <summary>
        /// Backing field, needed so SetSelectedItem can take the selection by ref.
        /// </summary>
        private Item selectedItem;
        [JsonIgnore]
        public Item SelectedItem { get => selectedItem; private set => selectedItem = value; }
        /// <summary>
        /// Sets the origin that Render adds to every cell position.
        /// </summary>
        public void SetPosition(int x, int y)
        {
            Position = new Point(x, y);
        }
        /// <summary>
        /// Moves the system cursor to the given screen coordinates.
        /// </summary>
        public void SetMousePosition(int x, int y, RouteState state)
        {
            System.Windows.Forms.Cursor.Position = new Point(x, y);
        }
        /// <summary>
        /// Only sets Interrupted; nothing is halted within this call.
        /// </summary>
        public void Stop()
        {
            Interrupted = true;
        }
        /// <summary>
        /// Each pass hands the last item to SetSelectedItem, and the loop ends only once
        /// SelectedItem has MustRoute; Items[^1] throws on an empty list. Right, Top and Bottom
        /// follow the same pattern with the first item, the leftmost item of the top row and the
        /// leftmost item of the bottom row.
        /// </summary>
        public Item Left()
        {
            do
            {
                SetSelectedItem(ref selectedItem, Items[^1]);
            } while (!SelectedItem.MustRoute);
            return SelectedItem;
        }
        public Item Right()
        {
            do
            {
                SetSelectedItem(ref selectedItem, Items[0]);
            } while (!SelectedItem.MustRoute);
            return SelectedItem;
        }
        public Item Top()
        {
            do
            {
                SetSelectedItem(ref selectedItem, Items.Where(e => e.Y == Items.Select(t => t.Y).Min()).OrderBy(e => e.X).First());
            } while (!SelectedItem.MustRoute);
            return SelectedItem;
        }
        public Item Bottom()
        {
            do
            {
                SetSelectedItem(ref selectedItem, Items.Where(e => e.Y == Items.Select(t => t.Y).Max()).OrderBy(e => e.X).First());
            } while (!SelectedItem.MustRoute);
            return SelectedItem;
        }
        /// <summary>
        /// Creates a Slave tied to this workspace without adding it to Slaves; SetSlave does that.
        /// </summary>
        public Slave AddSlave()
        {
            return new(this);
        }
        /// <summary>
        /// Lists the master's targets in slave.Commands as (direction, target key, value) entries.
        /// It then selects the slave's own item, moves it to slave.X and slave.Y, and gives its
        /// targets the matching Connects, DelLimit and Actions. First throws if either UID is
        /// missing, and slave.Commands is emptied before the item goes to AddItem; the slave then
        /// joins Slaves.
        /// </summary>
        public void SetSlave(Slave slave)
        {
            Remove();
            var master = Items.Where(e => e.UID == slave.MasterUid).First();
            if (master.Command.Count > 0)
                foreach (var command in master.Command)
                    foreach (var target in command.Value)
                        slave.Commands.Add((command.Key, target.Key, target.Value));
            SelectedItem = Items.Where(e => e.UID == slave.Uid).First();
            SelectedItem.X = slave.X;
            SelectedItem.Y = slave.Y;
            SelectedItem.State = ItemState.Normal;
            if (SelectedItem.Command.Count > 0)
                foreach (var command in SelectedItem.Command)
                    foreach (var target in command.Value)
                        foreach (var e in slave.Commands)
                        {
                            // The route key is the lower-case direction followed by the target
                            // key, so Left with target "1" gives "left1"; the first slave entry
                            // with that Route supplies the values.
                            string pref = command.Key == ItemDirection.Left.ToString() ? "left" : "right";
                            pref += target.Key;
                            if (pref == e.Route)
                            {
                                target.Value.Connects = e.Object.Connects;
                                target.Value.DelLimit = e.Object.DelLimit;
                                target.Value.Actions = e.Object.Actions;
                                break;
                            }
                        }
            // Revert is true when the first listed entry connects back to the master; First throws
            // if the master produced no entries.
            SelectedItem.Revert = slave.Commands.First().Object.Connects[0] == master.UID;
            slave.Commands.Clear();
            AddItem(SelectedItem);
            Slaves.Add(slave);
        }
        /// <summary>
        /// Removes the first slave whose Uid matches; First throws when none does.
        /// </summary>
        public void RemoveSlave(string uid, bool recursive = false)
        {
            RemoveSlave(Slaves.Where(e => e.Uid == uid).First(), recursive);
        }
        /// <summary>
        /// Detaches slave and puts a fresh copy of its item back into the layout. With recursive
        /// set, slave records whose Uid equals this slave's MasterUid are removed first; ToList
        /// takes a snapshot because each call changes Slaves. The remaining records are re-sorted
        /// by SortOrder into a new list.
        /// </summary>
        public void RemoveSlave(Slave slave, bool recursive = false)
        {
            Remove();
            var master = Items.Where(e => e.UID == slave.MasterUid).First();
            master.DelayTime = 0;
            if (recursive)
                foreach (Slave s in Slaves.Where(e => e.Uid == slave.MasterUid).ToList())
                    RemoveSlave(s);
            Slaves.Remove(slave);
            Slaves = Slaves.OrderBy(i => i.SortOrder).ToList();
            Item item = Items.Where(e => e.UID == slave.Uid).First();
            if (item.Command.Count > 0)
                foreach (var command in item.Command)
                    slave.Commands.AddRange(from target in command.Value select (command.Key, target.Key, target.Value));
            // A JSON round trip yields an independent Item, so clearing its targets below leaves
            // the original values referenced by slave.Commands intact.
            var json = JsonConvert.SerializeObject(item, Formatting.Indented);
            var copy = JsonConvert.DeserializeObject<Item>(json);
            slave.Object = copy;
            // Every target on the copy gets an empty value, so the copy re-enters the layout
            // unconnected, at (0, 0) and in Normal state.
            if (item.Command.Count > 0)
                foreach (var command in copy.Command)
                    foreach (var target in command.Value)
                        target.Value = new();
            Items.Remove(item);
            Items.Add(slave.Object);
            copy.State = ItemState.Normal;
            copy.X = 0;
            copy.Y = 0;
            SelectedItem = copy;
            AddItem(SelectedItem);
        }
        /// <summary>
        /// Appends item to Items after Remove has deleted whatever was selected. Coordinates come
        /// from the ring of occupied cells on the layout's bounding box: the first ring item of the
        /// same Type lends its X and Y. Otherwise the first ring item without a ring neighbour
        /// directly above, below, left or right lends them. With no ring items, the first free cell
        /// of a small square grid from (0, 0) is used.
        /// </summary>
        public void AddItem(Item item)
        {
            Remove();
            SelectedItem = item;

            List<(Item Item, Point Pos)> ringItems()
            {
                // Maps each cell to its item; Dictionary.Add throws if two items share a cell. An
                // empty layout has no ring, so the grid below places the item.
                Dictionary<Point, Item> cells = new();
                if (Items.Count == 0)
                    return new();
                foreach (Item i in Items)
                    cells.Add(new(i.X, i.Y), i);
                Point minPos = new(-1, -1), maxPos = new(-1, -1);
                int minY = Items.Select(t => t.Y).Min(), maxY = Items.Select(t => t.Y).Max();
                List<Point> ring = new();

                // minPos.Y becomes the first occupied row and maxPos.Y the last occupied row after
                // it; with a single row maxPos.Y stays -1.
                for (int i = minY; i <= maxY; ++i)
                    if (Items.Where(e => e.Y == i).Count() > 0)
                        if (minPos.Y == -1)
                            minPos.Y = i;
                        else
                            maxPos.Y = i;
                minPos.X = Items.Select(t => t.X).Min();
                maxPos.X = Items.Select(t => t.X).Max();
                // The ring runs right to left along the top row, down the left column, left to
                // right along the bottom row and up the right column. The top row is walked only
                // when maxPos.X, minPos.Y and maxPos.Y are all above 0, so a layout starting at
                // row 0 has no top row in the ring.
                for (int i = maxPos.X; i >= minPos.X && maxPos.X > 0 && minPos.Y > 0 && maxPos.Y > 0; --i)
                    ring.Add(new Point(i, minPos.Y));
                for (int i = minPos.Y + 1; i <= maxPos.Y; ++i)
                    ring.Add(new Point(minPos.X, i));
                for (int i = minPos.X + 1; i < maxPos.X; ++i)
                    ring.Add(new Point(i, maxPos.Y));
                for (int i = maxPos.Y; i >= minPos.Y + 1; --i)
                    ring.Add(new Point(maxPos.X, i));

                List<(Item, Point)> toReturn = new();

                foreach (Point pos in ring)
                    if (cells.ContainsKey(pos))
                        toReturn.Add(new(cells[pos], pos));

                return toReturn;
            }

            List<(Item Item, Point Pos)> items = ringItems();
            bool placed = false;
            foreach (var tuple in items)
                if (SelectedItem.Type == tuple.Item.Type)
                {
                    SelectedItem.X = tuple.Item.X;
                    SelectedItem.Y = tuple.Item.Y;
                    items.Remove(tuple);
                    placed = true;
                    break;
                }

            if (!placed)
            {
                if (items.Count >= 1)
                    foreach (var point in items)
                    {
                        var block = false;
                        foreach (var pair in items)
                            if (point.Pos.X == pair.Pos.X && (point.Pos.Y == pair.Pos.Y + 1 || point.Pos.Y == pair.Pos.Y - 1) || point.Pos.Y == pair.Pos.Y && (point.Pos.X == pair.Pos.X - 1 || point.Pos.X == pair.Pos.X + 1))
                            {
                                block = true;
                                break;
                            }

                        if (!block)
                        {
                            SelectedItem.X = point.Pos.X;
                            SelectedItem.Y = point.Pos.Y;
                            items.Remove(point);
                            break;
                        }
                    }
                else
                {
                    int cnt = Items.Count;
                    int mul = 1;
                    // mul ends as the square root of the item count rounded down: 5 items give 2
                    // because 5 exceeds 4 but not 9, and 4 items also give 2. A (mul + 1) by (mul
                    // + 1) grid from (0, 0) is then searched row by row.
                    for (; cnt > Math.Pow(mul, 2); ++mul) ;
                    if (cnt < Math.Pow(mul, 2))
                        --mul;
                    for (int i = 0; i <= mul && !placed; ++i)
                    {
                        // The inner break leaves only the column loop, and placed stops the row
                        // loop; if every cell is taken, X and Y stay as they were.
                        for (int j = 0; j <= mul; ++j)
                            if (Items.Where(e => e.X == j && e.Y == i).Count() < 1)
                            {
                                SelectedItem.X = j;
                                SelectedItem.Y = i;
                                placed = true;
                                break;
                            }
                    }
                }
            }
            Items.Add(SelectedItem);
        }
        /// <summary>
        /// Sets DelLimit values from each item's parent as returned by GetParent;
        /// GetAllItemsWithAddress later adds a connected non-signal item only while fewer than
        /// DelLimit UIDs are collected. Start and Signal items are skipped, and items without a
        /// parent get 2 or 1 depending on CheckStateItemChilds.
        /// </summary>
        public void SetParent()
        {
            List<Item> passed = new();
            foreach (Item item in Items)
            {
                if (item.Type == "Start" || item.Type == "Signal")
                    continue;
                var parent = GetParent(item, Items);
                if (parent == null)
                    passed.Add(item);
                else
                {
                    // A DCCSignal whose parent is its own straight/1 connection gets 1014.
                    // Otherwise it gets 1, and so does the revert/1 target of the first item
                    // connected to that parent. The loop then goes on with the next item.
                    if (item.Type == "DCCSignal")
                    {
                        if (parent == item.Command["straight"]["1"].Connects[0])
                            item.Command["straight"]["1"].DelLimit = 1014;
                        else
                        {
                            item.Command["straight"]["1"].DelLimit = 1;
                            foreach (Item rev in Items)
                                if (parent == rev.Command["revert"]["1"].Connects[0])
                                {
                                    rev.Command["revert"]["1"].DelLimit = 1;
                                    break;
                                }

                        }
                        continue;
                    }
                    item.Command["straight"]["1"].DelLimit = 1;
                    // Reading every item's revert/1 first connection means each item needs that
                    // target with at least one connection, or the indexers throw.
                    foreach (Item rev in Items)
                        if (parent == rev.Command["revert"]["1"].Connects[0])
                        {
                            rev.Command["revert"]["1"].DelLimit = 1;
                            break;
                        }
                }
            }
            foreach (Item item in passed)
            {
                if (item.Type is "Start")
                    continue;
                if (CheckStateItemChilds(item, Items))
                    item.Command["straight"]["1"].DelLimit = 2;
                else
                    item.Command["straight"]["1"].DelLimit = 1;
            }
        }
        /// <summary>
        /// Detaches and deletes SelectedItem, and does nothing when nothing is selected. For each
        /// item that its targets connect to first, the selected UID is dropped from every target
        /// of that item. The item's Slaves record is dropped before the item leaves Items.
        /// </summary>
        public void Remove()
        {
            if (SelectedItem != null)
            {
                foreach (var command in SelectedItem.Command)
                    foreach (var target in command.Value)
                        if (target.Value.Connects.Count > 0)
                            foreach (Item other in Items.Where(i => i.UID != SelectedItem.UID))
                                foreach (var c in other.Command)
                                    foreach (var t in c.Value)
                                        if (target.Value.Connects[0] == other.UID)
                                        {
                                            if (t.Value.Connects.Contains(SelectedItem.UID))
                                                t.Value.Connects.Remove(SelectedItem.UID);
                                        }
                SelectedItem.DisplayCommand = "";
                if (Slaves.Count > 0)
                {
                    Slave slave = Slaves.Where(i => i.Uid == SelectedItem.UID).FirstOrDefault();
                    if (slave != null)
                        Slaves.Remove(slave);
                }
                Items.Remove(SelectedItem);
                SelectedItem = null;
            }
        }
        /// <summary>
        /// Lists distinct Area values in first-seen order, without null. With more than one area
        /// the last one moves to position 1, and "Alle" goes first, so areas A, B, C give
        /// [Alle, A, C, B]. An empty layout, or one with only null areas, gives an empty
        /// array.
        /// </summary>
        public string[] GetAreas()
        {
            List<string> Areas = new();
            foreach (var item in Items)
                if (!Areas.Contains(item.Area))
                    Areas.Add(item.Area);

            if (Areas.Contains(null)) // löschen von fehlenden Nullwerten
                Areas.Remove(null);
            if (Areas.Count > 1) // Einträg für Groß/Klein vor Zahlenwerten in die Liste zurücksetzen
            {
                Areas.Insert(1, Areas[^1]);
                Areas.RemoveAt(Areas.Count - 1);
            }
            if (Areas.Count > 0) // Eintrag für "alle anzeigen" wiedereinfügen
                Areas.Insert(0, "Alle");

            return Areas.ToArray();
        }
        /// <summary>
        /// Returns two numbers as a Point's X and Y. The reference is the item holding the lowest
        /// used address, or the next item at that address when the selection holds it, else the
        /// item at the next used address, and address 0 when there is none. If the
        /// selection has a non-zero address, X is its distance above the reference and Y is
        /// MaxAccessories minus X, so 12 against 4 gives X 8. A Start item with an address gets (0,
        /// 1). SelectedItem must be set.
        /// </summary>
        public Point GetMaxRange()
        {
            string referenceUid = "";
            for (int i = 1; i < Z21.Z21.MaxAccessories; i++)
            {
                if (Items.Where(e => e.Accessory.DccAddress == i).Any())
                    referenceUid = Items.Where(e => e.Accessory.DccAddress == i).First().UID == SelectedItem.UID ? Items.Where(e => e.Accessory.DccAddress == i).Select(t => t.UID).Skip(1).FirstOrDefault() ?? "" : Items.Where(e => e.Accessory.DccAddress == i).First().UID;
                if (referenceUid.Length != 0)
                    break;
            }

            // For an unaddressed selection, X is 2 when the highest even non-zero address belongs
            // to the selection and 3 otherwise; Y is 1 when the third-highest does and 4
            // otherwise.
            var neg = Items.Where(e => e.Accessory.DccAddress % 2 == 0 && e.Accessory.DccAddress != 0).OrderByDescending(e => e.Accessory.DccAddress).FirstOrDefault()?.UID == SelectedItem.UID ? 2 : 3;
            var pos = Items.Where(e => e.Accessory.DccAddress % 2 == 0 && e.Accessory.DccAddress != 0).Count() > 2 ?
                      Items.Where(e => e.Accessory.DccAddress % 2 == 0 && e.Accessory.DccAddress != 0).OrderByDescending(e => e.Accessory.DccAddress).ToArray()[2].UID == SelectedItem.UID ? 1 : 4 : 4;

            if (SelectedItem.Accessory.DccAddress != 0)
                if (SelectedItem.Type is "Start")
                {
                    neg = 0;
                    pos = 1;
                }
                else
                {
                    neg = SelectedItem.Accessory.DccAddress - (Items.Where(e => e.UID == referenceUid).FirstOrDefault()?.Accessory.DccAddress ?? 0);
                    pos = Z21.Z21.MaxAccessories - neg;
                }

            return new(neg, pos);
        }
        /// <summary>
        /// Maps each signal item's UID to its 1-based position and its address, so the third main
        /// signal at address 17 gives "3 / 17". Main selects Signal items, Approach selects Yards
        /// and Shunting selects Shunting; a repeated UID makes Add throw.
        /// </summary>
        public Dictionary<string, string> Signals(SignalType type)
        {
            Dictionary<string, string> toReturn = new();
            foreach (Item item in Items.Where(i => type == SignalType.Main && i.Type == "Signal" || type == SignalType.Approach && i.Type == "Yards" || type == SignalType.Shunting && i.Type == "Shunting"))
                if (type == SignalType.Main)
                    toReturn.Add(item.UID, (toReturn.Count + 1).ToString() + " / " + item.Accessory.DccAddress);
                else
                    if (type == SignalType.Approach)
                    toReturn.Add(item.UID, (toReturn.Count + 1).ToString() + " / " + item.Accessory.DccAddress);
                else
                    toReturn.Add(item.UID, (toReturn.Count + 1).ToString() + " / " + item.Accessory.DccAddress);
            return toReturn;
        }
        /// <summary>
        /// Builds Signal objects with the same filter and labels as Signals. The constructor's
        /// third value is the first connection of target "2" for main signals and of target "1"
        /// otherwise, or "-1" when there is none. CanStopOnGreen is true when target "0" has a
        /// connection. Each item needs a signal command holding those targets.
        /// </summary>
        public List<Signal> TypedSignals(SignalType type)
        {
            List<Signal> toReturn = new();
            foreach (Item item in Items.Where(i => type == SignalType.Main && i.Type == "Signal" || type == SignalType.Approach && i.Type == "Yards" || type == SignalType.Shunting && i.Type == "Shunting"))
                if (type == SignalType.Main)
                    toReturn.Add(new(item.Accessory.DccAddress, item.Accessory.DelayTime, item.Command["signal"]["2"].Connects.Count > 0 ? item.Command["signal"]["2"].Connects[0] : "-1")
                    {
                        CanStopOnGreen = item.Command["signal"]["0"].Connects.Count > 0,
                        Name = item.UID,
                        Label = (toReturn.Count + 1).ToString() + " / " + item.Accessory.DccAddress
                    });
                else
                    if (type == SignalType.Approach)
                    toReturn.Add(new(item.Accessory.DccAddress, item.Accessory.DelayTime, item.Command["signal"]["1"].Connects.Count > 0 ? item.Command["signal"]["1"].Connects[0] : "-1")
                    {
                        CanStopOnGreen = item.Command["signal"]["0"].Connects.Count > 0,
                        Name = item.UID,
                        Label = (toReturn.Count + 1).ToString() + " / " + item.Accessory.DccAddress
                    });
                else
                    toReturn.Add(new(item.Accessory.DccAddress, item.Accessory.DelayTime, item.Command["signal"]["1"].Connects.Count > 0 ? item.Command["signal"]["1"].Connects[0] : "-1")
                    {
                        CanStopOnGreen = item.Command["signal"]["0"].Connects.Count > 0,
                        Name = item.UID,
                        Label = (toReturn.Count + 1).ToString() + " / " + item.Accessory.DccAddress
                    });
            return toReturn;
        }
        /// <summary>
        /// If any item is marked Start and some Target item is listed in the route's
        /// SignalStopList, the result is whether item is the first such Target in Items order.
        /// Otherwise item must be the last selectable item; Last throws when no item is selectable.
        /// </summary>
        public bool IsLastItemInRoute(int route, Item item)
        {
            foreach (var i in from Item start in Items.Where(i => i.State == ItemState.Start) from Item i in Items where i.State == ItemState.Target && Routes[route].SignalStopList.Find(j => j.Item1.UID == i.UID) != default select i)
                return i == item;

            return Items.Last(i => i.Selectable) == item;
        }

        /// <summary>
        /// Number of the route that runs, 0 for none; a key of Routes.
        /// </summary>
        [JsonIgnore]
        public int ActiveRoute { get; set; }
        /// <summary>
        /// Set by Stop.
        /// </summary>
        [JsonIgnore]
        public bool Interrupted { get; set; }
        /// <summary>
        /// Links every item to its neighbours again: each item's ConnectedCells get the cells it connects
        /// to, and its commands the UIDs of the items there. A turnout's branch is its "revert"
        /// target, every other connection the "straight" one; RouteIndex and DelLimit stay.
        /// </summary>
        public void FindRoutes()
        {
            foreach (Item item in Items)
                item.Connect();
            foreach (Item item in Items.Where(i => i.RouteItem))
            {
                List<string> straight = new(), revert = new();
                foreach (var side in item.ConnectedCells)
                    foreach (Point cell in side.Value)
                        foreach (Item other in Items.Where(o => o != item && o.RouteItem && o.Position == cell))
                            if (side.Value.IndexOf(cell) > 0)
                                revert.Add(other.UID);
                            else
                                straight.Add(other.UID);
                foreach (var (key, connects) in new[] { ("straight", straight), ("revert", revert) })
                {
                    if (connects.Count == 0)
                    {
                        item.Command.Remove(key);
                        continue;
                    }
                    if (!item.Command.ContainsKey(key))
                        item.Command[key] = new();
                    if (item.Command[key].Find(e => e.Key == "1")?.Value is null)
                        item.Command[key]["1"] = new();
                    item.Command[key]["1"].Connects = connects;
                }
            }
        }
        /// <summary>
        /// Selection steps through Items: with nothing selected, or with a selection that must be
        /// routed, it starts at item; otherwise it moves on to the item after the selection,
        /// after the last one to the first.
        /// </summary>
        public void SetSelectedItem(ref Item selected, Item item)
        {
            if (selected == null || selected.MustRoute || !Items.Contains(selected))
                selected = item;
            else
                selected = Items[(Items.IndexOf(selected) + 1) % Items.Count];
        }
        /// <summary>
        /// UID of the item from which the last route search reached item, or null when it was
        /// not reached from one of items.
        /// </summary>
        public string GetParent(Item item, List<Item> items)
        => item.ParentItem != null && items.Contains(item.ParentItem) ? item.ParentItem.UID : null;
        /// <summary>
        /// True when the route search went on from item to more than one of items.
        /// </summary>
        public bool CheckStateItemChilds(Item item, List<Item> items)
        => items.Count(i => i.ParentItem == item) > 1;
        /// <summary>
        /// Finds the route between start and target, searching left from whichever lies further
        /// right (or lower), and stores it under the next number. Each item on it has its "revert"
        /// target marked with that number when the route leaves it by its branch, otherwise its
        /// "straight" one. Returns the number, or 0 when no route was found; nothing is selected
        /// afterwards.
        /// </summary>
        public int AddRoute(Item start, Item target)
        {
            SelectedItem = null;
            FindRoutes();
            foreach (Item item in Items)
            {
                item.State = ItemState.Normal;
                foreach (var command in item.Command)
                    foreach (var t in command.Value.Where(t => t.Value != null))
                        t.Value.RouteIndex = null;
            }
            List<Item> items = new();
            bool found = false;
            bool left = target.X < start.X || target.X == start.X && target.Y < start.Y;
            GetRoute(left ? start : target, left ? target : start, RouteDirection.Left, ref items, ref found);
            if (!found)
                return 0;
            int number = Routes.Count == 0 ? 1 : Routes.Keys.Max() + 1;
            Routes[number] = new Route() { Items = items };
            List<string> uids = items.Select(i => i.UID).Append(start.UID).Append(target.UID).ToList();
            foreach (Item item in items)
            {
                string key = item.Command.ContainsKey("revert") && item.Command["revert"]["1"].Connects.Any(uids.Contains) ? "revert" : "straight";
                if (item.Command.ContainsKey(key))
                    item.Command[key]["1"].RouteIndex = number;
            }
            return number;
        }
        /// <summary>
        /// Selects item, or nothing for null, without removing the former selection.
        /// </summary>
        public void Select(Item item)
        {
            SelectedItem = item;
        }
        /// <summary>
        /// The layout as JSON.
        /// </summary>
        public string ToJson()
        => JsonConvert.SerializeObject(this, Formatting.Indented);
        /// <summary>
        /// Reads a layout saved by ToJson, each item as the class its type names, and moves the
        /// type names of older layouts into Type.
        /// </summary>
        public static Workspace FromJson(string json)
        {
            Workspace workspace = new();
            JsonConvert.PopulateObject(json, workspace, new JsonSerializerSettings() { Converters = { new ItemConverter(workspace) }, ObjectCreationHandling = ObjectCreationHandling.Replace });
            workspace.EnsureTypes();
            foreach (Slave slave in workspace.Slaves)
                slave.Parent = workspace;
            return workspace;
        }
    }
}
