/*
 * Signal edit dialog part exposing the edited Signal. Disposing detaches its DCC handlers and sets
 * CancelTheWorker before calling TriggerWorker, and leaves the shared Globals.DCC connection open
 * for the main window.
 */
using System;
using System.Windows.Forms;

namespace SyveDex.ModelRail
{
    public partial class EditSignal : Form
    {
        public Signal Signal { get; } = new();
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

    /// <summary>
    /// List box entry whose ToString returns Text, which a ListBox displays, while Uid identifies
    /// the slave.
    /// </summary>
    public class SlaveListBoxItem
    {
        public string Text { get; set; }
        public string Uid { get; set; }
        public override string ToString()
        => Text;
    }
}
