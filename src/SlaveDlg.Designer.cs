/*
 * Designer half of the slave editor: name, address, command, delays and flags of Slave. An empty
 * name is refused.
 */
using SyveDex.ModelRail.Z21;
using System;
using System.Windows.Forms;

namespace SyveDex.ModelRail
{
    public partial class SlaveDlg
    {
        private System.ComponentModel.IContainer components = null;
        private TextBox nameBox;
        private NumericUpDown addressBox;
        private ComboBox commandBox;
        private NumericUpDown delayBeforeBox;
        private NumericUpDown delayAfterBox;
        private CheckBox resetBox;
        private CheckBox shuntingOnlyBox;
        private bool AccessoriesDlgSrc;

        public SlaveDlg()
        {
            InitializeComponent();
            Load += (s, e) =>
            {
                nameBox.Text = Slave.Name;
                addressBox.Value = Slave.Address;
                commandBox.SelectedItem = Slave.Command;
                delayBeforeBox.Value = Slave.DelayBefore;
                delayAfterBox.Value = Slave.DelayAfter;
                resetBox.Checked = Slave.Reset;
                shuntingOnlyBox.Checked = Slave.ShuntingOnly;
            };
            Globals.DCC.OnReceive += DCC_OnReceive;
            Globals.DCC.OnTrackOut += DCC_OnTrackOut;
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            TableLayoutPanel table = DialogLayout.Begin(this, T._("Slave bearbeiten"));
            nameBox = DialogLayout.Add(table, T._("Name"), new TextBox() { Name = "nameBox" });
            addressBox = DialogLayout.Add(table, T._("Adresse"), new NumericUpDown() { Name = "addressBox", Maximum = Z21.Z21.MaxAccessories });
            commandBox = DialogLayout.Add(table, T._("Befehl"), new ComboBox() { Name = "commandBox", DropDownStyle = ComboBoxStyle.DropDownList });
            foreach (DigitalCommand command in Enum.GetValues(typeof(DigitalCommand)))
                commandBox.Items.Add(command);
            delayBeforeBox = DialogLayout.Add(table, T._("Verzögerung vorher"), new NumericUpDown() { Name = "delayBeforeBox", Maximum = 60000 });
            delayAfterBox = DialogLayout.Add(table, T._("Verzögerung nachher"), new NumericUpDown() { Name = "delayAfterBox", Maximum = 60000 });
            resetBox = DialogLayout.Add(table, T._("Zurücksetzen"), new CheckBox() { Name = "resetBox" });
            shuntingOnlyBox = DialogLayout.Add(table, T._("Nur Rangieren"), new CheckBox() { Name = "shuntingOnlyBox" });
            DialogLayout.End(this, table, () =>
            {
                if (nameBox.Text.Trim().Length == 0)
                {
                    MessageBox.Show(T._("Bitte einen Namen eingeben!"));
                    return false;
                }
                Slave.Name = nameBox.Text.Trim();
                Slave.Address = (int)addressBox.Value;
                Slave.Command = commandBox.SelectedItem is DigitalCommand command ? command : DigitalCommand.Green;
                Slave.DelayBefore = (int)delayBeforeBox.Value;
                Slave.DelayAfter = (int)delayAfterBox.Value;
                Slave.Reset = resetBox.Checked;
                Slave.ShuntingOnly = shuntingOnlyBox.Checked;
                return true;
            });
        }

        private void DCC_OnReceive(object sender, DataEventArgs e)
        {
        }

        private void DCC_OnTrackOut(object sender, TrackoutEventArgs e)
        {
        }
    }
}
