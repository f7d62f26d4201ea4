/*
 * Packs a block of bytes under an identifier into one byte sequence: the identifier's ASCII bytes,
 * then the data length written little-endian, then the data itself.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TaltaTra.IO
{
	/// <summary>
	/// 識別子が固定でサイズが可変の、任意長のバイナリデータを表す型です。
	/// </summary>
	public class Chunk
	{
		private readonly string identifier;

		private readonly byte[] data;

		/// <summary>
		/// バイナリデータを表す型のオブジェクトを構築します。
		/// </summary>
		/// <param name="identifier">識別子</param>
		/// <param name="data">データ</param>
		public Chunk(string identifier, IEnumerable<byte> data)
		{
			this.identifier = identifier;
			this.data = data.ToArray();
		}

		/// <summary>
		/// バイナリ列としてのバイナリデータを表すオブジェクトを取得します。
		/// </summary>
		public IEnumerable<byte> Source
		{
			get
			{
				ByteWriter writer = new ByteWriter(this.Length);

				writer.Append(Encoding.ASCII.GetBytes(this.identifier));
				writer.IntOnLittleEndian(this.data.Length);
				writer.Append(this.data);

				return writer.Result;
			}
		}

		/// <summary>
		/// バイト列としてのバイナリデータの長さを表すオブジェクトを取得します。
		/// </summary>
		public int Length
		{
			get
			{
				// Counts 8 bytes ahead of the data for the identifier and the length field, so 10
				// data bytes give 18.
				return 8 + this.data.Length;
			}
		}
	}
}
