/*
 * Runs a sideways-scrolling home banner carousel. Running events that pass isEventPageDisp come
 * first as event-jump banners, followed by the loaded home banners. Each banner is an async sprite
 * parented to a mask sprite, and m_PosList holds one slot position per sprite. Slot 0 is the
 * centre, and the other slots wrap to the right and left of it. Callers pass input to CheckInput
 * and call Update each frame. A drag builds up m_ScrollX, a release starts a 0.3-second settle,
 * and an idle timer starts an auto-advance. Both animations finish by moving m_CurrentIndex,
 * wrapping it, and redrawing through UpdateShow.
 */
using UnityEngine;
using System.Collections.Generic;
using static GameStatus.BaseHomeBannerList;

public class CHomeBanner
{
	private const float AUTO_SCROLL_TIME		= 10.0f;		//オートスクロールの切り替え時間
	private const float AUTO_SCROLL_MOVE_TIME	= 0.1f;		// ↑で切り替わる際の動作時間

	/// <summary>
	/// Pairs a banner definition with the event it was made from; m_event stays null for plain home
	/// banners.
	/// </summary>
	public class BannerData
	{
		public GameStatus.BaseHomeBannerList.BaseHomeBanner m_homeBanner;
		public GameStatus.BaseEventList.BaseEvent m_event;
	}
	private int m_CurrentIndex;	// 現在のサムネイルのインデックス
	/// <summary>
	/// Slot positions indexed by distance from the current banner, with 0 at the centre; it has one
	/// entry per sprite, so sprite and slot indices wrap by the same count.
	/// </summary>
	private List<Vector2>					m_PosList;
	/// <summary>
	/// Indices match m_SpriteList; entries may repeat after the constructor pads short lists.
	/// </summary>
	private List<BannerData>				m_bannerDataList;

	private	CSprite							m_Mask;
	private CAsyncSpriteList				m_SpriteList;
	private CLRArrow						m_LRArrow;
	private CInputRect						m_InputRect;

	/// <summary>
	/// Drag distance built up since the drag began; zero means no drag is in progress.
	/// </summary>
	private float m_ScrollX;
	private bool m_SwipeEndAnimation;								// スワイプ終了時のアニメーション
	private float m_SwipeEndAnimationCurrentTime;
	/// <summary>
	/// Start and end rates the settle animation lerps between; the end is 1 for a rightward or zero
	/// drag and 0 for a leftward one.
	/// </summary>
	private float m_BeginScrollRate;
	private float m_EndScrollRate;
	private int m_SwipeScrollOffsetIndex;
	/// <summary>
	/// Change applied to m_CurrentIndex when the settle animation ends.
	/// </summary>
	private int m_SwipeAddIndex;

	float m_nowTime;												//オートスクロールの切り替え時間カウント用
	bool m_ScrollAnimationByAuto;									//自動でスクロールするアニメーション中かどうか
	float m_ScrollAnimationCurrentTime;								//自動スクロールするアニメーションの現在時間

