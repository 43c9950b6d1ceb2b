/*
 * Hardware type and firmware version delivered through OnGetHardwareInfo.
 */
namespace SyveDex.ModelRail.Z21
{
    public partial class HardwareInfo
    {
    }
}
