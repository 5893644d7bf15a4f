/*
 * Builds an auto-formation popup and routes visibility, collider and input calls to its parts. The
 * popup holds a base panel, a row of three team radio buttons, a divider, five sort-type radio
 * buttons, and Cancel and OK buttons. The caller runs Update each frame and then polls
 * IsTapOKButton and IsTapCloseButton. GetNewUnitMids reads both radio selections and fills card
 * slots in three passes. The first pass takes the chosen team's cards with distinct idols, up to
 * three. The second takes any card whose idol is not yet used. The last takes any card not yet
 * chosen.
 */
using UnityEngine;
using System.Collections.Generic;
using GameStatus;

/// <summary>
/// ユニット編成オートのView部
/// </summary>
public class CUnitTeamingAutoFormationView
{
	private CPopupBase m_Base;				// 画面ベース

	// チームラジオボタン
	private CRadioButtonGroup m_TeamRadioButtonGroup;					// ラジオボタングループ

	// ボーダーライン
	private CSprite m_BorderLine;

	// 種類ラジオボタン
	private CRadioButtonGroup m_TypeRadioButtonGroup;					// ラジオボタングループ

	// Cancelボタン
	private CSprite m_CancelButton;

	//OKボタン
	private CSprite m_OKButton;


	/*
		コンストラクタ
	*/

	// 作成
	public CUnitTeamingAutoFormationView(int ZOrder, CGameObjectFactory GameObjectFactory, BaseTeamList team)
	{

		// The three team button centres share y 403. Each button also gets a position 41 pixels to
		// the right of its centre, and the three are given different widths below.
		Vector2 LeftButtonPos	= new Vector2( 512f, 403f);	// 左ボタンのアンカー中心位置
		Vector2 CenterButtonPos	= new Vector2( 765f, 403f);	// 中央ボタンのアンカー中心位置
		Vector2 RightButtonPos	= new Vector2( 1184f, 403f);	// 右ボタンのアンカー中心位置

		// ベース生成
		m_Base = new CPopupBase(
			new Vector2(960, 576),
			ZOrder,
			new Vector2(1198, 721),
			"自動編成",
			true,
			GameObjectFactory,
			"common_img_popup_base"
		);

		// チームラジオボタンを生成
		m_TeamRadioButtonGroup = new CRadioButtonGroup();

		//担当付きボタンの名前をひねり出す
		uint[] l_ids = team.getIdList();
		// Names come from positions 1 to 3 of the ID list, so the list must hold at least four
		// IDs. The button at radio state s shows l_ids[s+1], and GetNewUnitMids asks for team s+1.
		string l_TeamName2 = team.getTeamName(l_ids[1]);
		string l_TeamName3 = team.getTeamName(l_ids[2]);
		string l_TeamName4 = team.getTeamName(l_ids[3]);


		m_TeamRadioButtonGroup.Add(new CRadioButton(
			LeftButtonPos,
			LeftButtonPos + new Vector2(41, 0),
			ZOrder + 1,
			l_TeamName2,
			new Vector2(181.3f, 128),
			GameObjectFactory,
			32
		));

		m_TeamRadioButtonGroup.Add(new CRadioButton(
			CenterButtonPos,
			CenterButtonPos + new Vector2(41, 0),
			ZOrder + 1,
			l_TeamName3,
			new Vector2(334, 128),
			GameObjectFactory,
			32
		));

		m_TeamRadioButtonGroup.Add(new CRadioButton(
			RightButtonPos,
			RightButtonPos + new Vector2(41, 0),
			ZOrder + 1,
			l_TeamName4,
			new Vector2(225, 128),
			GameObjectFactory,
			32
		));

		// Selects the first team by default, so GetNewUnitMids has a team even if the user never
		// taps a button.
		m_TeamRadioButtonGroup.SetState(0);



		// ボーダーラインサイズ
		m_BorderLine = new CSprite(
			GameObjectFactory.Create(EAssetGroup.S1700, "common_img_hr"),
			"BorderLine",
			Project.Unity.Scene.Canvas.Layer1,
			Project.Anchor.TopLeft,
			new Vector2(960, 464),
			ZOrder + 1,
			1
		);
		// Stretches the divider to width 1013 and keeps its own height.
		m_BorderLine.Set9Slice(new Vector2(1013, m_BorderLine.GetSize().y));


		// 種類ラジオボタンを生成
		m_TypeRadioButtonGroup = new CRadioButtonGroup();

		// 種類ラジオボタン
		Vector2 TypeButtonSize	= new Vector2( 85 + 95, 128);		// ボタンサイズ

		// The order of the Add calls sets the radio state: 0 is the overall-value button, then
		// Life, Attr1, Attr2 and Attr3. GetNewUnitMids casts that state straight to
		// MemorySortType, so the order must stay in step with that enum.
		BaseCardAttrList l_baseCardAttrList = GameData.inst.m_baseCardAttrList;
		m_TypeRadioButtonGroup.Add(new CRadioButton(
			new Vector2(811, 545 ),
			new Vector2(851, 545),
			ZOrder + 1,
			"総合値",
			TypeButtonSize,
			GameObjectFactory,
			32
		));

		m_TypeRadioButtonGroup.Add(new CRadioButton(
			new Vector2(1050, 545 ),
			new Vector2(1090, 545),
			ZOrder + 1,
			l_baseCardAttrList.getAttrName(GameStatus.BaseCardAttrList.BaseCardAttr.Type.Life),
			TypeButtonSize,
			GameObjectFactory,
			32
		));

		m_TypeRadioButtonGroup.Add(new CRadioButton(	
			new Vector2(542, 650 ),
			new Vector2(583, 650),
			ZOrder + 1,
			l_baseCardAttrList.getAttrName(GameStatus.BaseCardAttrList.BaseCardAttr.Type.Attr1),
			TypeButtonSize,
			GameObjectFactory,
			32
		));

		m_TypeRadioButtonGroup.Add(new CRadioButton(	
			new Vector2(898, 650 ),
			new Vector2(940, 650),
			ZOrder + 1,
			l_baseCardAttrList.getAttrName(GameStatus.BaseCardAttrList.BaseCardAttr.Type.Attr2),
			TypeButtonSize,
			GameObjectFactory,
			32
		));

		m_TypeRadioButtonGroup.Add(new CRadioButton(
			new Vector2(1294, 650 ),
			new Vector2(1335, 650),
			ZOrder + 1,
			l_baseCardAttrList.getAttrName(GameStatus.BaseCardAttrList.BaseCardAttr.Type.Attr3),
			TypeButtonSize,
			GameObjectFactory,
			32
		));
		
		// Defaults to the overall-value sort.
		m_TypeRadioButtonGroup.SetState(0);

		// Cancelボタン					
		m_CancelButton = new CSprite(
			GameObjectFactory.Create(EAssetGroup.S1700, "common_btn_cancel"),
			"CancelButton",
			Project.Unity.Scene.Canvas.Layer1,
			Project.Anchor.TopLeft,
			new Vector2(717, 809),
			ZOrder + 1,
			1
		);

		// OKボタン
		m_OKButton = new CSprite(
			GameObjectFactory.Create(EAssetGroup.S1700, "common_btn_ok"),
			"OKButton",
			Project.Unity.Scene.Canvas.Layer1,
			Project.Anchor.TopLeft,
			new Vector2(1186, 809),
			ZOrder + 1,
			1
		);
	}

