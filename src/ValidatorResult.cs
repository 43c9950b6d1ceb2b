/*
 * ValidatorResult holds one validation finding: reason, weighting, tip text, KnowledgeBaseId and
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
        public string KnowledgeBaseId { get; set; }
        public Point Position { get; set; }
        // The finding about source, at the item's position when source is an item
        public ValidatorResult(object source, ValidatorWeighting weighting, ValidatorReason reason, string tip)
        {
            Weighting = weighting;
            Reason = reason;
            Tip = tip;
            if (source is Item item)
                Position = item.Position;
        }
    }
}
