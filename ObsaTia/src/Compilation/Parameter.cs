/*
 * Holds a parameter name such as N3 or N1.2, whether scanned, taken from a var declaration, or
 * generated for a bank constant.
 */
using System;

namespace ObsaTia.Compilation
{
    class Parameter : Statement
    {

        public String value { get; set; }
        public Parameter()
        { 
        }

        public Parameter(String value, int index)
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
