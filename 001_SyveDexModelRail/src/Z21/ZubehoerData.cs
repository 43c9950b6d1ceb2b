/*
 * Input to SendAccessoryCmd: address, output port, milliseconds between frames, Q1 bit.
 */
namespace SyveDex.ModelRail.Z21
{
    public class ZubehoerData
    {
        public ZubehoerAdresse Adresse;
        public ZubehoerPort Port;
        public int Delay;
        public bool Q1;
    }
}
