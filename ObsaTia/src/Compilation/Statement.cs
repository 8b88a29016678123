/*
 * Base for several token types that override toString. Its own text is a private StringBuilder
 * filled only by the string constructor.
 */
using System;
using System.Linq;
using System.Text;

namespace ObsaTia.Compilation
{
    class Statement : Token
    {
        StringBuilder value;
        public Statement()
        { }

        public Statement(String statement)
        {
            value = new StringBuilder();
            value.Append(statement);
        }

        public override string toString()
        {
            return value.ToString();
        }
    }
}
