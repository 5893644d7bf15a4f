/*
 * Runs a two-step screen for choosing one of three groups before an event starts. In the default
 * state the three group images sit side by side, and a tap on one stores its index and switches to
 * the confirm state. There the other images slide off to the sides, the chosen one slides to the
 * centre, and the OK and Cancel buttons appear; Cancel slides everything back. Update must run
 * every frame, since it reads input for the current state and also advances the 0.5 second slide.
 * The owner checks the final choice with IsTappedOKButton, which answers true only while
 * confirming.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The event passed to the constructor is used only for its background file and is not kept
/// afterwards.
/// </summary>
public class CEventGroupSelectView
{
   /// <summary>
   /// DEFAULT waits for a tap on a group image. CONFIRM waits for Cancel, while OK is polled by the
   /// owner.
   /// </summary>
   private enum ELocalState
   {
     DEFAULT, // デフォルト
     CONFIRM, // 確認中
   }
   private ELocalState m_LocalState;

   //--------------------------------------------
   // メモリ開放
   //--------------------------------------------
   public void Dispose( CSpriteObserver SpriteObserver )
   {
     // Each part is released behind a null check and nulled, so a repeated call is harmless. The
     // background is disposed with a null argument, and the asset reserver is released after all
     // sprites.
     if( m_OKButton != null ){ m_OKButton.Dispose(); m_OKButton = null; }
     if( m_CancelButton != null ){ m_CancelButton.Dispose(); m_CancelButton = null; }
     
     // リスト表示土台を破棄
     if( m_UnitList != null )
     {
       for( int i = 0; i < m_UnitList.GetNumof(); ++i )
       {
          m_UnitList[i].Dispose();
       }
       m_UnitList = null;
     }
     
     if( m_DescriptionText != null ){ m_DescriptionText.Dispose(); m_DescriptionText = null; }
     if( m_TitleText != null ){ m_TitleText.Dispose(); m_TitleText = null; }
     if( m_TitleBase != null ){ m_TitleBase.Dispose(); m_TitleBase = null; }
     if( m_Background != null ){ m_Background.Dispose( null ); m_Background = null; }
     
     if( m_GameObjectReserver != null )
     {
       m_GameObjectReserver.Dispose();
       m_GameObjectReserver = null;
     }
   }

   //--------------------------------------------
   // アクティブ制御
   //--------------------------------------------
   public void ActiveControl( bool Active )
   {
     // Unlike Dispose, this and the other per-frame methods assume every part still exists and
     // throw once Dispose has nulled them.
     m_Background.ActiveControl( Active );
     m_TitleBase.ActiveControl( Active );
     m_TitleText.ActiveControl( Active );
     m_DescriptionText.ActiveControl( Active );
     
     for( int i = 0; i < m_UnitList.GetNumof(); ++i )
     {
        m_UnitList[i].ActiveControl( Active );
     }
     
     m_CancelButton.ActiveControl( Active );
     m_OKButton.ActiveControl( Active );
   }
   
   public void ColliderControl( bool Collider )
   {
     for( int i = 0; i < m_UnitList.GetNumof(); ++i )
     {
        m_UnitList[i].ColliderControl( Collider );
     }
     
     m_CancelButton.ColliderControl( Collider );
     m_OKButton.ColliderControl( Collider );
   }


   //--------------------------------------------
   // ローディング中か
   //--------------------------------------------
   public void UpdateLoading()
   {
     m_Background.UpdateLoading();
   }
   public bool IsLoading()
   {
     // Loading state comes from the background alone.
     if( m_Background.IsLoading() ) return true;
     return false;
   }

   //--------------------------------------------
   // 座標制御
   //--------------------------------------------
   public void UpdatePos()
   {
     // The background is not re-placed here. Only the title, description, group images and buttons
     // follow the base position.
     m_TitleBase.UpdatePos();
     m_TitleText.UpdatePos();
     m_DescriptionText.UpdatePos();
     
     for( int i = 0; i < m_UnitList.GetNumof(); ++i )
     {
        m_UnitList[i].UpdatePos();
     }
     
     m_CancelButton.UpdatePos();
     m_OKButton.UpdatePos();
   }
   
   //--------------------------------------------
   // 更新
   //--------------------------------------------
   public void Update( CInputState InputState )
   {
     // Input for the current state is handled before the slide advances. A tap that changes state
     // therefore starts its slide in the same frame.
     switch( m_LocalState )
     {
     case ELocalState.DEFAULT:
        UpdateDefault( InputState );
        break;
        
     case ELocalState.CONFIRM:
        UpdateConfirm( InputState );
        break;
     }
     
     UpdateUnitMoving();
   }
   private void UpdateDefault( CInputState InputState )
   {
      // Every image is fed input first, and then the taps are scanned. If several register in one
      // frame, the last tapped index wins, because the out positions are rebuilt and BeginConfirm
      // runs again for each tap.
      for( int i = 0; i < m_UnitList.GetNumof(); ++i )
      {
        m_UnitList[i].CheckInput( InputState, false, null );
      }
      
      for( int i = 0; i < m_UnitList.GetNumof(); ++i )
      {
        if( m_UnitList[i].IsTapped() == false ) continue;
        
        m_SelectedIndex = i;
        
        // Example with index 1 tapped: image 0 targets 600 - 1920 = -1320, image 1 targets (960,
        // 420), which is its own start, and image 2 targets 1320 + 1920 = 3240, so only the outer
        // images move. With index 0 tapped, that image slides from 600 to the centre at 960.
        for( int j = 0; j < i; ++j )
        {
           m_OutPosList[j] = m_BeginPosList[j] + new UnityEngine.Vector2( -1920.0f, 0.0f );
        }
        m_OutPosList[i] = new Vector2( 960.0f, 420.0f );
        for( int j = i + 1; j < m_UnitList.GetNumof(); ++j )
        {
           m_OutPosList[j] = m_BeginPosList[j] + new UnityEngine.Vector2( 1920.0f, 0.0f );
        }
      
        BeginConfirm();
      }
   }
   private void UpdateConfirm( CInputState InputState )
   {
      // ボタンを登録
      m_CancelButton.CheckInput( InputState, false, null );
      m_OKButton.CheckInput( InputState, false, null );
      
      // Cancel clears the selection and returns to DEFAULT. The reverse slide runs from the
      // targets computed at the tap back to the start positions. OK is not handled here.
      if( m_CancelButton.IsTapped() == true )
      {
        m_SelectedIndex = -1;
        
        BeginDefault();
      }
   }
   
   //--------------------------------------------
   // ボタンが選択されたか
   //--------------------------------------------
   public bool IsTappedOKButton(){ if( m_LocalState != ELocalState.CONFIRM ) return false;  return m_OKButton.IsTapped(); }
   
   private void BeginDefault()
   {
     // All images are shown again before the reverse slide, since finishing the confirm slide left
     // only the selected one visible.
     m_LocalState = ELocalState.DEFAULT;
     
     m_DescriptionText.SetText( "所属するグループを決定してください", 0.0f, true );
     
     m_CancelButton.SetShow( false );
     m_OKButton.SetShow( false );
     
     m_UnitMoving = true;
     m_UnitMotionTime = 0.00f;
     for( int i = 0; i < m_UnitList.GetNumof(); ++i )
     {
        m_UnitList[i].SetShow( true );
     }
   }
   private void BeginConfirm()
   {
     // Images are not hidden here; hiding waits until the slide finishes in UpdateUnitMoving.
     m_LocalState = ELocalState.CONFIRM;
     
     m_DescriptionText.SetText( "このグループでイベントを開始してよろしいですか？", 0.0f, true );
     
     m_CancelButton.SetShow( true );
     m_OKButton.SetShow( true );
     
     m_UnitMoving = true;
     m_UnitMotionTime = 0.00f;
   }
   private void UpdateUnitMoving()
   {
     if( m_UnitMoving == false ) return;
     
     // Over 0.5 seconds, Ratio runs from 0 to 1 while confirming and from 1 to 0 while returning,
     // so both directions lerp between the same begin and out positions. For example, 0.1 seconds
     // in gives 0.2 when confirming and 0.8 when returning. From 0.5 seconds on it clamps to 1 or
     // 0.
     m_UnitMotionTime += Time.deltaTime;
     
     float Ratio;
     if( m_LocalState == ELocalState.CONFIRM ){ Ratio =        Mathf.Min( 1.00f, m_UnitMotionTime / 0.5f ); }
     else                                     { Ratio = 1.00f -Mathf.Min( 1.00f, m_UnitMotionTime / 0.5f ); }
     for( int i = 0; i < m_UnitList.GetNumof(); ++i )
     {
        m_UnitList[i].SetPos( UnityEngine.Vector2.Lerp( m_BeginPosList[i], m_OutPosList[i], Ratio ) );
     }
     
     // Once the time reaches 0.5 the motion stops. In CONFIRM, only the image at m_SelectedIndex
     // stays shown.
     if( m_UnitMotionTime >= 0.5f )
     {
       m_UnitMoving = false;
       
       if( m_LocalState == ELocalState.CONFIRM )
       {
          for( int i = 0; i < m_UnitList.GetNumof(); ++i )
          {
             m_UnitList[i].SetShow( i == m_SelectedIndex );
          }
       }
     }
   }

	/// <summary>
	/// Holds the team base asset under its own name for the view's lifetime. Nothing else in this
	/// class reads it.
	/// </summary>
	private CGameObjectReserver m_GameObjectReserver;
	
	//--------------------------------------------
	// 背景
	//--------------------------------------------
	private CBGSprite m_Background;
	
	//--------------------------------------------
	// タイトルベース
	//--------------------------------------------
	private CSprite m_TitleBase;
	
	//--------------------------------------------
	// タイトル
	//--------------------------------------------
	private CTextSprite m_TitleText;
	
	//--------------------------------------------
	// 説明
	//--------------------------------------------
	private CTextSprite m_DescriptionText;
	
	//--------------------------------------------
	// リスト表示土台を作成
	//--------------------------------------------
	private List<Vector2> m_BeginPosList;
	/// <summary>
	/// The begin, out and unit lists are all indexed by the same i, so they must keep the same
	/// length, three here.
	/// </summary>
	private List<Vector2> m_OutPosList;
	private CSpriteList m_UnitList;
	/// <summary>
	/// Set by BeginDefault and BeginConfirm, and cleared when the 0.5 second slide ends.
	/// </summary>
	private bool m_UnitMoving;
	private float m_UnitMotionTime;
	/// <summary>
	/// -1 when nothing is selected, otherwise the index of the tapped image.
	/// </summary>
	private int m_SelectedIndex;
	
	//--------------------------------------------
	// ボタンセット
	//--------------------------------------------
	private CSprite m_CancelButton;
	private CSprite m_OKButton;
	
	//--------------------------------------------
	// 開始
	//--------------------------------------------
	public CEventGroupSelectView( GameStatus.BaseEventList.BaseEvent ev,
	                              int ZOrder,
	                              CSpriteBasePos BasePos,
	                              CSpriteBaseZ BaseZ,
	                              CSpriteObserver SpriteObserver,
	                              CGameSceneManager GameSceneManager,
	                              CGameObjectFactory GameObjectFactory )
   {
     // The view starts in DEFAULT, with no slide running and every image at its start position.
     m_LocalState = ELocalState.DEFAULT;
     
     m_GameObjectReserver = new CGameObjectReserver();
     m_GameObjectReserver.Add( "story_img_chara_base_team", GameObjectFactory.Create( EAssetGroup.S1200, "story_img_chara_base_team" ) );
     
     m_Background = new CBGSprite( ev.m_backFile, 90, GameObjectFactory );
     
     //--------
     m_TitleBase = new CSprite( GameObjectFactory.Create( EAssetGroup.S1000, "event_group_titbase" ), "TitleBase",
                                Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, new Vector2( 960.0f, 82.0f ), ZOrder, 1.00f );
     m_TitleBase.SetBase( BasePos, BaseZ );
     m_TitleBase.Set9Slice( new Vector2( 1022.0f, 124.0f ) );
     
     m_TitleText = GameObjectFactory.CreateTextSprite( "TitleText", Vector2.zero, ZOrder + 1, 40, new Vector2( 768.0f, 48.0f ) );
     m_TitleText.SetBase( BasePos, BaseZ );
     m_TitleText.SetTextAlignment( TextAnchor.MiddleCenter, true );
     m_TitleText.SetPos( new Vector2( 962.0f, 50.0f ) );
     m_TitleText.SetText( "グループ対抗戦", 0.0f, true );
     
     m_DescriptionText = GameObjectFactory.CreateTextSprite( "DescriptionText", Vector2.zero, ZOrder + 1, 30, new Vector2( 768.0f, 36.0f ) );
     m_DescriptionText.SetBase( BasePos, BaseZ );
     m_DescriptionText.SetTextAlignment( TextAnchor.MiddleCenter, true );
     m_DescriptionText.SetColor( Color.black );
     m_DescriptionText.SetPos( new Vector2( 962.0f, 110.0f ) );
     m_DescriptionText.SetText( "所属するグループを決定してください", 0.0f, true );
     
     //--------
     m_BeginPosList = new List<UnityEngine.Vector2>();
     // Start x positions are 600, 960 and 1320, 360 apart. The middle one sits at x 960, the same
     // x as the confirm target.
     m_BeginPosList.Add( new Vector2( 600.0f, 420.0f ) );
     m_BeginPosList.Add( new Vector2( 600.0f + 360.0f * 1, 420.0f ) );
     m_BeginPosList.Add( new Vector2( 600.0f + 360.0f * 2, 420.0f ) );
     
     m_OutPosList = new List<UnityEngine.Vector2>();
     // Out positions are pre-filled with three zeros because UpdateDefault writes them by index,
     // and the List indexer throws on a missing element.
     for( int i = 0; i < 3; ++i )
     {
        m_OutPosList.Add( Vector2.zero );
     }
     
     m_UnitList = new CSpriteList();
     // Each image is created at its start position, in the same order as the team views of the
     // ended-event panel.
     CSprite Image1 = new CSprite( GameObjectFactory.Create( EAssetGroup.S1000, "event_img_group_memoria"  ), "Group1", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, m_BeginPosList[0], ZOrder, 1.00f );
     CSprite Image2 = new CSprite( GameObjectFactory.Create( EAssetGroup.S1000, "event_img_group_garnet"   ), "Group2", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, m_BeginPosList[1], ZOrder, 1.00f );
     CSprite Image3 = new CSprite( GameObjectFactory.Create( EAssetGroup.S1000, "event_img_group_natulike" ), "Group3", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, m_BeginPosList[2], ZOrder, 1.00f );
     
     m_UnitList.Add( Image1 );
     m_UnitList.Add( Image2 );
     m_UnitList.Add( Image3 );
     
     for( int i = 0; i < m_UnitList.GetNumof(); ++i )
     {
        m_UnitList[i].SetBase( BasePos, BaseZ );
     }
     
     m_UnitMoving = false;
     m_UnitMotionTime = 0.00f;
     m_SelectedIndex = -1;
     
     //--------
     m_CancelButton = new CSprite( GameObjectFactory.Create( EAssetGroup.S0000, "common_btn_cancel" ), "CancelButton", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, ZOrder + 1, 1.00f );
     m_CancelButton.SetBase( BasePos, BaseZ );
     m_CancelButton.SetPos( new Vector2( 750.0f, 759.0f ) );
     
     m_OKButton = new CSprite( GameObjectFactory.Create( EAssetGroup.S0000, "common_btn_ok" ), "OKButton", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, ZOrder + 1, 1.00f );
     m_OKButton.SetBase( BasePos, BaseZ );
     m_OKButton.SetPos( new Vector2( 1170.0f, 759.0f ) );
     
     // Both buttons start hidden to match the DEFAULT state; BeginConfirm shows them.
     m_CancelButton.SetShow( false );
     m_OKButton.SetShow( false );
   }
}
