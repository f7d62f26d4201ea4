/*
 * A non-empty byte sequence with value equality, so it can serve as a dictionary key compared by
 * its contents.
 */
using System;
using System.Collections.Generic;

namespace TaltaTra.Utility {
    public class Bytes : IEquatable<Bytes> {
        private readonly byte[] source;

        public Bytes(params byte[] source) {
            if (source.Length == 0) throw new ArgumentException();

            // Copies the argument, so later changes to the caller's array do not alter this value.
            this.source = new byte[source.Length];
            source.CopyTo(this.source, 0);
        }

        public IEnumerable<byte> Source {
            get {
                foreach (byte part in source) yield return part;
            }
        }

        public int Length {
            get { return source.Length; }
        }

        /// <summary>
        /// Two values are equal only when their lengths match and every byte matches position by
        /// position.
        /// </summary>
        public bool Equals(Bytes that) {
            if (source.Length != that.source.Length)
                return false;

            for (int index = 0; index < source.Length; index++)
                if (source[index] != that.source[index])
                    return false;

            return true;
        }

        public override bool Equals(object obj) {
            var that = obj as Bytes;
            if (that == null)
                return false;
            else
                return Equals(that);
        }

        /// <summary>
        /// Mixes only the first three bytes, one per byte lane; for example, {1, 2} gives 1 + (2
        /// &lt;&lt; 8) = 513. Sequences that share those bytes collide, but Equals still tells them
        /// apart because it compares every byte.
        /// </summary>
        public override int GetHashCode() {
            if (source.Length > 2)
                return source[0] + (source[1] << 8) + (source[2] << 16);
            else if (source.Length > 1)
                return source[0] + (source[1] << 8);
            else if (source.Length > 0)
                return source[0];
            else
                return 0;
        }
    }
}
