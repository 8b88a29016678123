/*
 * This Token holds a string and an index; toString returns the string unchanged, or null without
 * arguments.
 */
using System;


namespace ObsaTia.Compilation {
    class Query : Token {
        public string value;

        public Query() {}

        public Query(string value, int index) {
            this.value = value;
            this.index = index;
        }

        public override String toString() {
            return value;
        }
    }
}
