/*
 * Token that always renders as "&&"; scan creates it with the position of the second ampersand.
 */
using System;

namespace ObsaTia.Compilation
{
    class AndSign : Token
    {
        String value;
        public AndSign()
        {
            value = "&&";
        }

        public AndSign(int index)
        {
            value = "&&";
            this.index = index;
        }

        public override string toString()
        {
            return value;
        }
    }
}
