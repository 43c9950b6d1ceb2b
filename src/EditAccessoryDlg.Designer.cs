/*
 * Designer half of the accessory editor: name, description, address and the two states of Result.
 * An empty name is refused.
 */
using SyveDex.ModelRail.Z21;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SyveDex.ModelRail
{
    public partial class EditAccessoryDlg
    {
        private System.ComponentModel.IContainer components = null;
        private TextBox nameBox;
        private TextBox descriptionBox;
        private NumericUpDown addressBox;
        private TextBox state1Box;
        private ComboBox command1Box;
        private TextBox state2Box;
        private ComboBox command2Box;

        public EditAccessoryDlg()
        {
            InitializeComponent();
            Load += (s, e) =>
            {
                nameBox.Text = Result.Name;
                descriptionBox.Text = Result.Description;
                addressBox.Value = Result.Address;
                state1Box.Text = Result.States.Count > 0 ? Result.States[0].Text : "Red";
                command1Box.SelectedItem = Result.States.Count > 0 ? Result.States[0].Command : DigitalCommand.Red;
                state2Box.Text = Result.States.Count > 1 ? Result.States[1].Text : "Green";
                command2Box.SelectedItem = Result.States.Count > 1 ? Result.States[1].Command : DigitalCommand.Green;
            };
            Globals.DCC.OnReceive += DCC_OnReceive;
            Globals.DCC.OnTrackOut += DCC_OnTrackOut;
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            TableLayoutPanel table = DialogLayout.Begin(this, T._("Zubehör bearbeiten"));
            nameBox = DialogLayout.Add(table, T._("Name"), new TextBox() { Name = "nameBox" });
            descriptionBox = DialogLayout.Add(table, T._("Beschreibung"), new TextBox() { Name = "descriptionBox" });
            addressBox = DialogLayout.Add(table, T._("Adresse"), new NumericUpDown() { Name = "addressBox", Maximum = Z21.Z21.MaxAccessories });
            state1Box = DialogLayout.Add(table, T._("Zustand 1"), new TextBox() { Name = "state1Box" });
            command1Box = DialogLayout.Add(table, T._("Befehl 1"), new ComboBox() { Name = "command1Box", DropDownStyle = ComboBoxStyle.DropDownList });
            state2Box = DialogLayout.Add(table, T._("Zustand 2"), new TextBox() { Name = "state2Box" });
            command2Box = DialogLayout.Add(table, T._("Befehl 2"), new ComboBox() { Name = "command2Box", DropDownStyle = ComboBoxStyle.DropDownList });
            foreach (DigitalCommand command in Enum.GetValues(typeof(DigitalCommand)))
            {
                command1Box.Items.Add(command);
                command2Box.Items.Add(command);
            }
            DialogLayout.End(this, table, () =>
            {
                if (nameBox.Text.Trim().Length == 0)
                {
                    MessageBox.Show(T._("Bitte einen Namen eingeben!"));
                    return false;
                }
                Result.Name = nameBox.Text.Trim();
                Result.Description = descriptionBox.Text;
                Result.Address = (int)addressBox.Value;
                Result.States = new List<AccessoryState>()
                {
                    new AccessoryState(state1Box.Text, command1Box.SelectedItem is DigitalCommand c1 ? c1 : DigitalCommand.Red, true),
                    new AccessoryState(state2Box.Text, command2Box.SelectedItem is DigitalCommand c2 ? c2 : DigitalCommand.Green, true)
                };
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
