/*
 * Central state flags such as emergency stop, track voltage off, short circuits, high temperature
 * and lost power.
 */
namespace SyveDex.ModelRail.Z21
{
    public partial class CentralStateData
    {
    }
}
