/*
 * Stores a text value and source position given to its constructor and prints the value unchanged;
 * the parameterless constructor leaves the value null.
 */
using System;

namespace ObsaTia.Compilation
{
    class VParameter : Statement
    {
        String value { get; set; }
        public VParameter()
        {
        }

        public VParameter(String value, int index)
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
