/*
 * Abstract operand exposing a byte form and a text form.
 */
using System.Collections.Generic;

namespace TaltaTra.Message {
    public abstract class Operand {
        public abstract IEnumerable<byte> Source { get; }
        public abstract string Text { get; }
    }
}