	// 破棄
	public void Dispose()
	{
		// ダイアログベース削除
		if( m_Base != null )
		{
			// Each field is set to null after it is disposed, so a second Dispose does nothing,
			// and the null checks in ActiveControl and ColliderControl skip parts that are already
			// gone.
			m_Base.Dispose();
			m_Base = null;
		}

		// チームラジオボタン削除
		if( m_TeamRadioButtonGroup != null )
		{
			m_TeamRadioButtonGroup.Dispose();
			m_TeamRadioButtonGroup = null;
		}

		// ボーダーライン削除
		if( m_BorderLine != null )
		{
			m_BorderLine.Dispose();
			m_BorderLine = null;
		}

		// 種類ラジオボタンを削除
		if( m_TypeRadioButtonGroup != null )
		{
			m_TypeRadioButtonGroup.Dispose();
			m_TypeRadioButtonGroup = null;
		}

		// Cancelボタン
		if( m_CancelButton != null )
		{
			m_CancelButton.Dispose();
			m_CancelButton = null;
		}

		// OKボタン
		if( m_OKButton != null )
		{
			m_OKButton.Dispose();
			m_OKButton = null;
		}
	}

	// 表示設定
	public void ActiveControl(bool Active)
	{
		// サムネイル枠ダイアログ元ベース
		if( m_Base != null )
		{
			m_Base.ActiveControl(Active);
		}

		// チームラジオボタン
		if( m_TeamRadioButtonGroup != null )
		{
			m_TeamRadioButtonGroup.ActiveControl(Active);
		}

		// ボーダーライン
		if( m_BorderLine != null )
		{
			m_BorderLine.ActiveControl(Active);
		}

		// 種類ラジオボタン
		if( m_TypeRadioButtonGroup != null )
		{
			m_TypeRadioButtonGroup.ActiveControl(Active);
		}

		// Cancelボタン
		if( m_CancelButton != null )
		{
			m_CancelButton.ActiveControl(Active);
		}

		// OKボタン
		if( m_OKButton != null )
		{
			m_OKButton.ActiveControl(Active);
		}
	}

	// コライダーの設定
	public void ColliderControl( bool Collider )
	{
		// サムネイル枠ダイアログ元ベース
		if( m_Base != null )
		{
			m_Base.ColliderControl(Collider);
		}

		// チームラジオボタン
		if( m_TeamRadioButtonGroup != null )
		{
			m_TeamRadioButtonGroup.ColliderControl(Collider);
		}

		// 種類ラジオボタン
		if( m_TypeRadioButtonGroup != null )
		{
			m_TypeRadioButtonGroup.ColliderControl(Collider);
		}

		// Cancelボタン
		if( m_CancelButton != null )
		{
			m_CancelButton.ColliderControl(Collider);
		}

		// OKボタン
		if( m_OKButton != null )
		{
			m_OKButton.ColliderControl(Collider);
		}
	}
	
