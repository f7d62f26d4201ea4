/*
 * Tests BitWriter, which packs appended bits into bytes most significant bit first; Result holds
 * each byte started so far, with its unwritten low bits as zero.
 */
using NUnit.Framework;
using System.Linq;
using TaltaTra.Utility;
using TaltaTra.IO;

namespace TaltaTra.IO
{
	[TestFixture]
	public class BitWriterTest
	{
		[Test]
		public void Test()
		{
			BitWriter writer = new BitWriter(10);

			Assert.AreEqual(new byte[] {}, writer.Result.ToArray());
			writer.Append(true);
			Assert.AreEqual(new byte[] { 0x80 }, writer.Result.ToArray());
			writer.Append(false);
			Assert.AreEqual(new byte[] { 0x80 }, writer.Result.ToArray());
			writer.Append(true);
			Assert.AreEqual(new byte[] { 0xA0 }, writer.Result.ToArray());
			writer.Append(new[] { true, true, false, false, true });
			// 1, 0, 1 then 1, 1, 0, 0, 1 give 1011 1001, which is 0xB9; the ninth bit starts a
			// second byte.
			Assert.AreEqual(new byte[] { 0xB9 }, writer.Result.ToArray());
			writer.Append(false);
			Assert.AreEqual(new byte[] { 0xB9, 0x00 }, writer.Result.ToArray());
		}
	}
}
