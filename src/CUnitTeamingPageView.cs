/*
 * Builds the display for one unit page: a background panel and title, the card list for the unit,
 * a center marker, four status readouts, and slot 0's skill name and description. Every part is
 * placed at an offset from the page's Pos and parented to the shared mask sprite. Most images take
 * their game objects from the GameObjectReserver passed in, while the card list and text sprites
 * come from the factory. Position, active and base calls fan out to every part; input and loading
 * go only to the card list. When a formation drag ends, the skill text and totals are recomputed
 * from the card list's new order, with slot 0 read as the center.
 */
using UnityEngine;
using Project;

public class CUnitTeamingPageView
{
	private CSprite m_DanceMemberBase;			//棒
	private CSprite m_DanceMemberTitle;			//ダンスメンバー

	private CUnitTeamingCardViewList m_CardViewList;

	private CSprite m_CenterTag;				//センターマーク

	// --ステータス
	private CLiveSelectUnitParamView m_Stamina;		//体力
	private CLiveSelectUnitParamView m_Pure;			//(ピュア)
	private CLiveSelectUnitParamView m_Active;		//(アクティブ)
	private CLiveSelectUnitParamView m_Unique;		//(クール)
	// --ステータス
	
	private CSprite m_SkillLabel;			//スキル
	private CTextSprite m_SkillName;		//スキル名
	private CTextSprite m_SkillDescription;	//スキル内容
	
	/// <summary>
	/// True while the card list reported movement on an earlier DoChangeFormation call. It is used
	/// to detect the single call on which movement stops.
	/// </summary>
	private bool m_isMoving;

