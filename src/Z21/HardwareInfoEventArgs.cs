/*
 * Carries a HardwareInfo to OnGetHardwareInfo handlers.
 */
using System;

namespace SyveDex.ModelRail.Z21
{
    public class HardwareInfoEventArgs : EventArgs
    {
        public HardwareInfo Data;
    }
}
