/*
 * Builds a labelled title bar: a left- or right-facing bar sprite (left by default) with a centred
 * text label at the same position, one Z step above. Both are attached to the caller's shared
 * base, so UpdatePos, ActiveControl and Dispose act on the pair together.
 */
using UnityEngine;
using System;
using Project;
using Canvas = Project.Unity.Scene.Canvas;

public class CEventTag
{
	//========================================================== 

	public CEventTag(String Text, Vector2 Pos, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory, Boolean Left = true)
	{
		//=========

		m_Base = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, Left ? "event_titbar_left" : "event_titbar_right"), "EventTagBase", Canvas.Layer1, Anchor.TopLeft, Pos, ZOrder, 1.0f);
		m_Base.SetBase(BasePos, BaseZ);

		//=========

		m_Text = GameObjectFactory.CreateTextSprite("EventTagText", Vector2.zero, ZOrder + 1, 36, new Vector2(768.0f, 42.0f));
		m_Text.SetBase(BasePos, BaseZ);
		m_Text.SetTextAlignment(TextAnchor.MiddleCenter, true);
		// The label is placed after SetBase, at the bar's own position, so both track the same
		// origin.
		m_Text.SetPos(Pos);
		m_Text.SetText(Text);

		//=========
	}

	//==========================================================

	public void Dispose()
	{
		if (m_Text != null)
		{
			m_Text.Dispose();
			m_Text = null;
		}
		if (m_Base != null)
		{
			m_Base.Dispose();
			m_Base = null;
		}
	}

	public void ActiveControl(Boolean Active)
	{
		m_Base.ActiveControl(Active);
		m_Text.ActiveControl(Active);
	}

	//==========================================================

	public void UpdatePos()
	{
		m_Base.UpdatePos();
		m_Text.UpdatePos();
	}

	//==========================================================

	CSprite m_Base;
	CTextSprite m_Text;
}
