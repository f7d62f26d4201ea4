using System.Collections.Generic;
using System.Linq;
using System.Text;
using TaltaTra.IO;

namespace TaltaTra.Compression
{
	/// <summary>
	/// LS11形式の圧縮と展開を行うクラスです。
	/// </summary>
	/// <remarks>
	/// 整数はすべて32ビットのビッグエンディアンです。
	/// ヘッダ16バイト("LS11"と0が12バイト)、辞書256バイト、
	/// エントリ(圧縮後の長さ、展開後の長さ、ファイル先頭からの位置)の並びと終端の0、データの順に並びます。
	/// </remarks>
	public static class Ls11
	{
		private const int HeaderLength = 16;

		private const int DictionaryLength = 256;

		/// <summary>
		/// バイナリ列をLS11形式に圧縮します。
		/// </summary>
		/// <param name="source">圧縮するバイナリ列</param>
		/// <returns>一つのエントリを持つLS11形式のバイナリ列</returns>
		public static IEnumerable<byte> Encode(IEnumerable<byte> source)
		{
			byte[] bytes = source.ToArray();
			// Bytes that occur most often come first in the dictionary and so get the shortest
			// codes.
			int[] counts = new int[DictionaryLength];
			foreach (byte b in bytes)
				counts[b]++;
			byte[] dictionary = Enumerable.Range(0, DictionaryLength)
				.OrderByDescending(b => counts[b])
				.Select(b => (byte)b).ToArray();
			int[] codes = new int[DictionaryLength];
			for (int c = 0; c < DictionaryLength; c++)
				codes[dictionary[c]] = c;

			// A literal costs at most 16 bits and a copy of three bytes or more at most 66, so
			// three bytes per input byte always suffice.
			BitWriter bits = new BitWriter(bytes.Length * 3 + 1);
			for (int i = 0; i < bytes.Length; )
			{
				int distance = 0;
				int length = 0;
				for (int j = 0; j < i; j++)
				{
					int l = 0;
					while (i + l < bytes.Length && bytes[j + l] == bytes[i + l])
						l++;
					if (l > length)
					{
						length = l;
						distance = i - j;
					}
				}
				if (length < 3)
				{
					writeNumber(bits, codes[bytes[i]]);
					i++;
					continue;
				}
				writeNumber(bits, distance + 255);
				writeNumber(bits, length - 3);
				i += length;
			}
			byte[] data = bits.Result.ToArray();
			if (data.Length >= bytes.Length)
				data = bytes;

			int offset = HeaderLength + DictionaryLength + 16;
			ByteWriter writer = new ByteWriter(offset + data.Length);
			writer.Append(Encoding.ASCII.GetBytes("LS11"));
			writer.Append(new byte[HeaderLength - 4]);
			writer.Append(dictionary);
			writer.IntOnBigEndian(data.Length);
			writer.IntOnBigEndian(bytes.Length);
			writer.IntOnBigEndian(offset);
			writer.IntOnBigEndian(0);
			writer.Append(data);
			return writer.Result;
		}

		/// <summary>
		/// LS11形式のバイナリ列を展開します。
		/// </summary>
		/// <param name="source">LS11形式のバイナリ列</param>
		/// <returns>すべてのエントリを順に展開したバイナリ列</returns>
		public static IEnumerable<byte> Decode(IEnumerable<byte> source)
		{
			ByteReader file = new ByteReader(source);
			byte[] dictionary = file.Drop(HeaderLength).Take(DictionaryLength).ToArray();
			ByteReader entries = file.Drop(HeaderLength + DictionaryLength);
			List<byte> result = new List<byte>();
			for (int packed = entries.IntOnBigEndian(); packed != 0; packed = entries.IntOnBigEndian())
			{
				int unpacked = entries.IntOnBigEndian();
				int offset = entries.IntOnBigEndian();
				ByteReader data = file.Drop(offset).Take(packed);
				if (packed == unpacked)
				{
					result.AddRange(data.ToArray());
					continue;
				}
				BitReader bits = new BitReader(data.ToArray());
				int start = result.Count;
				while (result.Count - start < unpacked)
				{
					int n = readNumber(bits);
					if (n < DictionaryLength)
					{
						result.Add(dictionary[n]);
						continue;
					}
					// A copy may overlap what it writes, so it goes one byte at a time.
					int length = readNumber(bits) + 3;
					for (int i = 0; i < length; i++)
						result.Add(result[result.Count - (n - 255)]);
				}
			}
			return result;
		}

		/// <summary>
		/// k個の1と0に続くk+1ビットの値rで表される数値 2^(k+1) - 2 + r を書き込みます。
		/// </summary>
		/// <param name="bits">書き込み先</param>
		/// <param name="n">数値</param>
		private static void writeNumber(BitWriter bits, int n)
		{
			int k = 0;
			while (n >= (1 << (k + 2)) - 2)
				k++;
			int r = n - ((1 << (k + 1)) - 2);
			bits.Append(Enumerable.Repeat(true, k));
			bits.Append(false);
			for (int i = k; i >= 0; i--)
				bits.Append((r >> i & 1) != 0);
		}

		/// <summary>
		/// k個の1と0に続くk+1ビットの値rで表される数値 2^(k+1) - 2 + r を読み込みます。
		/// </summary>
		/// <param name="bits">読み込み元</param>
		/// <returns>数値</returns>
		private static int readNumber(BitReader bits)
		{
			int k = bits.TakeWhile(b => b).Rest;
			bits.Skip(k + 1);
			int r = 0;
			foreach (bool b in bits.Take(k + 1).ToArray())
				r = r << 1 | (b ? 1 : 0);
			bits.Skip(k + 1);
			return (1 << (k + 1)) - 2 + r;
		}
	}
}
