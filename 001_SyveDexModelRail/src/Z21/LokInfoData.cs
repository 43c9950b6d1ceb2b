/*
 * Locomotive address, busy flag, direction and speed step for loco requests and replies.
 */
namespace SyveDex.ModelRail.Z21
{
    public partial class LokInfoData
    {
    }
}
