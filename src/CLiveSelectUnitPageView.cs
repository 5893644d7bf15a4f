/*
 * Builds one page of the unit picker for a single unit. The page shows a backdrop with the
 * members' card thumbnails, a centre tag, four summed stats, and the centre skill taken from the
 * first card. Every sprite is parented to the shared mask sprite, placed at Pos plus a fixed
 * offset, and finally bound to the shared BasePos and BaseZ. As a result, moving BasePos and then
 * calling UpdatePos moves the whole page. Update advances card loading, and IsLoading reports
 * whether the card list is still loading.
 */
using Live;
using Project;
using UnityEngine;

using GameStatus;
using Canvas = Project.Unity.Scene.Canvas;

public class CLiveSelectUnitPageView
{
    #region メンバ変数

    private CSprite m_DanceMemberBase;
    private CCardSpriteList m_CardList;
    private CSprite m_DanceMemberLabel;
    private CSprite m_CenterTag;

    private CLiveSelectUnitParamView m_Stamina;
    private CLiveSelectUnitParamView m_Pure;
    private CLiveSelectUnitParamView m_Active;
    private CLiveSelectUnitParamView m_Unique;

    private CSprite m_SkillLabel;
    private CTextSprite m_SkillName;
    private CTextSprite m_SkillDescription;

    /// <summary>
    /// Kept only so that IsMainUnit and GetTeamName can answer after construction.
    /// </summary>
    private UserUnitList.UserUnit m_userUnit;

    #endregion

    #region メソッド

