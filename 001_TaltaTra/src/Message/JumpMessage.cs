/*
 * Represents a jump to a 16-bit address and converts it to and from bytes: a fixed two-byte
 * prefix, the address in little-endian order, then a fixed three-byte suffix. Parse and Source
 * share the same prefix and suffix arrays.
 */
using System;
using System.Collections.Generic;
using TaltaTra.IO;

namespace TaltaTra.Message
{
    /// <summary>
    /// ジャンプ処理を表す
    /// </summary>
    public class JumpMessage : Message
    {
        /// <summary>
        /// 接頭辞列を表す
        /// </summary>
        private readonly static byte[] Prefix
            = new byte[] { 0x01, 0x4A, };

        /// <summary>
        /// 接尾辞列を表す
        /// </summary>
        private readonly static byte[] Suffix
            = new byte[] { 0x05, 0x05, 0x05, };

        /// <summary>
        /// 移動先のアドレスを表す
        /// </summary>
        public readonly short Address;

        /// <summary>
        /// 移動処理を生成する
        /// </summary>
        public JumpMessage(short address)
        {
            Address = address;
        }

        /// <summary>
        /// バイト列から移動処理を生成する
        /// </summary>
        public static JumpMessage Parse(ByteReader source)
        {
            // A missing prefix returns null instead of throwing, but a missing suffix after the
            // address throws.
            if (!check(source, Prefix)) return null;
            var address = source.ShortOnLittleEndian();
            if (!check(source, Suffix)) throw new ArgumentException();
            return new JumpMessage(address);
        }

        public override IEnumerable<byte> Source
        {
            get
            {
                foreach (var b in Prefix) yield return b;
                // The low byte comes first, so 0x1234 gives 0x34 then 0x12. A negative address
                // keeps its two's-complement bytes, because the cast keeps only the low 8 bits.
                yield return (byte)(Address & 0xFF);
                yield return (byte)(Address >> 8);
                foreach (var b in Suffix) yield return b;
            }
        }
    }
}
