/*
 * Builds one login bonus sheet from a frame sized to the reward count, an icon for each reward, a
 * GET mark for each reward already received, a target mark and an arrow. ItemSet computes the
 * grid, the frame size and each icon position from the count and a centre point. Next switches to
 * the notice item list; then no GET marks show and the arrow points at the first reward. All parts
 * share one base position and Z, and Dispose, ActiveControl and UpdatePos forward to each of them.
 */
using System;
using UnityEngine;

// ログインボーナスシートの配置データ
public class CLoginBonusSheet
{
	private GameStatus.UserLoginBonusList.UserLoginBonus m_loginBonus;
	private CSprite m_Base;
	private CItemSpriteList m_ItemList;
	private CSpriteList m_GetMarkList;
	private CSprite m_TargetMark;
	private CSprite m_NextMark;
	
	// コンストラクタ
	public CLoginBonusSheet( CGameObjectFactory GameObjectFactory, GameStatus.UserLoginBonusList.UserLoginBonus loginBonus, bool Next, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ )
	{
		m_loginBonus = loginBonus;

		// ここから配置
		int num = ( Next ? m_loginBonus.m_noticeItem.Length : m_loginBonus.m_item.Length ); // ログインボーナスの数
		// nowIndex also picks the target mark's icon and, plus one, the arrow's icon; at or beyond
		// num the target mark sits at the sheet centre instead.
		int nowIndex = m_loginBonus.m_nowItemIndex;	// 現在もらっている位置
		m_Base = GameObjectFactory.CreateUISprite( "common_img_flame2_base", "Base", new Vector2( 711.0f, 395.0f ), 1 );
		m_Base.SetBase( BasePos, BaseZ );

		// ボーナス量に合わせたシートサイズ、アイコン位置の決定
		ItemSet set;
		// Event sheets take a centre chosen by ItemSet from the row count; other sheets keep the
		// fixed centre at 711, 395.
		if( m_loginBonus.isEvent ){
			set = new ItemSet(num);
		} else {
			set = new ItemSet(num, new Vector2( 711.0f,395.0f ));
		}
	
		m_Base.Set9Slice( set.size );
		m_Base.SetPos( set.center );
		Vector2[] IconPos = set.pos;

		// ボーナス列の作成
		m_ItemList = new CItemSpriteList();
		
		GameStatus.BasePresentItemType[] itemType = ( Next ? m_loginBonus.m_noticeItem : m_loginBonus.m_item );
		for( int i = 0; i < num; ++i ) {
			GameStatus.BasePresentItemType Item = itemType[ i ];
			m_ItemList.Add( new CItemSprite( Item.m_itemType, Item.m_itemID, GameStatus.ItemIconType.LargeBack, Item.m_cardID, GameData.inst.m_baseCardList, GameStatus.CardImageType.Thumbnail, 1.0f, 1.0f, IconPos[i], 2, null, BasePos, BaseZ, GameObjectFactory, null ) );
		}

		// もらっているOnOffを担当する「もらったよマーク=GET」
		m_GetMarkList = new CSpriteList();
		for( int i=0; i<num; ++i ){
			CSprite sprite = GameObjectFactory.CreateUISprite( "loginbonus_img_get", "GetMark", IconPos[i], 3 );
			sprite.SetBase( BasePos, BaseZ );
			// A GET mark shows only when Next is false and i is below nowIndex. With nowIndex 3,
			// icons 0 to 2 show GET.
			sprite.SetShow( !(Next || (!(i<nowIndex))) );
			m_GetMarkList.Add( sprite );
		}
	
		// ターゲット・Nextマーク
		m_TargetMark = GameObjectFactory.CreateUISprite( "loginbonus_img_target", "TargetMark", ( nowIndex < num ? IconPos[nowIndex] : set.center ), 4 );
		m_TargetMark.SetBase( BasePos, BaseZ );
		// Starts hidden; callers reveal it through SetTargetMarkShow.
		m_TargetMark.SetShow( false );

		// The arrow sits 91 along y from the icon after the current one. When that index is past
		// the last reward, no arrow is made, so m_NextMark can be null.
		int arrowPos = ( Next ? 0 : nowIndex+1 );
		if( num > arrowPos ){
			m_NextMark = GameObjectFactory.CreateUISprite( "loginbonus_img_arrow", "NextMark", IconPos[arrowPos]+new Vector2( 0.0f,91.0f ), 4 );
			m_NextMark.SetBase( BasePos, BaseZ );
			m_NextMark.SetShow( Next ? true : false );
		} else {
			m_NextMark = null;
		}
	}


