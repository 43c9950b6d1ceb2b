/*
 * Text edit dialog part exposing its Result; disposing releases the designer components and forces
 * a garbage collection.
 */
using System;
using System.Windows.Forms;

namespace SyveDex.ModelRail
{
    public partial class EditText : Form
    {
        public Text Result { get; } = new();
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
