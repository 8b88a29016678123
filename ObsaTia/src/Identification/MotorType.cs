/*
 * Three motor types plus UNKNOWN, which is the zero default.
 */
namespace ObsaTia.Identification
{
    public enum MotorType
    {
        UNKNOWN,
        C_TYPE,
        P_TYPE,
        R_TYPE
    }
}
