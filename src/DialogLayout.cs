/*
 * Builds the plain layout the dialogs share: labelled fields one under the other and an OK and a
 * Cancel button at the bottom.
 */
using System.Windows.Forms;

namespace SyveDex.ModelRail
{
    internal static class DialogLayout
    {
        // Sets up form as a fixed dialog and returns the table the fields go into
        public static TableLayoutPanel Begin(Form form, string title)
        {
            form.Text = title;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterParent;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.AutoSize = true;
            form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            TableLayoutPanel table = new() { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            form.Controls.Add(table);
            return table;
        }

        // Adds a row with a label and control
        public static T Add<T>(TableLayoutPanel table, string label, T control) where T : Control
        {
            control.Width = 220;
            table.Controls.Add(new Label() { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(control);
            return control;
        }

        // Adds OK and Cancel; OK closes the dialog only when check passes
        public static Button End(Form form, TableLayoutPanel table, System.Func<bool> check)
        {
            Button ok = new() { Text = "OK", Name = "okButton" };
            Button cancel = new() { Text = T._("Abbrechen"), DialogResult = DialogResult.Cancel, Name = "cancelButton" };
            ok.Click += (s, e) =>
            {
                if (check())
                {
                    form.DialogResult = DialogResult.OK;
                    form.Close();
                }
            };
            FlowLayoutPanel buttons = new() { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            table.Controls.Add(buttons);
            table.SetColumnSpan(buttons, 2);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            return ok;
        }

        // Shows on label the state the command station reports for address
        public static void ShowState(Form form, Label label, decimal address, Z21.TrackoutEventArgs e)
        {
            if (!form.IsHandleCreated || e.Data?.Adresse == null || e.Data.Adresse.Value != (int)address)
                return;
            form.BeginInvoke((MethodInvoker)(() => label.Text = e.State.ToString()));
        }
    }
}
