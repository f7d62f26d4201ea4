/*
 * Packs boolean values into a fixed-size byte array, most significant bit first, and exposes only
 * the bytes that writing has reached. Append advances a shared bit cursor, and the indexer and
 * Result both limit their output to the bytes that cursor has touched.
 */
using System;
using System.Collections.Generic;

namespace TaltaTra.IO
{
    /// <summary>
    /// ビット単位で書き込みを行う
    /// </summary>
    public class BitWriter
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
        public BitWriter(int n)
        {
            // Capacity is n*8 bits, and the array starts zeroed, so writing false only moves the
            // cursor.
            destination = new byte[n];
        }

        /// <summary>
        /// インデックスを取得する
        /// </summary>
        public int Index { get { return index; } }

        /// <summary>
        /// バイト列を取得する
        /// </summary>
        public byte this[int i]
        {
            get
            {
                // Only bytes holding a written bit can be read: after 10 bits, (10+7)/8 = 2, so
                // only indices 0 and 1 are allowed.
                if (i < 0 || ((index + 7) / 8) <= i)
                    throw new ArgumentOutOfRangeException();
                return destination[i];
            }
        }

        /// <summary>
        /// 一つの真偽値を追加する
        /// </summary>
        public void Append(bool b)
        {
            if (IsFull) throw new OverflowException();
            // For example, bit 10 goes into byte 1 with mask 0x80 >> 2 = 0x20.
            if (b) destination[index / 8]
                    = (byte)(destination[index / 8] | (0x80 >> (index % 8)));
            ++index;
        }

        /// <summary>
        /// 複数の真偽値を一度に追加する
        /// </summary>
        public void Append(IEnumerable<bool> bs)
        {
            foreach (var b in bs) Append(b);
        }

        /// <summary>
        /// 書き込んだ結果を取得する
        /// </summary>
        public IEnumerable<byte> Result
        {
            get
            {
                var n = (index + 7) / 8;
                for (var i = 0; i < n; ++i)
                    yield return destination[i];
            }
        }

        /// <summary>
        /// 書き込みが終了しているか
        /// </summary>
        public bool IsFull { get { return index == destination.Length * 8; } }
    }
}
