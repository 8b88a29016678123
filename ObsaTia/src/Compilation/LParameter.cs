/*
 * Holds a word matched as l, optional digits and an optional dotted number. Like BParameter, it
 * opens a bank unless its text contains 100.
 */
using System;

namespace ObsaTia.Compilation
{
    class LParameter : Statement
    {
        public String value { get; set; }
        public LParameter()
        {
        }

        public LParameter(String value, int index)
        {
            this.value = value;
            this.index = index;
        }

        public override string toString()
        { 
            return value;
        }
    }
}
