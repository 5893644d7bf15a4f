/*
 * Builds the detail page for one idol: name and team image sprites, a voice-cast line, rank and
 * fan-count label/value pairs, and the field table from CIdolIntroDataViewList. All of these are
 * parented to the owning list's mask sprite and offset from Pos. The constructor reads static data
 * from gameData.m_baseIdolList and per-user rank and fan count from gameData.m_userIdolList, keyed
 * by a one-based ID derived from the zero-based index. ActiveControl, SetBase and UpdatePos
 * forward to every child in the same order. ColliderControl does nothing, so the page has no
 * tappable parts of its own.
 */
using System;
using UnityEngine;

/// =============================================================================
/// <summary>
/// アイドル詳細ビュー
/// </summary>
/// =============================================================================
public class CIdolIntroDetailView : CGameSceneObject
{
	CSprite				m_Name				= null;
	CSprite				m_TeamName			= null;
	CTextSprite			m_CVName			= null;
	CTextSprite			m_IdolRank			= null;
	CTextSprite			m_IdolRankName		= null;
	CTextSprite			m_NumofFan			= null;
	CTextSprite			m_NumofFanValue		= null;
	CIdolIntroDataViewList	m_DataViewList	= null;

	public CIdolIntroDetailView(Vector2 Pos, int ZOrder, int CharacterIndex, CSprite MaskSprite, GameData gameData, CGameObjectFactory GameObjectFactory)
	{
		// One colour per character, indexed by the zero-based CharacterIndex and applied to the
		// name, team and voice-cast sprites. The array has nine entries, so an index outside 0–8
		// throws.
		Color[] NameColor = 
		{
			new Color((float)231/255, (float)81/255,  (float)97/255),
			new Color( (float)30/255, (float)114/255, (float)204/255),
			new Color((float)255/255,(float)162/255,(float)79/255),
			new Color((float)233/255, (float)99/255, (float)150/255),
			new Color((float)255/255,(float)162/255,(float)79/255),
			new Color((float)70/255, (float)169/255,  (float)57/255),
			new Color( (float)25/255,(float)185/255, (float)177/255),
			new Color((float)207/255, (float)84/255, (float)227/255),
			new Color((float)193/255,(float)182/255,(float) 0/255)
		};
		// IDs are one-based: index 0 becomes ID 1, which the D2 format below turns into the asset
		// name introduction_img_name01.
		UInt32 CharacterID = (UInt32)CharacterIndex+1;

		m_Name = GameObjectFactory.CreateUISprite(
			string.Format("introduction_img_name{0:D2}", CharacterID),
			"Name",
			Vector2.zero,
			ZOrder
			);
		m_Name.SetParent(MaskSprite, false);
		m_Name.SetColor(NameColor[CharacterIndex]);
		// Every offset in this constructor is relative to Pos. The owning list shifts Pos by one
		// mask width per page, so the same layout repeats on each page.
		m_Name.SetPos(Pos + new Vector2(639+76, 113+170));

		// The team image asset is chosen by the idol's team ID from the static data, padded to two
		// digits the same way as the name asset.
		m_TeamName = GameObjectFactory.CreateUISprite(
			string.Format("introduction_img_team{0:D2}", gameData.m_baseIdolList.getIdol(CharacterID).m_teamId),
			"TeamName",
			Vector2.zero,
			ZOrder
			);
		m_TeamName.SetParent(MaskSprite, false);
		m_TeamName.SetColor(NameColor[CharacterIndex]);
		m_TeamName.SetPivot(new Vector2(0f, 0.5f));
		m_TeamName.SetPos(Pos + new Vector2(902, 125+170));

		m_CVName = GameObjectFactory.CreateTextSpriteRegular(
			"CVName",
			Vector2.zero,
			ZOrder,
			32,
			new Vector2(256, 32)
			);
		m_CVName.SetParent(MaskSprite);
		m_CVName.SetColor(NameColor[CharacterIndex]);
		m_CVName.SetPivot(new Vector2(0f, 0.5f));
		m_CVName.SetPos(Pos + new Vector2(1415, 130+170));
		m_CVName.SetUseOutline(false);
		m_CVName.SetText("ＣＶ："+gameData.m_baseIdolList.getIdol(CharacterID).m_CV);

		m_IdolRank = GameObjectFactory.CreateTextSpriteRegular(
			"IdolRank",
			Vector2.zero,
			ZOrder,
			30,
			new Vector2(256, 32)
			);
		m_IdolRank.SetParent(MaskSprite);
		// Labels use the same colour as the row labels in CIdolIntroDataView, and values are
		// black, matching the field table below.
		m_IdolRank.SetColor(new Color(0f, (float)199/255, (float)229/255));
		m_IdolRank.SetPivot(new Vector2(0f, 0.5f));
		m_IdolRank.SetPos(Pos + new Vector2(564, 209+170));
		m_IdolRank.SetText("アイドルランク");

		m_IdolRankName = GameObjectFactory.CreateTextSpriteRegular(
			"IdolRankName",
			Vector2.zero,
			ZOrder,
			30,
			new Vector2(512, 32)
			);
		m_IdolRankName.SetParent(MaskSprite);
		m_IdolRankName.SetColor(Color.black);
		m_IdolRankName.SetPivot(new Vector2(0f, 0.5f));
		m_IdolRankName.SetPos(Pos + new Vector2(805, 208+170));
		// Rank name and fan count come from the user's data and are set only here. The page shows
		// them as they were when it was built, and no method updates them afterwards.
		m_IdolRankName.SetText(gameData.m_userIdolList.getIdolRankName(CharacterID));

		m_NumofFan = GameObjectFactory.CreateTextSpriteRegular(
			"NumofFan",
			Vector2.zero,
			ZOrder,
			30,
			new Vector2(256, 32)
			);
		m_NumofFan.SetParent(MaskSprite);
		m_NumofFan.SetColor(new Color(0f, (float)199/255, (float)229/255));
		m_NumofFan.SetPivot(new Vector2(0f, 0.5f));
		m_NumofFan.SetPos(Pos + new Vector2(1269, 209+170));
		m_NumofFan.SetText("ファン数");

		m_NumofFanValue = GameObjectFactory.CreateTextSpriteRegular(
			"NumofFanValue",
			Vector2.zero,
			ZOrder,
			30,
			new Vector2(512, 32)
			);
		m_NumofFanValue.SetParent(MaskSprite);
		m_NumofFanValue.SetColor(Color.black);
		m_NumofFanValue.SetPivot(new Vector2(0f, 0.5f));
		m_NumofFanValue.SetPos(Pos + new Vector2(1425, 208+170));
		// The fan count is converted to text by concatenation with a suffix appended.
		m_NumofFanValue.SetText(gameData.m_userIdolList.getFanNums(CharacterID) + "人");

		// The table receives the same Pos, so its rows, starting at y 466, lie below the rank and
		// fan rows at y 378–379.
		m_DataViewList = new CIdolIntroDataViewList(Pos, ZOrder, MaskSprite, CharacterID, gameData, GameObjectFactory);
	}
	/// <summary>
	/// Each child is null-checked and nulled after disposal, so a second Dispose call does nothing.
	/// </summary>
	public override void Dispose()
	{
		if(m_Name != null)
		{
			m_Name.Dispose();
			m_Name = null;
		}
		if(m_TeamName != null)
		{
			m_TeamName.Dispose();
			m_TeamName = null;
		}
		if(m_CVName != null)
		{
			m_CVName.Dispose();
			m_CVName = null;
		}
		if(m_IdolRank != null)
		{
			m_IdolRank.Dispose();
			m_IdolRank = null;
		}
		if(m_IdolRankName != null)
		{
			m_IdolRankName.Dispose();
			m_IdolRankName = null;
		}
		if(m_NumofFan != null)
		{
			m_NumofFan.Dispose();
			m_NumofFan = null;
		}
		if(m_NumofFanValue != null)
		{
			m_NumofFanValue.Dispose();
			m_NumofFanValue = null;
		}
		if(m_DataViewList != null)
		{
			m_DataViewList.Dispose();
			m_DataViewList = null;
		}
	}
	/// <summary>
	/// This and the following forwarding methods dereference every child without checks, so they
	/// must only be called before Dispose.
	/// </summary>
	public override void ActiveControl(bool Active)
	{
		m_Name.ActiveControl(Active);
		m_TeamName.ActiveControl(Active);
		m_CVName.ActiveControl(Active);
		m_IdolRank.ActiveControl(Active);
		m_IdolRankName.ActiveControl(Active);
		m_NumofFan.ActiveControl(Active);
		m_NumofFanValue.ActiveControl(Active);
		m_DataViewList.ActiveControl(Active);
	}
	public override void ColliderControl(bool Collider)
	{
	}
	public override void SetBase(CSpriteBasePos BasePos, CSpriteBaseZ BaseZ)
	{
		m_Name.SetBase(BasePos, BaseZ);
		m_TeamName.SetBase(BasePos, BaseZ);
		m_CVName.SetBase(BasePos, BaseZ);
		m_IdolRank.SetBase(BasePos, BaseZ);
		m_IdolRankName.SetBase(BasePos, BaseZ);
		m_NumofFan.SetBase(BasePos, BaseZ);
		m_NumofFanValue.SetBase(BasePos, BaseZ);
		m_DataViewList.SetBase(BasePos, BaseZ);
	}
	public override void UpdatePos()
	{
		m_Name.UpdatePos();
		m_TeamName.UpdatePos();
		m_CVName.UpdatePos();
		m_IdolRank.UpdatePos();
		m_IdolRankName.UpdatePos();
		m_NumofFan.UpdatePos();
		m_NumofFanValue.UpdatePos();
		m_DataViewList.UpdatePos();
	}
}
