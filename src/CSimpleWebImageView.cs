/*
 * Shows one image for the web element list and routes visibility, size, position and tap handling
 * to the sprite that backs it. The constructor always creates exactly one backing sprite, either a
 * CSprite built at once from the factory or a CAsyncSprite that loads from an asset bundle, and
 * every method checks both fields, so the same calls work for either kind. Dispose releases it and
 * clears both fields. Taps count only when a link URL was given, and DoInput then reports that URL
 * to the caller.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class CSimpleWebImageView : CSimpleWebElementView
{
    private CSprite m_Image;
    private CAsyncSprite m_AsyncImage;
    private Vector2 m_Pos;
    private Vector2 m_OffsetPos;

    private string m_LinkURL;
    private Vector2 m_Margin;
    private bool m_isRight = false;
    public bool IsRight
    {
        get { return m_isRight; }
        set { m_isRight = value; }
    }

    public CSimpleWebImageView(int SpriteOrder, string ImageName, CSprite ParentSprite, string LinkURL, bool Centering, CGameObjectFactory GameObjectFactory, string AssetBundleName)
        : base(Centering)
    {
        m_Image = null;
        m_AsyncImage = null;

        // A name without "/" loads from AssetBundleName when one is given, or else from the
        // factory's default set. With a "/", the part before the last slash is the bundle and the
        // part after it is the asset, so "icons/star" gives bundle "icons" and asset "star".
        int Index = ImageName.LastIndexOf('/');
        if (Index == -1)
        {
            if (AssetBundleName != string.Empty)
            {
                m_AsyncImage = new CAsyncSprite(ImageName, AssetBundleName, AssetPath.Type.Web, Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, SpriteOrder, GameObjectFactory, 1.0f, ImageName);
            }
            else
            {
                m_Image = new CSprite(GameObjectFactory.Create(EAssetGroup.DefaultSet, ImageName), "Image", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, SpriteOrder, 1.0f);
            }
        }
        else
        {
            string Left = ImageName.Substring(0, Index);
            string Right = ImageName.Substring(Index + 1);
            AssetPath.Type TmpType = AssetPath.Type.Web;
            // Uses the first path type, in enum order, under which the bundle file exists, and Web
            // if none matches.
            foreach (AssetPath.Type fType in Enum.GetValues(typeof(AssetPath.Type)))
            {
                if (AssetBundleUtil.FileIO.isFile(Left, fType, AssetPath.FileType.Asset))
                {
                    TmpType = fType;
                    break;
                }
            }
            m_AsyncImage = new CAsyncSprite(Right, Left, TmpType, Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, SpriteOrder, GameObjectFactory, 1.0f, Right);
        }
        if (m_Image != null)
        {
            m_Image.SetParent(ParentSprite, false);
            // A top-left pivot makes SetPos place the image's top-left corner, which matches the
            // list's row layout.
            m_Image.SetPivot(new Vector2(0.0f, 1.0f));
        }
        if (m_AsyncImage != null)
        {
            m_AsyncImage.SetParent(ParentSprite);
            m_AsyncImage.SetPivot(new Vector2(0.0f, 1.0f));
        }
        m_Pos = Vector2.zero;
        m_OffsetPos = Vector2.zero;
        m_LinkURL = LinkURL;
        m_Margin = new Vector2(0.0f, 0.0f);
    }

    public override void Dispose()
    {
        if (m_AsyncImage != null)
        {
            m_AsyncImage.Dispose();
            m_AsyncImage = null;
        }
        if (m_Image != null)
        {
            m_Image.Dispose();
            m_Image = null;
        }
    }

    public override void ActiveControl(bool Active)
    {
        if (m_Image != null)
        {
            m_Image.ActiveControl(Active);
        }
        if (m_AsyncImage != null)
        {
            m_AsyncImage.ActiveControl(Active);
        }
    }

    public override void ColliderControl(bool Collider)
    {
        if (m_Image != null)
        {
            // Colliders are enabled only for linked images, so unlinked images take no taps.
            m_Image.ColliderControl(Collider && m_LinkURL != string.Empty);
        }
        if (m_AsyncImage != null)
        {
            m_AsyncImage.ColliderControl(Collider && m_LinkURL != string.Empty);
        }
    }

    public override void SetShow(bool Show)
    {
        if (m_Image != null)
        {
            m_Image.SetShow(Show);
        }
        if (m_AsyncImage != null)
        {
            m_AsyncImage.SetShow(Show);
        }
    }

    public override void UpdateLoading()
    {
        if (m_AsyncImage != null)
        {
            m_AsyncImage.UpdateLoading();
        }
    }

    /// <summary>
    /// An image built at once is never loading.
    /// </summary>
    public override bool IsLoading()
    {
        if (m_AsyncImage == null)
        {
            return false;
        }
        return m_AsyncImage.IsLoading();
    }

    public override void SetPos(Vector2 Pos)
    {
        m_Pos = Pos;
        if (m_Image != null)
        {
            m_Image.SetPos(m_Pos + m_OffsetPos + m_Margin);
        }
        if (m_AsyncImage != null)
        {
            m_AsyncImage.SetPos(m_Pos + m_OffsetPos + m_Margin);
        }
    }

    public override Vector2 GetPos()
    {
        return m_Pos;
    }

    public override Vector2 GetSize()
    {
        // Whichever sprite exists gives the size, which is zero after Dispose; vertical margin is
        // added to both top and bottom.
        Vector2 Size = Vector2.zero;
        if (m_Image != null)
        {
            Size = m_Image.GetSize();
        }
        if (m_AsyncImage != null)
        {
            Size = m_AsyncImage.GetSize();
        }
        return Size + new Vector2(0.0f, m_Margin.y * 2.0f);
    }

    public void SetSize(Vector2 Size)
    {
        if (m_Image != null)
        {
            m_Image.SetSize(Size);
        }
        if (m_AsyncImage != null)
        {
            m_AsyncImage.SetSize(Size);
        }
    }

    public void SetImageType(Image.Type type)
    {
        if (m_Image != null)
        {
            m_Image.SetImageType(type);
        }
        if (m_AsyncImage != null)
        {
            m_AsyncImage.SetImageType(type);
        }
    }

    public override void CheckInput(CInputState InputState)
    {
        if (m_LinkURL == string.Empty)
        {
            return;
        }
        if (m_Image != null)
        {
            m_Image.CheckInput(InputState, true, null);
        }
        if (m_AsyncImage != null)
        {
            m_AsyncImage.CheckInput(InputState, true, null);
        }
    }

    public override void ClearInput()
    {
        if (m_Image != null)
        {
            m_Image.ClearInput();
        }
        if (m_AsyncImage != null)
        {
            m_AsyncImage.ClearInput();
        }
    }

    public override bool IsTapped()
    {
        if (m_Image != null && m_Image.IsTapped())
        {
            return true;
        }
        if (m_AsyncImage != null && m_AsyncImage.IsTapped())
        {
            return true;
        }
        return false;
    }

    public override void DoInput(ref string OpenURL)
    {
        if ((m_Image != null && m_Image.IsTapped()) || (m_AsyncImage != null && m_AsyncImage.IsTapped()))
        {
            // Reports this image's link when it was tapped and leaves OpenURL unchanged otherwise.
            OpenURL = m_LinkURL;
        }
    }
}
