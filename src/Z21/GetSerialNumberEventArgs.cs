/*
 * Carries the station's serial number to OnGetSerialNumber handlers.
 */
using System;

namespace SyveDex.ModelRail.Z21
{
    public class GetSerialNumberEventArgs : EventArgs
    {
        public int SerialNumber;
    }
}
