/*
 * Wraps a GameObject that carries a UI Text, a SpriteRenderer used for sorting order, an Outline,
 * and an optional BoxCollider2D and Shadow, and keeps them in step. The position is stored
 * relative to a shared base: SetPos and the SetBase methods recompute the world position from
 * m_Pos plus the base position, and the sorting order from m_Z plus the base Z. SetText measures
 * the text with a GUIStyle into m_StyleSize, and FitRect later applies that size to the rect and
 * collider. Visibility needs both the ActiveControl and SetShow flags, and taps are read through a
 * CInputChecker once CheckInput has run for the frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Project;

public class CTextSprite : CBaseSprite{
	//UI
	private CSpriteBasePos m_BasePos = new CSpriteBasePos();
	private CSpriteBaseZ m_BaseZ = new CSpriteBaseZ();
	
	private GameObject m_GameObject = null;
	private UnityEngine.SpriteRenderer m_SpriteRenderer = null;
	private UnityEngine.UI.Text m_Text = null;
	private CSprite m_ParentSprite = null;
	
	//設定
	private Vector2 m_Pos = Vector2.zero;
	private int m_Z = 0;
	/// <summary>
	/// Set to 1 and never changed by this class; it scales both positions and localScale.
	/// </summary>
	private float m_ScreenScale = 1;
	private Vector2 m_StyleSize = Vector2.zero;
	private Project.Anchor m_Anchor;
	
	//制御用
	private bool m_ActiveControl = true;
	private bool m_Show = true;	//アクティブ化はしないが非表示にしたい時に使う
	
	private Vector2 m_ColliderOffset = Vector2.zero;
	/// <summary>
	/// The collider size starts as RectSize, so a collider created before FitRect matches the
	/// initial rect.
	/// </summary>
	private Vector2 m_ColliderSize = Vector2.zero;
	
	private CInputChecker m_InputChecker = null;
	
	public CTextSprite (GameObject gameObject, string Name, GameObject layer, Project.Anchor anchor, Vector2 pos, int SortingOrder, Font font, int FontSize, Vector2 RectSize) {
		//デフォルト値設定
		m_GameObject = gameObject;
		m_Pos = pos;
		m_Z = SortingOrder;
		m_ScreenScale = 1f;
		m_StyleSize = Vector2.zero;
		m_Anchor = anchor;
		m_ActiveControl = true;
		m_Show = true;
		m_ColliderOffset = Vector2.zero;
		m_ColliderSize = RectSize;
		m_InputChecker = new CInputChecker();
		
		//初期化
		m_GameObject.name = Name;
		m_GameObject.tag = "Untagged";
		m_GameObject.layer = layer.layer;
		m_GameObject.isStatic = true;
		m_GameObject.transform.SetParent(layer.transform, true);
		// This first position ignores the base offset until SetPos or a SetBase method calls
		// UpdatePos.
		m_GameObject.transform.position = Project.Common.TransScreenPosToViewPos (anchor, pos*m_ScreenScale);
		m_GameObject.transform.rotation = UnityEngine.Quaternion.identity;
		m_GameObject.transform.localScale = new UnityEngine.Vector3(m_ScreenScale,m_ScreenScale,1f);
		
		//サイズ調整
		m_GameObject.SafeGetComponent <RectTransform>().sizeDelta = RectSize;
		
		//SpriteRendererを取得
		m_SpriteRenderer = m_GameObject.GetComponent<SpriteRenderer>();
		
		//SpriteRendererがない場合にはスプライトオブジェクトに追加
		if( m_SpriteRenderer == null ){ 
			m_SpriteRenderer = m_GameObject.AddComponent<SpriteRenderer>();
		}
		// The base Z is not added yet; UpdatePos adds it later.
		m_SpriteRenderer.sortingOrder = SortingOrder;
		
		//中心を左にずらしておく
		SetPivot (new Vector2(0, 0.5f));
		
		//テキスト
		m_Text = m_GameObject.GetComponent<UnityEngine.UI.Text>();
		if (m_Text == null){
			m_Text = m_GameObject.AddComponent<UnityEngine.UI.Text>();
		}
		
		if (font != null){
			m_Text.font = font;
		}
		m_Text.fontSize = FontSize;
		
		m_Text.horizontalOverflow = HorizontalWrapMode.Wrap;
		m_Text.verticalOverflow = VerticalWrapMode.Overflow;
		m_Text.resizeTextForBestFit = false;
		
		Outline Outline = m_GameObject.SafeGetComponent <Outline> ();
		Outline.enabled = true;
		// Cleared so that the outline colour is derived from the text colour rather than treated
		// as explicitly set.
		isSetOutlineColor = false;
		SetDefaultOutlineColor ();	// 設定色と反対色に
		Outline.effectDistance = new Vector2(1f,-1f);
		Outline.useGraphicAlpha = true;
	}
	
    public int fontSize {
		set {
			if (m_Text != null){
				m_Text.fontSize = value;
			}
		}
	}
	
	private bool isSetOutlineColor;
	
	// 設定色と反対色に
	public void SetDefaultOutlineColor () {
		Outline Outline = m_GameObject.SafeGetComponent <Outline> ();
		Color srcTextColor = m_Text.color;
		
		Color outlineColor;
		
		// 外枠色が設定されてない場合
		if (!isSetOutlineColor) {
			ColorHSV textColorHSV = HSV.RGB2HSV (srcTextColor);
			if (textColorHSV.s > 0.6f) {
				if (textColorHSV.v < 0.5f) {
					outlineColor = Color.HSVToRGB (textColorHSV.h, textColorHSV.s, Mathf.Clamp01 (textColorHSV.v + 0.3f));
				} else {
					outlineColor = Color.HSVToRGB (textColorHSV.h, textColorHSV.s, Mathf.Clamp01 (textColorHSV.v - 0.3f));
				}
			} else {
				if (textColorHSV.v > 0.5f) {
					outlineColor = Color.HSVToRGB (textColorHSV.h, textColorHSV.s, Mathf.Clamp01 (textColorHSV.v - 0.6f));
				} else {
					outlineColor = Color.HSVToRGB (textColorHSV.h, textColorHSV.s, Mathf.Clamp01 (textColorHSV.v + 0.6f));
				}
			}
			outlineColor.a = srcTextColor.a;
			Outline.effectColor = outlineColor;
		} else {
			outlineColor = Outline.effectColor;
			Outline.effectColor = new Color (outlineColor.r, outlineColor.g, outlineColor.b, srcTextColor.a);
		}
	}
	
	/// <summary>
	/// Registration with a sprite observer is not undone here; owners erase the sprite from the
	/// observer before calling this.
	/// </summary>
	public override void Dispose(){
		//解放
		m_Text = null;
		m_SpriteRenderer = null;
		
		if( m_GameObject != null ) { 
			m_GameObject.Dispose();
			m_GameObject = null;
		}
		
		m_ParentSprite = null;
	}
	
	public GameObject GetGameObject(){
		return m_GameObject;
	}
	
	public override void ActiveControl (bool Active){
		m_ActiveControl = Active;
		UpdateActiveControl ();
	}
	
	public override void ColliderControl (bool Collider){
		// A collider is created lazily, only when enabling. Disabling when none exists changes
		// nothing.
		if (Collider != false) {
			PrepareCollider ();
		}
		
		if (m_GameObject.GetComponent <BoxCollider2D>() != null) {
		m_GameObject.GetComponent <BoxCollider2D> ().enabled = Collider;
	}
	}
	
	//コライダー準備
	private void PrepareCollider() {
		if (m_GameObject.GetComponent <BoxCollider2D> () != null) {
			return;
		}
		
		BoxCollider2D boxCollider = m_GameObject.SafeGetComponent <BoxCollider2D> ();
		boxCollider.offset = m_ColliderOffset;
		boxCollider.size = m_ColliderSize;
	}
	
	/// <summary>
	/// Without a collider, offset and size changes are only stored until PrepareCollider creates
	/// one.
	/// </summary>
	private void UpdateCollider() {
		if (m_GameObject.GetComponent <BoxCollider2D> () == null) {
			return;
		}
		
		BoxCollider2D boxCollider = m_GameObject.SafeGetComponent <BoxCollider2D> ();
		boxCollider.offset = m_ColliderOffset;
		boxCollider.size = m_ColliderSize;
	}
	
	/// <summary>
	/// Only m_StyleSize is recomputed; the rect and collider keep their size until FitRect is
	/// called.
	/// </summary>
	public void SetText (string Text, float LimitMaxWidth = 0, bool ClipHalfCharaSize = true) {
		m_Text.text = Text;
		
		//styleSize算出
		m_StyleSize = CalcStyleSize (LimitMaxWidth, ClipHalfCharaSize);
	}
	
	public string GetText () {
		return m_Text.text;
	}
	
	public void FitRect (){
		RectTransform rectTransform = m_GameObject.SafeGetComponent <RectTransform> ();
		// The collider is centred on a rect that extends right and down from its pivot. For
		// example, a 300×40 style size gives an offset of (150, -20). A later SetPivot replaces
		// this offset with one derived from the pivot.
		rectTransform.sizeDelta = m_StyleSize;
		
		PrepareCollider ();
		
		// コライダーをチューニング
		m_ColliderOffset = Vector2.zero
				+ new Vector2 (m_StyleSize.x*0.5f, m_StyleSize.y*-0.5f);	//中心に動かして
		
		m_ColliderSize = m_StyleSize;
		
		//表示を反映
		UpdateCollider ();
	}
	
	public void SetShow(bool Show){
		m_Show = Show;
		UpdateActiveControl ();
	}
	
	public bool IsShow () {
		return m_Show;
	}
	
	/// <summary>
	/// AutoPivot handles only the three Middle anchors; any other alignment leaves the pivot
	/// unchanged.
	/// </summary>
	public void SetTextAlignment (TextAnchor textAnchor, bool AutoPivot = false) {
		m_Text.alignment = textAnchor;
		
		if (AutoPivot) {
			switch (textAnchor) {
			case TextAnchor.MiddleLeft:		SetPivot (new Vector2 (0, 0.5f)); break;
			case TextAnchor.MiddleCenter:	SetPivot (new Vector2 (0.5f, 0.5f)); break;
			case TextAnchor.MiddleRight:	SetPivot (new Vector2 (1, 0.5f)); break;
			}
		}
	}
	
	public void SetPivot (Vector2 pivot) {
		RectTransform rectTransform = m_GameObject.SafeGetComponent <RectTransform> ();
		rectTransform.pivot = pivot;
		
		Vector2 sizeDelta = rectTransform.sizeDelta;
		// This offset moves the collider centre to the rect centre. For example, pivot (0.5, 0.5)
		// gives zero, and pivot (1, 0.5) with width 200 gives (-100, 0).
		m_ColliderOffset = new Vector2 (sizeDelta.x*(0.5f-pivot.x), sizeDelta.y*(0.5f-pivot.y));
		
		UpdateCollider ();
	}
	
	public void SetHorizontalOverflow(HorizontalWrapMode  wrapMode){
		m_Text.horizontalOverflow = wrapMode;
	}
	
	public void SetColor (Color color){
		m_Text.color = color;
		
		// 外枠色再設定
		SetDefaultOutlineColor ();
	}
	public void SetAlpha(float Alpha){
		// Besides alpha, this resets the text's RGB to white before the outline is recomputed.
		m_Text.color = new Color(1, 1, 1, Alpha);
		
		// 外枠色再設定
		SetDefaultOutlineColor ();
	}
	public void SetUseShadow(bool Use){
		if (Use == true) { 
			Shadow Shadow = null;
			// The shadow is configured only when first added; re-enabling it later keeps its
			// earlier settings.
			if (m_GameObject.GetComponent <Shadow>() == null) {
				Shadow = m_GameObject.SafeGetComponent <Shadow> ();
				
				Shadow.effectColor = Color.black;
				Shadow.effectDistance = new Vector2 (1f, -1f);
				Shadow.useGraphicAlpha = true;
			}	
			
			m_GameObject.GetComponent <Shadow> ().enabled = true;
		} else {
			if (m_GameObject.GetComponent <Shadow> () == null) {
				return;
			}	
			
			m_GameObject.GetComponent <Shadow> ().enabled = false;
		}
	}
	
	public void SetBestFit (bool isBestFit) {
		m_Text.resizeTextForBestFit = isBestFit;
	}

	public void SetMaxSize(int maxSize) {
		m_Text.resizeTextMaxSize = maxSize;
	}
	
	public void SetUseOutline (bool Use) {
		m_GameObject.SafeGetComponent <Outline> ().enabled = Use;
	}
	
	public void SetOutlineColor (Color color) {
		isSetOutlineColor = true;
		m_GameObject.SafeGetComponent <Outline> ().effectColor = color;
	}
	
	public void SetLineSpacing (float space) {
		m_Text.lineSpacing = space;
	}
	
	public void SetUseRichText(bool UseRichText){
		m_Text.supportRichText = UseRichText;
	}
	
	public void SetParent(CSprite ParentSprite){
		m_GameObject.transform.SetParent(ParentSprite.GetGameObject().transform, false);	//親に追加
		// Parenting with worldPositionStays false places the text in the parent's local space, and
		// the scale is reset after that.
		m_GameObject.transform.localScale = Vector3.one;	//親の倍率に左右されないように
		m_ParentSprite = ParentSprite;
	}
	
	//座標設定
	public void SetPos(Vector2 Pos){
		m_Pos = Pos;
		UpdatePos();
	}
	
	//座標取得
	public Vector2 GetPos(){
		return m_Pos;
	}
	
	//Base
	public override void SetBase(CSpriteBasePos BasePos, CSpriteBaseZ BaseZ){
		m_BasePos = BasePos;
		m_BaseZ = BaseZ;
		UpdatePos();
	}
	public void SetBasePos(CSpriteBasePos BasePos){
		m_BasePos = BasePos;
		UpdatePos();
	}
	public void SetBaseZ(CSpriteBaseZ BaseZ){
		m_BaseZ = BaseZ;
		UpdatePos();
	}
	
	public Vector2 GetSize(){
		return m_ColliderSize;
	}
	
	/// <summary>
	/// An explicit MaskSprite takes priority. Otherwise the parent sprite is used only when
	/// CheckInMask is set, and no mask is used when neither applies.
	/// </summary>
	public override void CheckInput (CInputState InputState, bool CheckInMask = false, CSprite MaskSprite = null){
		m_InputChecker.Check(InputState, m_GameObject, MaskSprite != null ? MaskSprite : 
				(CheckInMask ? m_ParentSprite : null));
	}
	public void ClearInput (){
		m_InputChecker.Clear();
	}
	
	public bool IsTapDown () {
		return m_InputChecker.IsTapDown ();
	}
	
	public bool IsTapped (){
		return m_InputChecker.IsTapped();
	}
	
	public bool IsLongTapped () {
		return m_InputChecker.IsLongTapped ();
	}
	
	public void SetCanLongTap (bool CanLongTap){
		m_InputChecker.SetCanLongTap (CanLongTap);
	}
	
	//描画位置を更新
	public override void UpdatePos(){
		// For example, m_Pos (100, 20) with base (960, 540) becomes screen point (1060, 560),
		// which is then converted through the anchor.
		m_GameObject.transform.position = Project.Common.TransScreenPosToViewPos (m_Anchor, (m_Pos+m_BasePos.Get())*m_ScreenScale);
		m_SpriteRenderer.sortingOrder = m_Z+m_BaseZ.Get();
	}
	
	//表示とコライダー更新
	private void UpdateActiveControl(){
        // The object is active only when both the control flag and the show flag are true.
        m_GameObject.ActiveControl(m_ActiveControl && m_Show);
	}
	
	//styleSize算出
	private Vector2 CalcStyleSize (float LimitMaxWidth = 0, bool ClipHalfCharaSize = true) {
		UnityEngine.UI.Text text = m_GameObject.SafeGetComponent <UnityEngine.UI.Text> ();
		
		GUIStyle GUIStyle = new GUIStyle();
		GUIStyle.font = text.font;
		GUIStyle.fontSize = text.fontSize;
		GUIStyle.fontStyle = text.fontStyle;
		GUIStyle.wordWrap = true;
		
		GUIContent GUIContent = new GUIContent();
		GUIContent.text = text.text;
		
		// width算出
		float minWidth, maxWidth;
		GUIStyle.CalcMinMaxWidth (GUIContent, out minWidth, out maxWidth);
		
		if (LimitMaxWidth > 0 && maxWidth > LimitMaxWidth - text.fontSize) {
			maxWidth = LimitMaxWidth - (ClipHalfCharaSize != false ? text.fontSize : 0);
		}
		
		// height算出
		float minHeight = GUIStyle.CalcHeight (GUIContent, maxWidth);
		
		return new Vector2 (maxWidth, minHeight);
	}
}
