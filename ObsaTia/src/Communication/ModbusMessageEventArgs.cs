/*
 * Carries received bytes: the serial link passes every byte read, the IP link a fixed-length
 * prefix chosen by the byte at index 5.
 */
using System;

namespace ObsaTia.Communication
{
    public class ModbusMessageEventArgs : EventArgs
    {
        private byte[] _data;
        public byte[] Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public ModbusMessageEventArgs(byte[] data)
        {
            _data = data;
        }

        public ModbusMessageEventArgs()
        {
        }
    }
}