	/// <summary>
	/// Layers are ZOrder offsets: the panel sits at ZOrder and the card list at +1. The status
	/// readouts, skill label and description sit at +2, the skill name at +3, and the title and
	/// center tag at +4, the highest offset used.
	/// </summary>
	public CUnitTeamingPageView(
		Vector2 Pos, 
		int ZOrder, 
		CSprite MaskSprite, 
		CGameObjectFactory GameObjectFactory,
		global::GameStatus.UserUnitList.UserUnit unit,
		global::GameStatus.UserCardList cardInfo,
		CNumberSpriteFactory NumberSpriteFactory,
		CGameObjectReserver GameObjectReserver)
	{
		
		//棒
		m_DanceMemberBase = new CSprite(
			GameObjectReserver.CreateGameObject("unit_img_dance_base"), 
			"DanceMenberBase", 
			Project.Unity.Scene.Canvas.Layer1, 
			Anchor.TopLeft,
			new Vector2(), 
			ZOrder,
			1.0f);
		m_DanceMemberBase.SetParent(MaskSprite, false);
		m_DanceMemberBase.Set9Slice(new Vector2(770, 356));
		// Every element's position is Pos plus a fixed offset. A page built at Pos = (pageWidth *
		// i, 0) therefore lays out the same elements one page width further right for each index.
		m_DanceMemberBase.SetPos(Pos + new Vector2(666, 447));
		
		//ダンスメンバー切り取り
		m_DanceMemberTitle = new CSprite(
			GameObjectReserver.CreateGameObject("unit_img_dance"),
			"DanceMenberTitle", 
			Project.Unity.Scene.Canvas.Layer1, 
			Anchor.TopLeft,
			new Vector2(), 
			ZOrder + 4,
			1.0f);
		m_DanceMemberTitle.SetParent(MaskSprite, false);
		m_DanceMemberTitle.SetPos(Pos + new Vector2(668, 267));
		
		
		//カードビューリスト
		m_CardViewList = new CUnitTeamingCardViewList(
			Pos, 
			ZOrder + 1, 
			MaskSprite, 
			GameObjectFactory,
			unit,
			cardInfo);
		
		//センター
		m_CenterTag = new CSprite(
			GameObjectReserver.CreateGameObject("unit_img_center_tag"),
			"CenterTag",
			Project.Unity.Scene.Canvas.Layer1,
			Anchor.TopLeft,
			new Vector2(), 
			ZOrder + 4,
			1.0f);
		m_CenterTag.SetParent(MaskSprite, false);
		m_CenterTag.SetPos(Pos + new Vector2(667, 579));
		
		// --ステータス
		
		// 体力
		m_Stamina = new CLiveSelectUnitParamView(
			"common_img_stamina",
			0,
			Pos + new Vector2(1456, 324),
			ZOrder + 2,
			GameObjectFactory,
			MaskSprite,
			NumberSpriteFactory,
			GameObjectReserver);
		
		// (ピュア)
		m_Pure = new CLiveSelectUnitParamView(
			"common_img_type1",
			0,
			Pos + new Vector2(1731, 324),
			ZOrder + 2,
			GameObjectFactory,
			MaskSprite,
			NumberSpriteFactory,
			GameObjectReserver);
		
		// (アクティブ)
		m_Active = new CLiveSelectUnitParamView(
			"common_img_type2",
			0,
			Pos + new Vector2(1456, 390),
			ZOrder + 2,
			GameObjectFactory,
			MaskSprite,
			NumberSpriteFactory,
			GameObjectReserver);

		// (クール)
		m_Unique = new CLiveSelectUnitParamView(
			"common_img_type3",
			0,
			Pos + new Vector2(1731, 390),
			ZOrder + 2,
			GameObjectFactory,
			MaskSprite,
			NumberSpriteFactory,
			GameObjectReserver);
		
		//初期化
		UpdateStatus(unit.m_UserCardList);
		// --ステータス

		
		//スキル
		m_SkillLabel = new CSprite(
			GameObjectReserver.CreateGameObject("common_img_skill"), 
			"SkillLabel",
			Project.Unity.Scene.Canvas.Layer1, 
			Anchor.TopLeft,
			new Vector2(), 
			ZOrder + 2,
			1.0f);
		m_SkillLabel.SetParent(MaskSprite, false);
		m_SkillLabel.SetPos(Pos + new Vector2(1592, 466));

		//スキル名称
		m_SkillName = GameObjectFactory.CreateTextSprite(
			"SkillName", 
			new Vector2(), 
			ZOrder + 3, 
			32,
			new Vector2(512, 48));
		m_SkillName.SetParent(MaskSprite);
		m_SkillName.SetPos(Pos + new Vector2(1442, 460));
		m_SkillName.SetColor(Color.black);

		// The skill text falls back to empty strings when slot 0 of the unit is empty. A unit
		// without a card in that slot shows a blank name and description instead of failing.
		string skillname = string.Empty;
		string skillhelp = string.Empty;
		global::GameStatus.UserCard centerCard = unit.m_UserCardList[0];
		if (centerCard != null) {
			skillname = centerCard.getCenterSkillName();
			skillhelp = centerCard.getCenterSkillHelp();
		}
		m_SkillName.SetText(skillname, 0, true);
		
		//スキル内容
		m_SkillDescription = GameObjectFactory.CreateTextSprite(
			"SkillDescription", 
			new Vector2(), 
			ZOrder + 2, 
			24,
			new Vector2(540, 48));
		m_SkillDescription.SetParent(MaskSprite);
		m_SkillDescription.SetPos(Pos + new Vector2(1327, 507));
		// Upper-left alignment makes the description start at the box's top-left corner; the name
		// sprite keeps whatever alignment the factory gives it.
		m_SkillDescription.SetTextAlignment(TextAnchor.UpperLeft, false);
		m_SkillDescription.SetColor(Color.black);
		m_SkillDescription.SetText(skillhelp, 0, true);
	}
	
	/// <summary>
	/// Fields are set to null as they are released, so a second Dispose does nothing. After
	/// Dispose, only Dispose, ActiveControl, ColliderControl, UpdateLoading and IsLoading remain
	/// callable, because only those check for null.
	/// </summary>
	public void Dispose()
	{
		if (m_DanceMemberBase != null) {
			m_DanceMemberBase.Dispose();
			m_DanceMemberBase = null;
		}
		
		if (m_DanceMemberTitle != null) {
			m_DanceMemberTitle.Dispose();
			m_DanceMemberTitle = null;
		}
		
		if (m_CardViewList != null)
		{
			m_CardViewList.Dispose();
			m_CardViewList = null;
		}
		
		if (m_CenterTag != null) {
			m_CenterTag.Dispose();
			m_CenterTag = null;
		}

		if (m_Stamina != null) {
			m_Stamina.Dispose();
			m_Stamina = null;
		}

		if (m_Pure != null) {
			m_Pure.Dispose();
			m_Pure = null;
		}

		if (m_Active != null) {
			m_Active.Dispose();
			m_Active = null;
		}

		if (m_Unique != null) {
			m_Unique.Dispose();
			m_Unique = null;
		}

		if (m_SkillLabel != null) {
			m_SkillLabel.Dispose();
			m_SkillLabel = null;
		}

		if (m_SkillName != null) {
			m_SkillName.Dispose();
			m_SkillName = null;
		}

		if (m_SkillDescription != null) {
			m_SkillDescription.Dispose();
			m_SkillDescription = null;
		}
	}
	
