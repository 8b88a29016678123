/*
 * Abstract base of every token: a source position plus its output text.
 */
using System;

namespace ObsaTia.Compilation
{
    public abstract class Token
    {
        public int index;
        public abstract String toString();
    }
}
