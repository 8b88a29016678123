using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Threading;

using System.Text.RegularExpressions;
using System.IO;
using System.Timers;

namespace ObsaTia.Communication
{
    /// <summary>
    /// Serial link to a motor. Incoming bytes are appended to _readBuffer on the port's event
    /// thread and split into CR-terminated messages on a separate parse thread; both sides lock on
    /// this instance.
    /// </summary>
    public class ComPortConnection : ConnectionObject
    {
        #region VARIABLES
        private SerialPort _serialPort = new SerialPort();
        private StringBuilder _readBuffer = new StringBuilder();
        public string currentCom = "";

        //Should this thread be running
        private volatile bool _parseThreadFlag = true;

        //The parse thread started by the latest open. Any other parse thread leaves its loop.
        private volatile Thread _parseThread;

        //Thread signal.
        private AutoResetEvent _parseWaitHandle = new AutoResetEvent(false); 

        //download timer
        static AutoResetEvent downloadWaitHandle = new AutoResetEvent(false);
        static System.Timers.Timer downloadTimer;

        /// <summary>
        /// Set by dataReceived when a reply contains "P.1", and read by findMotors to decide
        /// whether the baud rate being tried is correct.
        /// </summary>
        private Boolean findBaudFlag;
        #endregion

        #region EVENTS
        //search update hook
        public event EventHandler<ComSearchUpdateEventArgs> searchUpdate;
        #endregion

        #region CONSTRUCTOR
        public ComPortConnection()
        {
            // This is only a default. open always overwrites BaudRate and Handshake with the
            // values passed to it.
            _serialPort.BaudRate = 34800;
            _serialPort.DataBits = 8;
            _serialPort.StopBits = StopBits.One;
            _serialPort.Parity = Parity.None;
            _serialPort.Handshake = Handshake.RequestToSendXOnXOff;
        }
        #endregion

        #region GENERAL METHODS

        public override Boolean isOpen()
        {
            return _serialPort.IsOpen;
        }

        /// <summary>
        /// Opens a connection on a COM port
        /// </summary>
        /// <param name="port">Port name to open</param>
        /// <param name="baud">Baud rate for data transfer</param>
        /// <returns></returns>
        public Boolean open(string port, Int32 baud, Handshake handShake)
        {
            if (_serialPort.IsOpen == false)
            {
                try
                {
                    // Closing a port that is not open has no effect. It makes sure PortName and
                    // BaudRate are only changed while the port is closed.
                    _serialPort.Close();

                    _serialPort.PortName = port;
                    _serialPort.BaudRate = baud;
                    _serialPort.Handshake = handShake;

                    // A new parse thread is started on every open. The previous one stops at its
                    // next loop check, even when this open has set _parseThreadFlag again before
                    // that check, because it is no longer _parseThread.
                    Thread parseThread = new Thread(parseBuffer);
                    parseThread.Priority = ThreadPriority.Highest;
                    parseThread.IsBackground = true;

                    _parseThread = parseThread;
                    _parseThreadFlag = true;
                    parseThread.Start();

                    // If Open throws, the error path below stops the parse thread just started.
                    _serialPort.Open();
                }
                catch
                {
                    _parseThreadFlag = false;
                    _parseWaitHandle.Set();

                    //Set the error status and throw an error
                    setConnectionStatus(ConnectionStatus.OPEN_FAILED);

                    currentCom = "";

                    throw new Exception("COM Port Error: " + _serialPort.PortName + " could not be opened.");
                }

                // Text left in the buffer by an earlier session is discarded so that the first
                // message seen belongs to this port.
                flushBuffer();
                _serialPort.ReadExisting();
                _serialPort.DiscardInBuffer();
                _serialPort.DiscardOutBuffer();

                // The handler is attached only after the buffers have been flushed, so stale bytes
                // never reach the listeners. close detaches it, which keeps an open/close cycle
                // from doubling the handler.
                _serialPort.DataReceived += new SerialDataReceivedEventHandler(dataReceived);

                setConnectionStatus(ConnectionStatus.OPENED);
                currentCom = port;
                return true;
            }
            else
            {
                // Returns false, without changing the port settings, when the port is already
                // open.
                return false;
            }
        }
        
        /// <summary>
        /// Trigger for search update
        /// </summary>
        /// <param name="e"></param>
        private void callComSearchUpdate(ComSearchUpdateEventArgs e)
        {
            if(searchUpdate != null)
            {
                searchUpdate(this, e);
            }
        }
        
