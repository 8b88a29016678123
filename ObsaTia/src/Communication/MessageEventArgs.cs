/*
 * Carries one text message to event listeners; the parse loops send each complete reply line with
 * a newline appended.
 */
using System;

namespace ObsaTia.Communication
{
    public class MessageEventArgs : EventArgs
    {
        private String _message;
        public String Message
        {
            get { return _message; }
            set { _message = value; }
        }

        public MessageEventArgs(String message)
        {
            _message = message;
        }

        public MessageEventArgs()
        {
        }


    }
}
