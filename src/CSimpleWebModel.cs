/*
 * Splits markup text into a flat list of elements in document order, which the view list then
 * walks in sequence. A text run is stored with an empty tag and no parameters. A tag is stored
 * with its name, including any leading "/" (so "</b>" gives "/b" and "<br/>" gives "br/"), and a
 * dictionary of its attributes. Tabs, carriage returns and newlines are dropped outside tags.
 * Quoted attribute values may contain spaces and "=", and are stored without their surrounding
 * quotes.
 */
using System.Collections.Generic;

public class CSimpleWebModel
{
    private List<CSimpleWebElement> m_List;

    public CSimpleWebModel(string Text)
    {
        m_List = new List<CSimpleWebElement>();
        ParseWebDocument(Text);
    }

    public int GetNumofElement()
    {
        return m_List.Count;
    }

    public CSimpleWebElement GetElement(int Index)
    {
        return m_List[Index];
    }

    private void ParseWebDocument(string Text)
    {
        string ElementText = string.Empty;
        for (int i = 0; i < Text.Length; ++i)
        {
            if (Text[i] == '<')
            {
                if (ElementText.Length > 0)
                {
                    m_List.Add(new CSimpleWebElement(string.Empty, null, ElementText));
                    ElementText = string.Empty;
                }
                // Skips the "<". The inner loop stops on ">", and the outer increment then moves
                // past it; a tag without ">" runs to the end of the text.
                i++;
                string Tag = string.Empty;
                bool Params = false;
                bool InQuotation = false;
                string FirstParam = string.Empty;
                Dictionary<string, string> ParameterList = new Dictionary<string, string>();
                while (i < Text.Length)
                {
                    if (Text[i] == '>')
                    {
                        break;
                    }

                    // An unquoted space ends the tag name and any pending attribute. A word
                    // without "=", such as "nowrap", is dropped. A repeated attribute name makes
                    // Dictionary.Add throw.
                    if (InQuotation == false && Text[i] == ' ')
                    {
                        if (FirstParam.Length > 0)
                        {
                            ParameterList.Add(FirstParam, DeleteParamDoubleQuotation(ElementText));
                        }
                        FirstParam = string.Empty;
                        ElementText = string.Empty;
                        Params = true;
                    }
                    else if (InQuotation == false && Text[i] == '=')
                    {
                        FirstParam = ElementText;
                        ElementText = string.Empty;
                    }
                    else if (Text[i] == '\"')
                    {
                        ElementText += Text[i];
                        if (InQuotation)
                        {
                            // A closing quote stores the attribute at once. Example: <font
                            // color="#ff0000" size=3> gives tag "font" with color "#ff0000" and
                            // size "3".
                            ParameterList.Add(FirstParam, DeleteParamDoubleQuotation(ElementText));
                            FirstParam = string.Empty;
                            ElementText = string.Empty;
                            InQuotation = false;
                        }
                        else
                        {
                            InQuotation = true;
                        }
                    }
                    else
                    {
                        if (Params == false)
                        {
                            Tag += Text[i];
                        }
                        else
                        {
                            ElementText += Text[i];
                        }
                    }
                    i++;
                }
                // Stores an unquoted last attribute that runs up to ">".
                if (FirstParam.Length > 0)
                {
                    ParameterList.Add(FirstParam, DeleteParamDoubleQuotation(ElementText));
                }
                m_List.Add(new CSimpleWebElement(Tag, ParameterList, string.Empty));
                ElementText = string.Empty;
            }
            else
            {
                if (Text[i] == '\t' || Text[i] == '\r' || Text[i] == '\n')
                {
                    continue;
                }
                ElementText += Text[i];
            }
        }
        if (ElementText.Length > 0)
        {
            m_List.Add(new CSimpleWebElement(string.Empty, null, ElementText));
        }
    }

    private static string DeleteParamDoubleQuotation(string Text)
    {
        // Removes one pair of surrounding double quotes; text shorter than 2 characters is
        // returned unchanged.
        if (Text.Length < 2)
        {
            return Text;
        }
        if (Text[0] == '\"' && Text[Text.Length - 1] == '\"')
        {
            return Text.Substring(1, Text.Length - 2);
        }
        return Text;
    }
}
