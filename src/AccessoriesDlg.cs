/*
 * Accessories dialog part exposing its Result and a message for a missing base station. Disposing
 * detaches its handlers from the shared DCC connection and sends a log-off, but leaves the
 * connection itself open.
 */
using System;
using System.Windows.Forms;

namespace SyveDex.ModelRail
{
    public partial class AccessoriesDlg : Form
    {
        public Accessories Result { get; } = new();
        public static void ShowNoDcc()
        {
            MessageBox.Show(T._("Der Digitalsteuerung ist keine Basisstation zugewiesen!"));
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                Globals.DCC.OnReceive -= DCC_OnReceive;
                Globals.DCC.OnTrackOut -= DCC_OnTrackOut;
                Globals.DCC.LogOFF();
                GC.Collect();
            }
            base.Dispose(disposing);
        }
    }
}
