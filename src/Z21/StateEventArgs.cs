/*
 * Carries CentralStateData to OnStatusChanged handlers.
 */
using System;

namespace SyveDex.ModelRail.Z21
{
    public class StateEventArgs : EventArgs
    {
        public CentralStateData Data;
    }
}
