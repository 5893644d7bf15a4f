/*
 * Encrypts text with Rijndael, using a key and IV both derived from a password and a salt, either
 * into a file (Write/Read) or into a Base64 string (EncryptString/DecryptString). Every call
 * builds its own cipher through CreateRijndaelManaged, so reading or decrypting needs the same
 * password and salt that were used to write.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System;

public static class CryptoUtil {
    /// <summary>
    /// Returns false instead of throwing on any failure while opening or encrypting.
    /// FlushFinalBlock writes the padded last block before the streams close.
    /// </summary>
    public static bool Write(string path, string receipt, string password, string salt = "default_salt") {

        try {
            RijndaelManaged rijndael = CreateRijndaelManaged(password, salt);
            using(FileStream fileStream = File.OpenWrite(path)) {
                using(ICryptoTransform encryptor = rijndael.CreateEncryptor()) {
                    using(CryptoStream cryptoStream = new CryptoStream(fileStream, encryptor, CryptoStreamMode.Write)) {

                        byte[] bytes = Encoding.UTF8.GetBytes(receipt);
                        cryptoStream.Write(bytes, 0, bytes.Length);
                        cryptoStream.FlushFinalBlock();
                    }
                }
            }
        } catch(Exception) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns an empty string when the file is absent. The buffer is sized to the encrypted file
    /// length, which after padding is at least the plain length, so the unused tail stays zero
    /// bytes and is trimmed off.
    /// </summary>
    public static string Read(string path, string password, string salt = "default_salt") {
        if(File.Exists(path)) {
            RijndaelManaged rijndael = CreateRijndaelManaged(password, salt);
            using(FileStream fileStream = File.OpenRead(path)) {
                using(ICryptoTransform decryptor = rijndael.CreateDecryptor()) {
                    using(CryptoStream cryptoStream = new CryptoStream(fileStream, decryptor, CryptoStreamMode.Read)) {

                        int length = (int)fileStream.Length;
                        byte[] readBytes = new byte[length];
                        cryptoStream.Read(readBytes, 0, length);
                        return Encoding.UTF8.GetString(readBytes).TrimEnd("\0".ToCharArray());
                    }
                }
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// True only when a file existed and was deleted.
    /// </summary>
    public static bool Delete(string path) {
        if(File.Exists(path)) {
            File.Delete(path);
            return true;
        }
        return false;
    }

    /// <summary>
    /// The key and IV are the same every time for a given password and salt, so equal input gives
    /// equal output.
    /// </summary>
    public static string EncryptString(string source, string password, string salt = "default_salt") {
        RijndaelManaged rijndael = CreateRijndaelManaged(password, salt);
        byte[] sourceBytes = Encoding.UTF8.GetBytes(source);
        byte[] encryptedBytes = null;
        using(ICryptoTransform encryptor = rijndael.CreateEncryptor()) {
            encryptedBytes = encryptor.TransformFinalBlock(sourceBytes, 0, sourceBytes.Length);
        }
        return Convert.ToBase64String(encryptedBytes);
    }
    /// <summary>
    /// Throws if the text is not valid Base64, or if the password or salt differ from those used to
    /// encrypt it.
    /// </summary>
    public static string DecryptString(string sourceString, string password, string salt = "default_salt") {
        RijndaelManaged rijndael = CreateRijndaelManaged(password, salt);
        byte[] encryptedBytes = Convert.FromBase64String(sourceString);
        byte[] bytes = null;
        using(ICryptoTransform decryptor = rijndael.CreateDecryptor()) {
            bytes = decryptor.TransformFinalBlock(encryptedBytes, 0, encryptedBytes.Length);
        }
        return Encoding.UTF8.GetString(bytes);
    }

    /// <summary>
    /// Key and IV come from one PBKDF2 stream read twice in order. With the default 256-bit key and
    /// 128-bit block, the first 32 bytes become the key and the next 16 the IV. Rfc2898DeriveBytes
    /// rejects a salt shorter than 8 bytes.
    /// </summary>
    private static RijndaelManaged CreateRijndaelManaged(string password, string saltStr) {
        RijndaelManaged rijndael = new RijndaelManaged();

        byte[] salt = Encoding.UTF8.GetBytes(saltStr);
        Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(password, salt);
        rijndael.Key = deriveBytes.GetBytes(rijndael.KeySize / 8);
        rijndael.IV = deriveBytes.GetBytes(rijndael.BlockSize / 8);

        return rijndael;
    }
}
