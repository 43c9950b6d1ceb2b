/*
 * Network address and port for reaching the command station.
 */
namespace SyveDex.ModelRail.Z21
{
    public struct Z21StartData
    {
        public string LanAdresse;
        public int LanPort;
    }
}
