/*
 * Designer half of the signal editor: kind, address and aspect count of Signal, the main signal
 * an approach signal repeats, and a preview of the signal.
 */
using SyveDex.ModelRail.Z21;
using System;
using System.Windows.Forms;

namespace SyveDex.ModelRail
{
    public partial class EditSignal
    {
        private System.ComponentModel.IContainer components = null;
        private ComboBox typeBox;
        private NumericUpDown addressBox;
        private NumericUpDown functionsBox;
        private TextBox linkedBox;
        private Label stateLabel;
        private Panel preview;
        private bool AccessoriesDlgSrc;
        // The kind chosen in typeBox, None while nothing is chosen
        private SignalType SelectedType => typeBox.SelectedItem is SignalType type ? type : SignalType.None;
        private bool CancelTheWorker;

        public EditSignal()
        {
            InitializeComponent();
            Load += (s, e) =>
            {
                typeBox.SelectedItem = Signal.SignalType;
                addressBox.Value = Signal.Addresses.Length > 0 ? Signal.Addresses[0] : 0;
                functionsBox.Value = Math.Max(0, Math.Min(8, Signal.Functions));
                linkedBox.Text = Signal.LinkedUid;
            };
            Globals.DCC.OnReceive += DCC_OnReceive;
            Globals.DCC.OnTrackOut += DCC_OnTrackOutAsync;
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            TableLayoutPanel table = DialogLayout.Begin(this, T._("Signal bearbeiten"));
            typeBox = DialogLayout.Add(table, T._("Art"), new ComboBox() { Name = "typeBox", DropDownStyle = ComboBoxStyle.DropDownList });
            foreach (SignalType type in Enum.GetValues(typeof(SignalType)))
                typeBox.Items.Add(type);
            addressBox = DialogLayout.Add(table, T._("Adresse"), new NumericUpDown() { Name = "addressBox", Maximum = Z21.Z21.MaxAccessories });
            functionsBox = DialogLayout.Add(table, T._("Signalbilder"), new NumericUpDown() { Name = "functionsBox", Maximum = 8 });
            linkedBox = DialogLayout.Add(table, T._("Hauptsignal"), new TextBox() { Name = "linkedBox" });
            stateLabel = DialogLayout.Add(table, T._("Zustand"), new Label() { Name = "stateLabel" });
            // The signal as the dialog's fields stand, in the large picture of its own renderer
            preview = DialogLayout.Add(table, T._("Vorschau"), new Panel() { Name = "preview", Height = 420 });
            preview.Paint += (s, e) => new Signal() { SignalType = SelectedType, Functions = (int)functionsBox.Value, Infos = Signal.Infos }.Render(e.Graphics, RenderMode.Preview, preview.ClientRectangle, 0);
            typeBox.SelectedIndexChanged += (s, e) => preview.Invalidate();
            functionsBox.ValueChanged += (s, e) => preview.Invalidate();
            DialogLayout.End(this, table, () =>
            {
                Signal.SignalType = SelectedType;
                Signal.Addresses[0] = (int)addressBox.Value;
                Signal.Functions = (int)functionsBox.Value;
                Signal.LinkedUid = linkedBox.Text.Trim().Length == 0 ? null : linkedBox.Text.Trim();
                Signal.LinkedTo = Signal.LinkedUid != null;
                return true;
            });
        }

        private void DCC_OnReceive(object sender, DataEventArgs e)
        {
        }

        // Shows the state the command station reports for the signal's address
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
