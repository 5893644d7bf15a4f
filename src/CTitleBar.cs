/*
 * Draws a screen title as a 9-sliced base and a bold text sprite that share one CSpriteBasePos, so
 * SetBasePos moves both at their next UpdatePos. A new title can be queued with SetNextText and is
 * applied by UpdateNextText.
 */
using UnityEngine;

public class CTitleBar
{
	//-----------------------------------------------------------------
	// CTitleBar

    CSpriteBasePos m_BasePos;

    CSprite m_TitleBarBase;                             // タイトルバーの土台
    CTextSprite m_TextSprite;                           // タイトルバーのテキスト

	public CTitleBar(CGameObjectFactory GameObjectFactory)
	{
        // 土台
		m_BasePos = new CSpriteBasePos();

        // タイトルバーの土台
		m_TitleBarBase = GameObjectFactory.CreateUISprite("common_img_title_base", "TitleBarBase", new Vector2(374f, 50f), 180);
		m_TitleBarBase.Set9Slice(new Vector2(826f, 60f));
		// Both sprites use the same base object, which SetBasePos changes in place.
		m_TitleBarBase.SetBasePos(m_BasePos);

        // タイトルバーのテキスト
        m_TextSprite = GameObjectFactory.CreateTextSpriteBold("TitleBarText", new Vector2(30f, 50f), 181, 36, new Vector2(786f, 48f));
		m_TextSprite.SetBasePos(m_BasePos);

        // ネクストテキスト
        m_NextText = string.Empty;
	}

	public void Dispose()
	{
		if (m_TextSprite != null)
		{
			m_TextSprite.Dispose();
			m_TextSprite = null;
		}
		if (m_TitleBarBase != null)
		{
			m_TitleBarBase.Dispose();
			m_TitleBarBase = null;
		}
	}

	//-----------------------------------------------------------------
	// CTitleBar public

	public void ActiveControl(bool Active)
	{
		if (m_TitleBarBase != null) { m_TitleBarBase.ActiveControl(Active); }
		if (m_TextSprite != null) { m_TextSprite.ActiveControl(Active); }
	}

	public void SetBasePos(Vector2 BasePos)
	{
		m_BasePos.Set(BasePos);
	}

	public void UpdatePos()
	{
		if (m_TitleBarBase != null) { m_TitleBarBase.UpdatePos(); }
		if (m_TextSprite != null) { m_TextSprite.UpdatePos(); }
	}

	//------------------------------------------------------------
	// 画面タイトルのネクスト指定

	string m_NextText;

	public void SetNextText(string NextText)
	{
		m_NextText = NextText;
	}

	public void UpdateNextText()
	{
		// An empty string means nothing is queued, so queuing an empty title changes nothing.
		// After a title is applied, the queue is cleared.
		if(m_NextText == string.Empty)
		{
			return;
		}

		m_TextSprite.SetText(m_NextText);

		m_NextText = string.Empty;
	}
}
