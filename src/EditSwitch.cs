/*
 * Switch edit dialog part exposing the edited Switch. Disposing detaches its DCC handlers and sets
 * CancelTheWorker before calling TriggerWorker, and leaves the shared Globals.DCC connection open
 * for the main window.
 */
using System;
using System.Windows.Forms;

namespace SyveDex.ModelRail
{
    public partial class EditSwitch : Form
    {
        public Switch Switch { get; } = new();
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                Globals.DCC.OnReceive -= DCC_OnReceive;
                AccessoriesDlgSrc = true;
                Globals.DCC.OnTrackOut -= DCC_OnTrackOutAsync;
                CancelTheWorker = true;
                TriggerWorker();
                GC.Collect();
            }
            base.Dispose(disposing);
        }
    }
}