    public CLiveSelectUnitPageView(UserUnitList.UserUnit userUnit, UserCardList cardInfo,
                                   CSpriteBasePos BasePos, CSpriteBaseZ BaseZ,
                                   Vector2 Pos, int ZOrder, CSprite MaskSprite, CGameObjectFactory GameObjectFactory)
    {
        m_userUnit = userUnit;

        // ダンスメンバー背景
        m_DanceMemberBase = new CSprite(GameObjectFactory.Create(EAssetGroup.S1700, "unit_img_dance_base"), "DanceMemberBase", Canvas.Layer1, Anchor.TopLeft, Vector2.zero, ZOrder + 2);
        m_DanceMemberBase.SetParent(MaskSprite, false);
        // Stretched to 770 × 356 so that one base sits behind all five card slots.
        m_DanceMemberBase.Set9Slice(new Vector2(770, 356));
        m_DanceMemberBase.SetPos(Pos + new Vector2(666, 447));

        // ダンスメンバー
        m_CardList = new CCardSpriteList();
        // Slot 0 is the middle card at x 667. Slots 1 and 2 flank it at 419 and 914, and slots 3
        // and 4 sit outside at 154 and 1179 with a slightly smaller scale. The scale passed below
        // is four times these values, for example 0.3 × 4 = 1.2.
        float[] CardBasicScaleList =
        {
            0.3f, 0.3f, 0.3f, 0.28f, 0.28f
        };
        float[] CardBasicPosList =
        {
            667.0f, 419.0f, 914.0f, 154.0f, 1179.0f
        };

        // Only the first five cards are shown, even if the unit holds more. A null card keeps its
        // slot as a null entry, so the cards after it keep their positions.
        for (int i = 0; i < Mathf.Min(5, userUnit.m_UserCardList.Length); ++i)
        {
            UserCard userCard = userUnit.m_UserCardList[i];

            if (userCard == null)
            {
                m_CardList.Add(null);
            }
            else
            {
                m_CardList.Add(new CCardSprite(userCard, CardImageType.Thumbnail,
                                               (Pos + new Vector2(CardBasicPosList[i], 448)),
                                               (ZOrder + 3), CardBasicScaleList[i] * 4, null, null, MaskSprite, GameObjectFactory));
            }
        }

        // Pads the list with nulls up to five entries when the unit holds fewer cards, so
        // m_CardList ends up with exactly five slots.
        for (int i = Mathf.Min(5, userUnit.m_UserCardList.Length); i < 5; ++i)
        {
            m_CardList.Add(null);
        }

        // ダンスメンバー文字列
        m_DanceMemberLabel = new CSprite(GameObjectFactory.Create(EAssetGroup.S1700, "unit_img_dance"), "DanceMemberLabel", Canvas.Layer1, Anchor.TopLeft, Vector2.zero, ZOrder + 4);
        m_DanceMemberLabel.SetParent(MaskSprite, false);
        m_DanceMemberLabel.SetPos(Pos + new Vector2(668, 267));

        // センタータグ
        m_CenterTag = new CSprite(GameObjectFactory.Create(EAssetGroup.S1700, "unit_img_center_tag"), "CenterTag", Canvas.Layer1, Anchor.TopLeft, Vector2.zero, ZOrder + 4);
        m_CenterTag.SetParent(MaskSprite, false);
        // The tag sits at x 680, near the middle slot 0. That card is also the one whose centre
        // skill is shown below.
        m_CenterTag.SetPos(Pos + new Vector2(680, 579));

        // そしてパラメーター表示
        int[] EventPointBonus = new int[5];
        // Sums over every non-null card in the unit, not just the first five. Index 4 gets the
        // total life and indices 1 to 3 get the three attribute totals; index 0 is never written
        // here. For example, two cards with life 100 and 120 leave 220 in index 4.
        foreach (UserCard userCard in userUnit.m_UserCardList)
        {
            if (userCard == null)
                continue;

            EventPointBonus[4] += userCard.getLife();
            EventPointBonus[1] += userCard.getAttr1();
            EventPointBonus[2] += userCard.getAttr2();
            EventPointBonus[3] += userCard.getAttr3();
        }

        // Runs after the sums and before any view reads them. Whatever the centre skill of card 0
        // writes into the array is therefore what the four stat views display.
        SkillManager.GetCenterSkill(userUnit.m_UserCardList[0], EventPointBonus);

        m_Stamina = new CLiveSelectUnitParamView("common_img_stamina", EventPointBonus[4], Pos + new Vector2(1456, 324), ZOrder + 2, GameObjectFactory, MaskSprite);
        m_Pure = new CLiveSelectUnitParamView("common_img_type1", EventPointBonus[1], Pos + new Vector2(1731, 324), ZOrder + 2, GameObjectFactory, MaskSprite);
        m_Active = new CLiveSelectUnitParamView("common_img_type2", EventPointBonus[2], Pos + new Vector2(1456, 390), ZOrder + 2, GameObjectFactory, MaskSprite);
        m_Unique = new CLiveSelectUnitParamView("common_img_type3", EventPointBonus[3], Pos + new Vector2(1731, 390), ZOrder + 2, GameObjectFactory, MaskSprite);

        // センタースキル
        m_SkillLabel = new CSprite(GameObjectFactory.Create(EAssetGroup.S1700, "common_img_skill"), "SkillLabel", Canvas.Layer1, Anchor.TopLeft, Vector2.zero, ZOrder + 2);
        m_SkillLabel.SetParent(MaskSprite, false);
        m_SkillLabel.SetPos(Pos + new Vector2(1592, 466));

        m_SkillName = GameObjectFactory.CreateTextSprite("SkillName", Vector2.zero, ZOrder + 3, 32, new Vector2(512, 48));
        m_SkillName.SetParent(MaskSprite);
        m_SkillName.SetPos(Pos + new Vector2(1442, 460));
        m_SkillName.SetColor(Color.black);
        // Both the skill name and its help text come from card 0. CLiveSelectUnitPageViewList only
        // builds pages for units whose first five cards are all non-null.
        UserCard card = userUnit.m_UserCardList[0];
        m_SkillName.SetText(card.getCenterSkillName());

        // Drawn at ZOrder + 2, one below the skill name, with its text aligned to the upper left
        // of a 540 × 48 box.
        m_SkillDescription = GameObjectFactory.CreateTextSprite("SkillName", Vector2.zero, ZOrder + 2, 24, new Vector2(540, 48));
        m_SkillDescription.SetParent(MaskSprite);
        m_SkillDescription.SetPos(Pos + new Vector2(1327, 507));
        m_SkillDescription.SetTextAlignment(TextAnchor.UpperLeft, false);
        m_SkillDescription.SetColor(Color.black);
        m_SkillDescription.SetText(card.getCenterSkillHelp());

        // 適用
        m_DanceMemberBase.SetBase(BasePos, BaseZ);
        // Binding to the shared base is done last, after every sprite exists. The stat views pass
        // the binding on to both their label and their number.
        m_CardList.SetBase(BasePos, BaseZ);
        m_DanceMemberLabel.SetBase(BasePos, BaseZ);
        m_CenterTag.SetBase(BasePos, BaseZ);

        m_Stamina.SetBase(BasePos, BaseZ);
        m_Pure.SetBase(BasePos, BaseZ);
        m_Active.SetBase(BasePos, BaseZ);
        m_Unique.SetBase(BasePos, BaseZ);

        m_SkillLabel.SetBase(BasePos, BaseZ);
        m_SkillName.SetBase(BasePos, BaseZ);
        m_SkillDescription.SetBase(BasePos, BaseZ);
    }

