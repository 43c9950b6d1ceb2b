/*
 * Form part whose disposal releases components, clears Args and forces a garbage collection.
 */
using System;
using System.Windows.Forms;

namespace SyveDex.ModelRail
{
    public partial class Licensing : Form
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                Args = null;
                GC.Collect();
            }
            base.Dispose(disposing);
        }
    }
}
