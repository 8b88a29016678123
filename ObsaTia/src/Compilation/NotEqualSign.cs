/*
 * Token that renders as a single '!'. Scan makes one for each '!', so "!=" yields it followed by
 * an EqualsSign.
 */
using System;

namespace ObsaTia.Compilation
{
    class NotEqualSign : Token
    {
        String value;
        public NotEqualSign()
        {
            value = "!";
        }
        public NotEqualSign(int index)
        {
            value = "!";
            this.index = index;
        }

        public override string toString()
        {
            return value;
        }
    }
}
