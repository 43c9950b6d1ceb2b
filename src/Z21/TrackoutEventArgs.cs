/*
 * Raw bytes plus parsed accessory data and state for OnTrackOut handlers.
 */
using System;

namespace SyveDex.ModelRail.Z21
{
    public class TrackoutEventArgs : EventArgs
    {
        public byte[] Received;
        public ZubehoerData Data;
        public ZubehoerState State;
    }
}
