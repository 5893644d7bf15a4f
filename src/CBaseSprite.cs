/*
 * Abstract base that gives sprites a small horizontal back-and-forth animation. SetSpriteAnimation
 * picks the type, resets the clock and runs one step at once; UpdateFrame runs one step per call.
 * Each step writes m_animePos and calls UpdatePos, which subclasses override to apply the offset.
 * With NONE the offset is left as it was, but the clock still runs.
 */
using UnityEngine;

public abstract class CBaseSprite : CCtrlBase
{
	public enum AnimatioType
	{
		NONE,
		LEFT_ARROW,
		RIGHT_ARROW,
	}

	protected AnimatioType m_animType;
	protected float m_AnimeTime;
	
	protected Vector2 m_animePos;
	
	protected float m_animeScale = 1f;
	
	protected CBaseSprite()
	{
	}
	
	public virtual void CheckInput(CInputState InputState,bool CheckInMask = false,CSprite MaskSprite = null) {}
	public virtual void UpdatePos() {}

	public virtual void SetBase(CSpriteBasePos BasePos,CSpriteBaseZ BaseZ) {}
	
	public virtual void UpdateFrame()
	{
		// アニメーション処理.
		this.UpdateSpriteAnimation();
	}
	
	public virtual void SetSpriteAnimation(AnimatioType type,float animeScale = 1f)
	{
		m_animType = type;
		m_AnimeTime = 0f;
		m_animeScale = animeScale;

		this.UpdateSpriteAnimation();
	}
	
	protected virtual void UpdateSpriteAnimation()
	{
		switch(m_animType)
		{
		case AnimatioType.LEFT_ARROW:
			// For example, at time 0 sin is 0, plus 0.3 gives 0.3, times 10 gives an x of -3 at
			// scale 1. The offset reaches -10 whenever sin is at least 0.7 and stays at 0 while
			// sin is at or below -0.3. One cycle lasts about 0.63 s.
			m_animePos = new Vector2(-Mathf.Clamp01(Mathf.Sin(m_AnimeTime*10f)+0.3f)*10f*m_animeScale, 0f);
			this.UpdatePos ();
			break;
		case AnimatioType.RIGHT_ARROW:
			m_animePos = new Vector2(Mathf.Clamp01(Mathf.Sin(m_AnimeTime*10f)+0.3f)*10f*m_animeScale, 0f);
			this.UpdatePos ();
			break;
		}
		m_AnimeTime += Time.deltaTime;
	}
}