	// 後始末
	public void Dispose()
	{
		if( m_Base != null ) {
			m_Base.Dispose();
			m_Base = null;
		}
		if( m_ItemList != null ) {
			m_ItemList.Dispose();
			m_ItemList = null;
		}
		if( m_GetMarkList != null ) {
			m_GetMarkList.Dispose();
			m_GetMarkList = null;
		}
		if( m_TargetMark != null ) {
			m_TargetMark.Dispose();
			m_TargetMark = null;
		}
		if( m_NextMark != null ) {
			m_NextMark.Dispose();
			m_NextMark = null;
		}
	}


	// 主幹の表示・非表示
	public void ActiveControl( bool Active )
	{
		m_Base.ActiveControl( Active );
		m_ItemList.ActiveControl( Active );
		m_GetMarkList.ActiveControl( Active );
		m_TargetMark.ActiveControl( Active );
		if( m_NextMark != null ) {
			m_NextMark.ActiveControl( Active );
		}
	}


	// 表示座標の更新
	public void UpdatePos()
	{
		m_Base.UpdatePos();
		m_ItemList.UpdatePos();
		m_GetMarkList.UpdatePos();
		m_TargetMark.UpdatePos();
		if( m_NextMark != null ) {
			m_NextMark.UpdatePos();
		}
	}


	// 表示・非表示
	public void SetTargetMarkShow( bool Show )
	{
		m_TargetMark.SetShow( Show );
	}
	
	public void SetNextMarkShow( bool Show )
	{
		if( m_NextMark == null ) {
			return;
		}
		m_NextMark.SetShow( Show );
	}

	public void SetGetMarkShow( int Index, bool Show  )
	{
		// Index must be within the reward count used when the sheet was built.
		m_GetMarkList[ Index ].SetShow( Show );
	}

	// 報酬アイコンの配置データ
	public class ItemSet
	{
		private float iconw=228;	// 報酬アイコンのサイズ
		private float iconh=228;
		public int xnum;		// 横にいくつ並ぶか
		public int ynum;		// 縦段数
		public Vector2[] pos;	// 報酬アイコンの座標

		public Vector2 size;	// シートのサイズ

		public Vector2 center;	// シートの中心座標

		public int num;			// 報酬の数

		public ItemSet( int n )
		{
			Init1( n );
			
			// The centre x is fixed at 1330, and y depends on the row count: 330 for one row, 416
			// for two, 510 for three or more.
			Vector2 sheetpos = new Vector2( 1330, 0 );
			switch(ynum){
			case 1:
				sheetpos.y=330;
				break;
			case 2:
				sheetpos.y=416;
				break;
			case 3:
				sheetpos.y=510;
				break;
			default:
				sheetpos.y=510;
				break;
			}

			Init2( sheetpos );
		}
		// コンストラクタ
		public ItemSet( int n, Vector2 pos )
		{
			Init1( n );
			Init2( pos );
		}
		
		// 配置データを普通に作る
		private void Init1( int n )
		{
			num = n;
			
			// Up to 5 rewards sit in one row, 6 use 3 columns, and 7 or 8 use 4 columns. More than
			// 8 use 5 columns with (n + 4) / 5 rows and smaller 220 icons; for example, 12 gives 3
			// rows.
			switch( n )
			{
			case 1:
				xnum = 1;
				ynum = 1;
				break;
			case 2:
				xnum = 2;
				ynum = 1;
				break;
			case 3:
				xnum = 3;
				ynum = 1;
				break;
			case 4:
				xnum = 4;
				ynum = 1;
				break;
			case 5:
				xnum = 5;
				ynum = 1;
				break;
			case 6:
				xnum = 3;
				ynum = 2;
				break;
			case 7:
				xnum = 4;
				ynum = 2;
				break;
			case 8:
				xnum = 4;
				ynum = 2;
				break;
			default:
				xnum = 5;
				ynum = ( n + 4 ) / 5;
				iconw = 220;
				iconh = 220;
				break;
			}
		}
		
		private void Init2( Vector2 centerpos )
		{
			pos = new Vector2[ num ];
			center = centerpos;
			// Both dimensions use iconw plus an 8 margin. For example, 7 rewards give 4 by 2, so
			// the sheet is 920 by 464.
			size = new Vector2( iconw * xnum + 8, iconw * ynum + 8 );
		
			// 座標データの設定
			for( int i = 0; i < num; ++i ){
				int tx = i % xnum;		// 現在アイコンの横位置(index)
				int ty = i / xnum;	// 現在アイコンの縦段数(index)
				int lenx = xnum;
				
				// 最終段のみ、その段のアイコン数で位置調整
				if( ty == ynum-1 ) {
					lenx = ( num - ty * xnum );
				}
				
				pos[ i ] = new Vector2( (tx-(lenx-1)*0.5f)*iconw  + center.x, (ty-(ynum-1)*0.5f)*iconh + center.y );
			}
		}
	}
}
