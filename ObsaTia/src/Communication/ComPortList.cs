/*
 * Keeps a bindable list of serial port names in step with the ports the system reports. The
 * constructor starts a background thread that, every _updateDelay milliseconds, adds newly
 * reported ports and drops one vanished port. On any change it raises ComListUpdate with the live
 * list and sends a comma-separated summary to Utility.logUpdate. Dispose only clears the loop
 * flag, so the thread stops after its current sleep.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System;
using System.IO.Ports;
using System.Threading;

/*
 * Maintains list of com ports (serial)currently in system.
 * releveant variables: updateDelay
 * functins: ComListUpdate
 */
namespace ObsaTia.Communication {

	public class ComList : IDisposable {
		// packageQueue handling
		private BindingList<String> _comList = new BindingList<String>();
		private volatile bool _comThreadFlag = true;
		public event EventHandler<ComUpdateEventArgs> ComListUpdate;

		int _updateDelay = 1000;

		public ComList() {
			// Polling begins as soon as the object exists, and as a background thread it does not
			// keep the process alive.
			Thread comThread = new Thread (new ThreadStart (updateComs));
			comThread.IsBackground = true;
			comThread.Start ();
		}

		/// <summary>
		/// Zero or negative values are ignored, keeping the previous delay.
		/// </summary>
		public void setUpdateDelay(int ms) {
			if (ms > 0) {
				_updateDelay = ms;
			}
		}

		public void Dispose() {
			_comThreadFlag = false;
		}

		public BindingList<String> getComList() {
			return _comList;
		}

		public List<String> getPortList() {
			List<string> thePortList = new List<string>();
			try {
				for (int i = 0; i < SerialPort.GetPortNames().Length; i++) {
					thePortList.Add (SerialPort.GetPortNames () [i]);
				}
			} catch { ;}

			return thePortList;
		}

		delegate void addPortDelegate(string s);
		delegate void removePortDelegate (string s);

		void updateComs() { 
			bool comListChanged = false;
			while (_comThreadFlag) {
				// Add new serial ports to list
				foreach (string s in getPortList()) {
					if (!_comList.Contains (s)) {
						_comList.Add(s);
						comListChanged = true;
					}
				}

				// Remove old serial ports from list
				string removePort = string.Empty;
				foreach (string s in _comList) {
					if (!getPortList().Contains (s)) {
						removePort = s;
					}
				}

				// Only the last stale name found in a pass is removed, so if two ports vanish at
				// once the second one goes on the next pass.
				if (_comList.Contains (removePort)) {
					_comList.Remove(removePort);
					comListChanged = true;
				}

				// The flag is cleared only inside this block, so a change seen while nobody is
				// subscribed is still reported on a later pass once a handler attaches.
				if (ComListUpdate != null & comListChanged) {
					ComListUpdate.Invoke(this, new ComUpdateEventArgs(_comList));
					string updateText = "COMs updated: ";
					if (_comList.Count > 0) {
						foreach(string s in _comList) {
							updateText += s;
							// Adds ", " after every name but the last, giving for example "COMs
							// updated: COM1, COM3".
							if (_comList.IndexOf(s) != _comList.Count-1) {
								updateText += ", ";
							}
						}
					} else {
						updateText += "No COMs found.";
					}

					if(Utility.logUpdate != null) {
						Utility.logUpdate.Invoke(this, new MessageEventArgs(updateText));
					}

					comListChanged = false;
				}

				Thread.Sleep (_updateDelay);
			}
			
		}
	}

	public class ComSearchUpdateEventArgs : EventArgs
	{
		ComBaud _currentComBaud;

		public ComBaud CurrentComBaud
		{set{_currentComBaud = value;}get{return _currentComBaud;}}

		public ComSearchUpdateEventArgs(ComBaud comBaud)
		{_currentComBaud = comBaud;}
	}

	public class ComUpdateEventArgs : EventArgs
	{
		BindingList<String> _ports;

		public BindingList<String> Ports
		{set{_ports = value;}get{return _ports;}}

		public ComUpdateEventArgs(BindingList<String> ports)
		{_ports = ports;}
	}

}
