using NUnit.Framework;
using TaltaTra.IO;

namespace TaltaTra.IO
{
	[TestFixture]
	public class ChunkTest
	{
		[Test]
		public void Test()
		{
			// The identifier in ASCII, the data's length as a 32-bit little-endian integer, then
			// the data.
			Chunk chunk = new Chunk("MSG ", new byte[] { 0x01, 0x02, 0x03 });

			Assert.AreEqual(new byte[] { 0x4D, 0x53, 0x47, 0x20, 0x03, 0x00, 0x00, 0x00, 0x01, 0x02, 0x03 }, chunk.Source);
			Assert.AreEqual(11, chunk.Length);
		}
	}
}
