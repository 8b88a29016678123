/*
 * Forms the common base of every connection type: subclasses implement the transport operations
 * and report what arrives through the protected helpers, which raise the matching public events
 * synchronously on the caller's thread. Raw text and status changes are also sent to
 * Utility.logUpdate, with line breaks made visible. The current status is stored before listeners
 * hear of it. Graphing state is a query plus an enabled flag that beginGraphing and endGraphing
 * switch together. A static table, GraphQueries, lists graph sources with the command to poll each
 * one and the patterns that pull an id and a value out of replies.
 */
using System;
using System.ComponentModel;
using System.Net.Sockets;
using System.Threading;


namespace ObsaTia.Communication {
	public abstract partial class ConnectionObject {

		//-----------------------------------------------------------------------
		// EVENT METHODS AND VARIABLES
		//-----------------------------------------------------------------------
		public event EventHandler<MessageEventArgs> dataReady;
		/// <summary>
		/// Fed with unparsed incoming text by callRawDataReady, which also logs that text whether
		/// or not anyone subscribes.
		/// </summary>
		public event EventHandler<MessageEventArgs> rawDataReady = null;
		/// <summary>
		/// Raised only through callGraphDataReady, which skips the call when no handler is
		/// attached.
		/// </summary>
		public event EventHandler<GraphMessageEventArgs> graphDataReady = null;
		/// <summary>
		/// Raised through callModbusDataReady in the same null-checked way.
		/// </summary>
		public event EventHandler<ModbusMessageEventArgs> modbusDataReady = null;
		/// <summary>
		/// Raised by setConnectionStatus after the new status is stored; the status log line is
		/// also written only when this event has a subscriber.
		/// </summary>
		public event EventHandler<ConnectionStatusChangedEventArgs> ConnectionStatusChanged = null;

		//-----------------------------------------------------------------------
		// VARIABLES
		//-----------------------------------------------------------------------
		public int sendDelay = 50;
		/// <summary>
		/// Plain public fields defaulting to 50, so any caller may overwrite them at any time
		/// without validation.
		/// </summary>
		public int downloadInterval = 50;

		public bool graphEcho;

		/// <summary>
		/// Read by getConnectionStatus. setConnectionStatus writes it and then notifies listeners.
		/// Before any status is set, it holds the enum's default value.
		/// </summary>
		protected ConnectionStatus _connectionStatus;
		/// <summary>
		/// The query in use while graphing. beginGraphing stores whatever it is given, null
		/// included, and endGraphing resets it to null.
		/// </summary>
		protected GraphQuery _currentGraphQuery = null;
		/// <summary>
		/// In this class it changes only together with _currentGraphQuery, through beginGraphing
		/// and endGraphing.
		/// </summary>
		protected bool _graphingEnabled = false;

