/*
 * Tests JumpMessage built from an address and parsed from bytes; Source puts the address as a
 * little-endian short after 01 4A.
 */
using NUnit.Framework;
using TaltaTra.IO;
using System.Linq;

namespace TaltaTra.Message
{
	[TestFixture]
	public class JumpMessageTest
	{
		[Test]
		public void Test1()
		{
			JumpMessage message = new JumpMessage(0x102);
			Assert.AreEqual(new byte[] { 0x1,
										 0x4A, 0x02, 0x01, 0x05, 0x05, 0x05 }, message.Source);
			Assert.AreEqual(0x102, message.Address);
		}

		[Test]
		public void Test2()
		{
			ByteReader reader = new ByteReader(new byte[] { 0x1, 0x02,
															0x1, 0x4A, 0x01, 0x02, 0x05, 0x05, 0x05 });
			JumpMessage jump = JumpMessage.Parse(reader);

			// Parse returns null when the reader is not at such a message; Skip(2) moves past the
			// two leading bytes.
			Assert.AreEqual(true, jump == null);

			reader.Skip(2);
			jump = JumpMessage.Parse(reader);
			Assert.AreEqual(new byte[] { 0x1, 0x4A, 0x01, 0x02, 0x05, 0x05, 0x05 }, jump.Source);
			Assert.AreEqual(0x201, jump.Address);
		}
	}
}
