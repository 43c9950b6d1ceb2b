/*
 * Why Validate reported an item: no items, start count, missing or duplicate address.
 */
namespace SyveDex.ModelRail
{
    public enum ValidatorReason
    {
        NoItems,
        ToFewStartOrEnds,
        NoDccAddress,
        MutipleDccAddress
    }
}
