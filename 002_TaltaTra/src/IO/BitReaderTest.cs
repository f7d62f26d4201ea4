/*
 * Tests BitReader, which walks a byte array bit by bit, most significant bit first, and its
 * methods that narrow it to a shorter run of bits; before each Next, check compares Index, Rest,
 * AtEnd and Current.
 */
using NUnit.Framework;
using System.Linq;
using System;
using TaltaTra.Utility;
using TaltaTra.IO;

namespace TaltaTra.IO
{
	[TestFixture]
	public class BitReaderTest
	{
		[Test]
		public void Test1()
		{
			var bytes = new byte[] { 0x12 };
			var reader = new BitReader(bytes);

			// 0x12 is 0001 0010, so Current is true only at indexes 3 and 6; Rest includes the
			// current bit, so it is 8 minus Index.
			check(reader, 0, 8, false, false);
			Assert.AreEqual(true, reader.Next());

			check(reader, 1, 7, false, false);
			Assert.AreEqual(true, reader.Next());

			check(reader, 2, 6, false, false);
			Assert.AreEqual(true, reader.Next());

			check(reader, 3, 5, false, true);
			Assert.AreEqual(true, reader.Next());

			check(reader, 4, 4, false, false);
			Assert.AreEqual(true, reader.Next());

			check(reader, 5, 3, false, false);
			Assert.AreEqual(true, reader.Next());

			check(reader, 6, 2, false, true);
			Assert.AreEqual(true, reader.Next());

			check(reader, 7, 1, false, false);
			// Next returns false on the last bit, and only then is AtEnd true.
			Assert.AreEqual(false, reader.Next());

			Assert.AreEqual(true, reader.AtEnd);
		}

		[Test]
		public void Test2()
		{
			var bytes = new byte[] { 0x12, 0x34 };
			var reader = new BitReader(bytes);
			// The bits are 0001 0010 0011 0100; Take(10) keeps ten, and TakeUntil keeps up to and
			// including the first true bit, so four remain.
			reader = reader.Take(10).TakeUntil(b => b);
			
			check(reader, 0, 4, false, false);
			Assert.AreEqual(true, reader.Next());

			check(reader, 1, 3, false, false);
			Assert.AreEqual(true, reader.Next());

			check(reader, 2, 2, false, false);
			Assert.AreEqual(true, reader.Next());

			check(reader, 3, 1, false, true);
			Assert.AreEqual(false, reader.Next());

			Assert.AreEqual(true, reader.AtEnd);
			// Reset returns to the start of the narrowed four bits, so TakeWhile keeps the three
			// leading false ones.
			reader.Reset();

			reader = reader.TakeWhile(b => !b);

			check(reader, 0, 3, false, false);
			Assert.AreEqual(true, reader.Next());

			check(reader, 1, 2, false, false);
			Assert.AreEqual(true, reader.Next());

			check(reader, 2, 1, false, false);
			Assert.AreEqual(false, reader.Next());

			Assert.AreEqual(true, reader.AtEnd);
		}

		[Test]
		public void Test3()
		{
			var bytes = new byte[] { 0x12, 0x34 };
			var reader = new BitReader(bytes);
			// Drop(2) leaves 01 0010 0011 0100, DropUntil drops through the first true bit, and
			// DropWhile drops the next two false bits, leaving 1000110100.
			reader = reader.Drop(2).DropUntil(b => b).DropWhile(b => !b);

			check(reader, 0, 10, false, true);
			Assert.AreEqual(true, reader.Next());

			check(reader, 1, 9, false, false);
			Assert.AreEqual(true, reader.Next());

			check(reader, 2, 8, false, false);
			Assert.AreEqual(true, reader.Next());

			check(reader, 3, 7, false, false);
			Assert.AreEqual(true, reader.Next());

			check(reader, 4, 6, false, true);
			Assert.AreEqual(true, reader.Next());

			check(reader, 5, 5, false, true);
			Assert.AreEqual(true, reader.Next());

			check(reader, 6, 4, false, false);
			Assert.AreEqual(true, reader.Next());

			check(reader, 7, 3, false, true);
			Assert.AreEqual(true, reader.Next());

			check(reader, 8, 2, false, false);
			Assert.AreEqual(true, reader.Next());

			check(reader, 9, 1, false, false);
			Assert.AreEqual(false, reader.Next());

			Assert.AreEqual(true, reader.AtEnd);
		}

		private void check(BitReader reader, int index, int rest, bool atEnd, bool current)
		{
			Assert.AreEqual(index, reader.Index);
			Assert.AreEqual(rest, reader.Rest);
			Assert.AreEqual(atEnd, reader.AtEnd);
			Assert.AreEqual(current, reader.Current);
		}
	}
}
