/*
 * Validation dialog part whose disposal releases designer components and forces a garbage
 * collection.
 */
using System;
using System.Windows.Forms;

namespace SyveDex.ModelRail
{
    public partial class ValidateDlg : Form
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                GC.Collect();
            }
            base.Dispose(disposing);
        }
    }
}
