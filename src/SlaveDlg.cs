/*
 * Slave dialog part exposing its Slave. Disposing sets AccessoriesDlgSrc and detaches its handlers
 * from the shared DCC connection, which stays open.
 */
using System;
using System.Windows.Forms;

namespace SyveDex.ModelRail
{
    public partial class SlaveDlg : Form
    {
        public Slave Slave { get; } = new();
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                AccessoriesDlgSrc = true;
                Globals.DCC.OnReceive -= DCC_OnReceive;
                Globals.DCC.OnTrackOut -= DCC_OnTrackOut;
                GC.Collect();
            }
            base.Dispose(disposing);
        }
    }
}
