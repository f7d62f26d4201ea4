/*
 * Maps a three-byte proper-noun code to a name and back: the prefix byte 2 followed by a two-byte
 * key. The static constructor fills one two-way table that both directions use. Parse turns bytes
 * into a Noun, and Source rebuilds the bytes from the name.
 */
using System.Collections.Generic;
using TaltaTra.IO;
using TaltaTra.Utility;

namespace TaltaTra.Message
{
	/// <summary>
	/// 固有名詞を表すクラスです。
	/// </summary>
	public class Noun : Operand
	{
		/// <summary>
		/// 固有名詞を表すバイナリ列の先頭のバイトです。
		/// </summary>
		public static readonly byte Prefix;

		private static readonly BiDictionary<Bytes, string> dictionary;

		private readonly string name;

		/// <summary>
		/// 固有名詞のオブジェクトを構築します。
		/// </summary>
		/// <param name="name">名前</param>
		public Noun(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// バイナリ列から固有名詞を解析します。
		/// </summary>
		/// <param name="source">解析対象のバイナリ列</param>
		/// <returns>固有名詞、固有名詞でない場合はnull</returns>
		public static Noun Parse(ByteReader source)
		{
			// Noun ::= 02 XX XX
			if (source.Rest < 3 || source.Current != Prefix)
				return null;
			var key = new Bytes(source.Drop(1).Take(2).ToArray());
			// If any check fails, the reader stays where it was, so a caller can try another kind
			// at the same position.
			if (!dictionary.ContainsKey(key))
				return null;
			source.Skip(3);
			return new Noun(dictionary[key]);
		}

		/// <summary>
		/// 固有名詞の名前を取得します。
		/// </summary>
		public override string Text
		{
			get
			{
				return name;
			}
		}

		/// <summary>
		/// バイナリ列としての固有名詞を表すオブジェクトを取得します。
		/// </summary>
		public override IEnumerable<byte> Source
		{
			get
			{
				yield return Prefix;
				// Looks up the key by name, so 武将1.番号 is written back as 02 01 39.
				foreach (byte current in dictionary[name].Source)
				{
					yield return current;
				}
			}
		}

		/// <summary>
		/// 先頭の02に続く2バイトと名前の対応表です。
		/// </summary>
		static Noun()
		{
			Prefix = 2;
			dictionary = new BiDictionary<Bytes, string>();
			dictionary.Add(new Bytes(new byte[]
			{
				1,
				57
			}), "武将1.番号");
			dictionary.Add(new Bytes(new byte[]
			{
				2,
				57
			}), "武将2.番号");
		}
	}
}
