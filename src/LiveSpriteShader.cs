/*
 * Maps each LiveSpriteShader.Type to a shader looked up by name through Shader.Find, and wraps
 * that shader in a material on request. Types without a case, and names that Shader.Find cannot
 * resolve, fall back to the Sprites/Default shader, so GetShader returns null only if that
 * fallback is missing too.
 */
using UnityEngine;

/// <summary>
/// シェーダの管理を行う。
/// </summary>
public class LiveSpriteShader
{
	public enum Type
	{
		UI,
		Tiled,
		SingleNote,
		SingleNoteMask,
		LongNoteLineMesh,
		TapBtn,
		EffectBase,
		Particle,
		TapEffect,
		SkillName,
	}

	/// <summary>
	/// 指定したシェーダを取得する。
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public static Shader GetShader(Type type)
	{
		Shader shader = null;

		// UI and TapEffect have no case, so they reach the fallback below.
		switch (type)
		{
			case Type.LongNoteLineMesh:
				shader = Shader.Find("Custom/livesprite02");
				break;

			case Type.SingleNote:
				shader = Shader.Find("Custom/livesprite01");
				break;

			case Type.SingleNoteMask:
				shader = Shader.Find("Custom/livesprite06");
				break;

			case Type.TapBtn:
				shader = Shader.Find("Custom/livesprite03");
				break;

			case Type.EffectBase:
				shader = Shader.Find("Custom/livesprite04");
				break;

			case Type.Particle:
				shader = Shader.Find("Custom/livesprite05");
				break;

			case Type.SkillName:
				shader = Shader.Find("Custom/livesprite07");
				break;

			case Type.Tiled:
				shader = Shader.Find("Unlit/Texture");
				break;
		}

		// 指定したシェーダが見つからなければ、UI用のシェーダを返す。
		if (shader == null)
		{
			shader = Shader.Find("Sprites/Default");
		}

		return shader;
	}

	/// <summary>
	/// 指定したタイプのマテリアルを取得する。
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public static Material GetMaterial(Type type)
	{
		// Each call builds a new Material, so callers that want to share one must keep it
		// themselves.
		return new Material(GetShader(type));
	}
}
