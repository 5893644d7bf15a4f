/*
 * Turns a parsed sequence of markup elements into a flat, row-ordered list of positioned view
 * items, then scrolls it and forwards display and input calls to those items. The constructor
 * walks the elements once. Along the way it tracks the open state: a rich-text buffer, the current
 * link URL, centering, and any table or div being filled. It flushes buffered text into a text
 * view at each boundary tag. Null entries in the list mark line breaks. UpdateElementPos lays
 * items out left to right and starts a new row at each null, and CalcElementsSize applies the same
 * row rule to measure content height for Scroll. Every other public method skips nulls and calls
 * the same method on each item.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;

public class CSimpleWebElementViewList
{
    private CGameObjectFactory m_GameObjectFactory;
    /// <summary>
    /// Base sorting order shared by every created view; text views are drawn at this value plus 2.
    /// </summary>
    private int m_SpriteOrder;
    private CSprite m_ParentSprite;
    /// <summary>
    /// Font size given to text views; a positive "html" style font-size replaces it with that value
    /// minus 2.
    /// </summary>
    private int m_FontSize;
    /// <summary>
    /// Its position is the layout origin, its width is the line width for text and centering, and
    /// its height limits scrolling.
    /// </summary>
    private Rect m_ViewRect;
    /// <summary>
    /// Only y is used, and Scroll keeps it between -(content height - view height) and 0.
    /// </summary>
    private Vector2 m_Scroll;
    /// <summary>
    /// Items in reading order; a null entry ends the current row.
    /// </summary>
    private List<CSimpleWebElementView> m_List;
    /// <summary>
    /// Content size from CalcElementsSize: the widest row and the sum of row heights.
    /// </summary>
    private Vector2 m_ElementsSize;

    public CSimpleWebElementViewList(
        int FontSize,
        int ZOrder,
        Rect ViewRect,
        CSprite ParentSprite,
        CSimpleWebModel WebModel,
        CGameObjectFactory GameObjectFactory,
        string AssetBundleName
        )
    {
        m_GameObjectFactory = GameObjectFactory;
        m_SpriteOrder = ZOrder;
        m_ParentSprite = ParentSprite;
        m_FontSize = FontSize;
        m_ViewRect = ViewRect;
        m_Scroll = Vector2.zero;

        m_List = new List<CSimpleWebElementView>();

        // Pending text with Unity rich-text tags; AddText turns it into one text view and empties
        // it.
        StringBuilder Text = new StringBuilder();
        // UseColor and UseSize record what the last "font" tag opened, so "/font" closes only
        // those.
        bool UseColor = false;
        bool UseSize = false;
        bool IsCentering = false;
        // Href of the open "a" tag, empty outside a link; every view created meanwhile gets it.
        string URL = string.Empty;
        // While a table or div is open, AddText and AddImage put new items into it instead of
        // m_List.
        CSimpleWebTableView TableView = null;
        CSimpleWebDivView DivView = null;

        for (int i = 0; i < WebModel.GetNumofElement(); ++i)
        {
            CSimpleWebElement Element = WebModel.GetElement(i);

            switch (Element.GetTag())
            {
                case null:
                    break;

                // An empty tag marks a plain text run.
                case "":
                    Text.Append(Element.GetText());
                    break;

                // Bold and italic tags are copied into the buffer as rich-text markup.
                case "b":
                case "/b":
                case "i":
                case "/i":
                    Text.Append("<");
                    Text.Append(Element.GetTag());
                    Text.Append(">");
                    break;

                case "br":
                case "br/":
                case "/p":
                    // Inside a table a break only becomes a newline in the cell text; elsewhere
                    // the row is ended.
                    if (TableView != null)
                    {
                        Text.Append("\n");
                    }
                    else
                    {
                        // Finds size and color openings that have no matching closing tag anywhere
                        // after them. Each one is closed before the flush (innermost first, since
                        // Closing is prepended) and reopened afterwards. For example,
                        // "<color=#f00>abc" is flushed as "<color=#f00>abc</color>", and the
                        // buffer then starts again with "<color=#f00>".
                        System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(Text.ToString(), string.Format("{0}|{1}", "<size=\\d+>", "<color=#[0-9a-fA-F]+>"));
                        List<string> Temps = new List<string>();
                        string Closing = string.Empty;
                        while (m.Success)
                        {
                            string Sub = Text.ToString().Substring(m.Index);
                            if (m.Value.StartsWith("<size="))
                            {
                                if (Sub.IndexOf("</size>") == -1)
                                {
                                    Closing = "</size>" + Closing;
                                    Temps.Add(m.Value);
                                }
                            }
                            else if (m.Value.StartsWith("<color=") && Sub.IndexOf("</color>") == -1)
                            {
                                Closing = "</color>" + Closing;
                                Temps.Add(m.Value);
                            }
                            m = m.NextMatch();
                        }
                        Text.Append(Closing);
                        // AddText skips empty text, so a blank line gets a single space and still
                        // produces a view with height.
                        if (Text.Length == 0)
                        {
                            Text.Append(" ");
                        }
                        AddText(ref Text, URL, IsCentering, TableView, DivView);
                        // Reopens the carried tags in the emptied buffer so the style continues on
                        // the next line.
                        foreach (string Temp in Temps)
                        {
                            Text.Append(Temp);
                        }
                        // The row break goes into the open div's own items, or into the main list.
                        if (DivView != null)
                        {
                            DivView.AddElement(null);
                        }
                        else
                        {
                            m_List.Add(null);
                        }
                    }
                    break;

                case "a":
                    // Only records the link; the buffered text is flushed at "/a", so that text
                    // view carries this URL.
                    URL = Element.GetStringParam("href");
                    break;

                case "/a":
                    AddText(ref Text, URL, IsCentering, TableView, DivView);
                    URL = string.Empty;
                    break;

                case "center":
                    // "/center" flushes before clearing the flag, so the text in between is
                    // created as centered.
                    IsCentering = true;
                    break;

                case "/center":
                    AddText(ref Text, URL, IsCentering, TableView, DivView);
                    IsCentering = false;
                    break;


                case "font":
                    {
                        Dictionary<string, string> Params = Element.GetParameterList();
                        if (Params != null)
                        {
                            // Color is opened first and size second; "/font" closes them in the
                            // reverse order.
                            if (Params.ContainsKey("color"))
                            {
                                Text.AppendFormat("<color={0}>", Params["color"]);
                                UseColor = true;
                            }
                            // A style font-size takes precedence over the size attribute; both are
                            // written minus 2.
                            if (Params.ContainsKey("style"))
                            {
                                Dictionary<string, string> FontStyles = Element.GetStyleList();
                                int StyleFontSize = GetStyleInt(FontStyles, "font-size");
                                if (StyleFontSize > 0)
                                {
                                    Text.AppendFormat("<size={0}>", StyleFontSize - 2);
                                    UseSize = true;
                                }
                            }
                            else if (Params.ContainsKey("size"))
                            {
                                // S stays 0 when the value is 0 or not a number, and only then is
                                // a leading "+" stripped and parsed into the second table;
                                // otherwise Size stays at FontSize. For example, size="3" gives
                                // 16, written as "<size=14>"; size="7" falls to the default 48,
                                // written as "<size=46>".
                                int Size = FontSize;
                                string SizeText = Params["size"];
                                int S;
                                int.TryParse(SizeText, out S);
                                if (S == 0)
                                {
                                    if (SizeText.StartsWith("+"))
                                    {
                                        int.TryParse(Params["size"].Replace("+", string.Empty), out S);
                                        switch (S)
                                        {
                                            case -1: break;
                                            case 0: Size = 16; break;
                                            case 1: Size = 18; break;
                                            case 2: Size = 24; break;
                                            case 3: Size = 32; break;
                                            default: Size = 48; break;
                                        }
                                    }
                                }
                                else
                                {
                                    switch (S)
                                    {
                                        case 1: Size = 10; break;
                                        case 2: Size = 13; break;
                                        case 3: Size = 16; break;
                                        case 4: Size = 18; break;
                                        case 5: Size = 24; break;
                                        case 6: Size = 32; break;
                                        default: Size = 48; break;
                                    }
                                }
                                Text.AppendFormat("<size={0}>", Size - 2);
                                UseSize = true;
                            }
                        }
                    }
                    break;

                case "/font":
                    if (UseSize)
                    {
                        Text.Append("</size>");
                        UseSize = false;
                    }
                    if (UseColor)
                    {
                        Text.Append("</color>");
                        UseColor = false;
                    }
                    break;

                // Text before the image is flushed first, so the image follows it in reading
                // order.
                case "img":
                    AddText(ref Text, URL, IsCentering, TableView, DivView);
                    AddImage(GameObjectFactory, IsCentering, URL, Element, TableView, DivView, AssetBundleName);
                    break;

                case "table":
                    // A second "table" while one is open adds the first one as it is, without
                    // CalcSize or a row break.
                    if (TableView != null)
                    {
                        m_List.Add(TableView);
                        TableView = null;
                    }
                    // The border attribute is scaled by 4, so border="1" gives 4.
                    int Border = Element.GetIntParam("border") * 4;
                    Color BorderColor = Element.GetColorParam("bordercolor");
                    TableView = new CSimpleWebTableView(Border, BorderColor, IsCentering, m_SpriteOrder, m_ParentSprite, GameObjectFactory);
                    break;

                case "/table":
                    // The size is computed before the table is added, and the null after it puts
                    // the table on its own row.
                    if (TableView != null)
                    {
                        TableView.CalcSize();
                        m_List.Add(TableView);
                        TableView = null;
                        m_List.Add(null);
                    }
                    break;

                case "tr":
                    if (TableView != null)
                    {
                        Color BackgroundColor = Element.GetColorParam("bgcolor");
                        TableView.AddRow(BackgroundColor);
                    }
                    break;

                case "/tr":
                    break;

                case "td":
                    if (TableView != null)
                    {
                        // Cell width is scaled by 1.75, so width="100" gives 175. Without its own
                        // bgcolor, a cell uses its row's color.
                        int CellWidth = Element.GetIntParam("width");
                        string Align = Element.GetStringParam("align");
                        Color CellBackgroundColor = Element.IsExistParam("bgcolor") ? Element.GetColorParam("bgcolor") : TableView.GetCurrentRowBackgroundColor();
                        TableView.AddData((float)CellWidth * 1.75f, Align, CellBackgroundColor);
                    }
                    break;

                case "/td":
                    // Ends a cell by flushing its text into the table.
                    AddText(ref Text, URL, IsCentering, TableView, DivView);
                    break;

                case "div":
                    // Divs do not nest. Opening one flushes the text and closes any open div,
                    // adding it without a row break.
                    AddText(ref Text, URL, IsCentering, TableView, DivView);
                    if (DivView != null)
                    {
                        DivView.CalcPosAndSize();
                        m_List.Add(DivView);
                        DivView = null;
                    }
                    Dictionary<string, string> Styles = Element.GetStyleList();
                    CSimpleWebImageView BackGroundImage = null;
                    // The background comes from a style of the form "background: url('name')",
                    // with the extension removed.
                    string BackImageName = DeleteExtension(GetStyleURL(Styles, "background"));
                    if (BackImageName != string.Empty)
                    {
                        BackGroundImage = new CSimpleWebImageView(m_SpriteOrder, BackImageName, m_ParentSprite, URL, IsCentering, GameObjectFactory, AssetBundleName);
                    }
                    int Width = GetStyleInt(Styles, "width");
                    int Height = GetStyleInt(Styles, "height");
                    List<int> Padding = GetStyleIntList(Styles, "padding");
                    DivView = new CSimpleWebDivView(IsCentering, BackGroundImage, Width, Height, Padding);
                    break;

                case "/div":
                    // Closing a div computes its layout, adds it, and ends the row.
                    AddText(ref Text, URL, IsCentering, TableView, DivView);
                    if (DivView != null)
                    {
                        DivView.CalcPosAndSize();
                        m_List.Add(DivView);
                        DivView = null;
                        m_List.Add(null);
                    }
                    break;

                case "html":
                    Dictionary<string, string> Styles2 = Element.GetStyleList();
                    int HtmlFontSize = GetStyleInt(Styles2, "font-size");
                    if (0 < HtmlFontSize)
                    {
                        m_FontSize = HtmlFontSize - 2;
                        // Also updates the local FontSize, which a later "font" size uses when the
                        // value is not recognised.
                        FontSize = m_FontSize;
                    }
                    break;
            }
        }
        // Flushes any remaining text and then lays everything out.
        AddText(ref Text, URL, IsCentering, TableView, DivView);
        UpdateElement();
    }

    /// <summary>
    /// Disposes items in reverse order. Setting m_List to null afterwards turns every other public
    /// method into a no-op.
    /// </summary>
    public void Dispose()
    {
        if (m_List == null)
        {
            return;
        }
        for(int i = m_List.Count - 1; i >= 0; --i)
        {
            if (m_List[i] == null)
            {
                continue;
            }
            m_List[i].Dispose();
        }
        m_List = null;
    }

    public void ActiveControl(bool Active)
    {
        if (m_List == null)
        {
            return;
        }
        foreach (CSimpleWebElementView Element in m_List)
        {
            if (Element != null)
            {
                Element.ActiveControl(Active);
            }
        }
    }

    public void ColliderControl(bool Collider)
    {
        if (m_List == null)
        {
            return;
        }

        foreach (CSimpleWebElementView Element in m_List)
        {
            if (Element != null)
            {
                Element.ColliderControl(Collider);
            }
        }
    }

    public void UpdateLoading()
    {
        if (m_List == null)
        {
            return;
        }
        foreach (CSimpleWebElementView Element in m_List)
        {
            if (Element != null)
            {
                Element.UpdateLoading();
            }
        }
    }

    public bool IsLoading()
    {
        if (m_List == null)
        {
            return false;
        }
        foreach (CSimpleWebElementView Element in m_List)
        {
            if (Element != null)
            {
                if (Element.IsLoading())
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void SetShow(bool Show)
    {
        if (m_List == null)
        {
            return;
        }
        foreach (CSimpleWebElementView Element in m_List)
        {
            if (Element != null)
            {
                Element.SetShow(Show);
            }
        }
    }

    public void Scroll(Vector2 AddPos)
    {
        if (m_List == null)
        {
            return;
        }
        // Content that fits the view does not scroll.
        if (m_ElementsSize.y <= m_ViewRect.height)
        {
            return;
        }
        m_Scroll += AddPos;
        // Example: content 1000 tall in a 400 view gives MinY -600, so a scroll from -550 by -100
        // is clamped to -600.
        float MinY = -(m_ElementsSize.y - m_ViewRect.height);
        if (m_Scroll.y > 0)
        {
            m_Scroll.y = 0;
        }
        else if (m_Scroll.y < MinY)
        {
            m_Scroll.y = MinY;
        }
        UpdateElementPos();
    }

    public bool CanScroll()
    {
        return m_ElementsSize.y > m_ViewRect.height;
    }

    public float GetScrollRate()
    {
        if (CanScroll() == false)
        {
            return 0.0f;
        }
        // 0 at the top and 1 at the bottom, e.g. -(-600) / (1000 - 400) = 1.
        return -m_Scroll.y / (m_ElementsSize.y - m_ViewRect.height);
    }

    public void CheckInput(CInputState InputState)
    {
        if (m_List == null)
        {
            return;
        }
        foreach (CSimpleWebElementView Element in m_List)
        {
            if (Element != null)
            {
                Element.CheckInput(InputState);
            }
        }
    }

    public void ClearInput()
    {
        if (m_List == null)
        {
            return;
        }
        foreach (CSimpleWebElementView Element in m_List)
        {
            if (Element != null)
            {
                Element.ClearInput();
            }
        }
    }

    public void DoInput(ref string OpenURL)
    {
        if (m_List == null)
        {
            return;
        }
        // Every item gets the same ref, so a later item that sets OpenURL overrides an earlier
        // one.
        foreach (CSimpleWebElementView Element in m_List)
        {
            if (Element != null)
            {
                Element.DoInput(ref OpenURL);
            }
        }
    }

    /// <summary>
    /// Does nothing on empty text. Otherwise it creates one text view at the view origin, and
    /// UpdateElementPos moves it later. The size passed in is the div size minus padding, where a
    /// div width or height of zero or less falls back to the view width or twice the font size;
    /// outside a div it is the view width by twice the font size. The view goes to the div first,
    /// then the table, then m_List. Clearing Length lets the caller keep appending to the same
    /// builder.
    /// </summary>
    private void AddText(ref StringBuilder Text, string URL, bool Centering, CSimpleWebTableView TableView, CSimpleWebDivView DivView)
    {
        if (Text.Length <= 0)
        {
            return;
        }
        Vector2 Size;
        if (DivView != null)
        {
            Size = DivView.GetDivSize();
            if (Size.x <= 0.0f)
            {
                Size.x = m_ViewRect.width;
            }
            if (Size.y <= 0.0f)
            {
                Size.y = (float)m_FontSize * 2.0f;
            }
            Size -= DivView.GetPaddingSize();
        }
        else
        {
            Size = new Vector2(m_ViewRect.width, (float)m_FontSize * 2.0f);
        }
        CSimpleWebTextView TextView = new CSimpleWebTextView(m_FontSize, m_SpriteOrder + 2, m_ViewRect.position, Size, Text.ToString(), m_ParentSprite, URL, Centering, m_GameObjectFactory);
        if (DivView != null)
        {
            DivView.AddElement(TextView);
        }
        else if (TableView != null)
        {
            TableView.AddElement(TextView);
        }
        else
        {
            m_List.Add(TextView);
        }
        Text.Length = 0;
    }

    private void AddImage(CGameObjectFactory GameObjectFactory, bool InCenterTag, string URL, CSimpleWebElement Element, CSimpleWebTableView TableView, CSimpleWebDivView DivView, string AssetBundleName)
    {
        string ImageName = Element.GetStringParam("src");
        // An img without src adds nothing.
        if (ImageName == string.Empty)
        {
            return;
        }
        string OriginImageName = DeleteExtension(ImageName);
        CSimpleWebImageView ImageView = new CSimpleWebImageView(m_SpriteOrder, OriginImageName, m_ParentSprite, URL, InCenterTag, GameObjectFactory, AssetBundleName);
        if (DivView != null)
        {
            DivView.AddElement(ImageView);
        }
        else if (TableView != null)
        {
            TableView.AddElement(ImageView);
        }
        else
        {
            m_List.Add(ImageView);
        }
        string Align = Element.GetStringParam("align");
        // IsRight is read only by UpdateElementPos, which the constructor calls after every
        // AddImage.
        ImageView.IsRight = "right".Equals(Align, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Layout must run before measuring, since CalcElementsSize reads item sizes and not positions.
    /// </summary>
    public void UpdateElement()
    {
        UpdateElementPos();
        m_ElementsSize = CalcElementsSize();
    }

    private void UpdateElementPos()
    {
        // Every call recomputes positions from the origin plus scroll, so repeated calls from
        // Scroll do not accumulate.
        Vector2 Pos = m_ViewRect.position + new Vector2(0.0f, m_Scroll.y);
        float HorizontalWidth = 0.0f;
        float VerticalMaxHeight = 0.0f;
        int RowStartIndex = 0;
        for (int i = 0; i < m_List.Count; ++i)
        {
            CSimpleWebElementView Element = m_List[i];
            // At a row end, the row moves down by its tallest item. If any item in the row is
            // centering, the whole row is shifted by half the unused width, e.g. (500 - 300) * 0.5
            // = 100. Each item is then bottom-aligned by adding rowHeight minus its height, so
            // items 40 and 20 tall get offsets of 0 and 20. Items after the last null keep their
            // plain left-to-right positions.
            if (Element == null)
            {
                Pos.y += VerticalMaxHeight;
                Pos.x = m_ViewRect.position.x;
                bool IsCentering = false;
                for (int j = RowStartIndex; j <= i; ++j)
                {
                    CSimpleWebElementView VerticalElement = m_List[j];
                    if (VerticalElement == null)
                    {
                        continue;
                    }
                    if (VerticalElement.IsCentering())
                    {
                        IsCentering = true;
                    }
                }
                if (IsCentering)
                {
                    float AddX = (m_ViewRect.width - HorizontalWidth) * 0.5f;
                    for (int j = RowStartIndex; j <= i; ++j)
                    {
                        CSimpleWebElementView VerticalElement = m_List[j];
                        if (VerticalElement == null)
                        {
                            continue;
                        }
                        VerticalElement.SetPos(VerticalElement.GetPos() + new Vector2(AddX, 0.0f));
                    }
                }
                for (int j = RowStartIndex; j <= i; ++j)
                {
                    CSimpleWebElementView VerticalElement = m_List[j];
                    if (VerticalElement == null)
                    {
                        continue;
                    }
                    VerticalElement.SetPos(VerticalElement.GetPos() + new Vector2(0.0f, VerticalMaxHeight - VerticalElement.GetSize().y));
                }
                RowStartIndex = i + 1;
                HorizontalWidth = 0.0f;
                VerticalMaxHeight = 0.0f;
            }
            else
            {
                CSimpleWebImageView ElementImage = Element as CSimpleWebImageView;
                if (ElementImage != null && ElementImage.IsRight)
                {
                    // A right-aligned image sits at the right edge and uses up the rest of the row
                    // width.
                    Element.SetPos(new Vector2(m_ViewRect.position.x + m_ViewRect.width - Element.GetSize().x, Pos.y));
                    Pos.x = m_ViewRect.position.x + m_ViewRect.width;
                    HorizontalWidth = m_ViewRect.width;
                }
                else
                {
                    Element.SetPos(Pos);
                    Pos.x += Element.GetSize().x;
                    HorizontalWidth += Element.GetSize().x;
                }
                VerticalMaxHeight = Mathf.Max(VerticalMaxHeight, Element.GetSize().y);
            }
        }
    }

    private Vector2 CalcElementsSize()
    {
        Vector2 Size = Vector2.zero;
        float HorizontalWidth = 0.0f;
        float VerticalMaxHeight = 0.0f;
        foreach (CSimpleWebElementView Element in m_List)
        {
            if (Element == null)
            {
                // Width is the sum of a row's item widths, including right-aligned images at their
                // own width.
                Size.x = Mathf.Max(Size.x, HorizontalWidth);
                Size.y += VerticalMaxHeight;
                VerticalMaxHeight = 0.0f;
                HorizontalWidth = 0.0f;
            }
            else
            {
                HorizontalWidth += Element.GetSize().x;
                VerticalMaxHeight = Mathf.Max(VerticalMaxHeight, Element.GetSize().y);
            }
        }
        // Adds the height of the last row, which has no closing null.
        Size.y += VerticalMaxHeight;
        return Size;
    }

    private static string GetStyleURL(Dictionary<string, string> DivStyleList, string Key)
    {
        if (DivStyleList.ContainsKey(Key) == false)
        {
            return string.Empty;
        }
        string URL = DivStyleList[Key];
        // Expects "url('name')" and strips the first 5 and last 2 characters, so "url('bg.png')"
        // gives "bg.png". Anything shorter than 7 characters or with another prefix gives an empty
        // string.
        if (URL.Length < 7 || URL.Substring(0, 5) != "url('")
        {
            return string.Empty;
        }
        URL = URL.Substring(5);
        URL = URL.Substring(0, URL.Length - 2);
        return URL;
    }

    private static int GetStyleInt(Dictionary<string, string> DivStyleList, string Key)
    {
        if (DivStyleList.ContainsKey(Key) == false)
        {
            return 0;
        }
        string Value = DivStyleList[Key];
        // Keeps only the digits, so "14px" gives 14 and "1.5em" gives 15. A missing key or a value
        // without digits gives 0.
        string OnlyValue = new string(Value.Where(a => char.IsDigit(a)).ToArray());
        int Size = 0;
        int.TryParse(OnlyValue, out Size);
        return Size;
    }

    private static List<int> GetStyleIntList(Dictionary<string, string> DivStyleList, string Key)
    {
        List<int> Values = new List<int>();
        if (DivStyleList.ContainsKey(Key) == false)
        {
            return Values;
        }
        string Text = DivStyleList[Key];
        // Splits on single spaces, so "10px 5px" gives [10, 5]; a part without digits, such as an
        // extra space, adds 0.
        string[] Strings = Text.Split(' ');
        if (Strings == null)
        {
            return Values;
        }
        foreach (string Str in Strings)
        {
            string OnlyValue = new string(Str.Where(a => char.IsDigit(a)).ToArray());
            int Size = 0;
            int.TryParse(OnlyValue, out Size);
            Values.Add(Size);
        }
        return Values;
    }

    private static string DeleteExtension(string Text)
    {
        // Cuts at the last dot, so "a.b.png" gives "a.b"; a name without a dot is returned
        // unchanged.
        int Index = Text.LastIndexOf('.');
        if (Index == -1)
        {
            return Text;
        }
        return Text.Substring(0, Index);
    }
}
