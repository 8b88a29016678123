/*
 * Accumulates a comment's text, including its opening and closing marks, in a public StringBuilder
 * that scan extends one character at a time. Scan also reads its first character to rebuild a lone
 * slash, and compileTokens drops these tokens.
 */
using System;
using System.Linq;
using System.Text;

namespace ObsaTia.Compilation
{
    class Comment : Token
    {
        public StringBuilder value;
        
        public Comment()
        {
            value = new StringBuilder();
        }

        public Comment(String value, int index)
        {
            this.value = new StringBuilder();
            this.value.Append(value);
            this.index = index;
        }

        public void append(String comment)
        {
            value.Append(comment);
        }
        public void append(char character)
        {
            value.Append(character);
        }

        public override string toString()
        {
            return value.ToString();
        }
    }
}
