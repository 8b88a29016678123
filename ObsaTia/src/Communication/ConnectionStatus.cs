/*
 * Connection states set when a port or socket opens, fails to open or closes.
 */
namespace ObsaTia.Communication
{
    public enum ConnectionStatus
    {
        CLOSED,
        OPENED,
        OPEN_FAILED
    }
}