	public CHomeBanner(Vector2 pos, Vector2 size, int ZOrder, CGameObjectFactory GameObjectFactory)
	{
		m_CurrentIndex  = 0;
		m_PosList = new List<Vector2>();
		m_bannerDataList = new List<BannerData>();

		// 実行中のイベントを優先し、先頭に設定
		foreach( var it in GameData.inst.m_baseEventList )
		{
			if (it.isEventPageDisp())
			{
				BannerData data = new BannerData();
				GameDataStruct.BaseHomeBanner s = new GameDataStruct.BaseHomeBanner();
				// The event entry is given the lower-cased name of JumpScene.Event as its jump
				// scene, plus the event's banner file.
				s.jump_scene = GameStatus.BaseHomeBannerList.JumpScene.Event.ToString().ToLower();
				s.banner_file = it.m_bannerFile;
				data.m_homeBanner = new BaseHomeBanner(s);
				data.m_event = it;
				
				m_bannerDataList.Add(data);
			}
		}

		foreach( var it in GameData.inst.m_baseHomeBannerList )
		{
			BannerData data = new BannerData();
			data.m_homeBanner = it;
			m_bannerDataList.Add(data);
		}

		m_Mask = new CSprite(GameObjectFactory.Create(EAssetGroup.S0000, "64Panel"), "BannerMask", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, pos, ZOrder, 1.0f);
		m_Mask.Set9Slice(size);
		m_Mask.SetShowMask(false);

		m_SpriteList = new CAsyncSpriteList();

		// Half the banner width; used to centre the input rect on pos and to place the arrows 30
		// units past each edge.
		float atariHalfWidth = size.x * 0.5f;
		if(m_bannerDataList.Count == 1)	//要素数が1なら座標が被らないように
		{
			AddBanner(ZOrder + 1, GameObjectFactory, m_bannerDataList[0].m_homeBanner);
			m_PosList.Add(pos);
		}
		else if(m_bannerDataList.Count > 1)	//要素数が2以上ならば、バグらないよう調整してから左右に配置
		{
			// 要素数が一つだといけないので
			BannerData[] dataArr =  m_bannerDataList.ToArray();
			// Repeats the whole original set until there are at least four entries, so slots exist
			// on both sides of the centre. For example, A,B becomes A,B,A,B and A,B,C becomes
			// A,B,C,A,B,C.
			while (m_bannerDataList.Count < 4 )
			{
				m_bannerDataList.AddRange(dataArr);
			}

			int bannerCount = m_bannerDataList.Count;
			int bannerHalf = bannerCount/2;

			//右
			for(int i = 0; i < bannerHalf; i++)
			{
				AddBanner(ZOrder + 1, GameObjectFactory, m_bannerDataList[i].m_homeBanner);
				m_PosList.Add( new Vector2(pos.x + size.x * i, pos.y));
			}

			//左
			int move = ((bannerCount)%2 == 0) ? bannerHalf : bannerHalf + 1;	//偶数の場合始めから、奇数の場合始めだけ1でずらす
			for(int i = bannerHalf; i < bannerCount; i++)
			{
				AddBanner(ZOrder + 1, GameObjectFactory, m_bannerDataList[i].m_homeBanner);
				m_PosList.Add(new Vector2(pos.x - size.x * move, pos.y));
				move--;
			}
		}

		// Arrows are created only when there is more than one banner; every later use checks for
		// null.
		if(m_bannerDataList.Count > 1)
		{
			m_LRArrow = new CLRArrow(new Vector2(pos.x - atariHalfWidth - 30, pos.y),
                                     new Vector2(pos.x + atariHalfWidth + 30, pos.y),
                                     ZOrder + 2, GameObjectFactory, "common_img_arrow");
		}
		else
		{
			m_LRArrow = null;
		}


		m_InputRect = new CInputRect( new Rect(pos.x - atariHalfWidth, pos.y - (size.y * 0.5f), size.x, size.y));

		m_ScrollX = 0.0f;
		m_SwipeEndAnimation = false;
		m_SwipeEndAnimationCurrentTime = 0.0f;
		m_BeginScrollRate = 0.0f;
		m_EndScrollRate = 0.0f;
		m_SwipeScrollOffsetIndex = 0;
		m_SwipeAddIndex = 0;

		//オートスクロール用
		m_nowTime = 0.0f;
		m_ScrollAnimationByAuto = false;
		m_ScrollAnimationCurrentTime = 0.0f;

		// Places each sprite at its slot for index 0, with no scroll.
		UpdateShow();
	}

	/// <summary>
	/// Once Dispose has run, ActiveControl must not be called, because it uses m_Mask and
	/// m_SpriteList without null checks.
	/// </summary>
	public void Dispose()
	{
		if (m_LRArrow != null )
		{
			m_LRArrow.Dispose();
			m_LRArrow =null;
		}

		if (m_SpriteList != null)
		{
			m_SpriteList.Dispose();
			m_SpriteList = null;
		}
		
		if (m_Mask != null)
		{
			m_Mask.Dispose();
			m_Mask = null;
		}

		m_bannerDataList = null;
		m_PosList = null;
	}

	public void ActiveControl(bool Active)
	{
		m_Mask.ActiveControl(Active);
		m_SpriteList.ActiveControl(Active);

		if( m_LRArrow != null )
		{
			m_LRArrow.ActiveControl(Active);
		}
	}
	
