using NUnit.Framework;
using TaltaTra.Compression;
using TaltaTra.IO;
using System.IO;
using System.Linq;

namespace TaltaTra.Compression
{
	[TestFixture]
	public class Ls11Test
	{
		[Test]
		public void Test()
		{
			byte[] bytes;
			// The sample file is opened relative to the working directory, so the test depends on
			// it being copied beside the test output.
			using (FileStream stream = new FileStream("Resource/Compression/Winter.jpg", FileMode.Open, FileAccess.Read))
			{
				bytes = new byte[stream.Length];
				// One Read call is assumed to fill the whole array.
				stream.Read(bytes, 0, bytes.Length);
			}

			// Only the round trip is checked; the encoded form itself is not compared with
			// anything.
			byte[] endecoded = Ls11.Encode(bytes).ToArray();
			byte[] dedecoded = Ls11.Decode(endecoded).ToArray();
			Assert.AreEqual(bytes, dedecoded);
		}
	}
}
