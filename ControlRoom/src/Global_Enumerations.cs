/*
 * Two integer-backed enums: graph modes XY and time, and the selections CM1, CM2 or both.
 */
namespace ControlRoom
{
    public enum GraphMode : int
    {
        GRAPHMODE_XY = 0,
        GRAPHMODE_TIME = 1
    }

    public enum MotorType : int
    {
        CM1 = 0,
        CM2 = 1,
        Both = 2
    }
}