	// コライダーの制御
	public void ColliderControl(bool Collider)
	{
		if (m_SpriteList != null)
		{
			// OverKillにつき、演出はやめます
			if( Collider )
			{
				for (int i = 0; i < m_SpriteList.GetNumof() ; i ++ )
				{
					// めんどーなので中央のみ当たり判定をONにしておく
					bool collider = false;
					// Only the sprite resting on the centre slot gets a collider.
					if( m_SpriteList[i].GetPos() == m_PosList[0] )
					{
						collider = true;
					}
					m_SpriteList[i].ColliderControl(collider);
				}
			}
			else
			{
				m_SpriteList.ColliderControl(Collider);
			}
		}
    }

	public void UpdateLoading()
	{
		if (m_SpriteList != null)
		{
			m_SpriteList.UpdateLoading();
		}
	}
	
	public bool IsLoading()
	{
		if (m_SpriteList != null)
		{
			if (m_SpriteList.IsLoading())
			{
				return true;
			}
		}
		
		return false;
	}

	public bool IsLoadingFirst()
	{
		if (m_SpriteList == null)		return false;
		if (m_SpriteList.GetNumof() < 1)return false;

		// Sprite 0 belongs to the first entry in the banner list.
		return m_SpriteList[0].IsLoading();
	}

	public void Update()
	{
		// Each of these redraws sprites only while its own animation runs.
		UpdateScrollAnimationByAuto();
		UpdateSwipeEndAnimation();
		if (m_LRArrow != null )
		{
			m_LRArrow.UpdateFrame();
		}
	}

	public int GetCurrentIndex()
	{
		int ScrollOffsetIndex = 0;

		// During the settle, the index it will end on (m_CurrentIndex + m_SwipeAddIndex) is
		// reported. During a drag, the fractional rate is rounded so the sprite nearest the centre
		// is reported. For example, offset 1 at rate 0.6 gives m_CurrentIndex - 2.
		if (m_SwipeEndAnimation)
		{
			ScrollOffsetIndex = -m_SwipeAddIndex;
		}
		else if (m_ScrollX != 0.0f)
		{
			float ScrollRate = 0.0f;
			GetScrollRate(ref ScrollRate, ref ScrollOffsetIndex);

			if (m_ScrollX > 0.0f)
			{
				if (ScrollRate >= 0.5f)
				{
					ScrollOffsetIndex++;
				}
			}
			else
			{
				if (ScrollRate >= 0.5f)
				{
					ScrollOffsetIndex++;
				}
			}
		}
		
		int currentIndex = m_CurrentIndex - ScrollOffsetIndex;
		while (currentIndex < 0)
		{
			currentIndex += m_PosList.Count;
		}

		return (currentIndex % m_PosList.Count);
	}

	/// <summary>
	/// タップされたバナーのデータを返す(イベントとバナー両方からの参照)
	/// </summary>
	public BannerData CheckInput(CInputState InputState)
	{
		// Input is ignored until the settle animation ends.
		if( m_SwipeEndAnimation )
			return null;

		m_InputRect.Check(InputState);

		if (m_SpriteList != null)
		{
			m_SpriteList.CheckInput(InputState);
		}

		if (m_InputRect.IsSwiping())
		{
			m_nowTime = 0.0f;			//オートスクロール再設定
			if (m_SpriteList != null)
			{
				m_SpriteList.ClearInput();															// スワイプ中はRectを消す
			}
			
			float ScrollX = m_InputRect.GetSwipeDistance().x;

			m_ScrollX += ScrollX;									// とりあえずの距離保存だけ
		
			// 最大画面幅で1枚ずらすように設定
			UpdateShow();
		} 
		else 
		{
			// The first check after a drag with no swipe still active turns the built-up distance
			// into a settle animation.
			if (m_ScrollX != 0.0f)
			{
				EndSwipe();
			}
			
			// 各スプライトの当たり判定ではなく、現在ページのタップ位置で処理しています。
			if (m_SpriteList != null)
			{
				// With no scroll applied, sprite m_CurrentIndex sits on slot 0; the returned entry
				// may be a padded duplicate.
				if (m_SpriteList.GetNumof() > 0 && m_SpriteList[m_CurrentIndex].IsTapped())
				{
					m_nowTime = 0.0f;			//オートスクロール再設定
					return m_bannerDataList[m_CurrentIndex];
				}
			}
		}

		return null;
	}