    public void Dispose()
    {
        if (m_DanceMemberBase != null)
        {
            m_DanceMemberBase.Dispose();
            m_DanceMemberBase = null;
        }

        if (m_CardList != null)
        {
            m_CardList.Dispose();
            m_CardList = null;
        }

        if (m_DanceMemberLabel != null)
        {
            m_DanceMemberLabel.Dispose();
            m_DanceMemberLabel = null;
        }

        if (m_CenterTag != null)
        {
            m_CenterTag.Dispose();
            m_CenterTag = null;
        }

        if (m_Stamina != null)
        {
            m_Stamina.Dispose();
            m_Stamina = null;
        }

        if (m_Pure != null)
        {
            m_Pure.Dispose();
            m_Pure = null;
        }

        if (m_Active != null)
        {
            m_Active.Dispose();
            m_Active = null;
        }

        if (m_Unique != null)
        {
            m_Unique.Dispose();
            m_Unique = null;
        }

        if (m_SkillLabel != null)
        {
            m_SkillLabel.Dispose();
            m_SkillLabel = null;
        }

        if (m_SkillName != null)
        {
            m_SkillName.Dispose();
            m_SkillName = null;
        }

        if (m_SkillDescription != null)
        {
            m_SkillDescription.Dispose();
            m_SkillDescription = null;
        }
    }

    public void ActiveControl(bool Active)
    {
        if (m_DanceMemberBase != null)
            m_DanceMemberBase.ActiveControl(Active);

        if (m_CardList != null)
            m_CardList.ActiveControl(Active);

        if (m_DanceMemberLabel != null)
            m_DanceMemberLabel.ActiveControl(Active);

        if (m_CenterTag != null)
            m_CenterTag.ActiveControl(Active);

        if (m_Stamina != null)
            m_Stamina.ActiveControl(Active);

        if (m_Pure != null)
            m_Pure.ActiveControl(Active);

        if (m_Active != null)
            m_Active.ActiveControl(Active);

        if (m_Unique != null)
            m_Unique.ActiveControl(Active);

        if (m_SkillLabel != null)
            m_SkillLabel.ActiveControl(Active);

        if (m_SkillName != null)
            m_SkillName.ActiveControl(Active);

        if (m_SkillDescription != null)
            m_SkillDescription.ActiveControl(Active);
    }

    public void ColliderControl(bool Collider)
    {
    }

    /// <summary>
    /// Only the card list is checked; the other sprites on the page are not part of the answer.
    /// </summary>
    public bool IsLoading()
    {
        return m_CardList.IsLoading();
    }

    /// <summary>
    /// Call this every frame while IsLoading is true so that the card images finish loading.
    /// </summary>
    public void Update()
    {
        m_CardList.UpdateLoading();
    }

    /// <summary>
    /// Reapplies each sprite's position against the current BasePos. It has to run after a scroll
    /// change before the page moves on screen.
    /// </summary>
    public void UpdatePos()
    {
        if (m_DanceMemberBase != null)
            m_DanceMemberBase.UpdatePos();

        if (m_CardList != null)
            m_CardList.UpdatePos();

        if (m_DanceMemberLabel != null)
            m_DanceMemberLabel.UpdatePos();

        if (m_CenterTag != null)
            m_CenterTag.UpdatePos();

        if (m_Stamina != null)
            m_Stamina.UpdatePos();

        if (m_Pure != null)
            m_Pure.UpdatePos();

        if (m_Active != null)
            m_Active.UpdatePos();

        if (m_Unique != null)
            m_Unique.UpdatePos();

        if (m_SkillLabel != null)
            m_SkillLabel.UpdatePos();

        if (m_SkillName != null)
            m_SkillName.UpdatePos();

        if (m_SkillDescription != null)
            m_SkillDescription.UpdatePos();
    }

    /// <summary>
    /// Returns the unit's m_isSelected flag, the same flag the list uses to choose the starting
    /// page when asked for -1.
    /// </summary>
    public bool IsMainUnit()
    {
        return m_userUnit.m_isSelected;
    }

    public string GetTeamName()
    {
        return m_userUnit.getTeamName();
    }

    #endregion
}
