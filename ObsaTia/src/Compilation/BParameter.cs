/*
 * Holds a word that scan matched as b, optional digits and an optional dotted number; it prints
 * unchanged and can open a bank.
 */
using System;

namespace ObsaTia.Compilation
{
    class BParameter : Statement
    {
        String value;

        public BParameter()
        {
        }

        public BParameter(String value, int index)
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
