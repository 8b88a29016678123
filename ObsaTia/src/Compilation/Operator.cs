/*
 * A Token that wraps one char and an index; toString gives a one-character string, '\0' after the
 * empty constructor.
 */
using System;


namespace ObsaTia.Compilation {
    class Operator : Token {
        public char value;

        public Operator() {}

        public Operator(char value, int index) {
            this.value = value;
            this.index = index;
        }

        public override String toString() {
            return value.ToString();
        }
    }
}
