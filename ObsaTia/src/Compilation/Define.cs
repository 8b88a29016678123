/*
 * Marker token for the #define keyword. scanDefine reads the declaration after it, and
 * compileTokens removes the statement through its delimiter.
 */
using System;

namespace ObsaTia.Compilation
{
    class Define : Token
    {
        String value;
        public Define()
        {
            value = "#define";
        }
        public Define(int index)
        {
            value = "#define";
            this.index = index;
        }

        public override string toString()
        {

            return value;

        }
    }
}
