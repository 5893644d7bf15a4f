/*
 * Builds and drives one row of an event ranking list. A root sprite under the scroll mask holds
 * the rank display, user name, score, pt label and divider, while the character icon and the tap
 * area are attached to the mask directly. The constructor turns fixed screen coordinates into
 * offsets from the row origin, and SetScrollY reuses the stored offsets to move the root, the tap
 * area and the icon together. Rows ranked 1 to 3 show a crown image and other rows show a number
 * plus a rank mark. The player's own row gets a highlight frame and no tap area, so it never
 * reports a tapped friend. Visibility, collider, input and position calls from the scroll list go
 * only to the parts that exist for the row.
 */
using UnityEngine;

public class CEventRankUser : CScrollBlock
{
    //--------------------------------------------------
    // member

    /// <summary>
    /// ランキング内ユーザー情報.
    /// </summary>
    private GameStatus.UserRankingList.UserRanking m_UserRanking;

    /// <summary>
    /// 表示フラグ.
    /// </summary>
    private bool m_Active;

    /// <summary>
    /// 初期位置.
    /// </summary>
    private Vector2 m_OriginPos;

    /// <summary>
    /// ベース位置-タップスプライト位置.
    /// </summary>
    private Vector2 m_BaseToTapPos;

    /// <summary>
    /// 自分スプライト位置.
    /// </summary>
    private Vector2 m_MyRankFramePos;

    /// <summary>
    /// 王冠スプライト位置.
    /// </summary>
    private Vector2 m_CrownPos;

    /// <summary>
    /// ユーザー名スプライト位置.
    /// </summary>
    private Vector2 m_UserNamePos;

    /// <summary>
    /// キャラクターアイコンスプライト位置.
    /// </summary>
    private Vector2 m_CharacterIconPos;

    /// <summary>
    /// ポイントスプライト位置.
    /// </summary>
    private Vector2 m_PointPos;

    /// <summary>
    /// ptスプライト位置.
    /// </summary>
    private Vector2 m_PtPos;

    /// <summary>
    /// 区切り線スプライト位置.
    /// </summary>
    private Vector2 m_BorderLinePos;

    /// <summary>
    /// ベーススプライト.
    /// </summary>
    private CSprite m_RootSprite;

    /// <summary>
    /// タップスプライト.
    /// </summary>
    private CTapSprite m_BaseToTap;

    /// <summary>
    /// 自分スプライト.
    /// </summary>
    private CSprite m_MyRankFrame;

    /// <summary>
    /// 王冠スプライト.
    /// </summary>
    private CSprite m_Crown;

    /// <summary>
    /// 順位数値スプライト.
    /// </summary>
    private CNumberSprite m_RankNumber;

    /// <summary>
    /// 位スプライト.
    /// </summary>
    private CSprite m_RankMark;

    /// <summary>
    /// キャラクターアイコンスプライト.
    /// </summary>
    private CCharacterIcon m_CharacterIcon;

    /// <summary>
    /// ユーザー名スプライト.
    /// </summary>
    private CTextSprite m_UserName;

    /// <summary>
    /// ポイント数値スプライト.
    /// </summary>
    private CNumberSprite m_Point;

    /// <summary>
    /// ptスプライト.
    /// </summary>
    private CSprite m_Pt;

    /// <summary>
    /// 区切り線スプライト.
    /// </summary>
    private CSprite m_BorderLine;

    //--------------------------------------------------
    // public

