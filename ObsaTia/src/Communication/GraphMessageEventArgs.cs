/*
 * One parsed graph point: the parse loop passes the cleaned reply line, the integer from its value
 * group and a series id.
 */
using System;

namespace ObsaTia.Communication
{
    public class GraphMessageEventArgs : MessageEventArgs
    {
        private Int32 _value;
        private Int32 _seriesId; //We might have a quick motor query with two graphing channels.

        public Int32 SeriesId
        {
            get { return _seriesId; }
            set { _seriesId = value; }
        }

        public Int32 Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// In the stream path the series id defaults to 1, and several value captures are numbered
        /// 1, 2, 3 in order.
        /// </summary>
        public GraphMessageEventArgs(string message, Int32 value, Int32 seriesId)
        {
            Message = message;

            SeriesId = seriesId;
            Value = value;            
        }
    }
}
