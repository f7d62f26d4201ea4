/*
 * Tests BiDictionary, which maps both ways: Add accepts a pair in either order, and the indexer
 * looks up by either type.
 */
using NUnit.Framework;
using TaltaTra.Utility;

namespace TaltaTra.Utility
{
	[TestFixture]
	public class BiDictionaryTest
	{
		[Test]
		public void Test()
		{
			BiDictionary<int, string> dict = new BiDictionary<int, string>();
			dict.Add(1, "a");
			dict.Add(2, "b");
			dict.Add("c", 3);
			dict.Add("d", 4);

			Assert.AreEqual("a", dict[1]);
			Assert.AreEqual("b", dict[2]);
			Assert.AreEqual("c", dict[3]);
			Assert.AreEqual("d", dict[4]);

			Assert.AreEqual(1, dict["a"]);
			Assert.AreEqual(2, dict["b"]);
			Assert.AreEqual(3, dict["c"]);
			Assert.AreEqual(4, dict["d"]);
		}

		[Test]
		public void TestDuplicateValue()
		{
			BiDictionary<int, string> dict = new BiDictionary<int, string>();
			dict.Add(1, "a");

			// A value already mapped makes Add throw and leaves no partial entry: key 2 stays
			// absent and "a" still maps to 1.
			Assert.Throws<System.ArgumentException>(() => dict.Add(2, "a"));
			Assert.IsFalse(dict.ContainsKey(2));
			Assert.AreEqual(1, dict["a"]);
		}
	}
}
