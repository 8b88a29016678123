using System;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.IO;
using System.ComponentModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Timers;
using System.Linq;

namespace ObsaTia.Communication
{
    /// <summary>
    /// TCP link to a motor. Reads run asynchronously into a 1024-byte buffer, the text is appended
    /// to _stringBuffer, and a parse thread started in the constructor splits it into CR-terminated
    /// messages.
    /// </summary>
    public class IPConnection : ConnectionObject
    {
        //Internal
        #region VARIABLES
        private TcpClient _server = new TcpClient();

        //Information that should remain in the parse thread until stop is flagged.
        //We'll gather information up until the motor has send a CR and then
        //we know the motor is done talking to us.
        private volatile bool _parseThreadFlag;

        //Thread signal.
        private AutoResetEvent _parseWaitHandle = new AutoResetEvent(false); 

        //Needed by the asynchrouns connection
        private IAsyncResult _result;
        /// <summary>
        /// Each read fills at most 1024 bytes. The buffer is cleared after every read because the
        /// whole array is decoded, zeros included.
        /// </summary>
        private byte[] _buffer = new byte[1024];

        //Close flag so sending when the user is closing will not continue
        private bool _closeFlag;

        //Read buffer variables
        private StringBuilder _stringBuffer = new StringBuilder();

        //download timer
        static AutoResetEvent downloadWaitHandle = new AutoResetEvent(false);
        static System.Timers.Timer downloadTimer;

        #endregion

        #region CONSTRUCTOR
        public IPConnection()
        {
            // The parse thread lives for the whole object and runs while _parseThreadFlag is
            // false, which is its default. close sets the flag to true to stop it.
            Thread parseThread = new Thread(parseBuffer);
            parseThread.IsBackground = true;
            parseThread.Start();
        }
        #endregion

        #region GENERAL METHODS
        public override Boolean isOpen()
        {
            return _server.Connected;
        }

        /// <summary>
        /// Connect to a motor at a specificed IP address and port.
        /// </summary>
        /// <param name="address">The IPv4 address of the motor.</param>
        /// <param name="port">The port used to talk to the motor.</param>
        public void connect(String address, Int32 port)
        {
            _closeFlag = false;

            // IPAddress.Parse throws a FormatException on text that is not a valid address.
            IAsyncResult result = _server.BeginConnect(IPAddress.Parse(address), port, null, null);

            System.Threading.WaitHandle wait = result.AsyncWaitHandle;
            try
            {
                // The connect gets 3 seconds. On timeout the client is closed and replaced by a new
                // one, so connect can be tried again, and the status becomes Error before
                // TimeoutException is thrown.
                if (!result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(3), false))
                {
                    _server.Close();
                    _server = new TcpClient();
                    setConnectionStatus(ConnectionStatus.OPEN_FAILED);
                    throw new TimeoutException();
                }

                _server.EndConnect(result);
            }
            catch
            {
                throw;
            }
            finally
            {
                wait.Close();
            }

            _server.GetStream().Flush();

            // The buffer is flushed before BeginRead is started, so a reply that arrives very
            // quickly is not cleared away.
            flushBuffer();

            //Start reading using the asynchronous method because this
            //method will never block the main UI thread.
            _result = _server.GetStream().BeginRead(_buffer, 0, _buffer.Length, new AsyncCallback(DataReceived), _server.GetStream());
            
            setConnectionStatus(ConnectionStatus.OPENED);
        }

        /// <summary>
        /// Connect to a motor at a specificed IP address and port.
        /// </summary>
        /// <param name="address">The IPv4 address of the motor.</param>
        /// <param name="port">The port used to talk to the motor.</param>
        public void connectWithPort(String address, Int32 port)
        {
            _closeFlag = false;

            IAsyncResult result = _server.BeginConnect(IPAddress.Parse(address), port, null, null);

            System.Threading.WaitHandle wait = result.AsyncWaitHandle;
            try
            {
                if (!result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(3), false))
                {
                    _server.Close();
                    _server = new TcpClient();
                    setConnectionStatus(ConnectionStatus.OPEN_FAILED);
                    throw new TimeoutException();
                }

                _server.EndConnect(result);
            }
            catch
            {
                throw;
            }
            finally
            {
                wait.Close();
            }

            _server.GetStream().Flush();

            flushBuffer();

            //Start reading using the asynchronous method because this
            //method will never block the main UI thread.
            _result = _server.GetStream().BeginRead(_buffer, 0, _buffer.Length, new AsyncCallback(DataReceived), _server.GetStream());
            
