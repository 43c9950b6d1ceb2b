/*
 * Designer half of the switch editor: the address of Switch.
 */
using SyveDex.ModelRail.Z21;
using System.Windows.Forms;

namespace SyveDex.ModelRail
{
    public partial class EditSwitch
    {
        private System.ComponentModel.IContainer components = null;
        private NumericUpDown addressBox;
        private Label stateLabel;
        private bool AccessoriesDlgSrc;
        private bool CancelTheWorker;

        public EditSwitch()
        {
            InitializeComponent();
            Load += (s, e) => addressBox.Value = Switch.Addresses.Length > 0 ? Switch.Addresses[0] : 0;
            Globals.DCC.OnReceive += DCC_OnReceive;
            Globals.DCC.OnTrackOut += DCC_OnTrackOutAsync;
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            TableLayoutPanel table = DialogLayout.Begin(this, T._("Schalter bearbeiten"));
            addressBox = DialogLayout.Add(table, T._("Adresse"), new NumericUpDown() { Name = "addressBox", Maximum = Z21.Z21.MaxAccessories });
            stateLabel = DialogLayout.Add(table, T._("Zustand"), new Label() { Name = "stateLabel" });
            DialogLayout.End(this, table, () =>
            {
                if (Switch.Addresses.Length == 0)
                    Switch.Addresses = new int[1];
                Switch.Addresses[0] = (int)addressBox.Value;
                return true;
            });
        }

        private void DCC_OnReceive(object sender, DataEventArgs e)
        {
        }

        // Shows the state the command station reports for the switch's address
        private void DCC_OnTrackOutAsync(object sender, TrackoutEventArgs e)
        {
            if (!CancelTheWorker)
                DialogLayout.ShowState(this, stateLabel, addressBox.Value, e);
        }

        private void TriggerWorker()
        {
        }
    }
}
