/*
 * Token that always renders as '>'. Inside a bank, a minus sign following it joins the next
 * integer as a negative constant.
 */
using System;

namespace ObsaTia.Compilation
{
    class GreaterSign : Token
    {
        String value;
        public GreaterSign()
        {
            value = ">";
        }

        public GreaterSign(int index)
        {
            this.value = ">";
            this.index = index;
        }

        public override string toString()
        {
            return value;
        }
    }
}
