/*
 * Designer half of the accessories catalogue: the entries of Result, read from and stored to the
 * catalogue file (Accessories.ReadCsv and StoreCsv) when it opens and on OK.
 */
using SyveDex.ModelRail.Z21;
using System.Windows.Forms;

namespace SyveDex.ModelRail
{
    public partial class AccessoriesDlg
    {
        private System.ComponentModel.IContainer components = null;
        private ListBox accessoryList;

        public AccessoriesDlg()
        {
            InitializeComponent();
            Result.ReadCsv();
            Fill();
            Globals.DCC.OnReceive += DCC_OnReceive;
            Globals.DCC.OnTrackOut += DCC_OnTrackOut;
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            TableLayoutPanel table = DialogLayout.Begin(this, T._("Zubehör"));
            AutoSize = false;
            ClientSize = new System.Drawing.Size(360, 320);
            accessoryList = new ListBox() { Name = "accessoryList", Width = 320, Height = 200 };
            table.Controls.Add(accessoryList);
            table.SetColumnSpan(accessoryList, 2);
            FlowLayoutPanel buttons = new() { AutoSize = true };
            Button add = new() { Text = T._("Neu"), Name = "addButton" };
            Button edit = new() { Text = T._("Bearbeiten"), Name = "editButton" };
            Button delete = new() { Text = T._("Löschen"), Name = "deleteButton" };
            add.Click += (s, e) => Edit(null);
            edit.Click += (s, e) => Edit(accessoryList.SelectedIndex >= 0 ? Result.Items[accessoryList.SelectedIndex] : null);
            delete.Click += (s, e) =>
            {
                if (accessoryList.SelectedIndex >= 0)
                    Result.Items.RemoveAt(accessoryList.SelectedIndex);
                Fill();
            };
            buttons.Controls.AddRange(new Control[] { add, edit, delete });
            table.Controls.Add(buttons);
            table.SetColumnSpan(buttons, 2);
            DialogLayout.End(this, table, () =>
            {
                Result.StoreCsv();
                return true;
            });
        }

        // Edits accessory, or a new one for null, in EditAccessoryDlg
        private void Edit(Accessory accessory)
        {
            using EditAccessoryDlg dlg = new();
            if (accessory != null)
                dlg.Result.Assign(accessory);
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;
            if (accessory != null)
                accessory.Assign(dlg.Result);
            else
                Result.Items.Add(dlg.Result);
            Fill();
        }

        private void Fill()
        {
            accessoryList.Items.Clear();
            foreach (Accessory accessory in Result.Items)
                accessoryList.Items.Add(accessory.Address + "  " + accessory.Name);
        }

        private void DCC_OnReceive(object sender, DataEventArgs e)
        {
        }

        private void DCC_OnTrackOut(object sender, TrackoutEventArgs e)
        {
        }
    }
}
