/*
 * Holds a word matched as "end" with optional digits and dotted number. compileTokens and scanVar
 * treat it as closing the current bank.
 */
using System;

namespace ObsaTia.Compilation
{
    class EndParameter : Token
    {
        String value;

        public EndParameter()
        {
        }

        public EndParameter(String value, int index)
        {
            this.value = value;
            this.index = index;
        }
        public override String toString()
        {
            return value.ToString();
        }
    }
}
