/*
 * Tests Noun.Parse: 02 01 39 maps to a fixed text, and all three bytes are consumed and kept as
 * Source; the second test covers bytes that map to no noun.
 */
using NUnit.Framework;
using TaltaTra.Utility;
using TaltaTra.IO;

namespace TaltaTra.Message
{
	[TestFixture]
	public class NounTest
	{
		[Test]
		public void Test()
		{
			ByteReader reader = new ByteReader(new byte[] { 0x02, 0x01, 0x39 });
			Noun noun = Noun.Parse(reader);

			Assert.AreEqual("武将1.番号", noun.Text);
			Assert.AreEqual(new byte[] { 0x02, 0x01, 0x39 }, noun.Source);
			Assert.AreEqual(true, reader.AtEnd);
		}

		[Test]
		public void TestUnknown()
		{
			// 02 03 39 names nothing: no noun, and the reader stays where it was.
			ByteReader reader = new ByteReader(new byte[] { 0x02, 0x03, 0x39 });

			Assert.AreEqual(null, Noun.Parse(reader));
			Assert.AreEqual(0, reader.Index);
		}
	}
}
