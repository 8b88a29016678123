/*
 * Holds a whole word containing "||", such as "a||b", exactly as scanned. The one-argument
 * constructor leaves the index at zero.
 */
using System;

namespace ObsaTia.Compilation
{
    class OrStatement : Token
    {
        String value;
        public OrStatement(String value)
        {
            this.value = value;
        }
        public OrStatement(String value, int index)
        {
            this.index = index;
            this.value = value;
        }

        public override string toString()
        {

            return value;

        }
    }
}
