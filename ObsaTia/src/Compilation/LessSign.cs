/*
 * Token that always renders as '<'. Inside a bank, a minus sign following it joins the next
 * integer as a negative constant.
 */
using System;

namespace ObsaTia.Compilation
{
    class LessSign : Token
    {
        String value;
        public LessSign()
        {
            value = "<";
        }

        public LessSign(int index)
        {
            this.value = "<";
            this.index = index;
        }

        public override string toString()
        {
            return value;
        }
    }
}
