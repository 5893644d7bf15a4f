/*
 * Shows one character sprite at a time out of nine slots and slides between neighbouring slots.
 * BuildList creates sprites only for the current slot and its two neighbours. BeginTransition
 * starts a half-second slide, and Update must then run each frame until it returns true.
 * EndTransition commits the new index and creates the neighbours around it. Asset loading is
 * driven separately through UpdateLoading and IsLoading.
 */
using UnityEngine;


public class CIdolIntroCharacterViewList {
	CGameObjectFactory m_GameObjectFactory;
	GameObject m_Layer;
	int m_ZOrder;
	CSpriteBasePos m_BasePos;
	CSpriteBaseZ m_BaseZ;

	int m_CurrentIndex;
	Vector2 m_DefaultPos;
	Vector2 m_OutPos;

	CAsyncSpriteList m_List;


	bool m_Transitioning;
	float m_ParseTime;
	int m_OldIndex;
	int m_NewIndex;

	public CIdolIntroCharacterViewList(GameObject layer, Vector2 Pos, int ZOrder, CGameObjectFactory GameObjectFactory)
	{
		m_GameObjectFactory = GameObjectFactory;
		m_Layer = layer;
		m_ZOrder = ZOrder;
		m_BasePos = new CSpriteBasePos();
		m_BaseZ = new CSpriteBaseZ();

		m_CurrentIndex = 0;
		m_DefaultPos = Pos + new Vector2(238, 568);
		// The off-screen position lies 960 units left of the resting one; for example, a resting x
		// of 238 gives -722.
		m_OutPos = m_DefaultPos - new Vector2(960, 0);

		m_List = new CAsyncSpriteList();
		// The nine empty slots give indices 0 to 8. At start BuildList creates only slots 0 and 1.
		for(int i=0; i<9; i++) {
			m_List.Add( null );
		}

		BuildList();

		m_Transitioning = false;
		m_ParseTime = 0.0f;
		m_OldIndex = -1;
		m_NewIndex = -1;

	}

	public void Dispose()
	{
		if(m_List != null) {
			m_List.Dispose();
			m_List = null;
		}
	}

	///アクティブ切り替え、更新
	public void ActiveControl(bool Active)
	{
		m_List.ActiveControl(Active);
	}
	//!当たり判定切り替え、更新
	public void ColliderControl(bool Collider)
	{
		m_List.ColliderControl(Collider);
	}
	//!Zオーダーのベース設定（親から）
	public void SetBase(CSpriteBasePos BasePos, CSpriteBaseZ BaseZ)
	{
		m_BasePos = BasePos;
		m_BaseZ = BaseZ;

		m_List.SetBase( m_BasePos, m_BaseZ );

	}
	//!座標更新
	public void UpdatePos()
	{
		m_List.UpdatePos();
	}

	//!スプライト非同期ロード処理
	public void UpdateLoading()
	{
		m_List.UpdateLoading();	
	}
	//!非同期ロード中？
	public bool IsLoading()
	{
		if( m_List.IsLoading() ) return true;
		
		return false;
	}

	public bool Update()
	{		
		return UpdateTransition();
	}


	public void BeginTransition(int AddIndex)
	{
		// A transition still running is finished at once, snapping its sprites to rest before the
		// next one begins.
		if(m_Transitioning) EndTransition();

		m_NewIndex = m_CurrentIndex + AddIndex;
		// Out-of-range targets start nothing. m_NewIndex is still overwritten, but EndTransition
		// ignores it while no transition runs.
		if(m_NewIndex < 0 || m_NewIndex >= m_List.GetNumof()) return;

		m_Transitioning = true;
		m_ParseTime = 0.0f;

		m_OldIndex = m_CurrentIndex;

		if(m_List [m_OldIndex] != null) {
			m_List [m_OldIndex].SetShow (true); //2（進みと戻り）枚表示して逆向して表示するため
		}

		if(m_List [m_NewIndex] != null) {
			m_List [m_NewIndex].SetShow (true);
		}

	}

	public bool IsTransitioning()
	{
		return m_Transitioning;
	}

	private bool UpdateTransition()
	{
		if(!m_Transitioning) return false;

		m_ParseTime += Time.deltaTime;

		// Returns true only on the frame the half second elapses.
		if (m_ParseTime >= 0.5f) {
			EndTransition ();

			return true;
		}

		// At 0.25 s the rate is 0.5, so both sprites sit halfway. The new sprite enters from the
		// off-screen side whatever the sign of AddIndex.
		float rate = m_ParseTime / 0.5f;	//0 to 1

		if (m_List [m_OldIndex] != null) {
			m_List[m_OldIndex].SetPos( Vector2.Lerp(m_DefaultPos , m_OutPos , rate ) );
		}
		if (m_List [m_NewIndex] != null) {
			m_List[m_NewIndex].SetPos( Vector2.Lerp(m_DefaultPos , m_OutPos , 1.0f - rate ) );
		}
	
		return false;
	}

	void EndTransition()
	{
		if(!m_Transitioning) return;

		m_Transitioning = false;
		m_ParseTime = 0.0f;
		// The old sprite is hidden and both sprites are snapped to rest, so a finished slide
		// always leaves one visible sprite in place.
		if(m_List [m_OldIndex] != null) {
			m_List [m_OldIndex].SetShow (false);
		}
		if(m_List [m_NewIndex] != null) {
			m_List [m_NewIndex].SetShow (true);
		}
		if (m_List [m_OldIndex] != null) {
			m_List[m_OldIndex].SetPos( m_DefaultPos );
		}
		if (m_List [m_NewIndex] != null) {
			m_List[m_NewIndex].SetPos( m_DefaultPos );
		}
		
		m_CurrentIndex = m_NewIndex;
		
		// Creates the neighbours of the new index. Sprites already built outside that window are
		// kept.
		BuildList();
		
	}

	void BuildList()
	{
		for(int i=0; i<m_List.GetNumof(); i++)
		{
			// Current index 4 gives the window 3 to 5; index 0 gives -1 to 1, so only slots 0 and
			// 1 qualify.
			bool b = (i>= m_CurrentIndex-1) && (i<= m_CurrentIndex+1);
			if(!b) continue;
			
			if(m_List [i] != null) continue;	//作成済み
			
			// Slot i loads asset number i+1 padded to two digits, so slot 0 uses "ui_character01"
			// and slot 8 uses "ui_character09".
			CAsyncSprite sprite = new CAsyncSprite ("Character",
			                                        "ui_character"+(i+1).ToString().PadLeft(2,'0')
			                                        , AssetPath.Type.UICharacter
			                                        , m_Layer
			                                        , Project.Anchor.TopLeft
			                                        , m_DefaultPos
			                                        , m_ZOrder
			                                        , m_GameObjectFactory
			                                        , 1f
			                                        , string.Empty
			                                        );
			// Neighbours load hidden until a transition shows them.
			sprite.SetShow( i == m_CurrentIndex );
			sprite.SetBase (m_BasePos, m_BaseZ);
			sprite.SetDownSemiTransparent( false );
			m_List.Change (i, sprite);
		}
	}

}
