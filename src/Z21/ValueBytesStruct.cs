/*
 * Address split into high and low bytes, as placed in loco frames.
 */
namespace SyveDex.ModelRail.Z21
{
    public struct ValueBytesStruct
    {
        public byte Adr_MSB;
        public byte Adr_LSB;
    }
}
