/*
 * Carries the new status to connectionStatusChanged listeners, and the connectionStatus setter
 * builds one from the value it has just stored.
 */
using System;

namespace ObsaTia.Communication
{
    public class ConnectionStatusChangedEventArgs : EventArgs
    {
        //Connection status
        ConnectionStatus _connectionStatus;
        public ConnectionStatus ConnectionStatus
        {
            get { return _connectionStatus; }
            set { _connectionStatus = value; }
        }

        public ConnectionStatusChangedEventArgs(ConnectionStatus connectionStatus)
        {
            _connectionStatus = connectionStatus; 
        }
    }
}
