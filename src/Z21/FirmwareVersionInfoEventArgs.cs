/*
 * Carries a FirmwareVersionInfo to OnGetFirmwareVersion handlers.
 */
using System;

namespace SyveDex.ModelRail.Z21
{
    public class FirmwareVersionInfoEventArgs : EventArgs
    {
        public FirmwareVersionInfo Data;
    }
}
