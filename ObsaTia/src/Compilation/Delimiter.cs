/*
 * One-character separator token; scan uses '\0' for end of input, and each #define or var
 * statement must end at one.
 */
namespace ObsaTia.Compilation
{
    class Delimiter : Statement
    {
        char value;

        public Delimiter()
        {}

        public Delimiter(char value, int index)
        {
            this.value = value;
            this.index = index;
        }
        
        public override string toString()
        {
            return value.ToString();
        }
    }
}
