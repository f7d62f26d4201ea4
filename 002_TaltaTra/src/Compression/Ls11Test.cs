/*
 * Round-trip tests for Ls11: each encodes a byte array, decodes the result and expects the
 * original bytes back. One reads a resource file into a buffer sized to its length, and the other
 * builds its input from repeated ASCII text.
 */
using NUnit.Framework;
using TaltaTra.Compression;
using TaltaTra.IO;
using System.IO;
using System.Linq;
using System.Text;

namespace TaltaTra.Compression
{
	[TestFixture]
	public class Ls11Test
	{
		[Test]
		public void Test()
		{
			byte[] bytes;
			using (FileStream stream = new FileStream("Resource/Compression/Winter.jpg", FileMode.Open, FileAccess.Read))
			{
				bytes = new byte[stream.Length];
				stream.Read(bytes, 0, bytes.Length);
			}

			byte[] encoded = Ls11.Encode(bytes).ToArray();
			byte[] decoded = Ls11.Decode(encoded).ToArray();
			// Arrays are compared item by item, so one lost, extra or changed byte fails.
			Assert.AreEqual(bytes, decoded);
		}

		[Test]
		public void TestRepeatedText()
		{
			// Repeated text packs to fewer bytes than it has, and comes back whole.
			byte[] bytes = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("Winter comes. ", 300)));
			byte[] encoded = Ls11.Encode(bytes).ToArray();

			Assert.Less(encoded.Length, bytes.Length);
			Assert.AreEqual(bytes, Ls11.Decode(encoded).ToArray());
		}
	}
}
