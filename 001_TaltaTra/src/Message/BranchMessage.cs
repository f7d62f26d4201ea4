/*
 * Parses a branch message from a byte reader and turns it back into bytes. The format is a fixed
 * three-byte prefix, then a condition, then a true case and a false case. Each case is parsed by
 * trying alternative message kinds in turn. Source emits the same pieces in the same order that
 * Parse reads them.
 */
using System.Collections.Generic;
using TaltaTra.IO;

namespace TaltaTra.Message {
    public class BranchMessage : Message {
        private static readonly byte[] Prefix = new byte[] { 5, 5, 4 };

        public BranchMessage(
            Condition condition,
            Message trueCase,
            Message falseCase
        ) {
            this.condition = condition;
            this.trueCase = trueCase;
            this.falseCase = falseCase;
        }

        private readonly Condition condition;
        private readonly Message trueCase;
        private readonly Message falseCase;

        /// <summary>
        /// If the prefix doesn't match, this returns null without consuming input, so a caller can
        /// try another message kind at the same position. After a match, the condition and both
        /// cases are read in order.
        /// </summary>
        public static BranchMessage Parse(ByteReader source) {
            if (!check(source, Prefix)) return null;

            var condition = Condition.Parse(source);
            var firstCase = readTrueCase(source);
            var secondCase = readFalseCase(source);

            return new BranchMessage(condition, firstCase, secondCase);
        }

        private static Message readTrueCase(ByteReader source) {
            // Parse here is BranchMessage.Parse, so a nested branch is tried first, then jump and
            // text. Unlike the false case, a random message is not tried.
            Message message = Parse(source);
            if (message != null) return message;

            message = JumpMessage.Parse(source);
            if (message != null) return message;

            message = TextMessage.Parse(source);
            return message;
        }

        /// <summary>
        /// The false case also accepts a random message, tried after jump and before text; the
        /// first parser to return non-null wins.
        /// </summary>
        private static Message readFalseCase(ByteReader source) {
            Message message = Parse(source);
            if (message != null) return message;

            message = JumpMessage.Parse(source);
            if (message != null) return message;

            message = RandomMessage.Parse(source);
            if (message != null) return message;

            message = TextMessage.Parse(source);
            return message;
        }

        /// <summary>
        /// Yields bytes lazily by joining the prefix and each child's Source, in the same order
        /// Parse reads them.
        /// </summary>
        public override IEnumerable<byte> Source {
            get {
                foreach (byte part in Prefix) yield return part;

                foreach (byte part in condition.Source) yield return part;

                foreach (byte part in trueCase.Source) yield return part;

                foreach (byte part in falseCase.Source) yield return part;
            }
        }
    }
}
