/*
 * Holds a locomotive address as an int and as bytes; ToString shows only the bytes, so MSB 0 and
 * LSB 3 give "00-03".
 */
using System;

namespace SyveDex.ModelRail.Z21
{
    public class LokAdresse
    {
        public int Value { get; set; }
        public ValueBytesStruct ValueBytes { get; set; }
        public override string ToString()
        => BitConverter.ToString(new byte[]
        {
            ValueBytes.Adr_MSB,
            ValueBytes.Adr_LSB
        });
    }
}
