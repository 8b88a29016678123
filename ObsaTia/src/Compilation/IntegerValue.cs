/*
 * Integer literal token, made by scan or by #define substitution. It prints its value in decimal,
 * with a leading minus when negative.
 */
namespace ObsaTia.Compilation
{
    class IntegerValue : Token
    {
        int value { get; set; }

        public IntegerValue()
        { }

        public IntegerValue(int value, int index)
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
