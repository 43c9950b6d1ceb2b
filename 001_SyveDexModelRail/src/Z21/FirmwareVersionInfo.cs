/*
 * Firmware version as major and minor numbers plus a text form.
 */
namespace SyveDex.ModelRail.Z21
{
    public class FirmwareVersionInfo
    {
        public int Major;
        public int Minor;
        public string Firmware;
    }
}
