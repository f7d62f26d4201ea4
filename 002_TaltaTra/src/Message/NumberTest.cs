/*
 * Tests Number.Parse on the ASCII digits 0x31 0x32: it reads both, giving the value 12, the text
 * "12", and the input bytes as Source.
 */
using NUnit.Framework;
using TaltaTra.Utility;
using TaltaTra.IO;

namespace TaltaTra.Message
{
	[TestFixture]
	public class NumberTest
	{
		[Test]
		public void Test()
		{
			byte[] bytes = new byte[] { 0x31, 0x32 };
			ByteReader reader = new ByteReader(bytes);
			Number number = Number.Parse(reader);

			Assert.AreEqual(12, number.Value);
			Assert.AreEqual(bytes, number.Source);
			Assert.AreEqual("12", number.Text);
			Assert.AreEqual(true, reader.AtEnd);
		}
	}
}
