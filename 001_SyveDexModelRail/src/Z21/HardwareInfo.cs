/*
 * Hardware type and firmware version delivered through OnGetHardwareInfo.
 */
namespace SyveDex.ModelRail.Z21
{
    public class HardwareInfo
    {
        public HardwareTyp Hardware;
        public int FirmwareVersion;
    }
}
