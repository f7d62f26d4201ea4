/*
 * Tests ByteReader: stepping through a byte array, narrowing it to a run of bytes by count or
 * predicate, and reading big- and little-endian shorts and ints. Each walk checks Index, Rest,
 * AtEnd and Current before every Next, then calls Reset and walks again, showing that Reset
 * returns to the start of the narrowed run rather than of the array.
 */
using NUnit.Framework;
using System.Linq;
using System;
using TaltaTra.Utility;
using TaltaTra.IO;

namespace TaltaTra.IO
{
	[TestFixture]
	public class ByteReaderTest
	{
		[Test]
		public void Test1()
		{
			var bytes = new byte[] { 0x01, 0x02, 0x03 };
			var reader = new ByteReader(bytes);
			
			check(reader, 0, 3, false, 0x01);
			Assert.AreEqual(true, reader.Next());

			check(reader, 1, 2, false, 0x02);
			Assert.AreEqual(true, reader.Next());

			check(reader, 2, 1, false, 0x03);
			Assert.AreEqual(false, reader.Next());

			Assert.AreEqual(true, reader.AtEnd);

			reader.Reset();

			check(reader, 0, 3, false, 0x01);
			Assert.AreEqual(true, reader.Next());

			check(reader, 1, 2, false, 0x02);
			Assert.AreEqual(true, reader.Next());

			check(reader, 2, 1, false, 0x03);
			Assert.AreEqual(false, reader.Next());

			Assert.AreEqual(true, reader.AtEnd);
		}

		[Test]
		public void Test2()
		{
			ByteReader reader = new ByteReader(new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09 });
			// Take(5) keeps 01 to 05, TakeWhile below 0x05 keeps 01 to 04, and TakeUntil 0x03
			// stops after 03, keeping it, so three bytes remain.
			reader = reader.Take(5).TakeWhile(b => b < 0x05).TakeUntil(b => b == 0x03);

			check(reader, 0, 3, false, 0x01);
			Assert.AreEqual(true, reader.Next());

			check(reader, 1, 2, false, 0x02);
			Assert.AreEqual(true, reader.Next());

			check(reader, 2, 1, false, 0x03);
			Assert.AreEqual(false, reader.Next());

			Assert.AreEqual(true, reader.AtEnd);

			reader.Reset();

			check(reader, 0, 3, false, 0x01);
			Assert.AreEqual(true, reader.Next());

			check(reader, 1, 2, false, 0x02);
			Assert.AreEqual(true, reader.Next());

			check(reader, 2, 1, false, 0x03);
			Assert.AreEqual(false, reader.Next());

			Assert.AreEqual(true, reader.AtEnd);
		}

		[Test]
		public void Test3()
		{
			ByteReader reader = new ByteReader(new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09 });
			// Drop(3) leaves 04 to 09, DropWhile below 0x05 leaves 05 to 09, and DropUntil 0x07
			// drops through 07 itself, so only 08 and 09 remain.
			reader = reader.Drop(3).DropWhile(b => b < 0x05).DropUntil(b => b == 0x07);

			check(reader, 0, 2, false, 0x08);
			Assert.AreEqual(true, reader.Next());

			check(reader, 1, 1, false, 0x09);
			Assert.AreEqual(false, reader.Next());

			Assert.AreEqual(true, reader.AtEnd);

			reader.Reset();

			check(reader, 0, 2, false, 0x08);
			Assert.AreEqual(true, reader.Next());

			check(reader, 1, 1, false, 0x09);
			Assert.AreEqual(false, reader.Next());

			Assert.AreEqual(true, reader.AtEnd);
		}

		[Test]
		public void Test4()
		{
			ByteReader reader = new ByteReader(new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09 });
			// Traced: 01 to 08, then 02 to 08, 02 to 07, 03 to 07; TakeUntil 0x07 keeps all of 03
			// to 07 since the match is kept, and DropUntil 0x04 drops 03 and 04, leaving 05, 06,
			// 07.
			reader = reader.Take(8)
				.Drop(1)
				.TakeWhile(b => b < 0x08)
				.DropWhile(b => b < 0x03)
				.TakeUntil(b => b == 0x07)
				.DropUntil(b => b == 0x04);

			check(reader, 0, 3, false, 0x05);
			Assert.AreEqual(true, reader.Next());

			check(reader, 1, 2, false, 0x06);
			Assert.AreEqual(true, reader.Next());

			check(reader, 2, 1, false, 0x07);
			Assert.AreEqual(false, reader.Next());

			Assert.AreEqual(true, reader.AtEnd);

			reader.Reset();

			check(reader, 0, 3, false, 0x05);
			Assert.AreEqual(true, reader.Next());

			check(reader, 1, 2, false, 0x06);
			Assert.AreEqual(true, reader.Next());

			check(reader, 2, 1, false, 0x07);
			Assert.AreEqual(false, reader.Next());

			Assert.AreEqual(true, reader.AtEnd);
		}

		[Test]
		public void Test5()
		{
			ByteReader reader = new ByteReader(new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 });

			// Each read consumes its bytes: the big-endian short reads 01 02, and the
			// little-endian one reads the next pair 03 04 as 0x0403.
			Assert.AreEqual(0x102, reader.ShortOnBigEndian());
			Assert.AreEqual(0x403, reader.ShortOnLittleEndian());

			// Reset rewinds, so the int reads start again at 01 and the second int takes 05 to 08.
			reader.Reset();

			Assert.AreEqual(0x1020304, reader.IntOnBigEndian());
			Assert.AreEqual(0x8070605, reader.IntOnLittleEndian());
		}

		private void check(ByteReader reader, int index, int rest, bool atEnd, byte current)
		{
			Assert.AreEqual(reader.Index, index);
			Assert.AreEqual(reader.Rest, rest);
			Assert.AreEqual(reader.AtEnd, atEnd);
			Assert.AreEqual(reader.Current, current);
		}
	}
}
