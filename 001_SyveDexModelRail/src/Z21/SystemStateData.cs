/*
 * System readings: main, programming and filtered currents, temperature, supply and VCC voltages,
 * plus the central state flags.
 */
namespace SyveDex.ModelRail.Z21
{
    public partial class SystemStateData
    {
    }
}
