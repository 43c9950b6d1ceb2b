/*
 * Direction values; SetLocoDrive treats anything but Forward and Backward, such as Leerlauf, in
 * its default branch.
 */
namespace SyveDex.ModelRail.Z21
{
    public enum RichtungsAngabe
    {
        Leerlauf,
        Forward,
        Backward
    }
}