	/// <summary>
	/// Takes the current rate and offset as the animation start, then always finishes one step in
	/// the drag direction. A positive or zero drag ends at rate 1 and moves the index by -offset-1.
	/// A negative drag ends at rate 0 and moves it by -offset. The final frame matches the layout
	/// UpdateShow draws afterwards, so no jump occurs.
	/// </summary>
	private void EndSwipe()
	{
		GetScrollRate(ref m_BeginScrollRate, ref m_SwipeScrollOffsetIndex);
		
		m_SwipeEndAnimation = true;
		m_SwipeEndAnimationCurrentTime = 0.0f;

		if (m_ScrollX >= 0.0f)
		{
			m_EndScrollRate = 1.0f;
			m_SwipeAddIndex = -m_SwipeScrollOffsetIndex - 1;
		}
		else
		{
			m_EndScrollRate = 0.0f;
			m_SwipeAddIndex = -m_SwipeScrollOffsetIndex;
		}
		m_ScrollX = 0.0f;
	}

	/// <summary>
	/// オートスクロールのアニメーションのアップデート
	/// </summary>
	private void UpdateScrollAnimationByAuto()
	{
		// Holding m_nowTime at 0 restarts the idle timer only after the auto animation finishes.
		if (m_ScrollAnimationByAuto == true)
		{
			m_nowTime = 0.0f;
			if (AUTO_SCROLL_MOVE_TIME <= m_ScrollAnimationCurrentTime)
			{
				m_CurrentIndex ++;
				m_ScrollAnimationCurrentTime = 0.0f;
				UpdateCurrentIndex();
				
				m_ScrollAnimationByAuto = false;
				
				UpdateShow();
			}
			else
			{
				// The rate runs from 1 toward 0 at offset -1, moving sprite i from slot i-current
				// to slot i-current-1. That is where it rests once m_CurrentIndex is incremented.
				float ScrollRate = m_ScrollAnimationCurrentTime / AUTO_SCROLL_MOVE_TIME;
				UpdateSpriteList( 1.0f - ScrollRate, -1);
				m_ScrollAnimationCurrentTime += Time.deltaTime;
			}
		}
		else
		{
			// Idle time accumulates only between auto animations; taps and swipes in CheckInput
			// reset it.
			m_nowTime += Time.deltaTime;
			if (m_nowTime >= AUTO_SCROLL_TIME)
			{
				m_nowTime = 0.0f;
				m_ScrollAnimationByAuto = true;
			}
		}
	}

	private void UpdateSwipeEndAnimation()
	{
		if (!m_SwipeEndAnimation)
		{
			return;
		}
		
		m_SwipeEndAnimationCurrentTime += Time.deltaTime;
		
		// When 0.3 seconds have passed, the stored index change is applied and the layout is
		// redrawn at rate 0.
		if (m_SwipeEndAnimationCurrentTime >= 0.3f)
		{
			m_SwipeEndAnimation = false;
			m_CurrentIndex += m_SwipeAddIndex;
			UpdateCurrentIndex();
			UpdateShow();
		}
		else
		{
			// Normalised time is mapped onto the begin and end rates while the offset stays fixed;
			// for example, begin 0.3 and end 1 at half time gives 0.65.
			float ScrollRate = m_SwipeEndAnimationCurrentTime / 0.3f;
			
			ScrollRate = Mathf.Lerp(m_BeginScrollRate, m_EndScrollRate, ScrollRate);
			
			UpdateSpriteList(ScrollRate, m_SwipeScrollOffsetIndex);
		}
	}
	
	/// <summary>
	/// Indexをストックを超えないように調整
	/// </summary>
	private void UpdateCurrentIndex()
	{
		// With no banners the index stays 0.
		if (m_PosList.Count == 0)
		{
			m_CurrentIndex = 0;
			return;
		}
		// For example, -5 with 4 slots becomes 3.
		while (m_CurrentIndex < 0)
		{
			m_CurrentIndex += m_PosList.Count;
		}
		
		// This keeps the index in 0..count-1.
		m_CurrentIndex %= m_PosList.Count;
	}
	
