/*
 * Shows seven of the user's play counts over a record background inside the caller's mask: clears
 * and full combos for easy, normal and hard, plus the story count. Its private base position is
 * chained to the caller's and held 1112 units to the right. This places the panel beside the
 * comment view, and SetScrollX slides it by the scroll amount on top of that offset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// パラメーター表示用View
/// </summary>
public class CUserInfoParamView
{
	/// <summary>
	/// Xオフセット値
	/// </summary>
	private float m_OffsetX;

	/// <summary>
	/// 基準座標
	/// </summary>
	private CSpriteBasePos m_BasePos;

	/// <summary>
	/// 土台
	/// </summary>
	private CSprite m_Base;

	/// <summary>
	/// 数値リスト
	/// </summary>
	private List<CNumberSprite> m_NumberList;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CUserInfoParamView(GameStatus.UserCommon userCommon, int ZOrder, 
		CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CSprite Mask, CGameObjectFactory GameObjectFactory)
	{
		// マスク内にあるのでそこからも影響を受けないように
		m_OffsetX = 1112f;
		// Set here applies the offset alone; SetScrollX later replaces it with the offset plus the
		// scroll.
		m_BasePos = new CSpriteBasePos();
		m_BasePos.SetParent(BasePos);
		m_BasePos.Set(new Vector2(m_OffsetX, 0));

		// 土台の作成
		m_Base = new CSprite(GameObjectFactory.Create(EAssetGroup.S0000, "userinfo_txt_record"), 
			"Base", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, ZOrder);
		m_Base.SetParent(Mask, false);
		m_Base.SetBase(m_BasePos, BaseZ);
		m_Base.SetPos(new Vector2(1282, 542.5f));

		// 数値リストの作成
		m_NumberList = new List<CNumberSprite>();
		// Each number gets the mask through the factory and uses this view's base, so the numbers
		// scroll together with the background.
		for(int i = 0;i < 7;i ++) {
			CNumberSprite number = GameObjectFactory.CreateNumberSprite(Vector2.zero, ZOrder+1,
				CNumberSprite.ECGType.RESULT_NUM_M, Color.black, 3, 1.0f, Mask, null);
			number.SetBase(m_BasePos, BaseZ);
			number.SetRightJustified(true);
			number.SetFixedWidth(true);
			m_NumberList.Add(number);
		}
		
		Vector2 NumberOffset = new Vector2(18.5f, 23.0f);
		// Indices 0-2 form the left column, 3-5 the right column, and 6 a single entry at the
		// bottom. With the offset added, index 0 lands at (1220.5, 451).
		m_NumberList[0].SetPos(new Vector2(1202, 428) + NumberOffset);
		m_NumberList[1].SetPos(new Vector2(1202, 498) + NumberOffset);
		m_NumberList[2].SetPos(new Vector2(1202, 568) + NumberOffset);
		m_NumberList[3].SetPos(new Vector2(1720, 428) + NumberOffset);
		m_NumberList[4].SetPos(new Vector2(1720, 498) + NumberOffset);
		m_NumberList[5].SetPos(new Vector2(1720, 568) + NumberOffset);
		m_NumberList[6].SetPos(new Vector2(1462, 662) + NumberOffset);
		m_NumberList[0].SetNumber(userCommon.getClearMusicCount(GameStatus.Difficulty.easy));
		m_NumberList[1].SetNumber(userCommon.getClearMusicCount(GameStatus.Difficulty.normal));
		m_NumberList[2].SetNumber(userCommon.getClearMusicCount(GameStatus.Difficulty.hard));
		m_NumberList[3].SetNumber(userCommon.getFullComboMusicCount(GameStatus.Difficulty.easy));
		m_NumberList[4].SetNumber(userCommon.getFullComboMusicCount(GameStatus.Difficulty.normal));
		m_NumberList[5].SetNumber(userCommon.getFullComboMusicCount(GameStatus.Difficulty.hard));
		m_NumberList[6].SetNumber(userCommon.getGetStoryCount());
	}

	/// <summary>
	/// 破棄処理
	/// </summary>
	public void Dispose()
	{
		if (m_NumberList != null) {
			// The numbers are disposed in reverse order of creation, then the background behind
			// them.
			for(int i = m_NumberList.Count-1;i >= 0;i --) {
				m_NumberList[i].Dispose();
			}
			m_NumberList = null;
		}
		if (m_Base != null) { m_Base.Dispose(); m_Base = null; }
	}

	/// <summary>
	/// アクティブ設定
	/// </summary>
	public void ActiveControl(bool Active)
	{
		m_Base.ActiveControl(Active);
		foreach(CNumberSprite number in m_NumberList) { number.ActiveControl(Active); }
	}

	/// <summary>
	/// 座標更新
	/// </summary>
	public void UpdatePos()
	{
		m_Base.UpdatePos();
		foreach(CNumberSprite number in m_NumberList) { number.UpdatePos(); }
	}

	/// <summary>
	/// スクロールしたらXが動くようにする
	/// </summary>
	/// <param name="ScrollX">SCROLL[X]はマイナスのはず</param>
	public void SetScrollX(float ScrollX)
	{
		// Example: ScrollX -1112 gives 0, which brings this panel to where the comment view sits
		// unscrolled. ScrollX 0 leaves it 1112 to the right.
		m_BasePos.Set(new Vector2(m_OffsetX + ScrollX, 0));
		UpdatePos();
	}
}
