/*
 * Accessory edit dialog part exposing its Result; disposing detaches its handlers from the shared
 * DCC connection without logging off or disposing it.
 */
using System;
using System.Windows.Forms;

namespace SyveDex.ModelRail
{
    public partial class EditAccessoryDlg : Form
    {
        public Accessory Result { get; } = new();
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                Globals.DCC.OnReceive -= DCC_OnReceive;
                Globals.DCC.OnTrackOut -= DCC_OnTrackOut;
                GC.Collect();
            }
            base.Dispose(disposing);
        }
    }
}