	/// <summary>
	/// 生成.
	/// </summary>
	public CEventRankUser(GameStatus.UserRankingList.UserRanking userRanking, Vector2 Pos, int ZOrder, CSprite Mask, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, Vector2 BlockSize, CGameObjectFactory GameObjectFactory, CGameObjectReserver GameObjectReserver, CSpriteObserver SpriteObserver, CNumberSpriteFactory NumberSpriteFactory)
	{
        // メンバー保存.
        m_UserRanking = userRanking;
        // Ranks 1 to 3 count as top ranks. This flag only picks the crown offset; the same range
        // test is repeated below to choose between a crown and a number sprite, so rank 0 or a
        // negative value takes the number branch.
        bool TopRanking = userRanking.m_rankingNo >= 1 && userRanking.m_rankingNo <= 3;
        // The row starts visible, so a first ActiveControl(true) returns early and changes
        // nothing.
        m_Active = true;
        m_OriginPos = Pos;

        // 位置.
        float Space = 60;
        Vector2 VisibleMin = new Vector2(1380, 553 + Space * 0.5f);
        Vector2 VisibleMax = new Vector2(1043, 489 - Space);
        // Pos2 = (1380 - 1043 * 0.5, 583 - 429 * 0.5) = (858.5, 368.5). This is the corner
        // CEventRankUserView builds its rect from before it adds 19 of padding, so these constants
        // must change together in both files.
        Vector2 Pos2 = new Vector2(VisibleMin.x - VisibleMax.x * 0.5f, VisibleMin.y - VisibleMax.y * 0.5f);
        // The reference point (1365, 440) measured from Pos2 gives (506.5, 71.5). It is also the
        // extra shift SetScrollY applies to the root and the tap area.
        m_BaseToTapPos = new Vector2(1365, 440) - Pos2;
        // Both subtractions cancel, leaving (0, 0), so the frame is placed exactly at Pos.
        m_MyRankFramePos = new Vector2(1365, 440) - Pos2 - m_BaseToTapPos;
        // Each "absolute - Pos2 - m_BaseToTapPos" reduces to "absolute - (1365, 440)": top ranks
        // get (410, -1) and the rest get (419, 28). The rank number sprite reuses the second
        // offset.
        m_CrownPos = (TopRanking ? new Vector2(1775, 439) : new Vector2(1784, 468)) - Pos2 - m_BaseToTapPos;
        // Gives (-328, -28), so the name sits left of and above the reference point.
        m_UserNamePos = new Vector2(1037, 412) - Pos2 - m_BaseToTapPos;
        // Only Pos2 is subtracted here, giving (99.5, 70.5), because the icon hangs off the mask
        // rather than the root. SetScrollY adds this offset to the origin itself.
        m_CharacterIconPos = new Vector2(958, 439) - Pos2;
        // Gives (-63, 28), level with the non-top rank number.
        m_PointPos = new Vector2(1302, 468) - Pos2 - m_BaseToTapPos;
        // The pt label sits 40 right and 10 down from the score, at (-23, 38).
        m_PtPos = m_PointPos + new Vector2(40, 10);
        // Gives (1, 70), along the bottom edge of the 142-high block.
        m_BorderLinePos = new Vector2(1366, 510) - Pos2 - m_BaseToTapPos;

        // ベース.
        m_RootSprite = CSprite.CreateEmpty("EventRankUserRoot", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, ZOrder, 1);
        // The root is a child of the mask, so clipping by the scroll area also applies to every
        // sprite parented to the root.
        m_RootSprite.SetParent(Mask, false);
        m_RootSprite.SetBase(BasePos, BaseZ);
        // The root starts at Pos. SetScrollY later places it at origin + m_BaseToTapPos + scroll.
        m_RootSprite.SetPos(Pos);

        // タップ.
        if (!userRanking.isMy())
		{
			// Only other players' rows get a tap area the size of the block. Collider, input and
			// tap queries on the own row therefore do nothing.
			m_BaseToTap = new CTapSprite(BlockSize, Project.Anchor.TopLeft, ZOrder, GameObjectFactory, Mask, BasePos, BaseZ);
		}
		else
		{
			// The own row has no tap area, so IsTappedFriend returns false for it.
			m_BaseToTap = null;
		}

        // 自分.
        if (userRanking.isMy())
		{
			// Highlights the player's own row with a frame nine-sliced to 950 x 120.
			m_MyRankFrame = new CSprite(GameObjectFactory.Create(EAssetGroup.S0000, "ms_img_myrank_rim"), "MyRankFrame", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, ZOrder, 1);
			m_MyRankFrame.SetParent(m_RootSprite, false);
			m_MyRankFrame.SetBase(BasePos, BaseZ);
			m_MyRankFrame.Set9Slice(new Vector2(950, 120));
			m_MyRankFrame.SetPos(Pos + m_MyRankFramePos);
		}
		else
		{
			m_MyRankFrame = null;
		}

        // 王冠.
        if (userRanking.m_rankingNo >= 1 && userRanking.m_rankingNo <= 3)
		{
			// The asset name is built from the rank, so rank 2 loads "ms_img_rank2". It is drawn
			// one Z step above the row base.
			m_Crown = new CSprite(GameObjectFactory.Create(EAssetGroup.S0000, "ms_img_rank" + userRanking.m_rankingNo), "Rank", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, ZOrder + 1, 1);
			m_Crown.SetParent(m_RootSprite, false);
			m_Crown.SetBase(BasePos, BaseZ);
            m_Crown.SetLocalScale(0.75f);
            m_Crown.SetPos(Pos + m_CrownPos);
            // Crown and rank number refresh their position right away; the other children wait for
            // a later UpdatePos on the root.
            m_Crown.UpdatePos();

            // Top rows have no number or mark, and the null checks elsewhere rely on that.
            m_RankNumber = null;
			m_RankMark = null;
		}
		else
		{
			m_Crown = null;

            // For non-top rows the rank is drawn right-justified at offset (419, 28), so numbers
            // of any length end at the same x.
            m_RankNumber = GameObjectFactory.CreateNumberSprite(Vector2.zero, ZOrder + 1, CNumberSprite.ECGType.COMMON_NUM, Color.black, 9, 1, m_RootSprite);
            m_RankNumber.SetBase(BasePos, BaseZ);
            m_RankNumber.SetRightJustified(true);
            m_RankNumber.SetNumber(userRanking.m_rankingNo);
            m_RankNumber.SetPos(Pos + m_CrownPos);
            m_RankNumber.UpdatePos();

            m_RankMark = GameObjectFactory.CreateUISprite("event_ranking_txt_i", "RankMark", Vector2.zero, ZOrder + 2);
            m_RankMark.SetParent(m_RootSprite, false);
            m_RankMark.SetBase(BasePos, BaseZ);
            // The mark resolves to offset (437, 30), just right of the right-justified rank
            // number, and is drawn one Z step above it.
            m_RankMark.SetPos(Pos + new Vector2(1802, 470) - Pos2 - m_BaseToTapPos);
            m_RankMark.UpdatePos();
		}

        // キャラクターアイコン.
        m_CharacterIcon = new CCharacterIcon(userRanking.m_friend.m_mainCard, Pos + m_CharacterIconPos, ZOrder + 1, 0.6f, BasePos, BaseZ, Mask, GameObjectFactory);

        // ユーザー名.
        m_UserName = GameObjectFactory.CreateTextSprite("UserName", Vector2.zero, ZOrder + 1, 40, new Vector2(512, 48));
        m_UserName.SetParent(m_RootSprite);
        m_UserName.SetBase(BasePos, BaseZ);
        m_UserName.SetColor(Color.black);
        m_UserName.SetTextAlignment(TextAnchor.MiddleLeft);
        m_UserName.SetPos(Pos + m_UserNamePos);
        // Rich text is switched off before the name is set, so tag-like characters in a name show
        // as plain text instead of being parsed.
        m_UserName.SetUseRichText(false);
        m_UserName.SetText(userRanking.m_friend.m_name);

        // ポイント数値.
        m_Point = GameObjectFactory.CreateNumberSprite(Vector2.zero, ZOrder + 1, CNumberSprite.ECGType.RESULT_NUM_M, Color.black, 7, 1, m_RootSprite, NumberSpriteFactory);
        // The score sprite comes from the shared NumberSpriteFactory that CEventRankUserView
        // creates and later disposes.
        m_Point.SetBase(BasePos, BaseZ);
        m_Point.SetRightJustified(true);
        m_Point.SetFixedWidth(true);
        m_Point.SetPos(Pos + m_PointPos);
        m_Point.SetNumber(userRanking.m_score);

        // pt.
        m_Pt = new CSprite(GameObjectFactory.Create(EAssetGroup.S0000, "event_txt_pt"), "Pt", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, ZOrder + 1, 1);
		m_Pt.SetParent(m_RootSprite, false);
		m_Pt.SetBase(BasePos, BaseZ);
		m_Pt.SetPos(Pos + m_PtPos);

		// 区切り線.
        m_BorderLine = new CSprite(GameObjectReserver.CreateGameObject("BorderLine"), "BorderLine", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, ZOrder + 1, 1);
        // The divider object comes from the "BorderLine" entry of the shared reserver, not from a
        // fresh asset load, and is nine-sliced to 940 x 16.
        m_BorderLine.SetParent(m_RootSprite, false);
        m_BorderLine.SetBase(BasePos, BaseZ);
        m_BorderLine.Set9Slice(new Vector2(940, 16));
        m_BorderLine.SetPos(Pos + m_BorderLinePos);
	}


