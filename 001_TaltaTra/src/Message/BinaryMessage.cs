/*
 * Holds one message as raw bytes together with an integer storage address, and shows it as a
 * four-digit hex address, spaced hex text or code page 932 text. The string constructor turns
 * whitespace-separated hex tokens into bytes and keeps them only if Message.Parse accepts them.
 * Either kind of failure is turned into an ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace TaltaTra.Message
{
	/// <summary>
	/// バイナリデータとしてのメッセージを表す型です。
	/// </summary>
	public class BinaryMessage : Message
	{
		/// <summary>
		/// Code page 932 is the Japanese Shift_JIS code page that Text uses to decode the bytes.
		/// </summary>
		private static readonly Encoding encoding = Encoding.GetEncoding(932);

		private readonly int address;

		private readonly byte[] source;

		/// <summary>
		/// バイナリデータとしてのメッセージのオブジェクトを構築します。
		/// </summary>
		/// <param name="address">格納位置</param>
		/// <param name="source">バイナリ列としてのメッセージ</param>
		public BinaryMessage(int address, IEnumerable<byte> source)
		{
			this.address = address;
			this.source = source.ToArray();
		}

		/// <summary>
		/// バイナリデータとしてのメッセージのオブジェクトを構築します。
		/// </summary>
		/// <param name="address">格納位置</param>
		/// <param name="binary">メッセージのバイナリデータ</param>
		/// <remarks>バイナリデータについては加工を施さず、メッセージのパースを試みます。</remarks>
		/// <exception cref="System.ArgumentException">16進数にパースできない文字が含まれていた場合</exception>
		/// <exception cref="System.ArgumentException">メッセージにパースできない場合</exception>
		public BinaryMessage(int address, string binary)
		{
			string[] tokens = binary.Split(new char[]
			{
				' ',
				'\r',
				'\n'
			}, StringSplitOptions.RemoveEmptyEntries);
			byte[] bytes = new byte[tokens.Length];
			try
			{
				for (int i = 0; i < bytes.Length; i++)
				{
					// Each token is read as hex, so "1F" gives 31; a token above FF does not fit
					// in a byte and is reported by the catch below.
					bytes[i] = byte.Parse(tokens[i], NumberStyles.HexNumber);
				}
			}
			catch
			{
				throw new ArgumentException("バイト列にパースできません");
			}
			try
			{
				// The parsed result is thrown away; the call only checks that the bytes form a
				// valid message before they are stored.
				Message.Parse(bytes);
			}
			catch
			{
				throw new ArgumentException("メッセージにパースできません");
			}
			this.address = address;
			this.source = bytes;
		}

		/// <summary>
		/// バイナリ列としてのメッセージを表すオブジェクトを取得します。
		/// </summary>
		public override IEnumerable<byte> Source
		{
			get
			{
				foreach (byte data in this.source)
				{
					yield return data;
				}
			}
		}

		/// <summary>
		/// メッセージのバイト長を取得します。
		/// </summary>
		public int Length
		{
			get
			{
				return this.source.Length;
			}
		}

		/// <summary>
		/// メッセージの先頭アドレスを取得します。
		/// </summary>
		public string Address
		{
			get
			{
				// Pads to at least four uppercase hex digits, so 255 gives "00FF".
				return this.address.ToString("X4");
			}
		}

		/// <summary>
		/// メッセージをバイナリデータとして取得します。
		/// </summary>
		public string Binary
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (byte data in this.source)
				{
					sb.Append(data.ToString("X2") + " ");
				}
				// Breaks lines around the byte runs 05 05 04 and 05 05 05, so "41 05 05 04"
				// becomes "41\n05 05 04" and "05 05 05 42" becomes "05 05 05\n42".
				return sb.ToString().Trim().Replace(" 05 05 04", "\n05 05 04").Replace("05 05 05 ", "05 05 05\n");
			}
		}

		/// <summary>
		/// メッセージを文字列として取得します。
		/// </summary>
		public string Text
		{
			get
			{
				return encoding.GetString(this.source);
			}
		}
	}
}
