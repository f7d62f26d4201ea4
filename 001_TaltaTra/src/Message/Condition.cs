using System;
using System.Collections.Generic;
using TaltaTra.IO;
using TaltaTra.Utility;

namespace TaltaTra.Message
{
	/// <summary>
	/// 条件式を表すクラスです。
	/// </summary>
	public class Condition
	{
		private static readonly byte OperaterPrefix;

		private static readonly BiDictionary<Bytes, Operater> dictionary;

		private readonly Operand left;

		private readonly Operater? ope;

		private readonly Operand right;

		/// <summary>
		/// 演算式のオブジェクトを構築します。
		/// </summary>
		/// <param name="left">左辺</param>
		/// <param name="ope">関係演算子</param>
		/// <param name="right">右辺</param>
		public Condition(Operand left, Operater ope, Operand right)
		{
			this.left = left;
			this.ope = ope;
			this.right = right;
		}

		/// <summary>
		/// 右辺を持たない条件式のオブジェクトを構築します。
		/// </summary>
		/// <param name="left">オペランド</param>
		public Condition(Operand left)
		{
			this.left = left;
			ope = null;
			right = null;
		}

		/// <summary>
		/// バイナリ列から条件式を解析します。
		/// </summary>
		/// <param name="source">解析対象のバイナリ列</param>
		/// <returns>条件式</returns>
		public static Condition Parse(ByteReader source)
		{
			/*
			 * Condition ::= Operand
			 * Condition ::= Operand Operater Operand
			 * Operand ::= Noun
			 * Operand ::= Number
			 * Operater ::= 04 3D
			 * Operater ::= 04 3D 25
			 * Operater ::= 04 7D
			 * Operater ::= 04 7D 25
			 * Operater ::= 04 7B
			 * Operater ::= 04 7B 25
			 * 
			 * $Condition ::= $Operand $?Operand-Right
			 * $?Operand-Right ::= $Nothing
			 * $?Operand-Right ::= $Operater $Operand
			 * $Operater ::= "=" | "≠" | "＞" | "＜=" | "＜" | "＞="
			 * $Operater ::= "04" "3D" | "04" "3D" "25" | "04" "7D" | "04" "7D" "25" | "04" "7B" | "04" "7B" "25"
			 */
			Operand left = readOperand(source);
			// An operator always begins with byte 04, so any other next byte means the condition
			// has no right side and parsing stops after the left operand.
			if (!source.AtEnd && source.Current == OperaterPrefix)
			{
				Operater operater = readOperater(source);
				Operand right = readOperand(source);
				return new Condition(left, operater, right);
			}
			return new Condition(left);
		}

		/// <summary>
		/// バイナリ列からオペランドを読み込みます。
		/// </summary>
		/// <param name="source">バイナリ列</param>
		/// <returns>オペランド</returns>
		/// <exception cref="System.ArgumentException">バイナリ形式が不正です</exception>
		private static Operand readOperand(ByteReader source)
		{
			// Noun is tried before Number, so a byte sequence both could accept is read as a Noun;
			// when neither matches, ArgumentException is thrown.
			Operand operand = Noun.Parse(source);
			if (operand != null)
				return operand;
			operand = Number.Parse(source);
			if (operand != null)
				return operand;
			throw new ArgumentException();
		}

		/// <summary>
		/// バイナリ列から関係演算子を読み込みます。
		/// </summary>
		/// <param name="source">バイナリ列</param>
		/// <returns>関係演算子</returns>
		/// <exception cref="System.ArgumentException">バイナリ形式が不正です</exception>
		private static Operater readOperater(ByteReader source)
		{
			// 関係演算子を表すバイナリ列の先頭は04でなければならない
			if (source.Current != OperaterPrefix)
				throw new ArgumentException();
			source.Skip(1);
			// 先頭の04を除いたバイナリ列の長さが2ならば末尾が25のものが辞書に存在すると期待される
			// 先頭の04を除いたバイナリ列の長さが1ならば04 3D or 04 7D or 04 7B であると期待される
			for (int i = 2; i >= 1; i--)
			{
				// The two-byte form is tried first so that 3D 25 becomes NotEqual instead of Equal
				// followed by a stray 25; Take only looks ahead, and the reader is advanced only
				// on a match.
				var cur = new Bytes(source.Take(i).ToArray());
				if (dictionary.ContainsKey(cur))
				{
					source.Skip(cur.Length);
					return dictionary[cur];
				}
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// バイナリ列としての条件式を表すオブジェクトを取得します。
		/// </summary>
		public IEnumerable<byte> Source
		{
			get
			{
				foreach (byte current in left.Source)
				{
					yield return current;
				}
				// Only the two-operand form writes an operator and a right side, which keeps
				// Source the inverse of Parse: prefix 04, then the dictionary bytes, then the
				// right operand.
				if (ope != null)
				{
					yield return OperaterPrefix;
					// The reverse lookup needs each Operater mapped to exactly one byte sequence,
					// which the static constructor provides.
					foreach (byte current in dictionary[ope.Value].Source)
					{
						yield return current;
					}
					foreach (byte current in right.Source)
					{
						yield return current;
					}
				}
			}
		}

		/// <summary>
		/// The table lists the bytes after the 04 prefix; every two-byte form is a one-byte form
		/// followed by 37 (0x25), which is why readOperater tries length 2 before 1.
		/// </summary>
		static Condition()
		{
			OperaterPrefix = 4;
			dictionary = new BiDictionary<Bytes, Operater>();
			dictionary.Add(new Bytes(new byte[]
			{
				61
			}), Operater.Equal);
			dictionary.Add(new Bytes(new byte[]
			{
				61,
				37
			}), Operater.NotEqual);
			dictionary.Add(new Bytes(new byte[]
			{
				125
			}), Operater.GreaterThan);
			dictionary.Add(new Bytes(new byte[]
			{
				125,
				37
			}), Operater.NotGreaterThan);
			dictionary.Add(new Bytes(new byte[]
			{
				123
			}), Operater.LessThan);
			dictionary.Add(new Bytes(new byte[]
			{
				123,
				37
			}), Operater.NotLessThan);
		}
		public enum Operater
		{
			Equal,
			NotEqual,
			GreaterThan,
			NotGreaterThan,
			LessThan,
			NotLessThan
		}
	}
}
