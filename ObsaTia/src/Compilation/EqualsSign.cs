/*
 * Token that always renders as '='. scanDefine uses it to reject assignment to a #define name, and
 * a bank minus after it becomes negative.
 */
using System;

namespace ObsaTia.Compilation
{
    class EqualsSign : Token
    {
        String value;
        public EqualsSign()
        {
            value = "=";
        }

        public EqualsSign(int index)
        {
            this.value = "=";
            this.index = index;
        }

        public override string toString()
        {
            return value;
        }
    }
}
