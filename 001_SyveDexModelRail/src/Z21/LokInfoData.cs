/*
 * Locomotive address, busy flag, direction and speed step for loco requests and replies.
 */
namespace SyveDex.ModelRail.Z21
{
    public class LokInfoData
    {
        public LokAdresse Adresse;
        public bool Besetzt;
        public RichtungsAngabe Richtung;
        public byte Fahrstufe;
    }
}
