/*
 * A text object built on a TextMesh and its MeshRenderer. Create makes the GameObject through the
 * base class, and Init sets font, size, colour and text, then gives the renderer the font's
 * material. The stored text is shown as it is, or with line breaks added when a maximum width is
 * set. Alpha goes through the TextMesh colour, while scale is fixed at one, so scale tweens leave
 * the text unchanged.
 */
using UnityEngine;
using System;
using System.Text;

namespace Live
{
    [RequireComponent(typeof(TextMesh), typeof(MeshRenderer))]
    public class LiveText : LiveMeshBase
    {
        TextMesh m_textMesh;
        /// <summary>
        /// Text as the caller gave it, without the line breaks UpdateText may add. GetText returns
        /// this.
        /// </summary>
        string m_text;
        /// <summary>
        /// Wrap width, compared against the renderer's bounds. 0 turns wrapping off.
        /// </summary>
        int m_maxWidth;
        MeshRenderer m_renderer;
        public LiveText() { }

        //---インスタンス生成
        public static LiveText Create(string text, Font font, int fontSize)
        {
            return Create(text, font, fontSize, Color.white);
        }

        public static LiveText Create(string text, Font font, int fontSize, Color fontColor)
        {
            //ゲームオブジェクトを生成して、
            //コンポーネントを追加
            //プロパティを初期化
            //インスタンスを生成して返す
            LiveText inst = LiveMeshBase.Create<LiveText>();
            inst.Init(text, font, fontSize, fontColor);
            return inst;
        }

        //--各関数
        void Init(string text, Font font, int fontSize, Color fontColor)
        {
            m_maxWidth = 0;
            m_textMesh = GetComponent<TextMesh>();

            m_textMesh.font = font;
            m_textMesh.fontSize = fontSize;
            m_textMesh.color = fontColor;
            // Called before m_renderer is assigned. This works because m_maxWidth is still 0, so
            // UpdateText returns before using the renderer.
            SetText(text);
            m_textMesh.characterSize = 10f;
			m_renderer = GetComponent<MeshRenderer>();
			m_renderer.material = font.material;
        }

        /// <summary>
        /// フォントスタイル
        /// </summary>
        /// <param name="fontStyle"></param>
        public void SetFontStyle(FontStyle fontStyle)
        {
            m_textMesh.fontStyle = fontStyle;
        }

        /// <summary>
        /// アンカー
        /// </summary>
        /// <param name="anchor"></param>
        public void SetAnchor(TextAnchor anchor)
        {
            m_textMesh.anchor = anchor;
        }

        /// <summary>
        /// アラインメントを設定
        /// </summary>
        /// <param name="alignment"></param>
        public void SetAlignment(TextAlignment alignment)
        {
            m_textMesh.alignment = alignment;
        }

        /// <summary>
        /// フォントの色を設定
        /// </summary>
        /// <param name="color"></param>
        public void SetColor(Color color)
        {
            m_textMesh.color = color;
        }


        /// <summary>
        /// フォントを変更
        /// </summary>
        public void SetFont(Font font)
        {
            m_textMesh.font = font;
        }

        //--------情報を取得する---------------
        
        /// <summary>
        /// 内容を変更
        /// </summary>
         /// <param name="text"></param>
        public void SetText(string text)
        {
            m_text = text;
            UpdateText();
        }

        /// <summary>
        /// フォントのサイズ
        /// </summary>
        /// <param name="fontSize"></param>
        public void SetFontSize(int fontSize)
        {
            m_textMesh.fontSize = fontSize;
        }

        public void SetCharacterSize(float size)
        {
            m_textMesh.characterSize = size;
        }

        /// <summary>
        /// Changes only the alpha of the current text colour.
        /// </summary>
        public override void SetAlpha(float alpha)
        {
            var color = m_textMesh.color;
            color.a = alpha;
            SetColor(color);
        }

        public override float GetAlpha()
        {
            return m_textMesh.color.a;
        }

        /// <summary>
        /// テキストを取得
        /// </summary>
        /// <returns></returns>
        public string GetText()
        {
            return m_text;
        }

        /// <summary>
        /// Scale is fixed: GetScale reports one and SetScale ignores its argument, so ToScale
        /// tweens have no visible effect.
        /// </summary>
        public override Vector2 GetScale()
        {
            return Vector2.one;
        }

        public override void SetScale(Vector2 scale)
        {
            return;
        }

        public int GetFontSize()
        {
            return m_textMesh.fontSize;
        }

        public float GetCharacterSize()
        {
            return m_textMesh.characterSize;
        }

        /// <summary>
        /// Re-wraps the stored text at once with the new width.
        /// </summary>
        public void SetMaxWidth(int maxWidth)
        {
            m_maxWidth = maxWidth;
            UpdateText();
        }

		/// <summary>
		/// Wraps by measuring. Each character is tried on the end of the text so far, and if the
		/// rendered width reaches m_maxWidth, a line break goes before that character. With a limit
		/// of 100 and the text abc, where ab is 80 wide and abc is 110, the result is ab, a break,
		/// then c.
		/// </summary>
		void UpdateText()
        {
			if(0 == m_maxWidth)
			{
				m_textMesh.text = m_text;
				return;

			}

			var sb = new StringBuilder();
            for(int i = 0; i < m_text.Length; ++i)
			{
				char buff = m_text[i];
				// Setting the trial string before reading the bounds means the width check
				// measures that string. The bounds cover every line so far.
				m_textMesh.text = sb.ToString() + buff;
				// A character wider than the limit on its own still gets a break before it, even
				// when it is the first character.
				if(m_maxWidth <= m_renderer.bounds.size.x)
				{
					sb.AppendLine();
				}
				sb.Append(buff);
			}
			
            // Shows the final wrapped string; m_text keeps the unwrapped one.
            m_textMesh.text = sb.ToString();
        }

        /// <summary>
        /// textのサイズを取得
        /// </summary>
        /// <returns></returns>
        public Vector2 GetSize()
        {
            // Size in world units from the renderer bounds, including any wrapping.
            return m_renderer.bounds.size;
        }

        public void ChangeShader(LiveSpriteShader.Type type)
        {
            // Reading Renderer.material gives this renderer its own copy of the material, so the
            // shader change does not reach other texts that share the font material.
            m_renderer.material.shader = LiveSpriteShader.GetShader(type);
        }
    }
}
