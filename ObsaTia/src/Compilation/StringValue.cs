/*
 * Holds a quoted string literal exactly as scan read it, quotation marks included. Its spaces and
 * tabs are stripped from the final output.
 */
using System;

namespace ObsaTia.Compilation
{
    class StringValue : Token
    {
        public String value;

        public StringValue()
        { }

        public StringValue(String value, int index)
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