	public void ActiveControl(bool Active)
	{
		if (m_DanceMemberBase != null) {
			m_DanceMemberBase.ActiveControl(Active);
		}
		
		if (m_DanceMemberTitle != null) {
			m_DanceMemberTitle.ActiveControl(Active);
		}
		
		if (m_CardViewList != null) {
			m_CardViewList.ActiveControl(Active);
		}
		
		if (m_CenterTag != null) {
			m_CenterTag.ActiveControl(Active);
		}

		if (m_Stamina != null) {
			m_Stamina.ActiveControl(Active);
		}

		if (m_Pure != null) {
			m_Pure.ActiveControl(Active);
		}

		if (m_Active != null) {
			m_Active.ActiveControl(Active);
		}

		if (m_Unique != null) {
			m_Unique.ActiveControl(Active);
		}

		if (m_SkillLabel != null) {
			m_SkillLabel.ActiveControl(Active);
		}

		if (m_SkillName != null) {
			m_SkillName.ActiveControl(Active);
		}

		if (m_SkillDescription != null) {
			m_SkillDescription.ActiveControl(Active);
		}
	}
	
	/// <summary>
	/// Only the card list takes colliders; the rest of the page is display only.
	/// </summary>
	public void ColliderControl(bool Collider)
	{
		if (m_CardViewList != null) {
			m_CardViewList.ColliderControl(Collider);
		}
	}

	public void UpdateLoading()
	{
		if (m_CardViewList != null) {
			m_CardViewList.UpdateLoading();
		}
	}

