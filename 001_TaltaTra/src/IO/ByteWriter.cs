/*
 * Fills a byte array whose size is fixed at construction from the front and returns only the bytes
 * written so far. Integers pass through write, which splits them into bytes in either order and
 * hands each one to the single-byte Append, so every byte is checked against the capacity.
 */
using System;
using System.Collections.Generic;

namespace TaltaTra.IO
{
    /// <summary>
    /// バイト単位で書き込みを行う
    /// </summary>
    public class ByteWriter
    {
        /// <summary>
        /// 書き込み先のデータ
        /// </summary>
        private readonly byte[] destination;

        /// <summary>
        /// 現在のインデックス
        /// </summary>
        private int index = 0;

        /// <summary>
        /// 書き込みデータを生成する
        /// </summary>
        public ByteWriter(int n)
        {
            // The array never grows, so the caller must size it for everything it will append.
            destination = new byte[n];
        }

        /// <summary>
        /// 一つのバイトを追加する
        /// </summary>
        public void Append(byte b)
        {
            // Appending to a full array throws OverflowException and keeps the bytes already
            // written.
            if (index == destination.Length) throw new OverflowException();
            destination[index++] = b;
        }

        /// <summary>
        /// 複数のバイトを一度に追加する
        /// </summary>
        public void Append(IEnumerable<byte> bs)
        {
            foreach (var b in bs) Append(b);
        }

        /// <summary>
        /// ビッグエンディアンの16ビット整数を追加する
        /// </summary>
        public void ShortOnBigEndian(short n)
        {
            write(n, 2, true);
        }

        /// <summary>
        /// リトルエンディアンの16ビット整数を追加する
        /// </summary>
        public void ShortOnLittleEndian(short n)
        {
            write(n, 2, false);
        }

        /// <summary>
        /// ビッグエンディアンの32ビット整数を追加する
        /// </summary>
        public void IntOnBigEndian(int n)
        {
            write(n, 4, true);
        }

        /// <summary>
        /// リトルエンディアンの32ビット整数を追加する
        /// </summary>
        public void IntOnLittleEndian(int n)
        {
            write(n, 4, false);
        }

        /// <summary>
        /// 整数の下位からlengthバイトを追加する
        /// </summary>
        private void write(int n, int length, bool bigEndian)
        {
            // Keeps the low length bytes of n, so 0x01020304 is written as 01 02 03 04 big-endian
            // and 04 03 02 01 little-endian. A short of -2 keeps only FF FE.
            for (var i = 0; i < length; ++i)
                Append((byte)(n >> 8 * (bigEndian ? length - 1 - i : i)));
        }

        /// <summary>
        /// 書き込んだ結果を取得する
        /// </summary>
        public IEnumerable<byte> Result
        {
            get
            {
                // This runs lazily and reads index when it is enumerated, so trailing unwritten
                // zeros never appear.
                for (var i = 0; i < index; ++i)
                    yield return destination[i];
            }
        }
    }
}
