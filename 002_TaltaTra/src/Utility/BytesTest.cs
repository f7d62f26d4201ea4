/*
 * Tests that Bytes compares by content: two wrappers of equal arrays are equal with equal hash
 * codes, one of a shorter array differs in both for these inputs, and Source returns the wrapped
 * bytes.
 */
using NUnit.Framework;
using TaltaTra.Utility;

namespace TaltaTra.Utility
{
	[TestFixture]
	public class BytesTest
	{
		[Test]
		public void Test()
		{
			Bytes b = new Bytes(new byte[] { 0x01, 0x02, 0x03 });
			Bytes b2 = new Bytes(new byte[] { 0x01, 0x02, 0x03 });
			Bytes b3 = new Bytes(new byte[] { 0x01, 0x02 });

			Assert.AreEqual(b, b2);
			Assert.AreNotEqual(b, b3);
			Assert.AreNotEqual(b2, b3);

			Assert.AreEqual(b.GetHashCode(), b2.GetHashCode());
			Assert.AreNotEqual(b.GetHashCode(), b3.GetHashCode());
			Assert.AreNotEqual(b2.GetHashCode(), b3.GetHashCode());

			Assert.AreEqual(new byte[] { 0x01, 0x02, 0x03 }, b.Source);
			Assert.AreEqual(new byte[] { 0x01, 0x02, 0x03 }, b2.Source);
			Assert.AreEqual(new byte[] { 0x01, 0x02 }, b3.Source);
		}
	}
}
