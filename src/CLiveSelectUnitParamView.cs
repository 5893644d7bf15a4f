/*
 * Shows one stat as an icon label with a number beside it; each unit page uses four of these. The
 * label image comes from the reserver when one is given, and otherwise from the S1700 asset group.
 * SetBase binds both parts to a scrolling base, and UpdatePos applies that base.
 */
using Project;
using UnityEngine;
using Canvas = Project.Unity.Scene.Canvas;

public class CLiveSelectUnitParamView
{
    // indexes of the stat array in CUnitTeamingPageView
    public enum UnitParamKind { Stamina, Pure, Active, Unique, UserUnit_Stamina }

    #region メンバ変数

    private CSprite m_Label;
    private CNumberSprite m_Number;

    #endregion

    #region メソッド

    public CLiveSelectUnitParamView(string CGName, int Number, Vector2 Pos, int ZOrder, CGameObjectFactory GameObjectFactory, CSprite ParentSprite = null,
                                    CNumberSpriteFactory NumberSpriteFactory = null, CGameObjectReserver GameObjectReserver = null)
    {
        m_Label = new CSprite((GameObjectReserver != null) ? GameObjectReserver.CreateGameObject(CGName) : GameObjectFactory.Create(EAssetGroup.S1700, CGName), "ParamLabel", Canvas.Layer1, Anchor.TopLeft, Vector2.zero, ZOrder);
        // Without a parent sprite the label stays unparented, and Pos is applied as given.
        if (ParentSprite != null)
            m_Label.SetParent(ParentSprite, false);
        m_Label.SetPos(Pos);
        // The number is placed at an offset of (-37.96, -9) from the label's position. It gets the
        // same parent sprite as the label, which may be null.
        m_Number = GameObjectFactory.CreateNumberSprite(Pos + new Vector2(-37.96f, -9), ZOrder + 1, CNumberSprite.ECGType.COMMON_NUM, Color.black, 5, 0.58f, ParentSprite, NumberSpriteFactory);
        m_Number.SetFixedWidth(true);
        m_Number.SetNumber(Number);
    }

    public void Dispose()
    {
        if (m_Label != null)
        {
            m_Label.Dispose();
            m_Label = null;
        }

        if (m_Number != null)
        {
            m_Number.Dispose();
            m_Number = null;
        }
    }

    public void ActiveControl(bool Active)
    {
        if (m_Label != null)
        {
            m_Label.ActiveControl(Active);
        }

        if (m_Number != null)
        {
            m_Number.ActiveControl(Active);
        }
    }

    public void ColliderControl(bool Collider)
    {
    }

    public void SetBase(CSpriteBasePos BasePos, CSpriteBaseZ BaseZ)
    {
        m_Label.SetBase(BasePos, BaseZ);
        m_Number.SetBase(BasePos, BaseZ);
    }

    public void UpdatePos()
    {
        m_Label.UpdatePos();
        m_Number.UpdatePos();
    }

    public void SetNumber(int Number)
    {
        m_Number.SetNumber(Number);
    }

    #endregion
}
