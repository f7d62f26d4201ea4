using System;
using System.Collections.Generic;
using System.Linq;

namespace TaltaTra.IO
{
	/// <summary>
	/// バイトリーダーを表す型です。
	/// </summary>
	public class ByteReader
	{
		private readonly byte[] source;

		private readonly int offset;

		private readonly int length;

		/// <summary>
		/// 現在地を表すインデックスを表します。
		/// </summary>
		private int index = 0;

		/// <summary>
		/// バイトリーダーのオブジェクトを構築します。
		/// </summary>
		/// <param name="source">バイナリ列</param>
		public ByteReader(IEnumerable<byte> source)
		{
			this.source = source.ToArray<byte>();
			this.offset = 0;
			this.length = this.source.Length;
		}

		/// <summary>
		/// バイトリーダーのオブジェクトを構築します。
		/// </summary>
		/// <param name="source">バイナリ列</param>
		/// <param name="offset">バイナリ列の先頭からのバイト位置</param>
		/// <param name="length">バイト長</param>
		private ByteReader(byte[] source, int offset, int length)
		{
			this.source = source;
			this.offset = offset;
			this.length = length;
		}

		/// <summary>
		/// 任意の位置のバイトを取得します。
		/// </summary>
		/// <param name="i">先頭バイトからのオフセット</param>
		/// <returns>バイトの値</returns>
		public byte this[int i]
		{
			get
			{
				if (i < 0 || length <= i)
					throw new ArgumentOutOfRangeException();
				return source[offset + i];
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
		/// 読み込めるバイトの残り数を取得します。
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
		public bool AtEnd
		{
			get
			{
				return Rest == 0;
			}
		}

		/// <summary>
		/// 現在地のバイトを取得します。
		/// </summary>
		/// <exception cref="System.InvalidOperationException">終端に達している場合</exception>
		public byte Current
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
		/// <returns>進めた後に読み込めるバイトが残っているかどうか</returns>
		/// <exception cref="System.InvalidOperationException">終端に達している場合</exception>
		public bool Next()
		{
			if (AtEnd)
				throw new InvalidOperationException();
			index++;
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
		/// 読み込めるバイト列を配列に変換します。
		/// </summary>
		/// <returns>バイト列の配列</returns>
		public byte[] ToArray()
		{
			byte[] res = new byte[this.Rest];
			Array.Copy(source, offset + index, res, 0, this.Rest);
			return res;
		}

		/// <summary>
		/// 現在地から任意のバイト数のバイトリーダーを取得します。
		/// </summary>
		/// <param name="n">取得するバイトの長さ</param>
		/// <returns>新しいバイトリーダー</returns>
		/// <exception cref="System.ArgumentOutOfRangeException">引数nが負か不適切な値の場合</exception>
		public ByteReader Take(int n)
		{
			if (n < 0 || this.Rest < n)
				throw new ArgumentOutOfRangeException();
			return new ByteReader(source, offset + index, n);
		}

		/// <summary>
		/// 現在地から条件を満たす間のバイトを取得するようなバイトリーダーを返します。(takeUntilとは逆)
		/// </summary>
		/// <param name="f">引数にbyte型を取りbool型を返すメソッド</param>
		/// <returns>新しいバイトリーダー</returns>
		public ByteReader TakeWhile(Func<byte, bool> f)
		{
			int l = 0;
			while (l < Rest && f(this[index + l]))
				l++;
			return this.Take(l);
		}

		/// <summary>
		/// 現在地から条件を満たすバイトまでを取得するようなバイトリーダーを返します。(takeWhileとは逆)
		/// </summary>
		/// <param name="f">引数にbyte型を取りbool型を返すメソッド</param>
		/// <returns>新しいバイトリーダー</returns>
		public ByteReader TakeUntil(Func<byte, bool> f)
		{
			int l = 0;
			while (l < Rest && !f(this[index + l]))
				l++;
			if (l < Rest)
				l++;
			return this.Take(l);
		}

		/// <summary>
		/// 現在地からnバイト飛ばしたバイトリーダーを取得します。
		/// </summary>
		/// <param name="n">飛ばすバイトの長さ</param>
		/// <returns>新しいバイトリーダー</returns>
		/// <exception cref="System.ArgumentOutOfRangeException">引数nが負か不適切な値の場合</exception>
		public ByteReader Drop(int n)
		{
			if (n < 0 || this.Rest < n)
				throw new ArgumentOutOfRangeException();
			return new ByteReader(source, offset + index + n, Rest - n);
		}

		/// <summary>
		/// 現在地から条件を満たす間のバイトを飛ばしたバイトリーダーを返します。(dropUntilとは逆)
		/// </summary>
		/// <param name="f">引数にbyte型を取りbool型を返すメソッド</param>
		/// <returns>バイトリーダー</returns>
		public ByteReader DropWhile(Func<byte, bool> f)
		{
			return this.Drop(this.TakeWhile(f).Rest);
		}

		/// <summary>
		/// 現在地から条件を満たすバイトまでを飛ばしたバイトリーダーを返します。(dropWhileとは逆)
		/// </summary>
		/// <param name="f">引数にbyte型を取りbool型を返すメソッド</param>
		/// <returns>バイトリーダー</returns>
		public ByteReader DropUntil(Func<byte, bool> f)
		{
			return this.Drop(this.TakeUntil(f).Rest);
		}

		/// <summary>
		/// 現在地をその長さ分だけ進めます。
		/// </summary>
		/// <param name="n">進める量</param>
		public void Skip(int n)
		{
			if (n > this.Rest)
				throw new ArgumentOutOfRangeException();
			index = index + n;
		}

		/// <summary>
		/// 現在地からビッグエンディアンの16ビット整数を読み込み、その分だけ現在地を進めます。
		/// </summary>
		/// <returns>読み込んだ整数</returns>
		public short ShortOnBigEndian()
		{
			return (short)read(2, true);
		}

		/// <summary>
		/// 現在地からリトルエンディアンの16ビット整数を読み込み、その分だけ現在地を進めます。
		/// </summary>
		/// <returns>読み込んだ整数</returns>
		public short ShortOnLittleEndian()
		{
			return (short)read(2, false);
		}

		/// <summary>
		/// 現在地からビッグエンディアンの32ビット整数を読み込み、その分だけ現在地を進めます。
		/// </summary>
		/// <returns>読み込んだ整数</returns>
		public int IntOnBigEndian()
		{
			return read(4, true);
		}

		/// <summary>
		/// 現在地からリトルエンディアンの32ビット整数を読み込み、その分だけ現在地を進めます。
		/// </summary>
		/// <returns>読み込んだ整数</returns>
		public int IntOnLittleEndian()
		{
			return read(4, false);
		}

		/// <summary>
		/// 現在地からnバイトの整数を読み込み、その分だけ現在地を進めます。
		/// </summary>
		/// <param name="n">整数のバイト長</param>
		/// <param name="bigEndian">上位のバイトが先に並んでいるかどうか</param>
		/// <returns>読み込んだ整数</returns>
		private int read(int n, bool bigEndian)
		{
			byte[] bytes = this.Take(n).ToArray();
			int res = 0;
			for (int i = 0; i < n; i++)
				res = res << 8 | bytes[bigEndian ? i : n - 1 - i];
			Skip(n);
			return res;
		}
	}
}
