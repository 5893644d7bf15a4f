/*
 * Shows a popup base with a title, one line of blue status text and four loading marks that step
 * around the corners of a 50-unit square every quarter second. The constructor registers the base
 * and text with the sprite observer and places the marks once. Update then moves the marks each
 * frame. Dispose erases the text from the observer and releases the text, the marks and the base,
 * in that order.
 */
using UnityEngine;

using UnityEngine.Purchasing;

public class CStartClearCacheProgressView {
	
    //UI
    private CPopupBase m_Base = null;
    private CSpriteList m_AnimationMarkList = null;
    private float m_AnimationParseTime = 0f;
    private CTextSprite m_Text = null;
    
	// コンストラクタ
    public CStartClearCacheProgressView(
						int ZOrder,
						CSpriteBasePos BasePos, CSpriteBaseZ BaseZ,
						CSpriteObserver SpriteObserver, CGameObjectFactory GameObjectFactory
					){
		// Fixed screen values: the popup is centred at (960, 540), and the marks circle just
		// around that point.
		Vector2 PopUpCenter = new Vector2 (960f, 540f);
		Vector2 PopUpSize = new Vector2(1470f, 750f);
		
		//ポップアップベース
		m_Base = new CPopupBase (
				PopUpCenter, ZOrder,
				PopUpSize, "キャッシュクリア",
				true, GameObjectFactory, "home_img_popup_base");
		
		m_Base.SetBase(BasePos, BaseZ);
		
		//動くマーク
		m_AnimationMarkList = new CSpriteList();
		for ( int i = 0; i < 4; i++ ){
			// The first mark uses a different asset, so one mark stands out as the four rotate.
			string AssetName = (i == 0 ? "loading_pastel" : "loading_normal");
			CSprite Mark = new CSprite(GameObjectFactory.Create (EAssetGroup.DefaultSet, AssetName),
									   "Mark"+i.ToString(), Project.Unity.Scene.Canvas.Layer1,
									   Project.Anchor.TopLeft, Vector2.zero, ZOrder+1);
			
            Mark.SetBase(BasePos, BaseZ);
			m_AnimationMarkList.Add(Mark);
		}
		m_AnimationParseTime = 0f;
		
		//テキスト
		m_Text = GameObjectFactory.CreateTextSprite("Text", new Vector2(960f, 642f), ZOrder+1, 30, new Vector2(1400f, 38f));
        m_Text.SetBase (BasePos, BaseZ);
		m_Text.SetTextAlignment (TextAnchor.MiddleCenter, true);
		m_Text.SetColor (new Color (20f/255f, 143f/255f, 255f/255f));
		m_Text.SetText ("キャッシュクリア中です。");
        
        m_Base.SetSpriteObserver(SpriteObserver);
		SpriteObserver.Add(m_Text);
		
		// Placing the marks here avoids a frame with every mark at Vector2.zero before the first
		// Update.
		UpdateMarkPos ();
	}
	
	// デストラクタ
	public void Dispose(CSpriteObserver SpriteObserver) {
		
		if (m_Text != null) {
			SpriteObserver.Erase (m_Text);
			 
			m_Text.Dispose ();
			m_Text = null;
		}
		
		if (m_AnimationMarkList != null) {
			m_AnimationMarkList.Dispose();
			m_AnimationMarkList = null;
		}
		
		if (m_Base != null) {
			m_Base.Dispose (SpriteObserver);
			m_Base = null;
		}
	}
	
	// UI表示有無
	public void ActiveControl(bool Active) {
		// The fields are dereferenced without null checks, so this and ColliderControl must only
		// be called before Dispose.
		m_Base.ActiveControl(Active);
		m_AnimationMarkList.ActiveControl(Active);
		m_Text.ActiveControl(Active);
	}
	
	// UI可動制御
	public void ColliderControl(bool Collider) {
		m_Base.ColliderControl(Collider);
	}
	
	/// <summary>
	/// InputState is not read; each frame only advances the mark animation.
	/// </summary>
	public void Update (CInputState InputState) {
		UpdateMarkPos ();
	}
	
	public bool IsTappedCancelButton () {
		return m_Base.IsTappedCloseButton ();
	}
	
	public void UpdatePos () {
	}
	
	private void UpdateMarkPos () {
		// Parse counts elapsed quarter seconds, and mark i is drawn at corner (i + Parse) mod 4.
		// For example, after 0.6 s Parse is 2, so mark 0 is at (985, 588) and mark 3 is at (985,
		// 538). Time is added after positioning, so the first call uses Parse 0.
		int Parse = (int)(m_AnimationParseTime/0.25f);
        Vector2[] MarkPos = {
            new Vector2(935f, 538f), new Vector2(985f, 538f),
            new Vector2(985f, 588f), new Vector2(935f, 588f)
        };
        for (int i = 0; i < m_AnimationMarkList.GetNumof(); i++) {
			m_AnimationMarkList[i].SetPos(MarkPos[(i+Parse)%m_AnimationMarkList.GetNumof()]);
        }
		m_AnimationParseTime += Time.deltaTime;
	}
}
