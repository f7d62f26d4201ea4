/*
 * Reads and writes a random-choice message. It has a fixed five-byte prefix, then an ASCII digit
 * count, then that many text messages. Source writes the parts back in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TaltaTra.IO;

namespace TaltaTra.Message
{
    /// <summary>
    /// いずれかの文をランダムに選ぶ処理を表す
    /// </summary>
    public class RandomMessage : Message
    {
        /// <summary>
        /// 接頭辞列を表す
        /// </summary>
        private readonly static byte[] Prefix
            = new byte[] { 0x01, 0x53, 0x02, 0xCA, 0x25, };

        /// <summary>
        /// 選択肢の数を表す
        /// </summary>
        private readonly Number count;

        /// <summary>
        /// 選択肢の文を表す
        /// </summary>
        private readonly TextMessage[] choices;

        /// <summary>
        /// ランダム処理を生成する
        /// </summary>
        public RandomMessage(Number count, IEnumerable<TextMessage> choices)
        {
            this.count = count;
            this.choices = choices.ToArray();
        }

        /// <summary>
        /// バイト列からランダム処理を生成する
        /// </summary>
        public static RandomMessage Parse(ByteReader source)
        {
            // If the prefix check fails, the method returns null and reads no count or choices.
            if (!check(source, Prefix)) return null;
            var count = Number.Parse(source);
            // Once the prefix has matched, missing digits throw instead of returning null.
            if (count == null) throw new ArgumentException();
            // The digits decide how many choices are read. In 01 53 02 CA 25 31 B1 05 05 05, the
            // byte 31 means one choice, B1 05 05 05.
            var choices = new TextMessage[count.Value];
            for (var i = 0; i < choices.Length; i++)
                choices[i] = TextMessage.Parse(source);
            return new RandomMessage(count, choices);
        }

        public override IEnumerable<byte> Source
        {
            get
            {
                foreach (var b in Prefix) yield return b;
                // The count is kept as its parsed digits, so it is written back exactly as it was
                // read.
                foreach (var b in count.Source) yield return b;
                foreach (var choice in choices)
                    foreach (var b in choice.Source) yield return b;
            }
        }
    }
}
