/*
 * Loads PNG files or byte arrays into Unity textures and sprites, returning null instead of
 * throwing on any failure. The byte-array path first walks the PNG chunk list to read width and
 * height from the IHDR header. It then creates a texture of that size and lets Texture2D.LoadImage
 * decode the data. Sprites wrap the whole texture with a centred pivot.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

public class PngUtil
{
	/// <summary>
	/// PNG情報
	/// </summary>
	private struct PngInfo
	{
		public int w, h;
	}

	/// <summary>
	/// FileLoad
	/// </summary>
	/// <param name="path">Path.</param>
	public static byte[] LoadFile (string path)
	{
		try{
			return File.ReadAllBytes(path);
		}catch{
			return null;
		}
	}

	/// <summary>
	/// ビッグエンディアンの32bit整数を取得
	/// </summary>
	private static int getInt32(byte[] data,int offset)
	{
		int retu = 0;
		for(int i = 0; i < 4; i++){
			// Reads four bytes big-endian, the order PNG uses for lengths and sizes; values of
			// 2^31 or more come out negative.
			retu = (retu << 8) + data[offset++];
		}
		return retu;
	}

	/// <summary>
	/// 指定されたチャンクか判定
	/// </summary>
	private static bool checkChunk(byte[] data,int offset, byte[] chunk)
	{
		for(int i = 0; i < chunk.Length; i++){
			if(data[offset++] != chunk[i]) return false;
		}
		return true;
	}
	
	/// <summary>
	/// 指定されたチャンクか判定
	/// </summary>
	private static bool checkChunk(byte[] data,int offset, string chunk)
	{
		return checkChunk(data,offset,Encoding.ASCII.GetBytes(chunk));
	}

	/// <summary>
	/// PNGからサイズを取得
	/// </summary>
	private static PngInfo getInfo(byte[] pngdata)
	{
		PngInfo retu = new PngInfo();
		// The fixed eight-byte PNG file signature.
		byte[] PngHeader = new byte[]{137, 80, 78, 71, 13, 10, 26, 10};
		if(!checkChunk(pngdata,0,PngHeader)){
			throw new System.Exception("Not Png");
		}
		int offset = 8;
		while(true){
			int chankSize = getInt32(pngdata,offset);
			offset += 4;
			if(checkChunk(pngdata,offset,"IHDR")){
				offset += 4;
				retu.w = getInt32(pngdata,offset);
				offset += 4;
				retu.h = getInt32(pngdata,offset);
				offset += 4;
				break;
			}
			// Skips the type field, the data and the trailing CRC of a chunk that is not IHDR;
			// running past the array throws, and LoadTexture2D turns that into null.
			offset += 4 + chankSize + 4;
		}
		return retu;
	}
	
	/// <summary>
	/// Byte配列の読み込み
	/// </summary>
	/// <param name="pngdata">PNGデータ</param>
	public static Texture2D LoadTexture2D (byte[] pngdata)
	{
		try{
			if(pngdata == null) return null;

			PngInfo info = getInfo(pngdata);
			Texture2D tex = new Texture2D(info.w,info.h);
			tex.LoadImage(pngdata);
			return tex;
		}catch{
			return null;
		}
	}

	/// <summary>
	/// Texture2Dの読み込み
	/// </summary>
	/// <param name="path">ファイルPath</param>
	public static Texture2D LoadTexture2D (string path)
	{
		return LoadTexture2D(LoadFile (path));
	}

	private static Sprite ChangeSprite(Texture2D tex)
	{
		// A null texture from a failed load throws on tex.width, which is caught here and yields
		// null.
		try{
			return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
		}catch{
			return null;
		}
	}
	
	/// <summary>
	/// Spriteの読み込み
	/// </summary>
	/// <param name="pngdata">PNGデータ</param>
	public static Sprite LoadSprite (byte[] pngdata)
	{
		Texture2D tex = LoadTexture2D(pngdata);
		Sprite retu = ChangeSprite(tex);
		// Only clears the local reference; the sprite still refers to the texture.
		tex = null;
		return retu;
	}

	/// <summary>
	/// Spriteの読み込み
	/// </summary>
	/// <param name="path">ファイルPath</param>
	public static Sprite LoadSprite (string path)
	{
		return LoadSprite(LoadFile (path));
	}
}
