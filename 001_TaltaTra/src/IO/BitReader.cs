using System;
using System.Collections.Generic;
using System.Linq;

namespace TaltaTra.IO
{
	/// <summary>
	/// ビットリーダーを表す型です。
	/// </summary>
	public class BitReader
	{
		private readonly byte[] source;

		private readonly int offset;

		private readonly int length;

		/// <summary>
		/// 現在地を表すインデックスを表します。
		/// </summary>
		private int index = 0;

		/// <summary>
		/// ビットリーダーのオブジェクトを構築します。
		/// </summary>
		/// <param name="source">バイナリ列</param>
		public BitReader(IEnumerable<byte> source)
		{
			this.source = source.ToArray<byte>();
			this.offset = 0;
			this.length = this.source.Length * 8;
		}

		/// <summary>
		/// ビットリーダーのオブジェクトを構築します。
		/// </summary>
		/// <param name="source">バイナリ列</param>
		/// <param name="offset">バイナリ列の先頭からのビット位置</param>
		/// <param name="length">ビット長</param>
		private BitReader(byte[] source, int offset, int length)
		{
			this.source = source;
			this.offset = offset;
			this.length = length;
		}

		/// <summary>
		/// 任意の位置のビットを取得します。
		/// </summary>
		/// <param name="i">先頭ビットからのオフセット</param>
		/// <returns>ビットの値</returns>
		public bool this[int i]
		{
			get
			{
				if (i < 0 || length <= i)
					throw new ArgumentOutOfRangeException();
				// Bits are read MSB first within each byte; offset + i = 10 reads byte 1 with mask
				// 0x80 >> 2 = 0x20.
				return (source[(offset + i) / 8] & 0x80 >> (offset + i) % 8) != 0;
			}
		}

		/// <summary>
		/// 現在地を取得します。
		/// </summary>
		public int Index
		{
			get
			{
				return index;
			}
		}

		/// <summary>
		/// 読み込めるビットの残り数を取得します。
		/// </summary>
		public int Rest
		{
			get
			{
				return length - Index;
			}
		}

		/// <summary>
		/// 現在地が終端に達しているかどうかを取得します。
		/// </summary>
		/// <remarks>長さが0のビットリーダーを使用することは不正な操作とみなします。</remarks>
		public bool AtEnd
		{
			get
			{
				return Rest == 0;
			}
		}

		/// <summary>
		/// 現在地のビットを取得します。
		/// </summary>
		/// <exception cref="System.InvalidOperationException">終端に達している場合</exception>
		/// <remarks>長さが0のビットリーダーを使用することは不正な操作とみなします。</remarks>
		public bool Current
		{
			get
			{
				if (AtEnd)
					throw new InvalidOperationException();
				return this[index];
			}
		}

		/// <summary>
		/// 現在地を進めます。
		/// </summary>
		/// <exception cref="System.InvalidOperationException">終端に達している場合</exception>
		/// <remarks>長さが0のビットリーダーを使用することは不正な操作とみなします。</remarks>
		public bool Next()
		{
			if (AtEnd)
				throw new InvalidOperationException();
			index++;
			// Returns whether bits remain after advancing, so a read loop can stop once this is
			// false.
			return !AtEnd;
		}

		/// <summary>
		/// 現在地を先頭に戻します。
		/// </summary>
		public void Reset()
		{
			index = 0;
		}

		/// <summary>
		/// 読み込めるビット列をビット列の配列に変換します。
		/// </summary>
		/// <returns>bool型で表現されたビット列の配列</returns>
		public bool[] ToArray()
		{
			bool[] res = new bool[this.Rest];
			// The indexer is relative to offset, so index + i reaches the unread bits of this view
			// only.
			for (int i = 0; i < this.Rest; i++)
				res[i] = this[index + i];
			return res;
		}

		/// <summary>
		/// 現在地から任意のビット数のビットリーダーを取得します。
		/// </summary>
		/// <param name="n">取得するビットの長さ</param>
		/// <returns>新しいビットリーダー</returns>
		/// <exception cref="System.ArgumentOutOfRangeException">引数nが負か不適切な値の場合</exception>
		public BitReader Take(int n)
		{
			if (n < 0 || this.Rest < n)
				throw new ArgumentOutOfRangeException();
			// The new reader shares the same array and only moves the start offset, so nothing is
			// copied and its index begins at 0.
			return new BitReader(source, offset + index, n);
		}

		/// <summary>
		/// 現在地から条件を満たす間のビットを取得するようなビットリーダーを返します。(takeUntilとは逆)
		/// </summary>
		/// <param name="f">引数にbool型を取りbool型を返すメソッド</param>
		/// <returns>新しいビットリーダー</returns>
		public BitReader TakeWhile(Func<bool, bool> f)
		{
			int l = 0;
			while (l < Rest && f(this[index + l]))
				l++;
			return this.Take(l);
		}

		/// <summary>
		/// 現在地から条件を満たすビットまでを取得するようなビットリーダーを返します。(takeWhileとは逆)
		/// </summary>
		/// <param name="f">引数にbool型を取りbool型を返すメソッド</param>
		/// <returns>新しいビットリーダー</returns>
		public BitReader TakeUntil(Func<bool, bool> f)
		{
			int l = 0;
			while (l < Rest && !f(this[index + l]))
				l++;
			if (l < Rest)
				l++;
			return this.Take(l);
		}

		/// <summary>
		/// 現在地からnビット飛ばしたビットリーダーを取得します。
		/// </summary>
		/// <param name="n">飛ばすビットの長さ</param>
		/// <returns>新しいビットリーダー</returns>
		/// <exception cref="System.ArgumentOutOfRangeException">引数nが負か不適切な値の場合</exception>
		public BitReader Drop(int n)
		{
			if (n < 0 || this.Rest < n)
				throw new ArgumentOutOfRangeException();
			// The new reader starts n bits past the current position and covers the rest; this
			// reader's index does not change.
			return new BitReader(source, offset + index + n, Rest - n);
		}

		/// <summary>
		/// 現在地から条件を満たす間のビットを飛ばしたビットリーダーを返します。(dropUntilとは逆)
		/// </summary>
		/// <param name="f">引数にbool型を取りbool型を返すメソッド</param>
		/// <returns>ビットリーダー</returns>
		public BitReader DropWhile(Func<bool, bool> f)
		{
			return this.Drop(this.TakeWhile(f).Rest);
		}

		/// <summary>
		/// 現在地から条件を満たすビットまでを飛ばしたビットリーダーを返します。(dropWhileとは逆)
		/// </summary>
		/// <param name="f">引数にbool型を取りbool型を返すメソッド</param>
		/// <returns>ビットリーダー</returns>
		public BitReader DropUntil(Func<bool, bool> f)
		{
			return this.Drop(this.TakeUntil(f).Rest);
		}

		/// <summary>
		/// 現在地をその長さ分だけ進めます。
		/// </summary>
		/// <param name="n">進める量</param>
		public void Skip(int n)
		{
			// A negative n is not rejected here, so Skip can move the position backwards, unlike
			// Take and Drop.
			if (n > this.Rest)
				throw new ArgumentOutOfRangeException();
			index = index + n;
		}
	}
}