	/// <summary>
	/// Returns false once the card list is gone, so a disposed page never holds up a loading wait.
	/// </summary>
	public bool IsLoading()
	{
		if (m_CardViewList != null && m_CardViewList.IsLoading()) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// The page list passes its scrolling base here, so every part of the page moves when the pages
	/// are scrolled.
	/// </summary>
	public void SetBase(CSpriteBasePos BasePos, CSpriteBaseZ BaseZ)
	{
		m_DanceMemberBase.SetBase(BasePos, BaseZ);
		m_DanceMemberTitle.SetBase(BasePos, BaseZ);
		m_CardViewList.SetBase(BasePos, BaseZ);
		m_CenterTag.SetBase(BasePos, BaseZ);
		
		m_Stamina.SetBase(BasePos, BaseZ);
		m_Pure.SetBase(BasePos, BaseZ);
		m_Active.SetBase(BasePos, BaseZ);
		m_Unique.SetBase(BasePos, BaseZ);
		m_SkillLabel.SetBase(BasePos, BaseZ);
		m_SkillName.SetBase(BasePos, BaseZ);
		m_SkillDescription.SetBase(BasePos, BaseZ);
	}
	
	public void UpdatePos()
	{
		m_DanceMemberBase.UpdatePos();
		m_DanceMemberTitle.UpdatePos();
		m_CardViewList.UpdatePos();
		m_CenterTag.UpdatePos();
		
		// ***ステータス系***
		if (m_Stamina != null) {
			m_Stamina.UpdatePos();
		}
		
		if (m_Pure != null) {
			m_Pure.UpdatePos();
		}
		
		if (m_Active != null) {
			m_Active.UpdatePos();
		}
		
		if (m_Unique != null) {
			m_Unique.UpdatePos();
		}
		
		if (m_SkillLabel != null) {
			m_SkillLabel.UpdatePos();
		}
		
		if (m_SkillName != null) {
			m_SkillName.UpdatePos();
		}
		
		if (m_SkillDescription != null) {
			m_SkillDescription.UpdatePos();
		}
	}
	
	public void CheckInput(CInputState InputState)
	{
		m_CardViewList.CheckInput(InputState);
	}

	public void ClearInput()
	{
		m_CardViewList.ClearInput();
	}

	public bool IsTappedCard(ref int Index)
	{
		return m_CardViewList.IsTapped(ref Index);
	}
	
	public bool IsLongTappedCard(ref int Index)
	{
		return m_CardViewList.IsLongTapped(ref Index);
	}

	/// <summary>
	/// 陣形変更
	/// </summary>
	/// <param name="InputState"></param>
	public void DoChangeFormation(CInputState InputState)
	{
		// Detects the edge over successive calls. Each call while the card list is moving sets
		// m_isMoving, and the first call after it stops clears the flag and refreshes the skill
		// text and totals once. Example: the sequence moving, moving, stopped, stopped refreshes
		// only on the third call.
		m_CardViewList.DoChangeFormation(InputState);
		if (m_CardViewList.IsMoving()) {
			m_isMoving = true;
		} else {
			// 移動終わったらもう一回
			if (m_isMoving) {
				m_isMoving = false;
				
				// 陣形が変わった際にセンターとステータスを更新
				// ここまで来たら必ず終わってる筈なので、直接陣形情報を取る
				// センター
				string skillname = string.Empty;
				string skillhelp = string.Empty;
				// Slot 0 of the finished order is the center. EndChangeFormain is read again below
				// for the totals, so the text and the totals both use the card list's new order.
				global::GameStatus.UserCard centerCard = EndChangeFormain()[0];
				if (centerCard != null) {
					skillname = centerCard.getCenterSkillName();
					skillhelp = centerCard.getCenterSkillHelp();
				}
				m_SkillName.SetText(skillname, 0, true);
				m_SkillDescription.SetText(skillhelp, 0, true);
				
				// ステータス
				UpdateStatus(EndChangeFormain());
			}
		}
	}
	
	/// <summary>
	/// Copies the unit's card slots into a plain array. The constructor's data and
	/// EndChangeFormain's result then go through the same totaling code.
	/// </summary>
	private void UpdateStatus(global::GameStatus.UserUnitList.UserUnit.unitcard unit) {
		global::GameStatus.UserCard[] userCards = new global::GameStatus.UserCard[unit.Length];
		for (int i = 0; i < userCards.Length; i++) {
			userCards[i] = unit[i];
		}
		
		UpdateStatus(userCards);
	}
	
	/// <summary>
	/// Sums the values of the non-empty cards and passes the sums and slot 0's card to
	/// Live.SkillManager.GetCenterSkill. It then shows whatever that call leaves in the array. The
	/// input needs at least one element, because userCards[0] is read even when it is null.
	/// </summary>
	private void UpdateStatus(global::GameStatus.UserCard[] userCards)
	{
		// Slots are indexed by casting UnitParamKind, so this array's length must cover that enum.
		// Life is added to the UserUnit_Stamina slot, which is also the slot m_Stamina displays.
		int[] statusValues = new int[5]{
			0,	// Stamina(足りない分は表示しない為、初期値を0に)
			0,	// Pure
			0,	// Active
			0,	// Unique
			0	// UserUnit-Stamina
		};
		// Empty slots are skipped. For example, two cards with getAttr1 values of 100 and 150 plus
		// three empty slots give a Pure sum of 250 before the center-skill step.
		foreach (var card in userCards) {
			if (null == card) {
				continue;
			}
			statusValues[(int)CLiveSelectUnitParamView.UnitParamKind.UserUnit_Stamina] += card.getLife();
			statusValues[(int)CLiveSelectUnitParamView.UnitParamKind.Pure] += card.getAttr1();
			statusValues[(int)CLiveSelectUnitParamView.UnitParamKind.Active] += card.getAttr2();
			statusValues[(int)CLiveSelectUnitParamView.UnitParamKind.Unique] += card.getAttr3();
		}
		
		// センタースキル適応
		Live.SkillManager.GetCenterSkill(userCards[0], statusValues);
		
		// 更新
		m_Pure.SetNumber(statusValues[(int)CLiveSelectUnitParamView.UnitParamKind.Pure]);
		m_Active.SetNumber(statusValues[(int)CLiveSelectUnitParamView.UnitParamKind.Active]);
		m_Unique.SetNumber(statusValues[(int)CLiveSelectUnitParamView.UnitParamKind.Unique]);
		m_Stamina.SetNumber(statusValues[(int)CLiveSelectUnitParamView.UnitParamKind.UserUnit_Stamina]);
	}

	public global::GameStatus.UserCard[] EndChangeFormain()
	{
		return m_CardViewList.EndChangeFormain();
	}
}
