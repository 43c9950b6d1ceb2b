/*
 * Firmware version as major and minor numbers plus a text form.
 */
namespace SyveDex.ModelRail.Z21
{
    public partial class FirmwareVersionInfo
    {
    }
}
