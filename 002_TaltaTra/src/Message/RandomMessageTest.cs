/*
 * Tests RandomMessage.Parse: a well-formed 14-byte message is consumed whole and kept as Source,
 * while a malformed one makes Parse throw ArgumentException.
 */
using System;
using NUnit.Framework;
using TaltaTra.IO;

namespace TaltaTra.Message
{
	[TestFixture]
	public class RandomMessageTest
	{
		[Test]
		public void Test()
		{
			ByteReader reader = new ByteReader(new byte[] { 0x01, 0x53, 0x02, 0xCA, 0x25, 0x32, 0xB1, 0x05, 0x05, 0x05, 0xB2, 0x05, 0x05, 0x05 });
			Message message = RandomMessage.Parse(reader);

			Assert.AreEqual(new byte[] { 0x01, 0x53, 0x02, 0xCA, 0x25, 0x32, 0xB1, 0x05, 0x05, 0x05, 0xB2, 0x05, 0x05, 0x05 }, message.Source);
			Assert.AreEqual(true, reader.AtEnd);
		}

		[Test]
		public void TestNoCount()
		{
			// The start matches, but no count follows it.
			ByteReader reader = new ByteReader(new byte[] { 0x01, 0x53, 0x02, 0xCA, 0x25, 0xB1, 0x05, 0x05, 0x05 });
			// This input lacks the 0x32 that follows 0x25 in the first test; Parse throws rather
			// than returning null.
			Assert.Throws<ArgumentException>(() => RandomMessage.Parse(reader));
		}
	}
}
