using System;

namespace ObsaTia.Communication
{
    public abstract partial class ConnectionObject
    {

        #region VARIABLES
        //Send delay.
        public Int32 sendDelay = 16;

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

        private ConnectionStatus _connectionStatus = ConnectionStatus.Closed;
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

        //Date Hook.
	    public event EventHandler<MessageEventArgs> dataReady;
        /// <summary>
        /// Fired on the receiving thread, which is the serial event thread or the socket callback
        /// thread, never the UI thread.
        /// </summary>
        public event EventHandler<ModbusMessageEventArgs> modbusDataReady;
        public event EventHandler<MessageEventArgs> rawDataReady;
        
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

        /// <summary>
        /// Used to call listeners for data ready for a connection
        /// </summary>
        /// <param name="eventArg">The event has the "message" by the motor</param>
        protected void callDataReady(MessageEventArgs eventArg)
        {
            //Call if these event handles are connected
            if (dataReady != null)
            {
                // Handlers run on the parse thread, so an exception thrown by a handler ends that
                // thread.
                dataReady(this, eventArg);
            }
        }

        protected void callModbusDataReady(ModbusMessageEventArgs eventArg)
        {
            if (modbusDataReady != null)
            {
                modbusDataReady(this, eventArg);
            }
        }

        protected void callRawDataReady(MessageEventArgs eventArg)
        {
            if (rawDataReady != null)
            {
                rawDataReady(this, eventArg);
            }
        }

        #endregion

        #region GRAPHING AND ECHOING

        /// <summary>
        /// Query being passed and doubled events for stream and query matching.
        /// </summary>
        protected GraphQuery _currentGraphQuery;

        /// <summary>
        /// Flag to determine if we are within a graphing mode. We don't want our streaming
        /// data to come to the application unfiltered because it would make the terminal useless.
        /// </summary>
        protected Boolean _graphingEnabled = false;


        /// <summary>
        /// Flag to re-echo matched graph messages to the data listeners while graphing.
        /// </summary>
        public Boolean graphEcho = false;
        #endregion


        #region GENERAL METHODS
        /// <summary>
        /// When we want to close out a connection type.
        /// </summary>
        public abstract void close();

        /// <summary>
        /// Determine if a motor or other interface is open for communication
        /// </summary>
        /// <returns></returns>
        public abstract Boolean isOpen();

        #endregion

        #region SEND/RECEIVE

        /// <summary>
        /// Send data without a timeout.
        /// </summary>
        /// <param name="message">Data to send to the motor.</param>
        public abstract void send(string message);

        /// <summary>
        /// Like download where we don't send CRLF for whatever reason.
        /// </summary>
        /// <param name="message">Data to send to the motor</param>
        /// <param name="timeout">Time in interval to wait for data</param>
        public abstract void sendWithTimeout(string message, int timeout);

        /// <summary>
        /// Send raw data over the stream.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="length"></param>
        public abstract void sendRaw(byte[] data, int length);

        public abstract void flushBuffer();
        #endregion

        #region INTERNAL HOOKS
        protected void setConnectionStatus(ConnectionStatus status)
        {
            // Goes through the property so that listeners are always notified.
            this.connectionStatus = status;
        }
        #endregion
    }
}
