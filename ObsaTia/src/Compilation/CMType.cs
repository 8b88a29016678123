/*
 * A choice between CM1 and CM2, where CM1 is the zero default.
 */
namespace ObsaTia.Compilation
{
    public enum CMType
    {
        CM1,
        CM2
    }
}
