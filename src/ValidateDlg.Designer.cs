/*
 * Designer half of the validation window: one row per finding with its weighting, reason, text
 * and position.
 */
using System.Windows.Forms;

namespace SyveDex.ModelRail
{
    public partial class ValidateDlg
    {
        private System.ComponentModel.IContainer components = null;
        private ListView resultList;

        public ValidateDlg(ValidatorResult[] results)
        {
            InitializeComponent();
            foreach (ValidatorResult result in results)
                resultList.Items.Add(new ListViewItem(new[] { result.Weighting.ToString(), result.Reason.ToString(), result.Tip, result.Position.X + ", " + result.Position.Y }));
            if (results.Length == 0)
                resultList.Items.Add(new ListViewItem(new[] { "", "", T._("Keine Fehler gefunden."), "" }));
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Text = T._("Prüfung");
            Width = 640;
            Height = 300;
            StartPosition = FormStartPosition.CenterParent;
            resultList = new ListView() { Name = "resultList", View = View.Details, Dock = DockStyle.Fill, FullRowSelect = true };
            resultList.Columns.Add(T._("Gewichtung"), 90);
            resultList.Columns.Add(T._("Grund"), 130);
            resultList.Columns.Add(T._("Hinweis"), 300);
            resultList.Columns.Add(T._("Position"), 80);
            Controls.Add(resultList);
        }
    }
}
