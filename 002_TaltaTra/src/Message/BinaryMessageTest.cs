using System;
using NUnit.Framework;

namespace TaltaTra.Message
{
	[TestFixture]
	public class BinaryMessageTest
	{
		[Test]
		public void Test()
		{
			BinaryMessage message = new BinaryMessage(255, "89 40 05 05 05\r\n05 05 04 02 01 39 05 05 05 05 05 05");

			Assert.AreEqual("00FF", message.Address);
			// Shift_JIS 89 40 is 院; the other bytes are control characters.
			Assert.AreEqual("院\u0005\u0005\u0005\u0005\u0005\u0004\u0002\u00019\u0005\u0005\u0005\u0005\u0005\u0005", message.Text);
			// A line break goes before every 05 05 04 and after every 05 05 05 but the last.
			Assert.AreEqual("89 40 05 05 05\n05 05 04 02 01 39 05 05 05\n05 05 05", message.Binary);
		}

		[Test]
		public void TestInvalid()
		{
			// A token that is not a hex byte, and bytes that end before a message does.
			Assert.AreEqual("バイト列にパースできません",
				Assert.Throws<ArgumentException>(() => new BinaryMessage(0, "41 XY")).Message);
			Assert.AreEqual("メッセージにパースできません",
				Assert.Throws<ArgumentException>(() => new BinaryMessage(0, "01 4A")).Message);
		}
	}
}
