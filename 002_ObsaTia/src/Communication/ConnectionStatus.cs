namespace ObsaTia.Communication
{
    /// <summary>
    /// Connection state reported through connectionStatusChanged.
    /// </summary>
    public enum ConnectionStatus
    {
        Closed,
        Open,
        Error
    }
}
