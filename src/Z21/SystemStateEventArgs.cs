/*
 * Carries SystemStateData to OnSystemStateDataChanged handlers.
 */
using System;

namespace SyveDex.ModelRail.Z21
{
    public class SystemStateEventArgs : EventArgs
    {
        public SystemStateData Data;
    }
}
