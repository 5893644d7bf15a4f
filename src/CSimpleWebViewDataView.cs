/*
 * Lays out HTML-style tables made of element views. CSimpleWebTableView holds rows, each
 * CSimpleWebTableRowView holds cells, and each CSimpleWebTableDataView holds the elements placed
 * in it. New cells and elements are always appended to the last row and its last cell. After
 * filling, CalcSize must run before SetPos: it gives each cell the widest width of its column and
 * the tallest height of its row. SetPos then places rows and cells with BorderSize gaps over a
 * background tinted with the border colour, so those gaps show that colour.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A table cell: its elements are laid out left to right on a background panel tinted with the
/// cell's colour.
/// </summary>
public class CSimpleWebTableDataView
{
    private List<CSimpleWebElementView> m_ElementViewList;
    /// <summary>
    /// The minimum width of the cell; GetSize and SetPos never use less than this.
    /// </summary>
    private float                       m_DefaultWidth;
    /// <summary>
    /// The x value starts as the summed width of the added elements and is overwritten by SetWidth
    /// with the column width. The y value stays 0 until SetHeight gives it the row height.
    /// </summary>
    private Vector2                     m_Size;
    private bool                        m_Center;
    private CSprite                     m_Background;

    public CSimpleWebTableDataView(float DefaultWidth, string Align, Color BackgroundColor, int ZOrder, CSprite ParentSprite, CGameObjectFactory GameObjectFactory)
    {
        m_ElementViewList = new List<CSimpleWebElementView>();
        m_DefaultWidth = DefaultWidth;
        m_Size = Vector2.zero;
        // Only the exact string "center" centres the elements horizontally; any other value, null
        // included, keeps them left aligned.
        m_Center = (Align == "center");
        m_Background = new CSprite(GameObjectFactory.Create(EAssetGroup.S0000, "64Panel"), "TableDataBackground", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, ZOrder, 1.0f);
        m_Background.SetParent(ParentSprite, false);
        m_Background.SetPivot(new Vector2(0.0f, 1.0f));
        m_Background.SetColor(BackgroundColor);
    }

    public void Dispose()
    {
        for (int i = m_ElementViewList.Count - 1; i >= 0; --i) {
            m_ElementViewList[i].Dispose();
        }
        m_Background.Dispose();
    }

    public void ActiveControl(bool Active)
    {
        m_Background.ActiveControl(Active);
        foreach (CSimpleWebElementView ElementView in m_ElementViewList) {
            ElementView.ActiveControl(Active);
        }
    }

    public void ColliderControl(bool Collider)
    {
        // The cell background's collider is always off, and only the elements follow Collider.
        m_Background.ColliderControl(false);
        foreach (CSimpleWebElementView ElementView in m_ElementViewList) {
            ElementView.ColliderControl(Collider);
        }
    }

    public void UpdateLoading()
    {
        foreach (CSimpleWebElementView ElementView in m_ElementViewList) {
            ElementView.UpdateLoading();
        }
    }

    public bool IsLoading()
    {
        foreach (CSimpleWebElementView ElementView in m_ElementViewList) {
            if (ElementView.IsLoading()) {
                return true;
            }
        }
        return false;
    }

    public void SetWidth(float Width)
    {
        m_Size.x = Width;
    }

    public void SetHeight(float Height)
    {
        m_Size.y = Height;
    }

    public Vector2 GetSize()
    {
        // The width is the larger of the default and the stored width. The height is the largest
        // of the stored height and every element's height, so a cell is never reported shorter
        // than its tallest element.
        Vector2 Size = new Vector2(Mathf.Max(m_DefaultWidth, m_Size.x), m_Size.y);
        foreach (CSimpleWebElementView ElementView in m_ElementViewList) {
            Vector2 EVS = ElementView.GetSize();
            Size.y = Mathf.Max(Size.y, EVS.y);
        }
        return Size;
    }

    private float GetElementWidth()
    {
        float Width = 0.0f;
        foreach (CSimpleWebElementView ElementView in m_ElementViewList) {
            // The widths add up because the elements sit side by side in one line.
            Width += ElementView.GetSize().x;
        }
        return Width;
    }

    private float GetElementHeight()
    {
        float Height = 0.0f;
        foreach (CSimpleWebElementView ElementView in m_ElementViewList) {
            Height = Mathf.Max(Height, ElementView.GetSize().y);
        }
        return Height;
    }

    public void SetPos(Vector2 Pos)
    {
        Vector2 P = Pos;
        // The background is resized to the cell's full size before it is placed, so it covers the
        // whole cell even when the elements are narrower.
        m_Background.Set9Slice(GetSize());
        m_Background.SetPos(P);
        if (m_Center) {
            // Centring splits the spare width evenly. With a default width of 200 and elements 120
            // wide in total, the first element starts 40 to the right.
            P.x += (Mathf.Max(m_DefaultWidth, m_Size.x) - GetElementWidth()) / 2.0f;
        }
        foreach (CSimpleWebElementView ElementView in m_ElementViewList) {
            // Every element gets the same offset: half the gap between the cell height and the
            // tallest element. For example, a 60-high cell whose tallest element is 40 high moves
            // each element by 10.
            float Height = (m_Size.y - GetElementHeight()) / 2.0f;
            ElementView.SetPos(P + new Vector2(0.0f, Height));
            P.x += ElementView.GetSize().x;
        }
    }

    public void SetShow(bool Show)
    {
        foreach (CSimpleWebElementView element in m_ElementViewList) {
            element.SetShow(Show);
        }
    }

    public void AddElement(CSimpleWebElementView Element)
    {
        m_ElementViewList.Add(Element);
        // The widths are summed because elements share one line; CalcSize later replaces this sum
        // with the column width through SetWidth.
        m_Size.x += Element.GetSize().x;
    }

    public void CheckInput(CInputState InputState)
    {
        foreach (CSimpleWebElementView ElementView in m_ElementViewList) {
            ElementView.CheckInput(InputState);
        }
    }

    public void ClearInput()
    {
        foreach (CSimpleWebElementView ElementView in m_ElementViewList) {
            ElementView.ClearInput();
        }
    }

    public bool IsTapped()
    {
        foreach (CSimpleWebElementView ElementView in m_ElementViewList) {
            if (ElementView.IsTapped()) {
                return true;
            }
        }
        return false;
    }

    public void DoInput(ref string OpenURL)
    {
        foreach (CSimpleWebElementView ElementView in m_ElementViewList) {
            ElementView.DoInput(ref OpenURL);
        }
    }
}

/// <summary>
/// A table row: an ordered list of cells plus the row's background colour, which is only stored
/// here and read back by the table.
/// </summary>
public class CSimpleWebTableRowView
{
    private Color                           m_BackgroundColor;
    private List<CSimpleWebTableDataView>   m_DataList;

    public CSimpleWebTableRowView(Color BackgroundColor)
    {
        m_BackgroundColor = BackgroundColor;
        m_DataList = new List<CSimpleWebTableDataView>();
    }
    public void Dispose()
    {
        for (int i = m_DataList.Count - 1; i >= 0; --i) {
            m_DataList[i].Dispose();
        }
    }

    public void ActiveControl(bool Active)
    {
        foreach (CSimpleWebTableDataView DataView in m_DataList) {
            DataView.ActiveControl(Active);
        }
    }

    public void ColliderControl(bool Collider)
    {
        foreach (CSimpleWebTableDataView DataView in m_DataList) {
            DataView.ColliderControl(Collider);
        }
    }

    public void UpdateLoading()
    {
        foreach (CSimpleWebTableDataView DataView in m_DataList) {
            DataView.UpdateLoading();
        }
    }

    public bool IsLoading()
    {
        foreach (CSimpleWebTableDataView DataView in m_DataList) {
            if (DataView.IsLoading()) {
                return true;
            }
        }
        return false;
    }

    public void SetShow(bool Show)
    {
        foreach (CSimpleWebTableDataView DataView in m_DataList) {
            DataView.SetShow(Show);
        }
    }

    public Color GetBackgroundColor()
    {
        return m_BackgroundColor;
    }

    public Vector2 GetSize()
    {
        Vector2 Size = Vector2.zero;
        foreach (CSimpleWebTableDataView DataView in m_DataList) {
            Vector2 DataViewSize = DataView.GetSize();
            Size.x += DataViewSize.x;
            Size.y = Mathf.Max(Size.y, DataViewSize.y);
        }
        return Size;
    }

    public int GetNumofColumn()
    {
        return m_DataList.Count;
    }

    public void SetColumnWidth(int X, float Width)
    {
        // A row with fewer cells than the widest row ignores columns it does not have.
        // GetColumnWidth returns 0 for those columns, which never raises the column maximum.
        if (X < 0 || X >= m_DataList.Count) {
            return;
        }
        m_DataList[X].SetWidth(Width);
    }

    public float GetColumnWidth(int X)
    {
        if (X < 0 || X >= m_DataList.Count) {
            return 0.0f;
        }
        return m_DataList[X].GetSize().x;
    }

    public void CalcHeight()
    {
        float Height = 0.0f;
        foreach (CSimpleWebTableDataView dataview in m_DataList) {
            // This takes two passes: first it finds the tallest cell, then it gives every cell
            // that height, so all cell backgrounds in the row end level.
            Height = Mathf.Max(Height, dataview.GetSize().y);
        }
        foreach (CSimpleWebTableDataView dataview in m_DataList) {
            dataview.SetHeight(Height);
        }
    }

    public void SetPos(Vector2 Pos, int BorderSize)
    {
        Vector2 Pos2 = Pos;
        foreach (CSimpleWebTableDataView DataView in m_DataList) {
            DataView.SetPos(Pos2);
            // Each next cell starts after the previous cell's width plus one border gap.
            Pos2.x += DataView.GetSize().x + BorderSize;
        }
    }

    public void AddData(float DefaultWidth, string Align, Color BackgroundColor, int ZOrder, CSprite ParentSprite, CGameObjectFactory GameObjectFactory)
    {
        m_DataList.Add(new CSimpleWebTableDataView(DefaultWidth, Align, BackgroundColor, ZOrder, ParentSprite, GameObjectFactory));
    }

    public void AddElement(CSimpleWebElementView Element)
    {
        // An element added before any cell exists in this row is dropped.
        if (m_DataList.Count <= 0) {
            return;
        }
        m_DataList[m_DataList.Count - 1].AddElement(Element);
    }

    public void CheckInput(CInputState InputState)
    {
        foreach (CSimpleWebTableDataView dataview in m_DataList) {
            if (dataview == null) {
                continue;
            }
            dataview.CheckInput(InputState);
        }
    }

    public void ClearInput()
    {
        foreach (CSimpleWebTableDataView dataview in m_DataList) {
            if (dataview == null) {
                continue;
            }
            dataview.ClearInput();
        }
    }

    public bool IsTapped()
    {
        foreach (CSimpleWebTableDataView dataview in m_DataList) {
            if (dataview == null) {
                continue;
            }
            if (dataview.IsTapped()) {
                return true;
            }
        }
        return false;
    }

    public void DoInput(ref string OpenURL)
    {
        foreach (CSimpleWebTableDataView dataview in m_DataList) {
            if (dataview == null) {
                continue;
            }
            dataview.DoInput(ref OpenURL);
        }
    }
}

/// <summary>
/// A table element in the page. It keeps the z-order, parent sprite and factory so that cells
/// created later through AddData share them.
/// </summary>
public class CSimpleWebTableView : CSimpleWebElementView
{
    private int                         m_ZOrder;
    private CSprite                     m_ParentSprite;
    private CGameObjectFactory          m_GameObjectFactory;
    private Color                       m_BorderColor;
    private int                         m_BorderSize;
    private Vector2                     m_Pos;
    private CSprite                     m_Background;
    private List<CSimpleWebTableRowView>m_RowList;

    public CSimpleWebTableView(int BorderSize, Color BorderColor, bool Centering, int ZOrder, CSprite ParentSprite, CGameObjectFactory GameObjectFactory) : base(Centering)
    {
        m_ZOrder = ZOrder;
        m_ParentSprite = ParentSprite;
        m_GameObjectFactory = GameObjectFactory;

        m_BorderColor = BorderColor;
        m_BorderSize = BorderSize;

        m_Pos = Vector2.zero;
        m_Background = new CSprite(GameObjectFactory.Create(EAssetGroup.S0000, "64Panel"), "TableBackground", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, ZOrder, 1.0f);
        m_Background.SetParent(ParentSprite, false);
        m_Background.SetPivot(new Vector2(0.0f, 1.0f));
        // The background takes the border colour and is sized to the whole table in CalcSize.
        m_Background.SetColor(m_BorderColor);

        m_RowList = new List<CSimpleWebTableRowView>();
    }

    public override void Dispose()
    {
        m_Background.Dispose();
        for (int i = m_RowList.Count - 1; i >= 0; --i) {
            m_RowList[i].Dispose();
        }
        m_ParentSprite = null;
        m_GameObjectFactory = null;
    }

    public override void ActiveControl(bool Active)
    {
        m_Background.ActiveControl(Active);
        foreach (CSimpleWebTableRowView RowView in m_RowList) {
            RowView.ActiveControl(Active);
        }
    }

    public override void ColliderControl(bool Collider)
    {
        // The table background's collider is always off; only the rows follow Collider.
        m_Background.ColliderControl(false);
        foreach (CSimpleWebTableRowView RowView in m_RowList) {
            RowView.ColliderControl(Collider);
        }
    }

    public override void UpdateLoading()
    {
        foreach (CSimpleWebTableRowView RowView in m_RowList) {
            RowView.UpdateLoading();
        }
    }

    public override bool IsLoading()
    {
        foreach (CSimpleWebTableRowView RowView in m_RowList) {
            if (RowView.IsLoading()) {
                return true;
            }
        }
        return false;
    }

    public override void SetPos(Vector2 Pos)
    {
        m_Pos = Pos;
        m_Background.SetPos(Pos);
        // The content is inset by one border on both axes. Each next row starts after the previous
        // row's height plus one border.
        Vector2 P = Pos + new Vector2((float)m_BorderSize, (float)m_BorderSize);
        foreach (CSimpleWebTableRowView RowView in m_RowList) {
            RowView.SetPos(P, m_BorderSize);
            P.y += RowView.GetSize().y + m_BorderSize;
        }
    }

    public override Vector2 GetPos()
    {
        return m_Pos;
    }

    public override Vector2 GetSize()
    {
        // The height starts with one border and adds each row's height plus one border. The width
        // is the widest row plus one border per column plus one more. Example: rows 50 and 30
        // high, three columns, widest row 300, BorderSize 2. The height is 2+52+32 = 86 and the
        // width is 300+2+6 = 308.
        Vector2 Size = new Vector2(0.0f, (float)m_BorderSize);
        foreach (CSimpleWebTableRowView RowView in m_RowList) {
            Vector2 Size2 = RowView.GetSize();
            Size.x = Mathf.Max(Size.x, Size2.x);
            Size.y += Size2.y + m_BorderSize;
        }
        Size.x += (float)m_BorderSize + (float)(CalcNumofColumn() * m_BorderSize);
        return Size;
    }

    public override void SetShow(bool Show)
    {
        foreach (CSimpleWebTableRowView row in m_RowList) {
            row.SetShow(Show);
        }
    }

    public override void CheckInput(CInputState InputState)
    {
        foreach (CSimpleWebTableRowView RowView in m_RowList) {
            RowView.CheckInput(InputState);
        }
    }

    public override void ClearInput()
    {
        foreach (CSimpleWebTableRowView RowView in m_RowList) {
            RowView.ClearInput();
        }
    }

    public override bool IsTapped()
    {
        foreach (CSimpleWebTableRowView RowView in m_RowList) {
            if (RowView.IsTapped()) {
                return true;
            }
        }
        return false;
    }

    public override void DoInput(ref string OpenURL)
    {
        foreach (CSimpleWebTableRowView RowView in m_RowList) {
            RowView.DoInput(ref OpenURL);
        }
    }

    public void AddRow(Color BackgroundColor)
    {
        m_RowList.Add(new CSimpleWebTableRowView(BackgroundColor));
    }

    public Color GetCurrentRowBackgroundColor()
    {
        if (m_RowList.Count <= 0) {
            // With no rows yet, the colour falls back to white.
            return Color.white;
        }
        return m_RowList[m_RowList.Count - 1].GetBackgroundColor();
    }

    public void AddData(float DefaultWidth, string Align, Color BackgroundColor)
    {
        // A cell added before any row gets an implicit row with a white background.
        if (m_RowList.Count <= 0) {
            AddRow(Color.white);
        }
        m_RowList[m_RowList.Count - 1].AddData(DefaultWidth, Align, BackgroundColor, m_ZOrder, m_ParentSprite, m_GameObjectFactory);
    }

    public void AddElement(CSimpleWebElementView Element)
    {
        if (m_RowList.Count <= 0) {
            AddRow(Color.white);
        }
        m_RowList[m_RowList.Count - 1].AddElement(Element);
    }

    public void CalcSize()
    {
        // Column widths come first: each column takes its widest cell across all rows, and every
        // row's cell in that column is set to that width. Row heights are equalised next. The
        // background is sized last, because it reads the finished GetSize.
        int nColumn = CalcNumofColumn();
        for (int x = 0; x < nColumn; x++) {
            float Width = 0.0f;
            foreach (CSimpleWebTableRowView row in m_RowList) {
                Width = Mathf.Max(Width, row.GetColumnWidth(x));
            }
            foreach (CSimpleWebTableRowView row in m_RowList) {
                row.SetColumnWidth(x, Width);
            }
        }
        foreach (CSimpleWebTableRowView RowView in m_RowList) {
            RowView.CalcHeight();
        }
        m_Background.Set9Slice(GetSize());
    }

    private int CalcNumofColumn()
    {
        int MaxColumn = 0;
        foreach (CSimpleWebTableRowView RowView in m_RowList) {
            // Rows may differ in cell count, and the row with the most cells decides the column
            // count.
            MaxColumn = Mathf.Max(MaxColumn, RowView.GetNumofColumn());
        }
        return MaxColumn;
    }
}
