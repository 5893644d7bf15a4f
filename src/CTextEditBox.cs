/*
 * Builds a text entry field from three parts: a 9-sliced base sprite whose prefab carries a Unity
 * InputField, a text sprite that becomes that field's text component, and an optional pencil icon.
 * Each typed character passes OnValidateInput, which drops surrogate halves and, for numeric
 * content types, non-digits. Each change then passes OnValueChanged, which strips surrogates again
 * and cuts the text to the maximum length. Tapping the base focuses the field, and GetText returns
 * its trimmed contents.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using Project;

public class CTextEditBox
{
	CSprite m_TextBoxBase;					// 真っ白ボディ
	CTextSprite m_SendText;					// 入力文字表示

	InputField m_InputField;				// InputField

    int m_MaxLength;                        // 最大文字数

	// 鉛筆
	CSprite m_PencilIcon;

	//-----------------------------------------------------------------
	// CTextEditBox

	public CTextEditBox(string Text, bool MultiLine,
		Vector2 BoxPos, Vector2 BoxSize, Vector2 TextPos, Vector2 TextSize,
		int ZOrder, TextAnchor textAnchor, bool ShowPencilIcon,
		CGameObjectFactory GameObjectFactory, CSpriteObserver SpriteObserver, int maxLength = 0,
        string textboxBaseCGName = "common_img_input_textbox")
	{
		// 真っ白ボディ
		var prefab = textboxBaseCGName == "common_img_input_textbox" ? GameObjectFactory.Create(EAssetGroup.DefaultSet, textboxBaseCGName) : GameObjectFactory.Create(EAssetGroup.S4000, textboxBaseCGName);

		m_TextBoxBase =
			new CSprite(prefab, "TextBoxBase", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, BoxPos, ZOrder, 1f);
		m_TextBoxBase.Set9Slice(BoxSize);
		m_TextBoxBase.SetDownSemiTransparent(false);

		// input text
		m_SendText =
			GameObjectFactory.CreateTextSprite("SendText", Vector2.zero, ZOrder + 1, 40, TextSize);
		m_SendText.SetParent(m_TextBoxBase);
		m_SendText.SetTextAlignment(textAnchor, false);
		m_SendText.SetPivot(new Vector2(0f, 0.5f));
		m_SendText.SetPos(TextPos);
		m_SendText.SetColor(Color.black);
		m_SendText.SetText(Text);

		// input field
		m_InputField = m_TextBoxBase.GetGameObject().SafeGetComponent<InputField>();
        m_InputField.onValidateInput += OnValidateInput;
		if (MultiLine)
		{
			m_InputField.lineType = InputField.LineType.MultiLineNewline;
		}

		m_InputField.textComponent = m_SendText.GetGameObject().SafeGetComponent<Text>();
		// Rich text is off, so typed markup is shown as plain characters.
		m_InputField.textComponent.supportRichText = false;
		m_InputField.text = Text;

        // Zero or less means no limit, since OnValueChanged only cuts when the value is positive.
        m_MaxLength = maxLength;
		m_InputField.onValueChanged.AddListener(OnValueChanged);

        // pencil
        if (ShowPencilIcon)
        {
            // The icon sits at TextPos shifted right by the box width less 90, on the same Y as
            // the text.
            m_PencilIcon = new CSprite(GameObjectFactory.Create(EAssetGroup.DefaultSet, "common_icon_editpen"), "PencilIcon", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, TextPos + new Vector2(BoxSize.x - 90f, 0f), ZOrder + 2, 1f);
        }
        else
        {
			m_PencilIcon = null;
        }

        // sprite observer
        if (SpriteObserver != null)
        {
	        SpriteObserver.Add(m_TextBoxBase);
	        SpriteObserver.Add(m_SendText);
            if (m_PencilIcon != null)
            {
        		SpriteObserver.Add(m_PencilIcon);
	        }
        }
	}

    char OnValidateInput(string text, int charIndex, char addedChar)
    {
        // SurrogatePo絵文字ほかを弾く
        if (char.IsSurrogate(addedChar))
        {
            // Returning '\0' makes the InputField reject the character.
            return '\0';
        }
        switch(m_InputField.contentType)
        {
            case InputField.ContentType.IntegerNumber:
                if(IsNotInteger(addedChar))
                {
                    return '\0';
                }
                break;
            case InputField.ContentType.DecimalNumber:
                // With decimal content, the first character of an empty field may be a digit or
                // '-', and every later one must be a digit.
                if(string.IsNullOrEmpty(text) && Regex.IsMatch(addedChar.ToString(), "[0-9]|-"))
                {
                    return addedChar;
                }
                else if(IsNotInteger(addedChar))
                {
                    return '\0';
                }
                break;
        }

        return addedChar;
    }

    bool IsNotInteger(char c)
    {
        // True for anything other than the ASCII digits 0 to 9.
        return !Regex.IsMatch(c.ToString(), "[0-9]");
    }

	//-----------------------------------------------------------------
	// CTextEditBox override

	public void Dispose(CSpriteObserver SpriteObserver = null)
	{
        if (m_PencilIcon != null)
        {
            if (SpriteObserver != null)
            {
                SpriteObserver.Erase(m_PencilIcon);
            }
            m_PencilIcon.Dispose();
            m_PencilIcon = null;
        }

		if (m_TextBoxBase != null)
		{
			// The field is unfocused and its text component unhooked before the base goes, so the
			// field keeps no reference to the text sprite disposed below.
			m_TextBoxBase.GetGameObject().SafeGetComponent<InputField>().DeactivateInputField();
			m_TextBoxBase.GetGameObject().SafeGetComponent<InputField>().textComponent = null;
			if (SpriteObserver != null)
			{
				SpriteObserver.Erase(m_TextBoxBase);
			}
			m_TextBoxBase.Dispose();
			m_TextBoxBase = null;
		}
		if (m_SendText != null)
		{
			if (SpriteObserver != null)
			{
				SpriteObserver.Erase(m_SendText);
			}
			m_SendText.Dispose();
			m_SendText = null;
		}
	}

	public void ActiveControl(bool Active)
	{
		if (m_TextBoxBase != null)
		{
			m_TextBoxBase.ActiveControl(Active);
		}
		if (m_SendText != null)
		{
			m_SendText.ActiveControl(Active);
		}
		if (m_PencilIcon != null)
        {
    		m_PencilIcon.ActiveControl(Active);
        }
	}
	public void ColliderControl(bool Collider)
	{
		if (m_TextBoxBase != null)
		{
			m_TextBoxBase.ColliderControl(Collider);
		}
	}

	//-----------------------------------------------------------------
	// CTextEditBox public

	public void SetBase(CSpriteBasePos BasePos, CSpriteBaseZ BaseZ)
	{
		m_TextBoxBase.SetBase(BasePos, BaseZ);
		m_SendText.SetBase(BasePos, BaseZ);
		if (m_PencilIcon != null)
        {
    		m_PencilIcon.SetBase(BasePos, BaseZ);
        }
	}

	public void CheckInput(CInputState InputState)
	{
		m_TextBoxBase.CheckInput(InputState);

		// フォーカス
		if (m_TextBoxBase.IsTapped())
		{
			// Focus comes only from a tap on the base seen here.
			m_InputField.ActivateInputField();
		}
	}

	public void UpdatePos()
	{
		m_TextBoxBase.UpdatePos();
		m_SendText.UpdatePos();
		if (m_PencilIcon != null)
        {
    		m_PencilIcon.UpdatePos();
        }
	}

	public string GetText()
	{
		// Reads the field rather than the text sprite, and drops leading and trailing whitespace.
		return m_TextBoxBase.GetGameObject().SafeGetComponent<InputField>().text.Trim();
	}

    public void OnValueChanged(string text)
    {
        // Setting text from inside this handler runs it again; by then surrogates are already removed
        // and the text cut, so it makes no further changes.
        string trimText = text;

        // SurrogatePo絵文字
        for (int i = 0; i < trimText.Length; i++)
        {
            if (char.IsSurrogate(trimText[i]))
            {
                trimText = trimText.Substring(0, i) + trimText.Substring(i + 1);
                i--;
            }
        }

        m_InputField.text = trimText;

		// With m_MaxLength 5, "abcdefg" becomes "abcde". The count is in chars, which are all
		// single units once surrogates are gone.
		if (m_MaxLength > 0 && m_MaxLength < m_InputField.text.Length)
		{
			m_InputField.text = m_InputField.text.Substring(0, m_MaxLength);
		}
    }

    public void SetContentType(InputField.ContentType contentType)
    {
        // Selects which branch of OnValidateInput applies to later input.
        m_InputField.contentType = contentType;
    }
}
