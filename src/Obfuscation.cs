/*
 * Scrambles a byte array in place by adding a repeating key byte and a running counter to each
 * byte; Decryption restores the data only when given the same key, startCount and addCount.
 */
using UnityEngine;

public  class Obfuscation
{
    public const string defKey = "OBFUSCATION-KEY-PLACEHOLDER-";
    public const int defStartCount = 2016;
    public const int defAddCount = 33;

	public static void Encryption(byte[] data
							,string ObfuscationCodeStr = defKey
							,int startCount = defStartCount
							,int addCount = defAddCount
						)
	{
		byte[] ObfuscationCodeByte = new byte[ObfuscationCodeStr.Length];
		for (int i = 0; i < ObfuscationCodeByte.Length; i++)
		{
			ObfuscationCodeByte[i] = (byte)ObfuscationCodeStr[i];
		}

		for (int i = 0; i < data.Length; i++)
		{
			byte code = data[i];
			// The sum wraps to one byte: with key byte 65, counter 2016 and plain byte 10, 2091 is
			// stored as 43.
			data[i] = (byte)(data[i] + ObfuscationCodeByte[i % ObfuscationCodeByte.Length] + startCount);
			startCount += addCount + code;
		}
	}

    public static void Decryption(byte[] data
		, string ObfuscationCodeStr = defKey
		,int startCount = defStartCount
		, int addCount = defAddCount
    )
    {
        byte[] ObfuscationCodeByte = new byte[ObfuscationCodeStr.Length];
        for (int i = 0; i < ObfuscationCodeByte.Length; i++)
        {
            ObfuscationCodeByte[i] = (byte)ObfuscationCodeStr[i];
        }

        for (int i = 0; i < data.Length; i++)
        {
            data[i] = (byte)(data[i] - ObfuscationCodeByte[i % ObfuscationCodeByte.Length] - startCount);
			// Advances the counter with the recovered plain byte, so it follows the same sequence
			// Encryption built from the original bytes.
			startCount += addCount + data[i];
        }
    }
}
