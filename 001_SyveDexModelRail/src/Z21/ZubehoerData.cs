/*
 * Input to SendAccessoryCmd: address, output port, milliseconds between frames, Q1 bit.
 */
namespace SyveDex.ModelRail.Z21
{
    public partial class ZubehoerData
    {
    }
}
