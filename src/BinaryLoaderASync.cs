/*
 * Reads a whole file into memory one 128 KB chunk per read of isDone, so a caller that polls
 * spreads the reading across polls. Failures become messages in error instead of exceptions.
 */
using System;
using System.IO;

public class BinaryLoaderASync
{
	FileStream fs;

	byte[] data;
	int offset = 0;
	int lodingsize = 1024 * 128;

	bool success;

	string errormsg;

	~BinaryLoaderASync() {
		try {
			if (fs != null) {
				fs.Close();
			}
			fs = null;
		}
		catch { }
	}
	public BinaryLoaderASync(string path)
	{
		try {
			fs = new FileStream(path, FileMode.Open, FileAccess.Read);
			// The buffer is sized from the file length at open time.
			data = new byte[fs.Length];
			offset = 0;
		}
		catch {
			errormsg = "Open Error";
		}
	}

	public bool isDone { get {
			// null回避
			try {
				if (success) {
					return true;
				}
				// Once an error is set, isDone stays false, so callers have to check error.
				if (errormsg != null) {
					return false;
				}

				int loads = lodingsize;
				if (loads > data.Length - offset) {
					loads = data.Length - offset;
				}

				if (loads > 0) {
					loads = fs.Read(data, offset, loads);
				}
				offset += loads;

				// A zero-byte read ends the load: it succeeds only if the buffer is full. An empty
				// file succeeds on the first read, since 0 equals 0.
				if (loads == 0) {
					if (offset == data.Length) {
						success = true;
					}
					else {
						errormsg = "Load Error";
					}
				}
				return success;
			}
			catch (Exception e) {
				errormsg = "Load Error";
				return false;
			}
		}}
	public byte[] bytes { get {
			if (isDone) {
				return data;
			}
			return null;
		}}
	public string error { get {
			return errormsg;
		}}
}
