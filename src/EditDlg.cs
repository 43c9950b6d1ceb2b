/*
 * Edit dialog part exposing the edited Item. Disposing detaches its DCC handlers and sets
 * AccessoriesDlgSrc and CancelTriggerWorker. It then calls CancelEssentialWorker and
 * TriggerWorker, and leaves the shared Globals.DCC connection open for the main window.
 */
using System;
using System.Windows.Forms;

namespace SyveDex.ModelRail
{
    public partial class EditDlg : Form
    {
        public Item Item { get; } = new();
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                Globals.DCC.OnReceive -= DCC_OnReceive;
                AccessoriesDlgSrc = true;
                Globals.DCC.OnTrackOut -= DCC_OnTrackOutAsync;
                CancelTriggerWorker = true;
                CancelEssentialWorker();
                TriggerWorker();
                GC.Collect();
            }
            base.Dispose(disposing);
        }
    }
}
