/*
 * A Token subclass that pairs a string with Token's index; toString returns the string, which is
 * null after the empty constructor.
 */
using System;


namespace ObsaTia.Compilation {
    class LoopEndParameter : Token {
        public string value;

        public LoopEndParameter() {}

        public LoopEndParameter(string value, int index) {
            this.value = value;
            this.index = index;
        }

        public override String toString() {
            return value;
        }
    }
}
