/*
 * Holds a user-chosen name. compileTokens replaces it with a #define value or a var parameter, and
 * throws if neither declares it.
 */
using System;

namespace ObsaTia.Compilation
{
    class UserDefinedVariable : Token
    {
        String name { get; set; }
        public UserDefinedVariable()
        { 
        }

        public UserDefinedVariable(String name, int index)
        {
            this.name = name;
            this.index = index;
        }

        public override string toString()
        {
            return name;
        }
    }
}
