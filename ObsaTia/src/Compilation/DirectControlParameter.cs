/*
 * Holds a word matched as _mop with optional digits and an optional dotted number; compile passes
 * its text through unchanged.
 */
using System;

namespace ObsaTia.Compilation
{
    class DirectControlParameter : Token
    {
        String value;

        public DirectControlParameter()
        {
        }

        public DirectControlParameter(String value, int index)
        {
            this.value = value;
            this.index = index;
        }
        public override String toString()
        {
            return value.ToString();
        }
    }
}
