using System.Collections.Generic;
using System.Text;
using TaltaTra.IO;

namespace TaltaTra.Message
{
	/// <summary>
	/// ASCIIの数字列で表される数値を表すクラスです。
	/// </summary>
	public class Number : Operand
	{
		private readonly byte[] source;

		/// <summary>
		/// 数値のオブジェクトを構築します。
		/// </summary>
		/// <param name="source">数字列</param>
		private Number(byte[] source)
		{
			this.source = source;
		}

		/// <summary>
		/// バイナリ列から数値を解析します。
		/// </summary>
		/// <param name="source">解析対象のバイナリ列</param>
		/// <returns>数値、現在地が数字でない場合はnull</returns>
		public static Number Parse(ByteReader source)
		{
			byte[] digits = source.TakeWhile(b => 0x30 <= b && b <= 0x39).ToArray();
			if (digits.Length == 0)
				return null;
			source.Skip(digits.Length);
			return new Number(digits);
		}

		/// <summary>
		/// 数値を取得します。
		/// </summary>
		public int Value
		{
			get
			{
				return int.Parse(Text);
			}
		}

		/// <summary>
		/// 文字列としての数値を取得します。
		/// </summary>
		public override string Text
		{
			get
			{
				return Encoding.ASCII.GetString(source);
			}
		}

		/// <summary>
		/// バイナリ列としての数値を表すオブジェクトを取得します。
		/// </summary>
		public override IEnumerable<byte> Source
		{
			get
			{
				foreach (byte current in source)
				{
					yield return current;
				}
			}
		}
	}
}