        /// <summary>
        /// Search for open COM ports and see which ones have CM motors on them
        /// </summary>
        /// <param name="ports"></param>
        /// <param name="baudRates"></param>
        /// <returns></returns>
        public List<ComBaud> findMotors(List<string> ports, List<Int32> baudRates)
        {
            // Every port is tried at every baud rate in turn, so the search takes roughly ports ×
            // rates × (100 ms sleep + up to 100 ms wait).
            List<ComBaud> motorPorts = new List<ComBaud>();

            foreach (string port in ports)
            {
                foreach (Int32 baud in baudRates)
                {
                    try
                    {
                        callComSearchUpdate(new ComSearchUpdateEventArgs(new ComBaud(port,baud)));
                        
                        //Log
                        if (Utility.logUpdate != null)
                        {
                            Utility.logUpdate(this, new MessageEventArgs("Motor Search: Trying " + port + ", " + baud + " baud"));
                        }

                        // Any failure from open or sendWithTimeout jumps to the empty catch, and
                        // the close after it runs for every pair.
                        open(port, baud, Handshake.None);

                        // The carriage returns and the FFFFFFFFF line are sent before probing. The
                        // probe result depends only on the P.1 check further down.
                        send("\r");
                        send("\rFFFFFFFFF\r");
                        send("\r");
                        
                        Thread.Sleep(100);

                        // When back to back to back carriage returns are passed it's possible for R100 response
                        // if we are at the incorrect baud rate. Sending the baud command checking for the
                        // P.1 response is very definitive for the baud rate. Should not send any other commands at
                        // the incorrect baud rate.

                        findBaudFlag = false;
                        
                        // This throws when nothing arrives within 100 ms. The flag is tested only
                        // when data keeps flowing until the download timer ends the wait.
                        sendWithTimeout("?.1", 100);
                        if(findBaudFlag)
                        {
                            // The port is closed here and again after the try block. Calling close
                            // twice only repeats the close and the status event.
                            close();
                            motorPorts.Add(new ComBaud(port, baud));

                            //Log
                            if (Utility.logUpdate != null)
                            {
                                Utility.logUpdate(this, new MessageEventArgs("Motor Search: Found! " + port + ", " + baud + " baud"));
                            }
                        }
                    }
                    catch
                    {
                        //We don't care about the com state so just close this off and go on to the next
                        //one. This is the normal state of affairs in most cases.
                    }
                    // This always runs, so no port is still open when the search moves on to the
                    // next pair.
                    close();
                }
            }

            return motorPorts;
        }

        /// <summary>
        /// Clears the readBuffer in the class so we get only the data we want.
        /// </summary>
        public override void flushBuffer()
        {
            lock (this)
            {
                _readBuffer.Clear();
            }
        }

        /// <summary>
        /// Close the serial port by first telling the parse thread to stop and then
        /// closing it.
        /// </summary>
        public override void close()
        {
            // Order matters: the flag is cleared before the handle is set, so the woken parse
            // thread sees false and leaves its loop.
            _parseThreadFlag = false;

            //Existing the dataReceive thread so the
            //serial port will soon stop receiving data.
            _parseWaitHandle.Set();

            _serialPort.Close();

            // Removing a newly constructed delegate works because delegates are compared by target
            // and method, so it detaches the handler added in open.
            _serialPort.DataReceived -= new SerialDataReceivedEventHandler(dataReceived);

            setConnectionStatus(ConnectionStatus.CLOSED);

            currentCom = "";
        }

        //Just for making sure we can turn a string into a stream for
        //sending out on the serial port so we don't have any issues
        //with \0 characters getting mid string.
        private Stream GenerateStreamFromString(string value)
        {
            // Encoding.Default is the system ANSI code page, so characters outside it change when
            // sent. A null value is treated as an empty string.
            return new MemoryStream(Encoding.Default.GetBytes(value ?? ""));
        }
        

        #endregion

        #region SEND/RECEIVE

