/*
 * ValidatorResult holds one validation finding: reason, weighting, tip text, KnowlegdeBaseId and
 * the position concerned.
 */
using System.Drawing;

namespace SyveDex.ModelRail
{
    public class ValidatorResult
    {
        public ValidatorReason Reason { get; set; }
        public ValidatorWeighting Weighting { get; set; }
        public string Tip { get; set; }
        public string KnowlegdeBaseId { get; set; }
        public Point Position { get; set; }
    }
}
