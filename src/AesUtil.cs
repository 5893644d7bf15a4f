/*
 * Encrypts strings with AES-128 in CBC mode with PKCS7 padding and packs the result into text
 * without '+', '/' or '='. Encrypt puts a fresh 16-character IV in front of the Base64 ciphertext,
 * Base64-encodes that whole text again and swaps the three characters. DecryptBytes undoes the
 * swap and the outer Base64, splits off the IV and passes the rest to DecryptIVBytes. On any
 * exception, Decrypt returns src and DecryptBytes returns its input bytes.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class AesUtil {

	//サイズ
	private const int IV_SIZE = 128;
	private const int KEY_SIZE = 128;
	//IVのバイト数
	private const int IV_BYTE = IV_SIZE / 8;

	//暗号化
	public static string Encrypt(string src, string key) {
		if (src == null) {
			return null;
		}
		string iv = CreateIV();
		// Example: plaintext "abc" pads to one 16-byte block, whose Base64 is 24 characters. With
		// the IV that makes 40 characters, and the outer Base64 gives 56 characters ending in
		// "==", which become "--".
		string enced = iv + Encrypt(src, key, iv);
		string ret = Convert.ToBase64String(Encoding.UTF8.GetBytes(enced));
		//URL、ファイル名に使用不可能な文字を変換
		ret = ret.Replace("+","*").Replace("/",",").Replace("=","-");
		return ret;
	}
	public static string Encrypt(string src, string key, string iv) {
		RijndaelManaged rijndaelManaged = CreateRijndaelManaged(key, iv);

		var tmp = Encoding.UTF8.GetBytes(src);
		byte[] enced = null;

		using (var rEncryptor = rijndaelManaged.CreateEncryptor()) {
			enced = rEncryptor.TransformFinalBlock(tmp, 0, tmp.Length);
		}
		var ret = Convert.ToBase64String(enced);

		return ret;
	}

	//------------------------------復号化-------------------------------

	public static string Decrypt(string src, string key) {
		try {
			if (src == null) {
				throw new Exception("null");
			}
			byte[] tmp = Encoding.UTF8.GetBytes(src);
			byte[] dtmp = DecryptBytes(tmp, key);
			string decd = Encoding.UTF8.GetString(dtmp);
			return decd;
		} catch(Exception) {
			return src;
		}
	}
	public static byte[] DecryptBytes(byte[] src, string key) {
		try {
			if (src == null) {
				throw new Exception("null");
			}
			//URL、ファイル名に使用不可能な文字を変換
			var tmp = Encoding.UTF8.GetString(src);
			string src2 = tmp.Replace("*","+").Replace(",","/").Replace("-","=");

			byte[] srctmp = null;
			srctmp = Convert.FromBase64String(src2);

			src2 = Encoding.UTF8.GetString(srctmp);
			// The split counts characters, but it matches bytes because the IV is ASCII hex, so 16
			// characters are 16 UTF-8 bytes.
			byte[] decd = DecryptIVBytes(src2.Substring(IV_BYTE), key, src2.Substring(0, IV_BYTE));
			return decd;
		} catch(Exception) {
			return src;
		}
	}

	private static byte[] DecryptIVBytes(string src, string key, string iv) {

		byte[] srcc = null;
		srcc = Convert.FromBase64String(src);

		RijndaelManaged rijndaelManaged = CreateRijndaelManaged(key, iv);

		byte[] decd = null;
		try {
			using (var rDecryptor = rijndaelManaged.CreateDecryptor()) {
				decd = rDecryptor.TransformFinalBlock(srcc, 0, srcc.Length);
			}
		} catch (System.Security.Cryptography.CryptographicException e) {
			throw new Exception(string.Format("【{0}】の復号化に失敗しました。\n{1}", src, e.Message));
		}
		return decd;
	}

	private static RijndaelManaged CreateRijndaelManaged(string key, string iv) {
		// The key and the IV are the raw UTF-8 bytes of the given strings, with no hashing or
		// derivation in between.
		var rijndaelManaged = new RijndaelManaged {
			Padding = PaddingMode.PKCS7,
			Mode = CipherMode.CBC,
			KeySize = KEY_SIZE,
			BlockSize = KEY_SIZE,
			Key = Encoding.UTF8.GetBytes(key),
			IV = Encoding.UTF8.GetBytes(iv),
		};
		return rijndaelManaged;
	}

	public static string CreateIV() {
		byte[] randomBytes = new byte[IV_BYTE];
		using (var rng = RandomNumberGenerator.Create()) {
			rng.GetBytes(randomBytes);
		}
		var str2 = BitConverter.ToString(randomBytes).ToLower().Replace("-", string.Empty);

		// Hex doubles the length, so 16 random bytes give 32 characters. Only the first 16 are
		// kept, so the IV encodes to exactly IV_BYTE bytes.
		return str2.Substring(0, IV_BYTE);
	}

}