    /// <summary>
    /// 消去.
    /// </summary>
    public override void Dispose(CSpriteObserver SpriteObserver)
	{
		// 区切り線.
		if (m_BorderLine != null)
		{
			// Parts are released roughly in reverse order of creation, and each field is nulled so
			// that a second Dispose skips it.
			m_BorderLine.Dispose();
			m_BorderLine = null;
		}

        // pt.
        if (m_Pt != null)
        {
            m_Pt.Dispose();
            m_Pt = null;
        }

        // ポイント数値.
        if (m_Point != null)
        {
            m_Point.Dispose();
            m_Point = null;
        }
        
        // ユーザー名.
        if (m_UserName != null)
        {
            m_UserName.Dispose();
            m_UserName = null;
        }
        
        // キャラクターアイコン.
        if (m_CharacterIcon != null)
        {
            // The icon's Dispose is passed null rather than the observer this method receives.
            m_CharacterIcon.Dispose(null);
            m_CharacterIcon = null;
        }

        // 位.
        if (m_RankMark != null)
        {
            m_RankMark.Dispose();
            m_RankMark = null;
        }
        
        // 順位数値.
        if (m_RankNumber != null)
        {
            m_RankNumber.Dispose();
            m_RankNumber = null;
        }

        // 王冠.
        if (m_Crown != null)
        {
            m_Crown.Dispose();
            m_Crown = null;
        }

        // 自分.
        if (m_MyRankFrame != null)
        {
            m_MyRankFrame.Dispose();
            m_MyRankFrame = null;
        }

        // タップ.
        if (m_BaseToTap != null)
        {
            m_BaseToTap.Dispose();
            m_BaseToTap = null;
        }

        // ベーススプライト.
        if (m_RootSprite != null)
        {
            // The root goes last because most of the parts released above were parented to it.
            m_RootSprite.Dispose();
            m_RootSprite = null;
        }
    }


