/*
 * Tests that Condition.Parse keeps the bytes it reads: each case, all starting with 02 01 39 and
 * differing in what follows, must come back whole as Source.
 */
using NUnit.Framework;
using TaltaTra.Utility;
using TaltaTra.IO;

namespace TaltaTra.Message
{
	[TestFixture]
	public class ConditionTest
	{
		[TestCase(new byte[] { 0x02, 0x01, 0x39 })]
		[TestCase(new byte[] { 0x02, 0x01, 0x39, 0x04, 0x3D, 0x25, 0x31, 0x32 })]
		[TestCase(new byte[] { 0x02, 0x01, 0x39, 0x04, 0x3D, 0x02, 0x02, 0x39 })]
		[TestCase(new byte[] { 0x02, 0x01, 0x39, 0x04, 0x3D, 0x25, 0x02, 0x02, 0x39 })]
		[TestCase(new byte[] { 0x02, 0x01, 0x39, 0x04, 0x3D, 0x31, 0x32 })]
		public void Test1(byte[] bytes)
		{
			ByteReader reader = new ByteReader(bytes);
			Condition condition = Condition.Parse(reader);

			Assert.AreEqual(bytes, condition.Source);
		}
	}
}
