/*
 * Edit dialog part exposing the edited Item. Disposing detaches its DCC handlers and sets
 * AccessoriesDlgSrc and CancelTriggerWorker. It then calls CancelEsssentialWorker and
 * TriggerWorker, and finally logs off and disposes the shared Globals.DCC connection.
 */
using SyveDex.ModelRail.Z21;
using System;
using System.Threading;
using System.Windows.Forms;

using Timer = System.Windows.Forms.Timer;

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
                CancelEsssentialWorker();
                TriggerWorker();
                Globals.DCC.LogOFF();
                Globals.DCC.Dispose();
                GC.Collect();
            }
            base.Dispose(disposing);
        }
    }
}
