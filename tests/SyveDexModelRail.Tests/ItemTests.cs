/*
 * Exercises Item and its subclasses made through ItemConverter: copying and comparison, exchanging
 * outputs, rotation steps, and rendering checked by sampling pixels of a bitmap. Small helpers are
 * also covered: point parsing, ConsoleWriter events, an accessory CSV round trip and a settings
 * save. Each test builds its own Workspace, most through the Turnout helper or the layouts from
 * LayoutTests.
 */
using NUnit.Framework;
using System.Drawing;
using System.IO;
using System.Linq;

namespace SyveDex.ModelRail.Tests
{
    public class ItemTests
    {
        /// <summary>
        /// Builds a turnout with addresses 5 and 6, outputs 1 to 8 and Default 1, calling
        /// CreateDefaults only after these are set.
        /// </summary>
        private static Item Turnout(Workspace workspace)
        {
            Item item = ItemConverter.Create(workspace, Item.Turnout);
            item.Name = "W1";
            item.Position = new Point(2, 3);
            item.Addresses = new[] { 5, 6 };
            item.Outputs = new[] { 1, 2, 3, 4, 5, 6, 7, 8 };
            item.Direction = ItemDirection.Normal;
            item.Default = 1;
            item.CreateDefaults();
            return item;
        }

        [Test]
        public void AssignCopiesUnderANewUidAndEqualsItemCompares()
        {
            Workspace workspace = new();
            Item item = Turnout(workspace);
            // The copy gets a new Uid yet EqualsItem still holds, so EqualsItem does not compare
            // Uid; the steps below show it does compare position and rotation.
            Item copy = new Turnout(workspace, item);
            Assert.That(copy.Uid, Is.Not.EqualTo(item.Uid));
            Assert.That(copy.EqualsItem(item), Is.True);
            copy.Position = new Point(4, 3);
            Assert.That(copy.EqualsItem(item), Is.False);
            copy.Position = item.Position;
            // One Rotate from 0 gives 90, which alone breaks equality again.
            copy.Rotate();
            Assert.That(copy.Rotation, Is.EqualTo(90));
            Assert.That(copy.EqualsItem(item), Is.False);
        }

        [Test]
        public void ExchangeOutputsSwapsSlotsDefaultAndCommands()
        {
            Item item = Turnout(new Workspace());
            Command first = item.Commands[0], second = item.Commands[1];
            // Slots 0 and 1 hold outputs 1 and 2; after the exchange they read 2, 1, Default
            // follows from 1 to 2, and the first two commands trade places.
            item.ExchangeOutputs(0, 1);
            Assert.That(item.Outputs.Take(2), Is.EqualTo(new[] { 2, 1 }));
            Assert.That(item.Default, Is.EqualTo(2));
            Assert.That(item.Commands, Is.EqualTo(new[] { second, first }));
            // With Direction Right the same exchange of slots 0 and 1 acts on outputs 5 and 6
            // (positions 4 and 5), and Default stays 2.
            item.Direction = ItemDirection.Right;
            item.ExchangeOutputs(0, 1);
            Assert.That(item.Outputs.Skip(4).Take(2), Is.EqualTo(new[] { 6, 5 }));
            Assert.That(item.Default, Is.EqualTo(2));
            // A double turnout's first two commands are on its first address, the other two on its second.
            Item doubleTurnout = ItemConverter.Create(new Workspace(), Item.DoubleTurnout);
            doubleTurnout.Addresses = new[] { 12, 13 };
            doubleTurnout.Outputs = new int[8];
            doubleTurnout.Direction = ItemDirection.Normal;
            doubleTurnout.CreateDefaults();
            var commands = doubleTurnout.Commands.ToArray();
            doubleTurnout.ExchangeOutputs(0, 1);
            // Only the first two commands swap; the two on the second address keep their places.
            Assert.That(doubleTurnout.Commands, Is.EqualTo(new[] { commands[1], commands[0], commands[2], commands[3] }));
        }

        [Test]
        public void ActiveTurnoutHighlightsOneBranchPerRoute()
        {
            // Renders a fresh turnout at the given rotation in Active mode, size 20, for the given
            // route, centred at (50, 50), and returns the pixel at the offset from that centre.
            Color Pixel(int rotation, int route, int x, int y)
            {
                Item item = Turnout(new Workspace());
                item.Rotation = rotation;
                using Bitmap bitmap = new(100, 100);
                using Graphics graphics = Graphics.FromImage(bitmap);
                graphics.TranslateTransform(50, 50);
                item.Render(graphics, RenderMode.Active, false, 20, route, false);
                return bitmap.GetPixel(50 + x, 50 + y);
            }
            // At 90 the third segment runs to (10, -10) and the last one to (0, 20).
            Assert.That(Pixel(90, 0, 6, -6).ToArgb(), Is.EqualTo(GlobalSettings.LinePen2.Color.ToArgb()));
            Assert.That(Pixel(90, 0, 0, 15).ToArgb(), Is.EqualTo(GlobalSettings.LinePen.Color.ToArgb()));
            // Route 1 reverses route 0: the third segment turns to LinePen and the last to
            // LinePen2, so each route highlights a different branch.
            Assert.That(Pixel(90, 1, 6, -6).ToArgb(), Is.EqualTo(GlobalSettings.LinePen.Color.ToArgb()));
            Assert.That(Pixel(90, 1, 0, 15).ToArgb(), Is.EqualTo(GlobalSettings.LinePen2.Color.ToArgb()));
        }

