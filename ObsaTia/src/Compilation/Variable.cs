/*
 * Marker token for the var keyword. scanVar reads the name and parameter after it, and
 * compileTokens removes the statement through its delimiter.
 */
using System;

namespace ObsaTia.Compilation
{
    class Variable : Token
    {
        String value;
        public Variable()
        {
            value = "var";
        }
        public Variable(int index)
        {
            value = "var";
            this.index = index;
        }

        public override string toString()
        {

            return value;

        }
    }
}
