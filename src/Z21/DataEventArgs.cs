/*
 * Carries the raw received bytes to OnReceive handlers.
 */
using System;

namespace SyveDex.ModelRail.Z21
{
    public class DataEventArgs : EventArgs
    {
        public byte[] Received;
    }
}
