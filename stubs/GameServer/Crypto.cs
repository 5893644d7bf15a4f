// Part of the game-server stand-in (see Program.cs), not the real server: the client's AES envelope, gzip and byte obfuscation.
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace GameServer;

// The client's wire encoding (src/AesUtil.cs): AES-128-CBC with PKCS7, key = UTF-8 of the shared key,
// IV = a 16-character lowercase hex string used as its UTF-8 bytes.
//   inner = Base64(AES(plain)),  outer = Base64(UTF8(iv + inner)) with + → *, / → , and = → -
// Headers, query values and request bodies are "outer" strings of UTF-8 text; an encrypted reply body is
// the "outer" string (as bytes) of the gzip stream of the JSON.
public sealed class Crypto
{
    readonly byte[] key;

    public Crypto(string key) { this.key = Encoding.UTF8.GetBytes(key); }

    public string Encrypt(byte[] plain)
    {
        string iv = Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant();
        using var aes = Aes.Create();
        aes.Key = key;
        byte[] cipher = aes.EncryptCbc(plain, Encoding.UTF8.GetBytes(iv), PaddingMode.PKCS7);
        string outer = Convert.ToBase64String(Encoding.UTF8.GetBytes(iv + Convert.ToBase64String(cipher)));
        return outer.Replace("+", "*").Replace("/", ",").Replace("=", "-");
    }

    public string Encrypt(string text) => Encrypt(Encoding.UTF8.GetBytes(text));

    // Null when the text is not in the encoded form (the client sends some values plain).
    public byte[] DecryptBytes(string text)
    {
        try
        {
            string outer = Encoding.UTF8.GetString(Convert.FromBase64String(text.Replace("*", "+").Replace(",", "/").Replace("-", "=")));
            if (outer.Length < 16) return null;
            using var aes = Aes.Create();
            aes.Key = key;
            return aes.DecryptCbc(Convert.FromBase64String(outer.Substring(16)), Encoding.UTF8.GetBytes(outer.Substring(0, 16)), PaddingMode.PKCS7);
        }
        catch (Exception) { return null; }
    }

    // Like the client's AesUtil.Decrypt: the text itself when it does not decrypt.
    public string Decrypt(string text)
    {
        if (text == null) return null;
        byte[] plain = DecryptBytes(text);
        return plain == null ? text : Encoding.UTF8.GetString(plain);
    }

    public static byte[] Gzip(byte[] data)
    {
        using var ms = new MemoryStream();
        using (var gz = new GZipStream(ms, CompressionLevel.Optimal, leaveOpen: true)) gz.Write(data);
        return ms.ToArray();
    }
}

// The byte scrambling of src/Obfuscation.cs, which the client undoes on every .ic* file (e.g. .icdata)
// before AssetBundle.LoadFromMemory. startCount 2016 and addCount 33 are the client's values.
public static class Obfuscation
{
    public static byte[] Encrypt(byte[] plain, string codeStr, int startCount = 2016, int addCount = 33)
    {
        byte[] data = (byte[])plain.Clone();
        byte[] code = new byte[codeStr.Length];
        for (int i = 0; i < code.Length; i++) code[i] = (byte)codeStr[i];
        for (int i = 0; i < data.Length; i++)
        {
            byte b = data[i];
            data[i] = (byte)(data[i] + code[i % code.Length] + startCount);
            startCount += addCount + b;
        }
        return data;
    }
}
