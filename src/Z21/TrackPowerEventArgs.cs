/*
 * Tells OnTrackPower handlers whether track power is on.
 */
using System;

namespace SyveDex.ModelRail.Z21
{
    public class TrackPowerEventArgs : EventArgs
    {
        public bool TrackPowerOn;
    }
}