        public override void send(string message)
        {
            if (_serialPort.IsOpen)
            {
                // Every LF and NUL becomes CR. Any run of two or more CRs then collapses to one,
                // so "a\r\n\r\nb" is sent as the lines "a" and "b".
                message = message.Replace("\n", "\r");
                message = message.Replace("\0", "\r");

                //clean out the rs
                message = Regex.Replace(message, @"\r{2,}", "\r");
                
                //Sometimes divide commands into many lines and send them in order to no have
                //to hindruce firmware memory as a result.
                using (StreamReader reader = new StreamReader(GenerateStreamFromString(message)))
                {
                    string line;
                    int i = 0;

                    // ReadLine splits on CR, LF or CRLF and drops the terminator, and a final CR
                    // produces no empty line. Each line then gets exactly one CR appended.
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (i > 0)
                        {
                            // sendDelay milliseconds are waited between lines but not before the
                            // first, so three lines add two delays (2 × 16 ms by default).
                            Thread.Sleep(sendDelay);
                        }

                        line += "\r";
                        string lineEscaped;
                        
                        lineEscaped = line.Replace("\r", "\\r");
                        lineEscaped = lineEscaped.Replace("\n", "\\n");

                        //Log
                        if (Utility.logUpdate != null)
                        {
                            Utility.logUpdate(this, new MessageEventArgs("Sent: " + lineEscaped));
                        }

                        _serialPort.Write(line);
                        i++;
                    }
                }

            }
        }

        /// <summary>
        /// Bytes are written exactly as given, with no line splitting, delay or logging. Nothing is
        /// sent when the port is closed.
        /// </summary>
        public override void sendRaw(byte[] data, int length)
        {
            if (_serialPort.IsOpen)
            {
                _serialPort.Write(data, 0, length);
            }
        }

        /// <summary>
        /// The message is written in one piece with no newline translation, no appended CR and no
        /// logging.
        /// </summary>
        public void sendWithoutDelay(string message)
        {
            if (_serialPort.IsOpen)
            {
                _serialPort.Write(message);
            }
        }

        /// <summary>
        /// Download mode has a set time where if we don't have data for a given amount of
        /// time the program ends.
        /// </summary>
        /// <param name="message">data to send over serial port</param>
        /// <param name="timeout">timeout in small intervals</param>
        public override void sendWithTimeout(string message, int timeout)
        {
            // The wait ends only when the download timer elapses, which happens downloadInterval
            // ms after the last raw chunk arrives. The call throws if no chunk has triggered that
            // within timeout ms.
            // downloadWaitHandle and downloadTimer are static and shared by every instance. A timer
            // or a Set left over from an earlier call, whose data went on arriving after its wait
            // ended, is cleared here so that it cannot release this wait before the reply.
            if (downloadTimer != null)
            {
                downloadTimer.Stop();
            }
            downloadWaitHandle.Reset();
            rawDataReady += new EventHandler<MessageEventArgs>(downloadDataReceived);
            send(message);
            if (!downloadWaitHandle.WaitOne(timeout))
            {
                //No response get out of wait
                rawDataReady -= new EventHandler<MessageEventArgs>(downloadDataReceived);
                throw new Exception("No response from motor.");
            }

            rawDataReady -= new EventHandler<MessageEventArgs>(downloadDataReceived);
        }

