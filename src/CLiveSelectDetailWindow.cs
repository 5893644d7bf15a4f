/*
 * Shows a popup with one song's jacket and its credits: lyricist, composer, arranger and singer.
 * The constructor builds a dimmed background, a titled popup base, an asynchronously loaded jacket
 * and six text lines, of which only the first four receive text. The owner calls Update each frame
 * to advance the jacket load and feed input to the base, polls IsTappedCloseButton, and calls
 * Dispose when done.
 */
using System.Collections.Generic;
using UnityEngine;

public class CLiveSelectDetailWindow
{
    private CHalfBlackBackSprite    m_Background;
    private CPopupBase              m_Base;
    private CAsyncSprite            m_Jacket;
    private List<CTextSprite>       m_DescriptionTextList;

    public CLiveSelectDetailWindow(GameStatus.BaseMusicIDList.BaseMusicID MusicInfo, int ZOrder, CGameObjectFactory GameObjectFactory)
    {
        m_Background = new CHalfBlackBackSprite(ZOrder, null, GameObjectFactory);

        Vector2 Center = new Vector2(960f, 519f);
        Vector2 WindowSize = new Vector2(1070f, 580f);
        m_Base = new CPopupBase(Center, ZOrder + 1, WindowSize, "楽曲情報", true, GameObjectFactory, "common_img_popup_base");

        
        // The jacket file loads asynchronously; Update advances that load each frame.
        string FileName = MusicInfo.m_res.m_file_jacket;
        m_Jacket = new CAsyncSprite
               ("Jacket",
                FileName,
                AssetPath.Type.Jacket,
                Project.Unity.Scene.Canvas.Layer1,
                Project.Anchor.TopLeft,
                new Vector2(655f, 544f),
                ZOrder + 2, 
                GameObjectFactory,
                1.0f);

        m_DescriptionTextList = new List<CTextSprite>();
        // Two blocks of three lines spaced 30 px apart, starting at y 406 and y 550; the lower
        // block is left-aligned.
        for (int cnt = 0; cnt < 3; cnt++)
        {
            CTextSprite Text = GameObjectFactory.CreateTextSprite("DescriptionText", new Vector2(895f, 406f + cnt * 30f), ZOrder + 2, 30, new Vector2(1024f, 32f));
            Text.SetColor(Color.black);
            m_DescriptionTextList.Add(Text);
        }
        for (int cnt = 0; cnt < 3; cnt++)
        {
            CTextSprite Text = GameObjectFactory.CreateTextSprite("DescriptionText", new Vector2(895f, 550f + cnt * 30f), ZOrder + 2, 30, new Vector2(1024f, 32f));
            Text.SetTextAlignment(TextAnchor.UpperLeft);
            Text.SetColor(Color.black);
            m_DescriptionTextList.Add(Text);
        }

        m_DescriptionTextList[0].SetText("作詞：" + MusicInfo.m_res.m_lyricist, 0f);
        m_DescriptionTextList[1].SetText("作曲：" + MusicInfo.m_res.m_composer, 0f);
        m_DescriptionTextList[2].SetText("編曲：" + MusicInfo.m_res.m_arranger, 0f);
        m_DescriptionTextList[3].SetText(MusicInfo.m_res.m_singer, 0f);
    }

    /// <summary>
    /// Each member is nulled after disposal, so repeated calls skip it.
    /// </summary>
    public void Dispose()
    {
        if (m_Background != null)
        {
            m_Background.Dispose();
            m_Background = null;
        }

        if (m_Base != null)
        {
            m_Base.Dispose();
            m_Base = null;
        }

        if (m_Jacket != null)
        {
            m_Jacket.Dispose();
            m_Jacket = null;
        }

        if (m_DescriptionTextList != null)
        {
            foreach (CTextSprite ts in m_DescriptionTextList)
            {
                ts.Dispose();
            }
            m_DescriptionTextList = null;
        }

    }

    public void ActiveControl(bool Active)
    {
        if (m_Background != null)
        {
            m_Background.ActiveControl(Active);
        }

        if (m_Base != null)
        {
            m_Base.ActiveControl(Active);
        }

        if (m_Jacket != null)
        {
            m_Jacket.ActiveControl(Active);
        }

        foreach (CTextSprite ts in m_DescriptionTextList)
        {
            ts.ActiveControl(Active);
        }
    }

    /// <summary>
    /// Only the popup base receives collider changes.
    /// </summary>
    public void ColliderControl(bool Collider)
    {
        if (m_Base != null)
        {
            m_Base.ColliderControl(Collider);
        }
    }

    public void Update(CInputState InputState)
    {
        // The jacket load is advanced before the base reads input.
        m_Jacket.UpdateLoading();
        m_Base.CheckInput(InputState);
    }

    public bool IsTappedCloseButton()
    {
        return m_Base.IsTappedCloseButton();
    }
}
