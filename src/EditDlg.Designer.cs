/*
 * Designer half of the item editor: name, area, the two addresses, the default output and the
 * start-or-target flag of Item. An empty name is refused. While it is open, the state of its
 * first address reported by the command station is shown.
 */
using SyveDex.ModelRail.Z21;
using System.Windows.Forms;

namespace SyveDex.ModelRail
{
    public partial class EditDlg
    {
        private System.ComponentModel.IContainer components = null;
        private TextBox nameBox;
        private TextBox areaBox;
        private NumericUpDown address1Box;
        private NumericUpDown address2Box;
        private NumericUpDown defaultBox;
        private CheckBox startOrTargetBox;
        private Label stateLabel;
        private bool AccessoriesDlgSrc;
        private bool CancelTriggerWorker;

        public EditDlg()
        {
            InitializeComponent();
            Load += (s, e) =>
            {
                nameBox.Text = Item.Name;
                areaBox.Text = Item.Area;
                address1Box.Value = Item.Addresses.Length > 0 ? Item.Addresses[0] : 0;
                address2Box.Value = Item.Addresses.Length > 1 ? Item.Addresses[1] : 0;
                defaultBox.Value = Item.Default;
                startOrTargetBox.Checked = Item.StartOrTarget;
            };
            Globals.DCC.OnReceive += DCC_OnReceive;
            Globals.DCC.OnTrackOut += DCC_OnTrackOutAsync;
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            TableLayoutPanel table = DialogLayout.Begin(this, T._("Element bearbeiten"));
            nameBox = DialogLayout.Add(table, T._("Name"), new TextBox() { Name = "nameBox" });
            areaBox = DialogLayout.Add(table, T._("Bereich"), new TextBox() { Name = "areaBox" });
            address1Box = DialogLayout.Add(table, T._("Adresse 1"), new NumericUpDown() { Name = "address1Box", Maximum = Z21.Z21.MaxAccessories });
            address2Box = DialogLayout.Add(table, T._("Adresse 2"), new NumericUpDown() { Name = "address2Box", Maximum = Z21.Z21.MaxAccessories });
            defaultBox = DialogLayout.Add(table, T._("Standardausgang"), new NumericUpDown() { Name = "defaultBox", Maximum = 8 });
            startOrTargetBox = DialogLayout.Add(table, T._("Start oder Ziel"), new CheckBox() { Name = "startOrTargetBox" });
            stateLabel = DialogLayout.Add(table, T._("Zustand"), new Label() { Name = "stateLabel" });
            DialogLayout.End(this, table, () =>
            {
                if (nameBox.Text.Trim().Length == 0)
                {
                    MessageBox.Show(T._("Bitte einen Namen eingeben!"));
                    return false;
                }
                Item.Name = nameBox.Text.Trim();
                Item.Area = areaBox.Text.Trim().Length == 0 ? null : areaBox.Text.Trim();
                Item.Addresses = new int[] { (int)address1Box.Value, (int)address2Box.Value };
                Item.Default = (int)defaultBox.Value;
                Item.StartOrTarget = startOrTargetBox.Checked;
                return true;
            });
        }

        private void DCC_OnReceive(object sender, DataEventArgs e)
        {
        }

        // Shows the state the command station reports for the first address
        private void DCC_OnTrackOutAsync(object sender, TrackoutEventArgs e)
        {
            DialogLayout.ShowState(this, stateLabel, address1Box.Value, e);
        }

        private void CancelEssentialWorker()
        {
        }

        private void TriggerWorker()
        {
        }
    }
}
