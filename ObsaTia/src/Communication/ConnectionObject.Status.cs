using System;

namespace ObsaTia.Communication
{
    public abstract partial class ConnectionObject
    {

        #region VARIABLES
        /// <summary>
        /// Is the connectionObject a connection object or a connection simulator
        /// Do you want to talk with a motor or do you want to talk with a file simulation
        /// </summary>
        private Boolean _connectionSimulationEnabled = false; 
        /// <summary>
        /// Read-only here and always false in this code.
        /// </summary>
        public Boolean connectionSimulationEnabled
        {
            get
            {
                return _connectionSimulationEnabled;
            }
        }

        public ConnectionStatus connectionStatus
        {
            get
            {
                return _connectionStatus;
            }

            // Every assignment raises connectionStatusChanged, even when the value does not
            // change, and does so on the caller's thread.
            set
            {
                _connectionStatus = value;
                callConnectionStatusListeners(new ConnectionStatusChangedEventArgs(_connectionStatus));
            }
        }

        //Connection Status Hook.
        public event EventHandler<ConnectionStatusChangedEventArgs> connectionStatusChanged;

        #endregion

        #region EVENTS

        /// <summary>
        /// Call this function when a connection status change is made. DO NOT
        /// run setConnectionStatus EXCEPT when calling the function variable
        /// </summary>
        /// <param name="eventArg">The event arguement usually containing just the status.</param>
        protected void callConnectionStatusListeners(ConnectionStatusChangedEventArgs eventArg)
        {
            //Call if these event handles are connected
            if (connectionStatusChanged != null)
            {
                connectionStatusChanged(this, eventArg);
            }
        }

        #endregion
    }
}