        [Test]
        public void TurnoutRotatesThroughThreeSteps()
        {
            Item item = Turnout(new Workspace());
            // Two Rotate calls reach 180, where the resources are the "-90" images; a third call
            // wraps back to 0.
            item.Rotate();
            item.Rotate();
            Assert.That(item.Rotation, Is.EqualTo(180));
            Assert.That(item.GetResources(), Is.EqualTo(new[] { "railtech/turnout/normal-90.png", "railtech/turnout/reverse-90.png" }));
            item.Rotate();
            Assert.That(item.Rotation, Is.EqualTo(0));
        }

        [Test]
        public void SignalLampsShowTheRouteAtEveryRotation()
        {
            Workspace workspace = LayoutTests.WithSignalAndSwitch(LayoutTests.BuildLayout());
            Item track = workspace.Items[2];
            Signal signal = (Signal)track.Addon;
            // Sets rotation, signal type and commands (none when action is null), renders the
            // signal in View mode into the middle 32-pixel cell of a 96-pixel bitmap, and counts
            // pixels whose red channel is above 128.
            int Lit(int rotation, SignalType type, string action)
            {
                track.Rotation = rotation;
                signal.SignalType = type;
                track.Commands = action == null ? null : new() { new Command() { Action = action } };
                // Some rotations draw the signal beside its cell, so the cell lies in the middle.
                using Bitmap bitmap = new(96, 96);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                    signal.Render(graphics, RenderMode.View, new Rectangle(32, 32, 32, 32), 1);
                int lit = 0;
                for (int x = 0; x < 96; x++)
                    for (int y = 0; y < 96; y++)
                        if (bitmap.GetPixel(x, y).R > 128)
                            lit++;
                return lit;
            }
            // On a route without an action the approach signal shows two yellow lamps.
            foreach (int rotation in new[] { 0, 45, 135, 180, 225, 315 })
                Assert.That(Lit(rotation, SignalType.Approach, null), Is.GreaterThan(10), "rotation " + rotation);
            // An action the signal has no aspect for leaves its lamps dark.
            Assert.That(Lit(0, SignalType.Main, "STRAIGHT"), Is.EqualTo(0));
            Assert.That(Lit(0, SignalType.Shunting, "FB2"), Is.EqualTo(0));
        }

        [Test]
        public void CurveRotatesThroughEightSteps()
        {
            Item curve = ItemConverter.Create(new Workspace(), Item.Curve);
            // The Select is lazy, so Rotate runs while the assertion enumerates it; eight calls
            // step by 45 and wrap from 315 to 0.
            var rotations = Enumerable.Range(0, 8).Select(i => { curve.Rotate(); return curve.Rotation; });
            Assert.That(rotations, Is.EqualTo(new[] { 45, 90, 135, 180, 225, 270, 315, 0 }));
        }

        [Test]
        public void TryParseReadsPointText()
        {
            // Leading spaces are accepted, and text without a comma gives (0, 0).
            Assert.That(" 3, 7".TryParse(), Is.EqualTo(new Point(3, 7)));
            Assert.That("3".TryParse(), Is.EqualTo(new Point(0, 0)));
        }

        [Test]
        public void ConsoleWriterRaisesItsEvents()
        {
            ConsoleWriter writer = new();
            System.Collections.Generic.List<string> written = new();
            string line = null;
            writer.WriteEvent += (s, e) => written.Add(e.Value);
            writer.WriteLineEvent += (s, e) => line = e.Value;
            // Write passes its text to WriteEvent unchanged, while WriteLine's event value has
            // Environment.NewLine appended.
            writer.Write("a");
            writer.WriteLine("b");
            Assert.That(written[0], Is.EqualTo("a"));
            Assert.That(line, Is.EqualTo("b" + System.Environment.NewLine));
        }

        [Test]
        public void AccessoriesStoredAsCsvAreReadBack()
        {
            // Points Globals.Home at a new, uniquely named temp folder so StoreCsv and ReadCsv
            // share it; the folder is deleted and Home reset at the end.
            Globals.Home = Path.Combine(Path.GetTempPath(), "syvedex-test-" + System.Guid.NewGuid());
            Accessories accessories = new();
            accessories.Items.Add(new Accessory() { Name = "Weiche", Description = "Nord", Address = 3 });
            accessories.Items.Add(new Accessory() { Name = "Signal", Address = 4, States = { new AccessoryState("Halt", DigitalCommand.Red, false) } });
            accessories.StoreCsv();
            Accessories read = new();
            read.ReadCsv();
            Assert.That(read.Items.Select(a => (a.Name, a.Address)), Is.EqualTo(new[] { ("Weiche", 3), ("Signal", 4) }));
            // The second accessory was added with one state and reads back with two, each marked
            // Used.
            Assert.That(read.Items[1].States.Select(s => s.Used), Is.EqualTo(new[] { true, true }));
            Directory.Delete(Globals.Home, true);
            Globals.Home = null;
        }

        [Test]
        public void SettingsSurviveASave()
        {
            // Save, then clearing the value and Reload, must bring back the saved filename.
            Properties.Settings.Default.Filename = "/tmp/layout.json";
            Properties.Settings.Default.Save();
            Properties.Settings.Default.Filename = "";
            Properties.Settings.Default.Reload();
            Assert.That(Properties.Settings.Default.Filename, Is.EqualTo("/tmp/layout.json"));
        }
    }
}
