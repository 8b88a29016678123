/*
 * UNKNOWN is zero, so an unset value reads as UNKNOWN, not CM1.
 */
namespace ObsaTia.Identification
{
    public enum MotorGeneration
    {
        UNKNOWN,
        CM1,
        CM2
    }
}
