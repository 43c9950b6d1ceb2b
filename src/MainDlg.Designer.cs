/*
 * Designer half of the main window: the menu, the layout view with its context menu, the start
 * and edit control and a status line, plus the fields the code half uses.
 */
using SyveDex.ModelRail.Z21;
using System.Drawing;
using System.Windows.Forms;

namespace SyveDex.ModelRail
{
    public partial class MainDlg
    {
        private System.ComponentModel.IContainer components = null;
        private MenuStrip menu;
        private LayoutView view;
        private ContextMenuStrip itemMenu;
        private GameBoyStyleControl gameBoyStyleControl;
        private StatusStrip status;
        private ToolStripStatusLabel statusLabel;
        private bool AccessoriesDlgSrc;
        private bool StopExecute;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Text = "SyveDex ModelRail";
            ClientSize = new Size(900, 600);
            KeyPreview = true;

            menu = new MenuStrip() { Name = "menu" };
            ToolStripMenuItem file = new(T._("Datei"));
            file.DropDownItems.Add(T._("Neu"), null, (s, e) => NewLayout()).Name = "newMenu";
            file.DropDownItems.Add(T._("Öffnen..."), null, (s, e) => OpenLayout()).Name = "openMenu";
            file.DropDownItems.Add(T._("Speichern"), null, (s, e) => SaveLayout(Properties.Settings.Default.Filename)).Name = "saveMenu";
            file.DropDownItems.Add(T._("Speichern unter..."), null, (s, e) => SaveLayout(null)).Name = "saveAsMenu";
            file.DropDownItems.Add(T._("Beenden"), null, (s, e) => Close()).Name = "exitMenu";
            ToolStripMenuItem layout = new(T._("Gleisplan"));
            layout.DropDownItems.Add(T._("Prüfen"), null, (s, e) => ShowValidation()).Name = "validateMenu";
            layout.DropDownItems.Add(T._("Zubehör..."), null, (s, e) => ShowAccessories()).Name = "accessoriesMenu";
            ToolStripMenuItem station = new(T._("Zentrale"));
            station.DropDownItems.Add(T._("Verbinden"), null, (s, e) => Connect()).Name = "connectMenu";
            station.DropDownItems.Add(T._("Gleisspannung ein"), null, (s, e) => Globals.DCC.SetTrackPowerON()).Name = "powerOnMenu";
            station.DropDownItems.Add(T._("Gleisspannung aus"), null, (s, e) => Globals.DCC.SetTrackPowerOFF()).Name = "powerOffMenu";
            station.DropDownItems.Add(T._("Nothalt"), null, (s, e) => Globals.DCC.Nothalt()).Name = "emergencyMenu";
            ToolStripMenuItem help = new(T._("Hilfe"));
            help.DropDownItems.Add(T._("Lizenz"), null, (s, e) => { using Licensing dlg = new(System.Environment.GetCommandLineArgs()); dlg.ShowDialog(this); }).Name = "licenceMenu";
            menu.Items.AddRange(new ToolStripItem[] { file, layout, station, help });

            itemMenu = new ContextMenuStrip(components) { Name = "itemMenu" };
            foreach (string type in new[] { Item.Track, Item.Curve, Item.Crossing, Item.Turnout, Item.DoubleTurnout, Item.Text, Item.Image })
            {
                string added = type;
                itemMenu.Items.Add(T._("Neu: ") + type, null, (s, e) => AddItemAt(added, null)).Name = "add" + type;
            }
            itemMenu.Items.Add(T._("Neu: Signal"), null, (s, e) => AddItemAt(Item.Track, new Signal())).Name = "addSignal";
            itemMenu.Items.Add(T._("Neu: Schalter"), null, (s, e) => AddItemAt(Item.Track, new Switch())).Name = "addSwitch";
            itemMenu.Items.Add(new ToolStripSeparator());
            itemMenu.Items.Add(T._("Bearbeiten..."), null, (s, e) => EditSelected()).Name = "editMenu";
            itemMenu.Items.Add(T._("Drehen"), null, (s, e) => RotateSelected()).Name = "rotateMenu";
            itemMenu.Items.Add(T._("Slave..."), null, (s, e) => EditSlave()).Name = "slaveMenu";
            itemMenu.Items.Add(T._("Löschen"), null, (s, e) => RemoveSelected()).Name = "removeMenu";

            view = new LayoutView() { Name = "view", Dock = DockStyle.Fill, BackColor = Color.FromArgb(Globals.ColorBack[0], Globals.ColorBack[1], Globals.ColorBack[2]), ContextMenuStrip = itemMenu };
            view.Paint += View_Paint;
            view.MouseDown += View_MouseDown;
            view.MouseDoubleClick += (s, e) => EditSelected();

            gameBoyStyleControl = new GameBoyStyleControl() { Name = "gameBoyStyleControl", Dock = DockStyle.Top };

            status = new StatusStrip() { Name = "status" };
            statusLabel = new ToolStripStatusLabel() { Name = "statusLabel", Text = T._("Bereit") };
            status.Items.Add(statusLabel);

            Controls.Add(view);
            Controls.Add(gameBoyStyleControl);
            Controls.Add(menu);
            Controls.Add(status);
            MainMenuStrip = menu;
        }
    }

    /// <summary>
    /// Layout view, drawn double buffered.
    /// </summary>
    public class LayoutView : Panel
    {
        public LayoutView()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
        }
    }

    /// <summary>
    /// Bar with the start and edit buttons; its Parent is the main window they act on.
    /// </summary>
    public class GameBoyStyleControl : FlowLayoutPanel
    {
        public GameBoyStyleControl()
        {
            AutoSize = true;
            Button start = new() { Name = "startButton", Text = T._("Start"), AutoSize = true };
            Button edit = new() { Name = "editButton", Text = T._("Bearbeiten"), AutoSize = true };
            start.Click += (s, e) => Parent.StartButton_Click(s, e);
            edit.Click += (s, e) => Parent.EditButton_Click(s, e);
            Controls.Add(start);
            Controls.Add(edit);
        }

        public new MainDlg Parent => (MainDlg)base.Parent;
    }
}
