/*
 * Carries a LokInfoData to OnGetLocoInfo handlers.
 */
using System;

namespace SyveDex.ModelRail.Z21
{
    public class GetLocoInfoEventArgs : EventArgs
    {
        public LokInfoData Data;
    }
}