            setConnectionStatus(ConnectionStatus.OPENED);
        }

        public override void flushBuffer()
        {
            lock (this)
            {
                _stringBuffer.Clear();
            }
        }
        
        /// <summary>
        /// Close all connections and threads.
        /// </summary>
        public override void close()
        {
            // Here true means stop, the opposite of ComPortConnection. Once closed, the parse
            // thread never restarts, because only the constructor starts it.
            _parseThreadFlag = true;

            //Existing the dataReceive thread so the
            //serial port will soon stop receiving data.
            _parseWaitHandle.Set();

            // A TcpClient cannot be reused after Close. connect on this instance will then fail.
            _server.Close();
            setConnectionStatus(ConnectionStatus.CLOSED);
        }

        /// <param name="address">The address the discovery request is sent to, such as 255.255.255.255.</param>
        public BindingList<String> searchIps(String address)
        {
            //Log
            if (Utility.logUpdate != null)
            {
                Utility.logUpdate(this, new MessageEventArgs("Motor Search: Finding IPs"));
            }

            BindingList<String> motorIps = new BindingList<String>();
            List<IPAddress> ips = new List<IPAddress>();
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (UnicastIPAddressInformation ip in ni.GetIPProperties().UnicastAddresses)
                {
                    // IPv6 addresses are skipped because the socket below is IPv4-only.
                    if (ip.Address.AddressFamily != AddressFamily.InterNetworkV6)
                        ips.Add(ip.Address);
                }
            }

            // A fixed 4-byte discovery request, sent to UDP port 30718 at the given address from
            // each local IPv4 address.
            byte[] messageBytes = new byte[] { 0x00, 0x00, 0x00, 0xF6 };

            foreach (IPAddress ip in ips)
            {
                Socket newsock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                newsock.EnableBroadcast = true;
                try
                {
                    //this builds a sockaddr_in that can be used to send broadcast messages (255.255.255.255?)
                    IPEndPoint iep1 = new IPEndPoint(ip, 0);
                    // Binding to each local address in turn sends the broadcast out through that
                    // interface.
                    newsock.Bind(iep1);

                    EndPoint ep = new IPEndPoint(IPAddress.Parse(address), 30718);
                    newsock.SendTo(messageBytes, messageBytes.Length, SocketFlags.None, ep);

                    //listen for up to 1 second and log any devices that respond
                    DateTime startTime = DateTime.Now;

                    byte[] data = new byte[2048];
                    EndPoint remoteEndPoint = new IPEndPoint(IPAddress.Any, 0);
                    IPEndPoint serverInfo = new IPEndPoint(IPAddress.Any, 0);

                    while(true)
                    {
                        if (newsock.Available > 0)
                        {
                            newsock.ReceiveFrom(data, ref remoteEndPoint);
                            serverInfo = (IPEndPoint)remoteEndPoint;

                            //get the server name from the incoming data
                            byte[] nameArr = new byte[6];
                            // Bytes 24 through 29 of the reply are shown in hex after the sender's
                            // address. Shorter replies still read these bytes from the zeroed or
                            // leftover buffer.
                            for (int i = 24; i < 30; i++)
                            {
                                nameArr[i - 24] = data[i];
                            }


                            motorIps.Add(serverInfo.Address.ToString() + " (" + Utility.bytesToHex(nameArr) + ")");

                            //Log
                            if (Utility.logUpdate != null)
                            {
                                Utility.logUpdate(this, new MessageEventArgs("Motor Search: IP Found! " + serverInfo.Address.ToString() + " (" + Utility.bytesToHex(nameArr) + ")"));
                            }
                        }

                        // Replies are collected for about 1 second per interface, checking every
                        // 20 ms.
                        if (DateTime.Now > startTime.AddSeconds(1))
                        {
                            break;
                        }

                        Thread.Sleep(20);
                    }

                }
                catch (SocketException e)
                {
                    System.Console.WriteLine(e.Message);
                }
                finally
                {
                    newsock.Close();
                }
            }

            return motorIps;
        }

        //Just for making sure we can turn a string into a stream for
        //sending out on the serial port so we don't have any issues
        //with \0 characters getting mid string.
        private Stream GenerateStreamFromString(string value)
        {
            return new MemoryStream(Encoding.Default.GetBytes(value ?? ""));
        }
        #endregion

        #region SEND/RECEIVE

        public override void send(string message)
        {
            if (isOpen())
            {
                string newMessage = message.Replace("\r", "\\r").Replace("\n", "\\n");

                //Log
                if (Utility.logUpdate != null)
                {
                    Utility.logUpdate(this, new MessageEventArgs(newMessage));
                }

                //Sometimes divide commands into many lines and send them in order to no have
                //to hindruce firmware memory as a result.
                using (StreamReader reader = new StreamReader(GenerateStreamFromString(message)))
                {
                    string line;
                    int i = 0;

                    while ((line = reader.ReadLine()) != null)
                    {
                        if (i > 0)
                        {
                            Thread.Sleep(sendDelay);
                        }

                        line += "\r";

                        // Every encoded byte is written, so a line with non-ASCII text keeps its end
                        // and its CR.
                        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(line);
                        _server.GetStream().Write(bytes, 0, bytes.Length);
                        i++;
                    }
                }
            }
        }

        public override void sendWithTimeout(string message, int timeout)
        {
            // Unlike the serial link, this waits on dataReady, which fires once per complete
            // parsed message. A timer or a Set left over from an earlier call, whose data went on
            // arriving after its wait ended, is cleared first so that it cannot release this wait
            // before the reply.
            if (downloadTimer != null)
            {
                downloadTimer.Stop();
            }
            downloadWaitHandle.Reset();
            dataReady += new EventHandler<MessageEventArgs>(downloadDataReceived);
            send(message);
            if (!downloadWaitHandle.WaitOne(timeout))
            {
                //No response get out of wait
                dataReady -= new EventHandler<MessageEventArgs>(downloadDataReceived);
                throw new Exception("No response from motor.");
            }

            dataReady -= new EventHandler<MessageEventArgs>(downloadDataReceived);
        }

        public override void sendRaw(byte[] data, int length)
        {
            _server.GetStream().Write(data, 0, length);
        }

        //Sets the download timer
        private void downloadDataReceived(object sender, MessageEventArgs e)
        {
            if (downloadTimer == null)
            {
                downloadTimer = new System.Timers.Timer();
                downloadTimer.AutoReset = false;
                downloadTimer.Elapsed += new ElapsedEventHandler(downloadFinished);
                downloadTimer.Interval = downloadInterval;
                downloadTimer.Start();
            }
            else
            {
                downloadTimer.Stop();
                downloadTimer.Start();
            }
        }

        //Gets the download from the timeout without receive data
        private static void downloadFinished(Object source, ElapsedEventArgs e)
        {
            downloadWaitHandle.Set();
        }

        /// <summary>
        /// Handle new data coming from the motor.
        /// </summary>
        /// <param name="result">Asynchrounous information object.</param>
        private void DataReceived(IAsyncResult result)
        {
            //Read in all available data until we stop the thread running.
            if (_closeFlag == false)
            {
                //Finish reading
                
                //Do not show an exception if the connection is closed
                //because all that's going on is the motor went offline.
                int count = 0;
                try
                {
                    // EndRead errors are swallowed and count as zero bytes. The whole 1024-byte
                    // buffer is processed, which is why it is cleared after every read.
                    count = _server.GetStream().EndRead(result);
                }
                catch 
                {

                }

                // Zero bytes: the motor has closed the connection, or the read failed, so no
                // further read is queued.
                if (count == 0)
                {
                    return;
                }

                // The function code at byte 5 fixes the frame length: 0x07 gives 13 bytes, 0x06
                // gives 12, 0x03 gives 9, and any other code gives no Modbus event.
                if(getModbusData(_buffer) != null)
                {
                    callModbusDataReady(new ModbusMessageEventArgs(getModbusData(_buffer)));
                }

                //Notify everyone who needs a raw data stream ( load parmater files etc. )
                callRawDataReady(new MessageEventArgs(System.Text.Encoding.ASCII.GetString(_buffer).Replace("\0", String.Empty)));

                lock (this)
                {
                    //Dump all data into the raw buffer.
                    _stringBuffer.Append(System.Text.Encoding.ASCII.GetString(_buffer));
                }

                Array.Clear(_buffer, 0, _buffer.Length);

                //Continue reading
                _parseWaitHandle.Set();

                try
                {
                    // The next read is queued only after processing. If BeginRead fails, reading
                    // stops without any status change.
                    _result = _server.GetStream().BeginRead(_buffer, 0, _buffer.Length, new AsyncCallback(DataReceived), _server.GetStream());
                }
                catch
                {
                }
            }
            else
            {
                //Stop communication and close the stream
                _server.GetStream().Close();
                _server.Close();
            }
        }

        private byte[] getModbusData(byte[] data)
        {
            byte functionCode = data[5];

            if(functionCode == 0x07)
            {
                return data.Take(13).ToArray();
            }
            if(functionCode == 0x06)
            {
                return data.Take(12).ToArray();
            }
            if(functionCode == 0x03)
            {
                return data.Take(9).ToArray();
            }

            return null;
        }

        //Determines if the receive buffer is empty.
        private Boolean stringBufferIsEmpty()
        {
            bool res = false;

            //We use mutexes because the parse thread will be reading and writing to
            //the read buffer.
            lock (this)
            {
                // Nested lock (this) calls are fine because Monitor is reentrant on the same
                // thread.
                res = _stringBuffer.ToString().Length == 0;
            }

            return res;
        }

        //Gets the first character in the string buffer.
        private char getStringBufferFirst()
        {
            //Get the character in the receive buffer.
            char res = '\0';

            //We use mutexes because the parse thread will be reading and writing to
            //the read buffer.
            lock (this)
            {
                //Only if the receive buffer is not empty
                if (!stringBufferIsEmpty())
                {
                    //Get the first element
                    res = _stringBuffer[0];
                }
            }

            return res;
        }

        //Removes the first element in the receive buffer.
        private void removeStringBufferFirst()
        {
            lock (this)
            {
                //Only if the receive buffer is not empty
                if (!stringBufferIsEmpty())
                {
                    //Remove the first element.
                    _stringBuffer.Remove(0, 1);
                }
            }
        }

        //This thread is for making sure the buffer coming in has a complete command
        //set before trying to read it.
        private void parseBuffer()
        {
            //Keep track of the whole message until we have a message that has graphable data
            //Wait until we get a 13 (CR) at the end of the message
            StringBuilder messageBuffer = new StringBuilder(String.Empty);

            // Same consumer loop as the serial version, with the stop flag reversed.
            while (_parseThreadFlag == false)
            {
                if (stringBufferIsEmpty())
                {
                    //WaitHandle if buffer is empty.
                    _parseWaitHandle.WaitOne();
                }
                else
                {
                    if (getStringBufferFirst() == '\0' || getStringBufferFirst() == '\n') //0 (NULL) or 10 (LF)
                    {
                        
                        //Remove throw aways
                        removeStringBufferFirst();
                    }
                    else
                    {
                        
                        //Add a potential graphable message
                        messageBuffer.Append(getStringBufferFirst());
                        removeStringBufferFirst();
                    }
                }

                if (messageBuffer.Length > 0)
                {
                    //When we found a message with 13 (CR) at the end.
                    if (messageBuffer[messageBuffer.Length - 1].Equals('\r')) //13 (CR)
                    {
                        //If we're in a graphing session
                        if (_graphingEnabled == true)
                        {
                            messageBuffer = new StringBuilder(Regex.Replace(messageBuffer.ToString(), @"^\s+", ""));
                            messageBuffer = new StringBuilder(Regex.Replace(messageBuffer.ToString(), @"\r$", ""));

                            //Seperating control from double channel graphing
                            if (_currentGraphQuery.Type != GraphQueryType.STREAMONLY)
                            {
                                //Test our message with the query string.
                                Match match = Regex.Match(messageBuffer.ToString(), _currentGraphQuery.QueryResponse, RegexOptions.IgnoreCase);

                                if (match.Success)
                                {

                                    callGraphDataReady(new GraphMessageEventArgs(messageBuffer.ToString(), Int32.Parse(match.Groups["value"].ToString()), Int32.Parse(match.Groups["id"].ToString())));

                                    //Re-echo this message if the value is within a graphing context
                                    if (graphEcho == true)
                                    {
                                        callDataReady(new MessageEventArgs(messageBuffer.ToString() + "\n"));
                                    }
                                }
                            }

                            //Seperating notified from double channel graphing
                            if (_currentGraphQuery.Type != GraphQueryType.QUERYONLY)
                            {
                                //Test our message with the stream string
                                Match match = Regex.Match(messageBuffer.ToString(), _currentGraphQuery.StreamResponse, RegexOptions.IgnoreCase);

                                if (match.Success)
                                {
                                    int capturesCount = match.Groups["value"].Captures.Count;

                                    if (capturesCount == 1)
                                    {
                                        int seriesId = 1;

                                        //Do we have a second channel?
                                        if (match.Groups["id"].Success)
                                        {
                                            seriesId = Int32.Parse(match.Groups["id"].ToString());
                                        }
                                        //Callback single channel data on the series
                                        callGraphDataReady(new GraphMessageEventArgs(messageBuffer.ToString(), Int32.Parse(match.Groups["value"].ToString()), seriesId));
                                    }
                                    else if (capturesCount > 1)
                                    {
                                        int seriesId = 1;

                                        foreach (Capture capture in match.Groups["value"].Captures)
                                        {
                                            callGraphDataReady(new GraphMessageEventArgs(messageBuffer.ToString(), Int32.Parse(capture.ToString()), seriesId));
                                            seriesId++;
                                        }
                                    }

                                    //Re-echo this message if the value is within a graphing context
                                    if (graphEcho == true)
                                    {
                                        callDataReady(new MessageEventArgs(messageBuffer.ToString() + "\n"));
                                    }
                                }
                            }
                        }
                        else
                        {
                            callDataReady(new MessageEventArgs(messageBuffer.ToString() + "\n"));
                        }

                        messageBuffer.Clear();
                    }
                }
            }
        }
        #endregion
    }
}
