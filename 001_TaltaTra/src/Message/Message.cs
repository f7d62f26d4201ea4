/*
 * Base type for messages: each one gives its byte form through Source, and the static Parse turns
 * raw bytes into the first message kind that recognizes them.
 */
using System.Collections.Generic;
using System.Linq;
using TaltaTra.IO;
using TaltaTra.Utility;

namespace TaltaTra.Message {
    public abstract class Message {
        public abstract IEnumerable<byte> Source { get; }

        /// <summary>
        /// Compares the expected bytes with those at the reader's current index without moving it,
        /// and skips past them only on a full match.
        /// </summary>
        protected static bool check(ByteReader source, byte[] expected) {
            for (var byteIndex = 0; byteIndex < expected.Length; byteIndex++) {
                if (expected[byteIndex] != source[source.Index + byteIndex])
                    return false;
            }
            source.Skip(expected.Length);
            return true;
        }

        public static Message Parse(IEnumerable<byte> source) {
            var reader = new ByteReader(source.ToArray());
            Message result;

            // Kinds are tried in order: branch, random, text; jump is not tried at this level.
            result = BranchMessage.Parse(reader);
            if (result != null) return result;

            result = RandomMessage.Parse(reader);
            if (result != null) return result;

            result = TextMessage.Parse(reader);
            return result;
        }
    }
}
