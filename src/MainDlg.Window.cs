/*
 * Main window part: loads, draws and edits the layout, starts routes, keeps its place and the
 * layout file in the user settings, and shows what the command station reports.
 */
using SyveDex.ModelRail.Properties;
using SyveDex.ModelRail.Z21;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SyveDex.ModelRail
{
    public partial class MainDlg
    {
        /// <summary>
        /// Flipped by EditButton_Click and passed as the last argument of Workspace.Render on every
        /// paint.
        /// </summary>
        private bool editMode;
        /// <summary>
        /// Cell under the last mouse press in the view, in grid units. View_MouseDown sets it, and
        /// that also runs for the right press that opens itemMenu, so AddItemAt places new items on
        /// the cell that was right-clicked.
        /// </summary>
        private Point clickedCell;

        /// <summary>
        /// The layout shown.
        /// </summary>
        public Workspace Workspace { get; private set; } = new();

        public MainDlg()
        {
            InitializeComponent();
            Load += (s, e) =>
            {
                // With no saved width the window keeps its default place, so a first run changes
                // nothing.
                SetLocation(null);
                // Only a last file that still exists is reopened; a moved or deleted file is
                // skipped instead of failing in File.ReadAllText.
                if (!string.IsNullOrEmpty(Settings.Default.Filename) && File.Exists(Settings.Default.Filename))
                    OpenLayout(Settings.Default.Filename);
                // The connection is attempted on every start, whether or not a layout was loaded.
                Connect();
            };
            FormClosing += (s, e) =>
            {
                Settings.Default.WindowState = (int)WindowState;
                // The state is always saved, but bounds only while Normal. While maximized or
                // minimized, Location and Size do not describe the restored window, so the last
                // normal bounds stay in the settings.
                if (WindowState == FormWindowState.Normal)
                {
                    Settings.Default.WindowPos = Location;
                    Settings.Default.WindowSize = Size;
                }
                Settings.Default.Save();
            };
        }

        /// <summary>
        /// Connects to the command station, with a new connection where the old one was disposed.
        /// </summary>
        private void Connect()
        {
            // A null Client is taken to mean there is no usable connection, so a fresh Z21
            // replaces the global one.
            if (Globals.DCC.Client == null)
                Globals.DCC = new Z21.Z21();
            // Each handler is removed before it is added, so calling Connect again from the menu
            // does not attach a second copy of either handler.
            Globals.DCC.OnReceive -= DCC_OnReceive;
            Globals.DCC.OnTrackOut -= DCC_OnTrackOutAsync;
            Globals.DCC.OnReceive += DCC_OnReceive;
            Globals.DCC.OnTrackOut += DCC_OnTrackOutAsync;
            Globals.DCC.Reconnect();
        }

        /// <summary>
        /// Places the window at location, or where the settings last kept it for null.
        /// </summary>
        public void SetLocation(Point? location)
        {
            // A saved width of 0 means nothing has been stored yet. Manual start position is
            // needed for the stored Location to be honoured. A non-null location only moves the
            // window and leaves its size and state alone.
            if (location == null && Settings.Default.WindowSize.Width > 0)
            {
                StartPosition = FormStartPosition.Manual;
                Location = Settings.Default.WindowPos;
                Size = Settings.Default.WindowSize;
                // The state is applied last, so the Location and Size just set are the bounds a
                // maximized window restores to.
                WindowState = (FormWindowState)Settings.Default.WindowState;
            }
            else if (location != null)
                Location = location.Value;
        }

        /// <summary>
        /// Finds the route between the first two start or target items and switches it.
        /// </summary>
        public void StartButton_Click(object sender, EventArgs e)
        {
            // The first two MustRoute items in list order are used, and any further ones are
            // ignored. Which one is the start is decided by list order alone.
            var ends = Workspace.Items.Where(i => i.MustRoute).ToList();
            if (ends.Count < 2)
            {
                ShowStatus(T._("Es werden ein Start und ein Ziel gebraucht!"));
                return;
            }
            int number = Workspace.AddRoute(ends[0], ends[1]);
            // AddRoute reports failure as 0. Any other number is used as a key into Routes below.
            if (number == 0)
            {
                ShowStatus(T._("Keine Route gefunden."));
                return;
            }
            // ActiveRoute is also what View_Paint hands to Render, so the repaint below draws this
            // route.
            Workspace.ActiveRoute = number;
            Workspace.StartRouting();
            ShowStatus(T._("Route {0} gestartet: {1} Elemente", number, Workspace.Routes[number].Items.Count));
            view.Invalidate();
        }

        /// <summary>
        /// Switches edit mode, in which items are outlined, on or off.
        /// </summary>
        public void EditButton_Click(object sender, EventArgs e)
        {
            editMode = !editMode;
            ShowStatus(editMode ? T._("Bearbeiten") : T._("Bereit"));
            view.Invalidate();
        }

        /// <summary>
        /// Touches a control, so it must run on the UI thread; DCC_OnTrackOutAsync marshals to it
        /// for that reason.
        /// </summary>
        private void ShowStatus(string text)
        {
            statusLabel.Text = text;
            Console.WriteLine(text);
        }

        private void NewLayout()
        {
            Workspace = new Workspace();
            // With an empty Filename, the Speichern menu, which passes this setting, falls through
            // to the Save As dialog in SaveLayout.
            Settings.Default.Filename = "";
            view.Invalidate();
        }

        private void OpenLayout()
        {
            using OpenFileDialog dlg = new() { Filter = "Layout (*.json)|*.json" };
            if (dlg.ShowDialog(this) == DialogResult.OK)
                OpenLayout(dlg.FileName);
        }

        private void OpenLayout(string filename)
        {
            // The Workspace and Filename are replaced only after FromJson returns, so a read or
            // parse failure keeps the old layout and name. Routes are recomputed here and after
            // every add, rotate and remove.
            Workspace = Workspace.FromJson(File.ReadAllText(filename));
            Workspace.FindRoutes();
            Settings.Default.Filename = filename;
            ShowStatus(T._("{0} geladen: {1} Elemente", filename, Workspace.Items.Count));
            view.Invalidate();
        }

        private void SaveLayout(string filename)
        {
            if (string.IsNullOrEmpty(filename))
            {
                using SaveFileDialog dlg = new() { Filter = "Layout (*.json)|*.json" };
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                filename = dlg.FileName;
            }
            // The check comes after the dialog, so Save As on an empty layout still asks for a
            // name, then writes nothing and keeps the old Filename.
            if (Workspace.Items.Count == 0)
            {
                ShowStatus(T._("Ein leerer Gleisplan wird nicht gespeichert."));
                return;
            }
            // Filename is updated only after the write succeeds.
            File.WriteAllText(filename, Workspace.ToJson());
            Settings.Default.Filename = filename;
            ShowStatus(T._("{0} gespeichert", filename));
        }

        private void ShowValidation()
        {
            using ValidateDlg dlg = new(Workspace.Validate());
            dlg.ShowDialog(this);
        }

        private void ShowAccessories()
        {
            using AccessoriesDlg dlg = new();
            dlg.ShowDialog(this);
        }

        private void View_Paint(object sender, PaintEventArgs e)
        {
            // An empty layout skips Render; only the view's back colour shows.
            if (Workspace.Items.Count > 0)
                Workspace.Render(e.Graphics, view.ClientRectangle, new Rectangle[0], Workspace.ActiveRoute, 0, RouteState.Execute, editMode);
        }

        private void View_MouseDown(object sender, MouseEventArgs e)
        {
            // With Position (10,20), ItemSize 32 and a click at (85,60), the cell is ((85-10)/32,
            // (60-20)/32) = (2,1). Integer division truncates toward zero, so a click at X=5 still
            // gives column 0.
            clickedCell = new Point((e.X - Workspace.Position.X) / Globals.ItemSize, (e.Y - Workspace.Position.Y) / Globals.ItemSize);
            // An empty cell passes null to Select.
            Workspace.Select(Workspace.Items.FirstOrDefault(i => i.Position == clickedCell));
            view.Invalidate();
        }

        private void AddItemAt(string type, Addon addon)
        {
            // One item per cell: an occupied cell is refused before anything is created.
            if (Workspace.Items.Any(i => i.Position == clickedCell))
            {
                ShowStatus(T._("Das Feld ist schon belegt."));
                return;
            }
            // Signals and switches arrive here as Track items that carry the add-on.
            Item item = ItemConverter.Create(Workspace, type);
            item.Position = clickedCell;
            // The number counts all items, not items of this type. With two items present, a new
            // Track is named "Track 3".
            item.Name = type + " " + (Workspace.Items.Count + 1);
            if (addon != null)
            {
                // The add-on is linked both ways before either CreateDefaults runs, and the
                // add-on's defaults run first.
                addon.Parent = item;
                item.Addon = addon;
                addon.CreateDefaults();
            }
            item.CreateDefaults();
            Workspace.Items.Add(item);
            Workspace.Select(item);
            Workspace.FindRoutes();
            view.Invalidate();
        }

        private void RotateSelected()
        {
            // With nothing selected, nothing turns, but the routes are still recomputed and the
            // view is redrawn.
            Workspace.SelectedItem?.Rotate();
            Workspace.FindRoutes();
            view.Invalidate();
        }

        private void RemoveSelected()
        {
            Workspace.Remove();
            Workspace.FindRoutes();
            view.Invalidate();
        }

        private void EditSelected()
        {
            Item item = Workspace.SelectedItem;
            if (item == null)
                return;
            // Editing goes by the Signal add-on first, then the Switch add-on, then Text type,
            // then the general dialog. Each dialog works on a copy, so Cancel leaves the item
            // untouched.
            if (item.Addon is Signal signal)
            {
                using EditSignal dlg = new();
                dlg.Signal.Assign(signal);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    signal.Assign(dlg.Signal);
            }
            else if (item.Addon is Switch @switch)
            {
                // A switch holds one address, while Addon.Assign copies two
                using EditSwitch dlg = new();
                // The clone gives the dialog its own array; on OK the dialog's array replaces the
                // switch's.
                dlg.Switch.Addresses = (int[])@switch.Addresses.Clone();
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    @switch.Addresses = dlg.Switch.Addresses;
            }
            else if (item.Type == Item.Text)
            {
                using EditText dlg = new();
                // On OK, the whole Storage reference is replaced by the dialog's dictionary, not
                // merged into it.
                foreach (var pair in item.Storage)
                    dlg.Result.Storage[pair.Key] = pair.Value;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    item.Storage = dlg.Result.Storage;
            }
            else
            {
                using EditDlg dlg = new();
                dlg.Item.Assign(item);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Only these five values are taken back; Position, Type and Addon stay as they
                    // were. CreateDefaults then runs again with the new values.
                    item.Name = dlg.Item.Name;
                    item.Area = dlg.Item.Area;
                    item.Addresses = dlg.Item.Addresses;
                    item.Default = dlg.Item.Default;
                    item.StartOrTarget = dlg.Item.StartOrTarget;
                    item.CreateDefaults();
                }
            }
            // The view is redrawn even after Cancel.
            view.Invalidate();
        }

        private void EditSlave()
        {
            Item item = Workspace.SelectedItem;
            if (item == null)
                return;
            // A slave belongs to the item whose UID equals its Uid; only the first match is used.
            Slave slave = Workspace.Slaves.FirstOrDefault(s => s.Uid == item.UID);
            using SlaveDlg dlg = new();
            if (slave != null)
                dlg.Slave.Assign(slave);
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;
            if (slave != null)
                slave.Assign(dlg.Slave);
            else
            {
                // These fields are written after Assign, so they win whatever Assign copies. Both
                // Uid and MasterUid take the item's UID, and the slave takes the item's X and Y.
                slave = Workspace.AddSlave();
                slave.Assign(dlg.Slave);
                slave.Parent = Workspace;
                slave.Uid = item.UID;
                slave.MasterUid = item.UID;
                slave.X = item.X;
                slave.Y = item.Y;
                Workspace.Slaves.Add(slave);
            }
            ShowStatus(T._("Slave {0} an Adresse {1}", slave.Name, slave.Address));
        }

        private void DCC_OnReceive(object sender, DataEventArgs e)
        {
        }

        // Shows an accessory state reported by the command station
        private void DCC_OnTrackOutAsync(object sender, TrackoutEventArgs e)
        {
            // The event may come from another thread. BeginInvoke queues the update on the UI
            // thread without blocking, and it would throw without a window handle, hence the
            // IsHandleCreated check. StopExecute suppresses the report altogether.
            if (IsHandleCreated && !StopExecute)
                BeginInvoke((MethodInvoker)(() => ShowStatus(T._("Zubehör {0}: {1}", e.Data.Adresse.Value, e.State))));
        }
    }
}
