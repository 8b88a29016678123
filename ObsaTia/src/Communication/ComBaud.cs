/*
 * Pairs a port name with a baud rate, as findMotors tries each one and reports the ones that
 * answer.
 */
using System;

namespace ObsaTia.Communication
{
    public class ComBaud
    {
        public string com;
        public Int32 baud;

        public ComBaud()
        {

        }

        public ComBaud(string comPort, Int32 baudRate)
        {
            com = comPort;
            baud = baudRate;
        }

        public override string ToString()
        {
            // COM3 and 9600 give COM3:9600.
            return com + ":" + baud;
        }


    }
}
