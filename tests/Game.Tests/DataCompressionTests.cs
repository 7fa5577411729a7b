/*
 * Round-trips a string with non-ASCII characters and a 500-character run through compression,
 * checking size and exact recovery.
 */
using Xunit;

public class DataCompressionTests
{
	[Fact]
	public void CompressedTextComesBackUnchanged()
	{
		string text = "<GameData><Inning>7</Inning><Note>Öffnung – ñ</Note></GameData>" + new string('x', 500);
		byte[] compressed = DataCompression.CompressString(text);
		Assert.True(compressed.Length < text.Length * 2);
		Assert.Equal(text, DataCompression.DecompressString(compressed));
	}
}
