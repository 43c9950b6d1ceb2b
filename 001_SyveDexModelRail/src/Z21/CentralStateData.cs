/*
 * Central state flags such as emergency stop, track voltage off, short circuits, high temperature
 * and lost power.
 */
namespace SyveDex.ModelRail.Z21
{
    public class CentralStateData
    {
        public bool EmergencyStop;
        public bool TrackVoltageOff;
        public bool ShortCircuit;
        public bool ProgrammingModeActive;
        public bool HighTemperature;
        public bool PowerLost;
        public bool ShortCircuitExternal;
        public bool ShortCircuitInternal;
    }
}
