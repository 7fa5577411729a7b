/*
 * Compresses strings with LZ4 and restores them, logging sizes around each step. A string becomes
 * its raw UTF-16 bytes by block copy, two per char, and decompressed bytes are read back the same
 * way.
 */
using UnityEngine;
using System;
using LZ4Sharp;

public static class DataCompression
{
    public static byte[] CompressString(string text)
    {
        Debug.Log("Size before Compression: " + text.Length);
        byte[] x = LZ4.Compress(GetBytes(text));
        Debug.Log("Size After Compression: " + x.Length);
        return x;
    }

    public static string DecompressString(byte[] compressedData)
    {
        Debug.Log("Size before Decompression: " + compressedData.Length);
        string x = GetString(LZ4.Decompress(compressedData));
        Debug.Log("Size after Decompression: " + x.Length);
        return x;
    }

    private static byte[] GetBytes(string str)
    {
        // A 5-char string yields 10 bytes here, before compression.
        var bytes = new byte[str.Length * sizeof(char)];
        Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
        return bytes;
    }

    private static string GetString(byte[] bytes)
    {
        var chars = new char[bytes.Length / sizeof(char)];
        Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
        return new string(chars);
    }
}
