/*
 * A choice of two values, where ResetSoftware is zero and so the default.
 */
namespace ObsaTia.Logging
{
    public enum FlashingSystem
    {
        ResetSoftware,
        FlashingStation
    }
}
