/*
 * Builds a modal popup for choosing among three 3D display qualities (high quality, standard, 2D
 * mode) and reports the choice and the OK or cancel taps. The constructor lays out a dimmed
 * background, a titled popup base, three radio buttons each with a description on its row, two
 * dividers between the rows, and OK and cancel buttons, layered at ZOrder, +1 and +2. The owner
 * calls Update each frame, then reads IsTappedOKButton, IsTappedCancelButton and GetStateIndex,
 * and finally calls Dispose.
 */
using System.Collections.Generic;
using UnityEngine;

public class CLiveSelect3DConfigWindow
{
    private CHalfBlackBackSprite m_Background;
    private CPopupBase          m_Base;
    private CRadioButtonGroup   m_RadioButtonGroup;
    private List<CTextSprite>   m_DescriptionTextList;
    private CSprite             m_BorderLine1;
    private CSprite             m_BorderLine2;
    private CSprite             m_OKButton;
	private CSprite 			m_CancelButton;

    /// <summary>
    /// StateIndex selects the radio button that is set when the popup opens.
    /// </summary>
    public CLiveSelect3DConfigWindow(int StateIndex, int ZOrder, CGameObjectFactory GameObjectFactory)
    {
        m_Background = new CHalfBlackBackSprite(ZOrder, null, GameObjectFactory);

        Vector2 Center = new Vector2(960f, 548f);
        Vector2 WindowSize = new Vector2(1130f, 733f);
        m_Base = new CPopupBase(Center, ZOrder + 1, WindowSize, "3D品質設定", true, GameObjectFactory, "common_img_popup_base");

        // ラジオボタン
        m_RadioButtonGroup = new CRadioButtonGroup();
        // The rows sit at y 360, 518 and 670, and each radio button shares its row with the
        // description at the same list position.
        Vector2 RBSize = new Vector2(180f, 128f);
        m_RadioButtonGroup.Add(new CRadioButton(new Vector2(509f, 360f), new Vector2(550f, 360f), ZOrder + 2, "高品質", RBSize, GameObjectFactory, 36, null, null, null));
        m_RadioButtonGroup.Add(new CRadioButton(new Vector2(509f, 518f), new Vector2(550f, 518f), ZOrder + 2, "標準", RBSize, GameObjectFactory, 36, null, null, null));
        m_RadioButtonGroup.Add(new CRadioButton(new Vector2(509f, 670f), new Vector2(550f, 670f), ZOrder + 2, "２Ｄモード", RBSize, GameObjectFactory, 36, null, null, null));
        m_RadioButtonGroup.SetState(StateIndex);

        // 説明テキスト
        m_DescriptionTextList = new List<CTextSprite>();
        // The three texts are created at zero and placed below; text i describes radio button i by
        // sharing its row.
        for (int cnt = 0; cnt < 3; cnt++)
        {
            CTextSprite Text = GameObjectFactory.CreateTextSprite("DescriptionText", Vector2.zero, ZOrder + 2, 30, new Vector2(1024f, 32f));
            Text.SetColor(Color.black);
            m_DescriptionTextList.Add(Text);
        }

        m_DescriptionTextList[0].SetPos(new Vector2(823f, 360f));
        m_DescriptionTextList[1].SetPos(new Vector2(823f, 518f));
        m_DescriptionTextList[2].SetPos(new Vector2(823f, 670f));
        m_DescriptionTextList[0].SetText("ＬＩＶＥ中に表示するアイドルのモデルが\n一番綺麗に表示される設定です。", 0f);
        m_DescriptionTextList[1].SetText("ＬＩＶＥ中のモデルの品質が下がりますが\n動作が軽くなり、快適にプレイして頂けます。", 0f);
        m_DescriptionTextList[2].SetText("３Ｄ表示をしない分動作が軽くなります。", 0f);

        // The dividers at y 437 and 595 fall between the three rows; Set9Slice widens each to 1012
        // px and keeps the sprite's own height.
        m_BorderLine1 = GameObjectFactory.CreateUISprite(
                            "common_img_hr", "BorderLine1", new Vector2(960f, 437f), ZOrder + 2);
        m_BorderLine1.Set9Slice(new Vector2(1012f, m_BorderLine1.GetSize().y));
        m_BorderLine2 = GameObjectFactory.CreateUISprite(
                            "common_img_hr", "BorderLine1", new Vector2(960f, 595f), ZOrder + 2);
        m_BorderLine2.Set9Slice(new Vector2(1012f, m_BorderLine2.GetSize().y));

        // 決定ボタン
        m_OKButton = GameObjectFactory.CreateUISprite(
                            "common_btn_ok", "OKButton", new Vector2(1190f, 816f), ZOrder + 2);
		// キャンセルボタン
		m_CancelButton = GameObjectFactory.CreateUISprite(
							"common_btn_cancel", "OKButton", new Vector2(720f, 816f), ZOrder + 2);
    }

