using System;
using NUnit.Framework;

namespace TaltaTra.Message
{
	[TestFixture]
	public class MessageTest
	{
		/// <summary>
		/// Each kind is chosen by the bytes it starts with; a text is what is left.
		/// </summary>
		[TestCase(new byte[] { 0x05, 0x05, 0x04, 0x02, 0x01, 0x39, 0x31, 0x05, 0x05, 0x05, 0x32, 0x05, 0x05, 0x05 },
			Result = typeof(BranchMessage))]
		[TestCase(new byte[] { 0x01, 0x53, 0x02, 0xCA, 0x25, 0x31, 0xB1, 0x05, 0x05, 0x05 },
			Result = typeof(RandomMessage))]
		[TestCase(new byte[] { 0xB1, 0x05, 0x05, 0x05 },
			Result = typeof(TextMessage))]
		public Type TestCase(byte[] bytes)
		{
			return Message.Parse(bytes).GetType();
		}
	}
}
