/*
 * System readings: main, programming and filtered currents, temperature, supply and VCC voltages,
 * plus the central state flags.
 */
namespace SyveDex.ModelRail.Z21
{
    public class SystemStateData
    {
        public int MainCurrent;
        public int ProgCurrent;
        public int FilteredMainCurrent;
        public int Temperature;
        public int SupplyVoltage;
        public int VCCVoltage;
        public CentralStateData CentralState;
    }
}