	/// <summary>
	/// スクロールレートを取る
	/// </summary>
	private void GetScrollRate(ref float ScrollRate, ref int ScrollOffsetIndex)
	{
		// Splits the drag into a whole slot offset and a rate in 0..1 whose sum is the signed
		// ratio. A ratio of 1.3 gives offset 1 and rate 0.3. A ratio of -1.3 gives offset -2 and
		// rate 0.7, so lerping toward the next slot still lands on the drag position.
		if (m_ScrollX >= 0.0f)
		{
			ScrollRate = m_ScrollX / (m_InputRect.GetRect().x-654); //バナー横幅
			
			ScrollOffsetIndex = (int)ScrollRate;
			ScrollRate = ScrollRate - Mathf.Floor(ScrollRate);
		}
		else
		{
			ScrollRate = -m_ScrollX / (m_InputRect.GetRect().x-654);
			
			ScrollOffsetIndex = -1 - (int)ScrollRate;
			ScrollRate = ScrollRate - Mathf.Floor(ScrollRate);
			ScrollRate = 1.0f - ScrollRate;
		}
	}
	
	/// <summary>
	/// 表示するものを表示
	/// </summary>
	private void UpdateShow()
	{
		float ScrollRate = 0.0f;
		int ScrollOffsetIndex = 0;
		GetScrollRate(ref ScrollRate, ref ScrollOffsetIndex);

		UpdateSpriteList(ScrollRate, ScrollOffsetIndex);
	}

    /// <summary>
    /// Places sprite i between wrapped slots b and c = b+1. For example, with 4 slots, current 1
    /// and offset 0, sprite 0 gets b=3 and c=0, so it moves from just left of centre toward the
    /// centre as the rate rises.
    /// </summary>
    private void UpdateSpriteList(float ScrollRate, int ScrollOffsetIndex)
    {
		for(int i = 0; i < m_SpriteList.GetNumof(); i++)
        {
            int b = i - m_CurrentIndex + ScrollOffsetIndex;
            while (b < 0) { b += m_PosList.Count; }

            int c = i - m_CurrentIndex + ScrollOffsetIndex + 1;
            while (c < 0) { c += m_PosList.Count; }

            b %= m_PosList.Count;
            c %= m_PosList.Count;

			m_SpriteList[i].SetPos(UnityEngine.Vector2.Lerp(m_PosList[b], m_PosList[c], ScrollRate));

			// z-indexを前後に変更する(2条値の入れ替えで役不足のためオブジェクトソートを使用)
			if( b==0 || c == 0)
			{
				m_SpriteList[i].SetZ(1);
			}
			else
			{
				m_SpriteList[i].SetZ(0);
			}
            
			// めんどーなので中央のみ当たり判定をONにしておく
            bool collider = false;
			// The collider is on only when the sprite lands on slot 0, as at rate 0 with b=0 or at
			// rate 1 with c=0.
			if (m_SpriteList[i].GetPos() == m_PosList[0])
			{
				collider = true;
			}
			m_SpriteList[i].ColliderControl(collider);
        }
        Project.Common.ObjectSorting(m_Mask.GetGameObject());
	}
	
	public void UpdatePos()
	{
		if (m_Mask != null)
		{
			m_Mask.UpdatePos();
		}
		
		if (m_SpriteList != null)
		{
			m_SpriteList.UpdatePos();
		}

		if( m_LRArrow != null )
		{
			m_LRArrow.UpdatePos();
		}
	}
	
	public void SetBase(CSpriteBasePos BasePos, CSpriteBaseZ BaseZ)
	{
		if (m_Mask != null)
		{
			m_Mask.SetBase(BasePos, BaseZ);
		}
		
		if (m_SpriteList != null)
		{
			m_SpriteList.SetBase(BasePos, BaseZ);
		}

		if( m_LRArrow != null )
		{
			m_LRArrow.SetBase(BasePos, BaseZ);
		}
	}

	/// <summary>
	/// Creates the sprite at the origin under the mask, and UpdateShow sets its position later. Its
	/// index matches the m_PosList entry the constructor adds next.
	/// </summary>
	private void AddBanner(int ZOrder, CGameObjectFactory GameObjectFactory, BaseHomeBanner banner)
	{
		var sprite = new CAsyncSprite(
			"Banner", 
			banner.m_bannerFile, 
			AssetPath.Type.Banner, 
			Project.Unity.Scene.Canvas.Layer1,
			Project.Anchor.TopLeft, 
			UnityEngine.Vector2.zero, 
			ZOrder, 
			GameObjectFactory
		);		
		sprite.SetParent(m_Mask);
		sprite.SetDownSemiTransparent(false);	// 特別な理由があるのではなく、作った名残なので、効果を入れたい時は有効にすれば可能です。
		m_SpriteList.Add(sprite);
	}
}
