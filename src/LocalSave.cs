/*
 * Keeps settings as UTF-8 text in a static dictionary from key to bytes and stores it in
 * local.dat. Typed setters and getters turn values into strings and back, and objects go through
 * LitJson JSON. Load replaces the dictionary from the file and Save writes it back, so changes
 * stay in memory only until Save is called. Failures are caught rather than thrown and show up
 * only as a false or default return.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using LitJson;

// ゲーム量が大きすぎるとPCのレジストリを触るので基本的にはファイルで

public class LocalSave
{
	/// <summary>
	/// Shared by all callers; a key is removed rather than mapped to null, because set deletes it
	/// when given null.
	/// </summary>
	static Dictionary<LocalSaveDataType, byte[]> data = new Dictionary<LocalSaveDataType, byte[]>();
	static string path = AssetPath.SaveUserDataPath + "/local.dat";

	static void set(LocalSaveDataType key, string value)
	{
		try {
			if (value != null) {
				data[key] = Encoding.UTF8.GetBytes(value);
			} else {
				data.Remove(key);
			}
		} catch {
		}
	}

	static string get(LocalSaveDataType key)
	{
		try {
			byte[] b = null;
			if (data.TryGetValue(key, out b) && b != null) {
				return Encoding.UTF8.GetString(b);
			}
			return null;
		} catch {
			return null;
		}
	}

	public static void Load()
	{
		try {
			// The dictionary is cleared first, so a missing or unreadable file leaves no settings,
			// while records read before a failure stay.
			data.Clear();

			using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read)) {
				using (BinaryReader reader = new BinaryReader(fs)) {
					int version = reader.ReadInt32();

					// V 1.0（平文保存）
					if (version == 256) {
						int count = reader.ReadInt32();
						while (count-- > 0) {
							// Each record is a key, a byte length and then that many bytes.
							// Version 256 keeps the bytes as written, while 257 passes them
							// through Decryption first; any other version leaves the dictionary
							// empty.
							LocalSaveDataType key = (LocalSaveDataType)reader.ReadUInt32();
							int len = reader.ReadInt32();
							byte[] value = reader.ReadBytes(len);
							data[key] = value;
						}
					}

					// V 1.1（暗号化保存）
					if (version == 256 + 1) {
						int count = reader.ReadInt32();
						while (count-- > 0) {
							LocalSaveDataType key = (LocalSaveDataType)reader.ReadUInt32();
							int len = reader.ReadInt32();
							byte[] value = reader.ReadBytes(len);
							Obfuscation.Decryption(value, "LOCAL-SAVE-KEY-PLACEHOLDER-", 1111, 17);
							data[key] = value;
						}
					}
				}
			}
		} catch {
		}
	}

	public static void Save()
	{
		try {
			using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write)) {
				using (BinaryWriter writer = new BinaryWriter(fs)) {
					// Save always writes the version 257 layout, so a file in the 256 layout is
					// converted on the next Save.
					writer.Write(256 + 1);
					writer.Write(data.Count);

					foreach (var item in data) {
						if (item.Value == null)
							continue;
						// Encryption is given the clone, so the dictionary's own array is never
						// changed by it.
						byte[] value = (byte[])item.Value.Clone();

						Obfuscation.Encryption(value, "LOCAL-SAVE-KEY-PLACEHOLDER-", 1111, 17);
						writer.Write((uint)item.Key);
						writer.Write((uint)value.Length);
						writer.Write(value);
					}
				}
			}
		} catch {
		}
	}

	public static void Delete(LocalSaveDataType key)
	{
		try {
			// Only the in-memory copy changes; Save must follow for the file to lose the key too.
			data.Remove(key);
		} catch {
		}
	}

	public static void SetInt(LocalSaveDataType key, int n)
	{
		set(key, n.ToString());
	}

	public static void SetInt(LocalSaveDataType key, long n)
	{
		set(key, n.ToString());
	}

	public static void SetFloat(LocalSaveDataType key, float n)
	{
		set(key, n.ToString());
	}

	public static bool GetInt(LocalSaveDataType key, ref int ret)
	{
		string str = get(key);

		if (str == null)
			return false;

		int n;
		if (int.TryParse(str, out n)) {
			ret = n;
			return true;
		}

		return false;
	}

	public static bool GetInt(LocalSaveDataType key, ref long ret)
	{
		string str = get(key);

		if (str == null)
			return false;

		long n;
		if (long.TryParse(str, out n)) {
			ret = n;
			return true;
		}

		return false;
	}

	public static bool GetFloat(LocalSaveDataType key, ref float ret)
	{
		string str = get(key);

		if (str == null)
			return false;

		float f;
		if (float.TryParse(str, out f)) {
			ret = f;
			return true;
		}

		return false;
	}

	public static void SetString(LocalSaveDataType key, string str)
	{
		set(key, str);
	}

	public static bool GetString(LocalSaveDataType key, ref string ret)
	{
		string str = get(key);

		if (str == null)
			return false;

		ret = str;
		return true;
	}

	public static void SetBool(LocalSaveDataType key, bool flag)
	{
		// The value is stored as the text 1 or 0, and GetBool treats any nonzero integer as true.
		SetInt(key, flag ? 1 : 0);
	}

	public static bool GetBool(LocalSaveDataType key, ref bool ret)
	{
		int n = 0;
		if (GetInt(key, ref n)) {
			ret = (n != 0);
			return true;
		}
		return false;
	}

	public static void SetObject(LocalSaveDataType key, object obj)
	{
		try {
			// A null object is caught here and stores nothing, which leaves any existing value
			// under the key unchanged.
			if (obj == null)
				throw new Exception("object is null");

			// シリアライズ
			string serialized = JsonMapper.ToJson(obj);
			set(key, serialized);
		} catch (Exception) {
		}
	}

	public static T GetObject<T>(LocalSaveDataType key)
	{
		try {
			// 値を取出す
			string serialized = get(key);
			if (serialized == null) {
				// A missing key and JSON that fails to map to T both give default(T).
				return default(T);
			}

			// デシリアライズ
			var t = JsonMapper.ToObject<T>(serialized);
			return t;
		} catch (Exception) {
			return default(T);
		}
	}
}