    /// <summary>
    /// 表示のオン、オフ.
    /// </summary>
    public override void ActiveControl(bool Active)
    {
        // 一致しているなら処理しない.
        if (m_Active == Active)
        {
            // Repeated calls with the same state return here and change nothing.
            return;
        }

        // ベース.
        if (m_RootSprite != null)
        {
            // Only the parts that depend on rank or ownership are null-checked. The icon, name,
            // point, pt and border line below are always created by the constructor.
            m_RootSprite.ActiveControl(Active);
        }

        // タップ.
        if (m_BaseToTap != null)
        {
            m_BaseToTap.ActiveControl(Active);
        }

        // 自分.
        if (m_MyRankFrame != null)
        {
            m_MyRankFrame.ActiveControl(Active);
        }

        // 王冠.
        if (m_Crown != null)
        {
            m_Crown.ActiveControl(Active);
        }

        // 順位数値.
        if (m_RankNumber != null)
        {
            m_RankNumber.ActiveControl(Active);
        }

        // 位.
        if (m_RankMark != null)
        {
            m_RankMark.ActiveControl(Active);
        }

        // キャラクターアイコン.
        m_CharacterIcon.ActiveControl(Active);

        // ユーザー名.
        m_UserName.ActiveControl(Active);

        // ポイント数値.
        m_Point.ActiveControl(Active);

        // pt.
        m_Pt.ActiveControl(Active);

        // 区切り線.
        m_BorderLine.ActiveControl(Active);

        // 保存.
        m_Active = Active;
    }




