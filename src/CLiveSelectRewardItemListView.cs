/*
 * Builds one row of per-rank rewards for a song at one difficulty, as either the score row or the
 * combo row depending on the Score flag, and shows a speech bubble with a reward's name when its
 * item is tapped. The constructor reads the player's current rank and the present for each of the
 * four ranks. It then lays out a label, an item icon for each rank that has a present, a get mark
 * on each achieved rank, four rank badges and a hidden bubble. Update passes input to the items
 * and moves the one shared bubble onto the tapped item, and SetBubbleShow lets the owner hide it.
 */
using System.Collections.Generic;

using Project;
using UnityEngine;

using GameStatus;
using Canvas = Project.Unity.Scene.Canvas;

public class CLiveSelectRewardItemListView
{
    private CSprite m_Label;
    private CItemSpriteList m_ItemList;
    private CSpriteList m_RankList;
    private CSpriteList m_GetMarkList;
    private CSprite m_BubbleBase;
    private CTextSprite m_BubbleText;
    private List<string> m_BubbleTextList;

    public CLiveSelectRewardItemListView(BaseMusicIDList.BaseMusicID MusicInfo, Difficulty difficulty, bool Score, int ZOrder, CGameObjectFactory GameObjectFactory)
    {
        // The score and combo rows differ only in the label image and in their Y values: 250
        // versus 643 for the label and 415 versus 807 for the rank row. This lets both rows stack
        // on one popup.
        m_Label = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, Score ? "ms_img_score" : "ms_img_combo"), "RewardLabel", Canvas.Layer1, Anchor.TopLeft, new Vector2(960, Score ? 250.0f : 643.0f), ZOrder + 1);

        float RankY = Score ? 415.0f : 807.0f;
        // One slot per rank, spaced about 240 px apart on a single row. Each slot places that
        // rank's item, its get mark and, 98 px above it, its rank badge.
        Vector2[] RankPos =
        {
            new Vector2(590 ,RankY),
            new Vector2(830 ,RankY),
            new Vector2(1073,RankY),
            new Vector2(1318,RankY),
        };

        MusicRank CurrentRank;
        if (Score)
            CurrentRank = MusicInfo.m_userScore.getScoreRankID(difficulty);
        else
            CurrentRank = MusicInfo.m_userScore.getComboRankID(difficulty);

        m_ItemList = new CItemSpriteList();
        m_GetMarkList = new CSpriteList();

        // Index i here matches RankPos[i] and, when every rank has a reward, m_ItemList[i] and
        // m_BubbleTextList[i], so the order C, B, A, S must stay the same in all of them.
        MusicRank[] RankList =
        {
            MusicRank.C,
            MusicRank.B,
            MusicRank.A,
            MusicRank.S,
        };

        m_BubbleTextList = new List<string>();

        for (int i = 0; i < RankPos.Length; ++i)
        {
            // Null means no present is defined for this rank at this difficulty. That slot still
            // gets its rank badge and can still get a get mark.
            BasePresentItemType Item = null;
            if (Score)
                Item = MusicInfo.getScorePresent(difficulty, RankList[i]);
            else
                Item = MusicInfo.getComboPresent(difficulty, RankList[i]);

            // A missing reward adds neither an item nor a name, so m_BubbleTextList still lines up
            // with the item indices.
            string PresentName = string.Empty;
            if (Item != null)
                PresentName = Item.getName(ItemNameType.NumSet_Type1);

            // A rank with no reward defined gets no item sprite.
            if (Item != null)
                m_ItemList.Add(new CItemSprite(Item.m_itemType, Item.m_itemID,
                                  ItemIconType.LargeBack, Item.m_cardID, GameData.inst.m_baseCardList, CardImageType.Thumbnail,
                                  1.0f, 1.0f, RankPos[i],
                                  ZOrder + 1, null, new CSpriteBasePos(), new CSpriteBaseZ(),
                                  GameObjectFactory));


            // 実行済みマーク
            if (RankList[i] <= CurrentRank)
            {
                // A slot gets the mark when its rank compares less than or equal to the player's
                // current rank in MusicRank order. It is drawn at ZOrder + 2, above the item icon
                // at ZOrder + 1.
                CSprite GetMark = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "loginbonus_img_get"), "GetMark", Canvas.Layer1, Anchor.TopLeft, RankPos[i], ZOrder + 2);
                m_GetMarkList.Add(GetMark);
            }

            // The name is added in the same iteration as its item, so m_BubbleTextList[i] always
            // names m_ItemList[i]. Update relies on this pairing.
            if (Item != null)
                m_BubbleTextList.Add(PresentName);
        }

        // Badges are placed for all four ranks whether or not a present exists, each 98 px above
        // its slot. For example, the B badge on the score row sits at (830, 317).
        m_RankList = new CSpriteList();
        m_RankList.Add(new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "ms_img_rank_c"), "RankC", Canvas.Layer1, Anchor.TopLeft, RankPos[0] + new Vector2(0, -98), ZOrder + 3));
        m_RankList.Add(new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "ms_img_rank_b"), "RankB", Canvas.Layer1, Anchor.TopLeft, RankPos[1] + new Vector2(0, -98), ZOrder + 3));
        m_RankList.Add(new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "ms_img_rank_a"), "RankA", Canvas.Layer1, Anchor.TopLeft, RankPos[2] + new Vector2(0, -98), ZOrder + 3));
        m_RankList.Add(new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "ms_img_rank_s"), "RankS", Canvas.Layer1, Anchor.TopLeft, RankPos[3] + new Vector2(0, -98), ZOrder + 3));

        // One bubble base and one text serve every slot. They start hidden at the origin, and
        // Update moves them to whichever item was tapped.
        m_BubbleBase = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "ms_img_bubble"), "BubbleBase", Canvas.Layer1, Anchor.TopLeft, Vector2.zero, ZOrder + 4);
        m_BubbleBase.SetShow(false);
        // ZOrder + 5 keeps the text above the bubble base at ZOrder + 4. The name is centred in a
        // 264 × 54 box.
        m_BubbleText = GameObjectFactory.CreateTextSprite("BubbleText", Vector2.zero, ZOrder + 5,
                                                          22, new Vector2(264, 54));
        m_BubbleText.SetTextAlignment(TextAnchor.MiddleCenter, false);
        m_BubbleText.SetUseOutline(false);
        m_BubbleText.SetUseShadow(false);
        m_BubbleText.SetColor(Color.black);
        m_BubbleText.SetShow(false);
    }

    public void Dispose()
    {
        m_Label.Dispose();
        m_ItemList.Dispose();
        m_GetMarkList.Dispose();
        m_RankList.Dispose();
        m_BubbleBase.Dispose();
        m_BubbleText.Dispose();
    }

    public void ActiveControl(bool Active)
    {
        m_Label.ActiveControl(Active);
        m_ItemList.ActiveControl(Active);
        m_GetMarkList.ActiveControl(Active);
        m_RankList.ActiveControl(Active);
        m_BubbleBase.ActiveControl(Active);
        m_BubbleText.ActiveControl(Active);
    }

    public void ColliderControl(bool Collider)
    {
        m_ItemList.ColliderControl(Collider);
    }

    /// <summary>
    /// Returns true when any item was tapped this frame. If several report a tap, the last one in
    /// the loop keeps the bubble. For example, an item at (830, 415) puts the bubble base at (830,
    /// 540) and the text at (700, 560). Nothing here hides the bubble when no item is tapped; the
    /// owner does that through SetBubbleShow.
    /// </summary>
    public bool Update(CInputState InputState)
    {
        // CheckInput has to run before the loop so that IsTapped reflects this frame's input.
        m_ItemList.CheckInput(InputState);

        bool IsTap = false;
        for (int i = 0; i < m_ItemList.GetNumof(); ++i)
        {
            if (m_ItemList[i].IsTapped())
            {
                m_BubbleBase.SetPos(m_ItemList[i].GetPos() + new Vector2(0, 125));
                m_BubbleBase.SetShow(true);

                m_BubbleText.SetPos(m_BubbleBase.GetPos() + new Vector2(-130, 20));
                // The same index i works for both lists only because a name is stored for exactly
                // those slots that got an item.
                m_BubbleText.SetText(m_BubbleTextList[i]);
                m_BubbleText.SetShow(true);

                IsTap = true;
            }
        }

        return IsTap;
    }

    public void SetBubbleShow(bool Show)
    {
        m_BubbleBase.SetShow(Show);
        m_BubbleText.SetShow(Show);
    }
}
