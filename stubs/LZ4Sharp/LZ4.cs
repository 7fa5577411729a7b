// Stand-in for LZ4Sharp (LZ4 compression library): hands on to K4os.Compression.LZ4; the block starts with the original size.
using System;
using K4os.Compression.LZ4;

namespace LZ4Sharp
{
	public static class LZ4
	{
		public static byte[] Compress(byte[] source)
		{
			byte[] target = new byte[4 + LZ4Codec.MaximumOutputSize(source.Length)];
			BitConverter.TryWriteBytes(new Span<byte>(target, 0, 4), source.Length);
			int written = LZ4Codec.Encode(source, 0, source.Length, target, 4, target.Length - 4);
			Array.Resize(ref target, 4 + written);
			return target;
		}

		public static byte[] Decompress(byte[] source)
		{
			int length = BitConverter.ToInt32(source, 0);
			byte[] target = new byte[length];
			int decoded = LZ4Codec.Decode(source, 4, source.Length - 4, target, 0, length);
			if (decoded != length) throw new ArgumentException("Corrupt LZ4 data");
			return target;
		}
	}
}
