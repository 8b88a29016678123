/*
 * Holds a word starting with U and a digit. Inside a bank, compileTokens rebuilds it with a
 * numeric argument replaced by a constant name.
 */
using System;

namespace ObsaTia.Compilation
{
    class UFunction : Statement
    {
        String value { get; set; }
        public UFunction()
        {
        }

        public UFunction(String value, int index)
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