	// 更新
	public void Update(CInputState InputState)
	{
		// ベースの入力処理
		m_Base.CheckInput(InputState);

		// Cancelボタン
		m_CancelButton.CheckInput(InputState);

		// OKボタン
		m_OKButton.CheckInput(InputState);

		// チームラジオボタン
		if( m_TeamRadioButtonGroup != null )
		{
			// The radio groups are null-checked here, but the base and the two buttons above are
			// used directly, so Update must not run after Dispose.
			m_TeamRadioButtonGroup.Update(InputState, false);
		}

		// 種類ラジオボタン
		if( m_TypeRadioButtonGroup != null )
		{
			m_TypeRadioButtonGroup.Update(InputState, false);
		}
	}

	// OKボタンが押されたかどうか
	public bool IsTapOKButton()
	{
		return m_OKButton.IsTapped();
	}

	// Closeボタンが押されたかどうか
	public bool IsTapCloseButton()
	{
		// Either the popup's own close control or the Cancel button counts as closing.
		return m_Base.IsTappedCloseButton() || m_CancelButton.IsTapped();
	}

	/// <summary>
	/// 選択されたソートタイプに基づいてユニットを並び替えて
	/// カードリストから先頭から引き抜いた配列返す
	/// </summary>
	/// <returns>The new unit mids.</returns>
	/// <param name="max">Max.</param>
	/// <param name="cardinfo">カードリスト</param>
	public UserCard[] GetNewUnitMids(int max, UserCardList cardinfo)
	{
		// 配列を作る
		UserCard[] midlist = new UserCard[max];
		
		// カード種類るか分取得
		List<UserCard> list;
		// Radio state 0..2 becomes team number 1..3, which matches the names taken from
		// l_ids[1..3] in the constructor.
		list = cardinfo.getListOfTeam ((int)(m_TeamRadioButtonGroup.GetState () + 1));
		
		// ソート
		List<UserCard> sort = CMemorySort.Sort (list, (MemorySortType)m_TypeRadioButtonGroup.GetState());

		// id counts the filled slots and is also the next free slot. The inner loops only store at
		// the first null they reach, so slots fill in order from 0.
		int id = 0;

		//listに含まれるカードを取得
		foreach(UserCard card in sort) {
			//既に取得済みのカード以外
			foreach (UserCard mid in midlist)
			{
				//まだmidがない
				if (mid == null)
			    {
					//格納
					midlist[id] = card;
					// A card is stored only if the scan reaches an empty slot before it meets a
					// stored card with the same idol ID, so each idol appears at most once in this
					// pass.
					id++;
					break;
			    }
				//取得済みのアイドル
				else if (mid.getIdolID().Equals(card.getIdolID()))
				{
					//既に取得済みのカードなので二つ目の探索へ
					break;
				}
			}
			//全員採用したとき
			if (id == 3) {
				// The team pass stops at three cards even when max is larger; the full-list passes
				// below fill the remaining slots.
				break;
			}
		}

		//全部のカード
		List<UserCard> sort2 = cardinfo.getList ();
		// Second pass over every card with the same sort type. It skips a card that is already
		// stored or whose idol is already in a slot, so the team picks stay and new idols fill the
		// remaining slots up to max.
		CMemorySort.Sort (sort2, (MemorySortType)m_TypeRadioButtonGroup.GetState());
		//Listに含まれるカードを取得
		foreach(UserCard card in sort2) {
			//Iドルがいないとき
			foreach (UserCard mid in midlist)
			{
				if (mid == null)
				{
					//格納
					midlist[id] = card;
					id++;
					break;
				}
				//同じカードを採用しているか，同じIドルを採用しているとき
				else if ((mid == card) || mid.getIdolID().Equals(card.getIdolID()))
				{
					break;
				}
			}

			//仲間が決まったら探索おしまい
			if (max == id) {
				// Stopping at max keeps id inside the array.
				break;
			}
		}

		/*
		 * ここまで来ても仲間が決まらなかったらチームカードに縛らずに全員の中から選出
		 */
		if (max != id)
		{
			//Listに含まれるカードを取得
			foreach(UserCard card in sort2)
			{
				//Iドルがいないとき
				foreach (UserCard mid in midlist)
				{
					// This pass drops the idol check and skips only the exact same card. Example
					// with max 5: the team cards A1, A2, B1 give A1 and B1. The full list A1, A2,
					// B1, C1, A3, D1 adds C1 and D1. This pass then adds A2 to slot 4.
					if (mid == null)
				    {
						//格納
						midlist[id] = card;
						id++;
						break;
				    }
					//同じカードを採用しているとき
					else if (mid == card)
					{
						break;
					}

				}
				//仲間が決まったら探索おしまい
				if (max == id) 
				{
					break;
				}
			}
		}

		// Slots still empty after all three passes stay null, which happens when the full list has
		// fewer than max cards.
		return midlist;
	}

}
