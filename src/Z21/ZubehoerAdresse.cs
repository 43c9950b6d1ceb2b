/*
 * Assigning ValueBytes stores Value's high and low bytes whatever array is given, so 0x0105
 * becomes {0x01, 0x05}; ToString gives "01-05".
 */
using System;

namespace SyveDex.ModelRail.Z21
{
    public class ZubehoerAdresse
    {
        public ushort Value { get; set; }
        private byte[] bytes;
        public byte[] ValueBytes { get => bytes; set => bytes = new byte[] { (byte)(Value >> 8), (byte)(Value & 255) }; }
        public override string ToString()
        => BitConverter.ToString(new byte[] { (byte)(Value >> 8), (byte)(Value & 255) });
    }
}