    /// <summary>
    /// タップON/OFF.
    /// </summary>
    public override void ColliderControl(bool Collider)
    {
        // タップ.
        if (m_BaseToTap != null)
        {
            // Only the tap area has a collider, so on the own row this call does nothing.
            m_BaseToTap.ColliderControl(Collider);
        }
    }
    

    /// <summary>
    /// 更新.
    /// </summary>
    public override void UpdateLoading()
    {
		// Only the character icon receives loading updates; every other part is fully built in the
		// constructor.
		m_CharacterIcon.UpdateLoading();
    }



    /// <summary>
    /// 座標更新.
    /// </summary>
    public override void UpdatePos()
    {
        // ベース.
        if (m_RootSprite != null)
        {
            // Only the root, the tap area and the icon are updated here. The other parts were
            // given the root as parent and are not updated directly.
            m_RootSprite.UpdatePos();
        }

        // タップ.
        if (m_BaseToTap != null)
        {
            m_BaseToTap.UpdatePos();
        }

        // キャラクターアイコン.
        m_CharacterIcon.UpdatePos();
    }



    /// <summary>
    /// 入力チェック.
    /// </summary>
    public override void CheckInput(CInputState InputState)
    {
        // タップ.
        if (m_BaseToTap != null)
        {
            // Input is checked only against the tap area; the other sprites ignore input.
            m_BaseToTap.CheckInput(InputState, true, null);
        }
    }


    /// <summary>
    /// 入力クリア.
    /// </summary>
    public override void ClearInput()
    {
    }



    /// <summary>
    /// ユーザーがタップされたか.
    /// </summary>
    public bool IsTappedFriend(ref long FriendID)
    {
        // タップがないなら失敗.
        if (m_BaseToTap == null)
        {
            // The own row has no tap area, so it reports false and leaves FriendID untouched.
            return false;
        }

        // タップされていないならfalse.
        if (m_BaseToTap.IsTapped() == false)
        {
            // FriendID is written only on success, so the caller's value survives a false result.
            return false;
        }

        // フレンドID取得.
        FriendID = m_UserRanking.m_friendid;

        // 成功.
        return true;
    }

    /// <summary>
    /// スクロール位置設定.
    /// </summary>
    public override void SetScrollY(float ScrollY)
    {
        // Example: a row at origin (877.5, 813.5) scrolled to -300 puts the root and tap at (1384,
        // 585) and the icon at (977, 584).
        Vector2 ScrollPos = new Vector2(0, ScrollY);
        if (m_RootSprite != null)
        {
            // The root is the only part moved inside the mask; its child sprites are not
            // repositioned here.
            m_RootSprite.SetPos(m_OriginPos + m_BaseToTapPos + ScrollPos);
        }
        if (m_BaseToTap != null)
        {
            m_BaseToTap.SetPos(m_OriginPos + m_BaseToTapPos + ScrollPos);
        }
        // The icon uses its own stored offset because it is parented to the mask, not the root.
        m_CharacterIcon.SetPos(m_OriginPos + m_CharacterIconPos + ScrollPos);
    }

}
