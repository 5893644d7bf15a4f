/*
 * Decompresses a gzip buffer with Ionic.Zlib, returning null for null input and the unchanged
 * input if decompression throws.
 */
using System;
using Ionic.Zlib;

public class GZip {
	public GZip() {
	}

	public static byte[] Decompress(byte[] gzip)
	{
		if (gzip == null) {
			return null;
		}
		try {
			return GZipStream.UncompressBuffer(gzip);
		}
		catch (Exception u) {
			return gzip;
		}
	}
}