		/// <summary>
		/// Shared catalog of graph sources, built once per process and exposed as a BindingList,
		/// which supports data binding. Each entry has a command, a reply pattern and a display
		/// name; streamed entries add a K66Val and a StreamResponse pattern, and STREAMONLY entries
		/// leave command and reply empty. Patterns capture named groups id and value: the Position
		/// reply pattern reads "px.3=-120" as id 3 and value -120, while the common stream pattern
		/// reads "-120.3" with the value first. List patterns repeat the value group, so "5, -2, 7"
		/// yields three value captures and "alarm: 4, 7" yields two.
		/// </summary>
		public static readonly BindingList<GraphQuery> GraphQueries 
			= new BindingList<GraphQuery> () {
				new GraphQuery("?97", 
				               "sx\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "Target Speed") { StreamResponse = "^(?'value'-?\\d+)\\.(?'id'\\d+)$",
					K66Val = 1, Type = GraphQueryType.QUERYANDSTREAM },
				new GraphQuery("?96", 
				               "px\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "Position") {StreamResponse = "^(?'value'-?\\d+)\\.(?'id'\\d+)$",
					K66Val = 2, Type = GraphQueryType.QUERYANDSTREAM },
				new GraphQuery("", 
				               "",
				               "Real Speed") {StreamResponse = "^(?'value'-?\\d+)\\.(?'id'\\d+)$",
					K66Val = 3, Type = GraphQueryType.STREAMONLY },
				new GraphQuery("?98", 
				               "ix\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "Torque") {StreamResponse = "^(?'value'-?\\d+)\\.(?'id'\\d+)$",
					K66Val = 4, Type = GraphQueryType.QUERYANDSTREAM },
				new GraphQuery("?51", 
				               "OUT1\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "Output 1") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("?52", 
				               "OUT2\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "Output 2") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("?71", 
				               "temp\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "Temperature") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("?74", 
				               "ADC2\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "Analog Input") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("?76", 
				               "CNT2\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "Counter") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("?79", 
				               "PUSH\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "Push Timer") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("V1", 
				               "V1\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "V1") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("V2", 
				               "V2\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "V2") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("V3", 
				               "V3\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "V3") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("V4", 
				               "V4\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "V4") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("V5", 
				               "V5\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "V5") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("V6", 
				               "V6\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "V6") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("V7", 
				               "V7\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "V7") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("V8", 
				               "V8\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "V8") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("V9", 
				               "V9\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "V9") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("V10", 
				               "V10\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "V10") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("V11", 
				               "V11\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "V11") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("V12", 
				               "V12\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "V12") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("V13", 
				               "V13\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "V13") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("V14", 
				               "V14\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "V14") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("V15", 
				               "V15\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "V15") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R1", 
				               "R1\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R1") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R2", 
				               "R2\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R2") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R3", 
				               "R3\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R3") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R4", 
				               "R4\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R4") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R5", 
				               "R5\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R5") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R6", 
				               "R6\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R6") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R7", 
				               "R7\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R7") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R8", 
				               "R8\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R8") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R9", 
				               "R9\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R9") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R10", 
				               "R10\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R10") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R11", 
				               "R11\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R11") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R12", 
				               "R12\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R12") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R13", 
				               "R13\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R13") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R14", 
				               "R14\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R14") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R15", 
				               "R15\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R15") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R16", 
				               "R16\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R16") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R17", 
				               "R17\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R17") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R18", 
				               "R18\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R18") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R19", 
				               "R19\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R19") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R20", 
				               "R20\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R20") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R21", 
				               "R21\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R21") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R22", 
				               "R22\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R22") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R23", 
				               "R23\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R23") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R24", 
				               "R24\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R24") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("R25", 
				               "R25\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "R25") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N1", 
				               "N1\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N1") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N2", 
				               "N2\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N2") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N3", 
				               "N3\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N3") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N4", 
				               "N4\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N4") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N5", 
				               "N5\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N5") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N6", 
				               "N6\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N6") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N7", 
				               "N7\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N7") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N8", 
				               "N8\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N8") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N9", 
				               "N9\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N9") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N10", 
				               "N10\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N10") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N11", 
				               "N11\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N11") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N12", 
				               "N12\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N12") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N13", 
				               "N13\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N13") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N14", 
				               "N14\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N14") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N15", 
				               "N15\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N15") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N16", 
				               "N16\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N16") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N17", 
				               "N17\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N17") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N18", 
				               "N18\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N18") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N19", 
				               "N19\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N19") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N20", 
				               "N20\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N20") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N21", 
				               "N21\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N21") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N22", 
				               "N22\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N22") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N23", 
				               "N23\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N23") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N24", 
				               "N24\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N24") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("N25", 
				               "N25\\.(?'id'\\d+)=(?'value'-?\\d+)", 
				               "N25") { Type = GraphQueryType.QUERYONLY },
				new GraphQuery("", "", "K66(5)") { K66Val = 5, Type = GraphQueryType.STREAMONLY,
					StreamResponse = "^(?'value'-?\\d+)\\.(?'id'\\d+)$"},
				new GraphQuery("", "", "K66(6)") { K66Val = 6, Type = GraphQueryType.STREAMONLY,
					StreamResponse = "^(?'value'-?\\d+)\\.(?'id'\\d+)$" },
				new GraphQuery("", "", "K66(7)") { K66Val = 7, Type = GraphQueryType.STREAMONLY,
					StreamResponse = "^tx\\.(?'id'\\d+)=(?'value'-?\\d+)"},
				new GraphQuery("", "", "K66(8)") { K66Val = 8, Type = GraphQueryType.STREAMONLY,
					StreamResponse = "^alarm: (?'value'\\d+), (?'value'\\d+)"},
				new GraphQuery("", "", "K66(10)") { K66Val = 10, Type = GraphQueryType.STREAMONLY,
					StreamResponse = "^((?'value'-?\\d+),? ?)+"},
				new GraphQuery("", "", "K66(11)") { K66Val = 11, Type = GraphQueryType.STREAMONLY,
					StreamResponse = "^((?'value'-?\\d+),? ?)+"},
				new GraphQuery("", "", "K66(12)") { K66Val = 12, Type = GraphQueryType.STREAMONLY,
					StreamResponse = "^((?'value'-?\\d+),? ?)+"},
				new GraphQuery("", "", "K66(13)") { K66Val = 13, Type = GraphQueryType.STREAMONLY,
					StreamResponse = "^((?'value'-?\\d+),? ?)+"},
				new GraphQuery("", "", "K66(14)") { K66Val = 14, Type = GraphQueryType.STREAMONLY,
					StreamResponse = "^((?'value'-?\\d+),? ?)+"},
				new GraphQuery("", "", "K66(15)") { K66Val = 15, Type = GraphQueryType.STREAMONLY,
					StreamResponse = "^((?'value'-?\\d+)(\\.(?'id'\\d+))? ?)+"},
				new GraphQuery("", "", "K66(16)") { K66Val = 16, Type = GraphQueryType.STREAMONLY,
					StreamResponse = "^((?'value'-?\\d+)(\\.(?'id'\\d+))? ?)+"},
				new GraphQuery("", "", "K66(17)") { K66Val = 17, Type = GraphQueryType.STREAMONLY,
					StreamResponse = "^((?'value'-?\\d+)(\\.(?'id'\\d+))? ?)+"},
				new GraphQuery("", "", "K66(18)") { K66Val = 18, Type = GraphQueryType.STREAMONLY,
					StreamResponse = "^((?'value'-?\\d+)(\\.(?'id'\\d+))? ?)+"},
				new GraphQuery("", "", "K66(19)") { K66Val = 19, Type = GraphQueryType.STREAMONLY,
					StreamResponse = "^((?'value'-?\\d+)(\\.(?'id'\\d+))? ?)+"},
				new GraphQuery("", "", "K66(20)") { K66Val = 20, Type = GraphQueryType.STREAMONLY,
					StreamResponse = "^((?'value'-?\\d+)(\\.(?'id'\\d+))? ?)+"},
				new GraphQuery("", "", "K66(21)") { K66Val = 21, Type = GraphQueryType.STREAMONLY,
					StreamResponse = "^((?'value'-?\\d+)(\\.(?'id'\\d+))? ?)+"},
				new GraphQuery("", "", "K66(22)") { K66Val = 22, Type = GraphQueryType.STREAMONLY,
					StreamResponse = "^((?'value'-?\\d+)(\\.(?'id'\\d+))? ?)+"},
				new GraphQuery("", "", "K66(23)") { K66Val = 23, Type = GraphQueryType.STREAMONLY,
					StreamResponse = "^((?'value'-?\\d+)(\\.(?'id'\\d+))? ?)+"},
				new GraphQuery("", "", "K66(24)") { K66Val = 24, Type = GraphQueryType.STREAMONLY,
					StreamResponse = "^((?'value'-?\\d+)(\\.(?'id'\\d+))? ?)+"},
				new GraphQuery("", "", "K66(25)") { K66Val = 25, Type = GraphQueryType.STREAMONLY,
					StreamResponse = "^((?'value'-?\\d+)(\\.(?'id'\\d+))? ?)+"},
				new GraphQuery("", "", "K66(26)") { K66Val = 26, Type = GraphQueryType.STREAMONLY,
					StreamResponse = "^((?'value'-?\\d+)(\\.(?'id'\\d+))? ?)+"},
				new GraphQuery("", "", "K66(28)") { K66Val = 28, Type = GraphQueryType.STREAMONLY,
					StreamResponse = "^((?'value'-?\\d+)(\\.(?'id'\\d+))?[, ]?)+"},
				new GraphQuery("", "", "K66(29)") { K66Val = 29, Type = GraphQueryType.STREAMONLY,
					StreamResponse = "^((?'value'-?\\d+)(\\.(?'id'\\d+))? ?)+"}
			};

		//-----------------------------------------------------------------------
		// METHODS
		//-----------------------------------------------------------------------
		protected ConnectionObject() {
			// The constructor is protected because the class is abstract. The body does nothing,
			// so every field starts from its initializer and the status stays at the enum default
			// until a subclass sets it.
			return;
		}

		/// <summary>
		/// These are the transport operations that each concrete connection must supply; the event
		/// and status plumbing below does not depend on how they work.
		/// </summary>
		public abstract void close ();
		public abstract void send(string message);
		/// <summary>
		/// Works like send, with a timeout supplied by the caller; its unit and what happens on
		/// expiry are decided by the subclass.
		/// </summary>
		public abstract void sendWithTimeout(string message, int timeout);
		public abstract void sendRaw(byte[] data, int length);
		public abstract bool isOpen();
		public abstract void flushBuffer();
		
		/// <summary>
		/// Returns the stored value without asking the transport, so it reflects only the last
		/// setConnectionStatus call or a direct write by a subclass.
		/// </summary>
		public ConnectionStatus getConnectionStatus() {
			return _connectionStatus;
		}

		/// <summary>
		/// The null check skips raising when nobody listens. Handlers run synchronously on
		/// whichever thread the subclass calls this from, so handlers that touch UI controls must
		/// marshal to the UI thread themselves.
		/// </summary>
		protected void callDataReady(MessageEventArgs e) {
			if (dataReady != null) {
				dataReady.Invoke (this, e);
			}
		}

		/// <summary>
		/// Unlike the other raisers, this one also logs every message, even when no handler is
		/// attached.
		/// </summary>
		protected void callRawDataReady(MessageEventArgs e) {
			if (rawDataReady != null) {
				rawDataReady.Invoke (this, e);
            }
            // Escapes carriage return and line feed as visible backslash sequences so each
            // received message stays on one log line; "OK\r\n" is logged as Received: OK\r\n with
            // literal backslashes.
            string formatted = e.Message.Replace("\r", "\\r");
            formatted = formatted.Replace("\n", "\\n");
			if(Utility.logUpdate != null) {
                // The log entry is written after the handlers run, so a handler that throws
                // prevents it and the exception reaches the calling subclass.
                Utility.logUpdate.Invoke(this, new MessageEventArgs("Received: " + formatted));
            }
		}
		
		/// <summary>
		/// This raise for graph data is null-checked and writes no log entry.
		/// </summary>
		protected void callGraphDataReady(GraphMessageEventArgs e) {
			if (graphDataReady != null) {
				graphDataReady.Invoke (this, e);
			}
		}

		/// <summary>
		/// Same pattern for Modbus messages, also without logging.
		/// </summary>
		protected void callModbusDataReady(ModbusMessageEventArgs e) {
			if (modbusDataReady != null) {
				modbusDataReady.Invoke (this, e);
			}
		}

		/// <summary>
		/// The value is stored first, so a handler that calls getConnectionStatus already sees the
		/// new status.
		/// </summary>
		protected void setConnectionStatus( ConnectionStatus connectionStatus ) {
			_connectionStatus = connectionStatus;

			// When no one subscribes, both the event and the log entry are skipped, but the status
			// is still stored.
			if (ConnectionStatusChanged != null) {
				ConnectionStatusChanged (this, new ConnectionStatusChangedEventArgs (connectionStatus));
				if(Utility.logUpdate != null) {
					// The log text uses the enum member's name through ToString.
					Utility.logUpdate.Invoke(this, new MessageEventArgs("Connection Status: " 
					                                                    + connectionStatus.ToString()));
				}
			}
		}

		/// <summary>
		/// Points graphing at gq and enables it; a later call simply replaces the previous query.
		/// </summary>
		public void beginGraphing(GraphQuery gq) {
			_currentGraphQuery = gq;
			_graphingEnabled = true;
		}

		/// <summary>
		/// Clears both fields, which returns graphing to the state the object starts in.
		/// </summary>
		public void endGraphing() {
			_currentGraphQuery = null;
			_graphingEnabled = false;
		}
	}

}
