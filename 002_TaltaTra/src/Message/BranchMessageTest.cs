/*
 * Tests that BranchMessage.Parse consumes the whole 15-byte sequence, leaving the reader at its
 * end, and that the parsed message's Source holds exactly those bytes.
 */
using NUnit.Framework;
using TaltaTra.IO;

namespace TaltaTra.Message
{
	[TestFixture]
	public class BranchMessageTest
	{
		[Test]
		public void Test()
		{
			ByteReader reader = new ByteReader(new byte[] { 0x05, 0x05,
															0x04, 0x02, 0x01, 0x39, 0x04, 0x3D, 0x31,
															0x05, 0x05, 0x05, 0x05, 0x05, 0x05});
			Message message = BranchMessage.Parse(reader);

			Assert.AreEqual(message.Source, new byte[] { 0x05, 0x05,
														 0x04, 0x02, 0x01, 0x39, 0x04, 0x3D, 0x31,
														 0x05, 0x05, 0x05, 0x05, 0x05, 0x05 });
			Assert.AreEqual(true, reader.AtEnd);
		}
	}
}
