/*
 * Red is 0 and Green 1, the values SendAccessoryCmd XORs into its flags.
 */
namespace SyveDex.ModelRail.Z21
{
    public enum ZubehoerPort
    {
        Red,
        Green
    }
}