        //Sets the download timer
        private void downloadDataReceived(object sender, MessageEventArgs e)
        {
            // The timer is created on the first chunk and later only restarted, so any change to
            // downloadInterval after that has no effect.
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
        /// Handles being justified by the serial port as new data comes in.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataReceived(Object sender, SerialDataReceivedEventArgs e)
        {
            // All bytes available right now are drained. Later bytes raise another DataReceived
            // event.
            List<byte> readBuffer = new List<byte>();

            //Read in all existing data.
            while (_serialPort.BytesToRead != 0)
            {
                readBuffer.Add((byte)_serialPort.ReadByte());
            }

            // Listeners get the raw bytes before any text conversion, and chunk boundaries depend
            // on timing.
            callModbusDataReady(new ModbusMessageEventArgs(readBuffer.ToArray()));
            
            string stringBuffer = Encoding.Default.GetString(readBuffer.ToArray());

            //Look for the information that the motor has found the appropriate baud rate. Use a myuch more
            //definitive word to do so
            if (Regex.IsMatch(stringBuffer, @"P\.1", RegexOptions.IgnoreCase))
            {
                findBaudFlag = true;
            }
            //Notify everyone who needs a raw data stream ( load parmater files etc. )
            callRawDataReady(new MessageEventArgs(stringBuffer));

            // The same lock is used by the parse thread's readers, so appends and removals never
            // interleave.
            lock (this)
            {
                //Dump all data into the raw buffer.
                _readBuffer.Append(stringBuffer);
            }

            //Continue reading
            _parseWaitHandle.Set();
        }

        //Determines if the receive buffer is empty.
        private Boolean readBufferIsEmpty()
        {
            // The caller must hold the lock on this. Inside parseBuffer's empty check it is read
            // without one.
            return _readBuffer.Length == 0;
        }

        //Gets the first character in the recieve buffer.
        private char getReadBufferFirst()
        {
            //Get the character in the receive buffer.
            char res = '\0';

            //We use mutexes because the parse thread will be reading and writing to
            //the read buffer.
            lock (this)
            {
                //Only if the receive buffer is not empty
                if (!readBufferIsEmpty())
                {
                    //Get the first element
                    res = _readBuffer[0];
                }
            }

            return res;
        }

        //Removes the first element in the receive buffer.
        private void removeReadBufferFirst()
        {
            lock (this)
            {
                //Only if the receive buffer is not empty
                if (!readBufferIsEmpty())
                {
                    //Remove the first element.
                    _readBuffer.Remove(0, 1);
                }
            }
        }

        /// <summary>
        /// Consumer loop. NUL and LF are dropped, other characters are collected, and a CR closes a
        /// message. While graphing is off, each message is forwarded with "\n" in place of the CR.
        /// </summary>
        private void parseBuffer()
        {
            //Keep track of the whole message until we have a message that has graphable data
            //Wait until we get a 13 (CR) at the end of the message
            StringBuilder messageBuffer = new StringBuilder();
            
     
            while(_parseThreadFlag == true && _parseThread == Thread.CurrentThread)
            {
                // AutoResetEvent keeps a Set that arrived before the wait, so data appended
                // between the check and WaitOne is not lost.
                if(readBufferIsEmpty())
                {
                    //WaitHandle if buffer is empty.
                    _parseWaitHandle.WaitOne();
                }
                else
                {
                    // When the buffer is empty, getReadBufferFirst returns '\0', which would send
                    // the code down the removal path. The removal is guarded against that.
                    if (getReadBufferFirst() == '\0' || getReadBufferFirst() == '\n') //0 (NULL) or 10 (LF)
                    {
                        //Remove throw aways
                        removeReadBufferFirst();
                    }
                    else
                    {
                        //Add a potential graphable message
                        messageBuffer.Append(getReadBufferFirst());
                        removeReadBufferFirst();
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
                            // Leading whitespace and the trailing CR are stripped before matching,
                            // so " V=12\r" is matched as "V=12".
                            messageBuffer = new StringBuilder(Regex.Replace(messageBuffer.ToString(), @"^\s+", ""));
                            messageBuffer = new StringBuilder(Regex.Replace(messageBuffer.ToString(), @"\r$", ""));

                            //Seperating control from double channel graphing
                            if (_currentGraphQuery.Type != GraphQueryType.STREAMONLY)
                            {
                                //Test our message with the query string.
                                Match match = Regex.Match(messageBuffer.ToString(), _currentGraphQuery.QueryResponse, RegexOptions.IgnoreCase);

                                // The pattern must define named groups "value" and "id". If "id"
                                // did not match, Int32.Parse of an empty string throws and ends
                                // the parse thread.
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
                                    // A single "value" group that repeats yields one capture per
                                    // channel. For example, captures 10, 20, 30 go to series 1, 2,
                                    // 3.
                                    int capturesCount = match.Groups["value"].Captures.Count;

                                    if(capturesCount == 1)
                                    {
                                        // Defaults to series 1 when the stream pattern has no
                                        // matching "id" group.
                                        int seriesId = 1;

                                        //Do we have a second channel?
                                        if(match.Groups["id"].Success)
                                        {
                                            seriesId = Int32.Parse(match.Groups["id"].ToString());
                                        }

                                        //Callback single channel data on the series
                                        callGraphDataReady(new GraphMessageEventArgs(messageBuffer.ToString(), Int32.Parse(match.Groups["value"].ToString()), seriesId));
                                    }
                                    else if(capturesCount > 1)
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
                            // Outside a graphing session every complete message reaches dataReady,
                            // and the CR is replaced by "\n".
                            callDataReady(new MessageEventArgs(messageBuffer.ToString() + "\n"));
                        }

                        messageBuffer.Clear();
                    }
                }
            }

            // A signal this thread took may have been meant for the parse thread that replaced it.
            _parseWaitHandle.Set();
        }
        #endregion
    }
}
