/*
 * Model names prefixed CM1 or CM2; UNKNOWN is zero, the default for an unset value.
 */
namespace ObsaTia.Identification
{
    public enum MotorModel
    {
        UNKNOWN,
	    CM1_C_11S30,
	    CM1_C_11L30,
        CM1_C_17S30,
        CM1_C_17L30,
	    CM1_C_23S30,
        CM1_C_23L20,
	    CM2_C_56B10A,
	    CM2_C_56B20A,
	    CM2_C_60A10A,
        CM2_C_60A40A
    }
}
