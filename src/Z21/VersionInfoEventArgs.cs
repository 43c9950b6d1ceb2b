/*
 * Carries a VersionInfo to OnGetVersion handlers.
 */
using System;

namespace SyveDex.ModelRail.Z21
{
    public class VersionInfoEventArgs : EventArgs
    {
        public VersionInfo Data;
    }
}
