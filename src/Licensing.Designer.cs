/*
 * Designer half of the licence window: shows the licence state and the arguments it was opened
 * with. It holds no key and unlocks nothing.
 */
using System.Windows.Forms;

namespace SyveDex.ModelRail
{
    public partial class Licensing
    {
        private System.ComponentModel.IContainer components = null;
        private Label stateLabel;

        public string[] Args { get; set; }

        public Licensing(string[] args)
        {
            Args = args;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Text = T._("Lizenz");
            Width = 360;
            Height = 140;
            StartPosition = FormStartPosition.CenterParent;
            stateLabel = new Label() { Name = "stateLabel", Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter, Text = T._("Keine Lizenz vorhanden.") + (Args != null && Args.Length > 0 ? "\n" + string.Join(" ", Args) : "") };
            Controls.Add(stateLabel);
        }
    }
}