    /// <summary>
    /// Each member is disposed and then nulled, so a second call finds nothing left to release.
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

        if (m_RadioButtonGroup != null)
        {
            m_RadioButtonGroup.Dispose();
            m_RadioButtonGroup = null;
        }

        if (m_DescriptionTextList != null)
        {
            foreach (CTextSprite ts in m_DescriptionTextList)
            {
                ts.Dispose();
            }
            m_DescriptionTextList = null;
        }

        if (m_BorderLine1 != null)
        {
            m_BorderLine1.Dispose();
            m_BorderLine1 = null;
        }

        if (m_BorderLine2 != null)
        {
            m_BorderLine2.Dispose();
            m_BorderLine2 = null;
        }

        if (m_OKButton != null)
        {
            m_OKButton.Dispose();
            m_OKButton = null;
        }
		if (m_CancelButton != null)
		{
			m_CancelButton.Dispose();
			m_CancelButton = null;
		}

    }

    /// <summary>
    /// Passes Active to every part, the texts included.
    /// </summary>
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

        if (m_RadioButtonGroup != null)
        {
            m_RadioButtonGroup.ActiveControl(Active);
        }

        foreach (CTextSprite ts in m_DescriptionTextList)
        {
            ts.ActiveControl(Active);
        }


        if (m_BorderLine1 != null)
        {
            m_BorderLine1.ActiveControl(Active);
        }

        if (m_BorderLine2 != null)
        {
            m_BorderLine2.ActiveControl(Active);
        }

        if (m_OKButton != null)
        {
            m_OKButton.ActiveControl(Active);
        }
		if (m_CancelButton != null)
		{
			m_CancelButton.ActiveControl(Active);
		}
    }

    /// <summary>
    /// Only the popup base, the radio buttons and the two buttons receive collider changes; the
    /// background, texts and dividers are left as they are.
    /// </summary>
    public void ColliderControl(bool Collider)
    {
        if (m_Base != null)
        {
            m_Base.ColliderControl(Collider);
        }

        if (m_RadioButtonGroup != null)
        {
            m_RadioButtonGroup.ColliderControl(Collider);
        }

        if (m_OKButton != null)
        {
            m_OKButton.ColliderControl(Collider);
        }

		if (m_CancelButton != null)
		{
			m_CancelButton.ColliderControl(Collider);
		}
    }

    /// <summary>
    /// This feeds input to the buttons, so it must run before the tap queries each frame. The tap
    /// sound plays only when the radio group's Update returns true.
    /// </summary>
    public void Update(CInputState InputState, CGameSceneManager GameSceneManager)
    {
        m_Base.CheckInput(InputState);

        if (m_RadioButtonGroup.Update(InputState))
        {
            GameSceneManager.PlayTapSE();
        }

        m_OKButton.CheckInput(InputState, false);
		m_CancelButton.CheckInput(InputState, false);
    }

    public bool IsTappedOKButton()
    {
        return m_OKButton.IsTapped();
    }

    /// <summary>
    /// The popup base's close button also counts as cancel.
    /// </summary>
    public bool IsTappedCancelButton()
    {
        return m_CancelButton.IsTapped() || m_Base.IsTappedCloseButton();
    }

    /// <summary>
    /// Starts at the constructor's StateIndex and follows the radio selection.
    /// </summary>
    public int GetStateIndex()
    {
        return m_RadioButtonGroup.GetState();
    }
}
