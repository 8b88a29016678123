/*
 * This Token holds one string plus the inherited index; toString returns that string, or null when
 * built without arguments.
 */
using System;


namespace ObsaTia.Compilation {
    class LoopStartParameter : Token {
        public string value;

        public LoopStartParameter() {}

        public LoopStartParameter(string value, int index) {
            this.value = value;
            this.index = index;
        }

        public override String toString() {
            return value;
        }
    }
}
