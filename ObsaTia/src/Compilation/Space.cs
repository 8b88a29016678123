/*
 * Token for one space or tab from the source. It always prints a single space, which compile later
 * strips from the output.
 */
using System;

namespace ObsaTia.Compilation
{
    class Space : Statement
    {
        String value;
        public Space()
        {
            value = " ";
        }
        public Space(int index)
        {
            value = " ";
            this.index = index;
        }

        public override string toString()
        {
            
            return value;

        }
    }
}
