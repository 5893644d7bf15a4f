/*
 * Builds one event summary panel and handles its input: a framed base showing the event period,
 * group and individual point counts, four buttons, and a middle section chosen once in the
 * constructor from whether the event is still being held. Every sprite is attached to a private
 * base position parented to the caller's, so SetOriginPos only moves that anchor and UpdatePos
 * then re-places each child from it. The owner passes the frame's input to CheckInput and then
 * asks the IsTapped methods which button was tapped. ActiveControl and ColliderControl toggle the
 * parts, and Dispose releases them all.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// No reference to the event is kept after construction: every value shown is read from it once in
/// the constructor, so a change in points or in event state needs a new instance.
/// </summary>
public class CEventGroupRootView
{
   //--------------------------------------------
   // メモリ開放
   //--------------------------------------------
   public void Dispose()
   {
     // Each part is disposed and its field nulled behind a null check. A second Dispose call
     // therefore does nothing, and parts the constructor's other branch never created are skipped.
     // The base frame is released last, after every sprite placed on it.
     if( m_ToLiveButton != null ){ m_ToLiveButton.Dispose(); m_ToLiveButton = null; }
     if( m_NowButton    != null ){ m_NowButton.Dispose();    m_NowButton    = null; }
     if( m_RuleButton   != null ){ m_RuleButton.Dispose();   m_RuleButton   = null; }
     if( m_RewardButton != null ){ m_RewardButton.Dispose(); m_RewardButton = null; }
     
     // Team views exist only for an ended event, and each one is disposed before the list is
     // dropped.
     if( m_TeamList != null )
     {
        foreach( CEventGroupTeamView obj in m_TeamList )
        {
           obj.Dispose();
        }
        m_TeamList = null;
     }
     
     if( m_ExpiredText != null ){ m_ExpiredText.Dispose(); m_ExpiredText = null; }
     
     if( m_NextIndividualRewardItem != null ){ m_NextIndividualRewardItem.Dispose(); m_NextIndividualRewardItem = null; }
     if( m_NextIndividualRewardTag  != null ){ m_NextIndividualRewardTag.Dispose();  m_NextIndividualRewardTag = null; }
     
     if( m_NextGroupRewardItem != null ){ m_NextGroupRewardItem.Dispose(); m_NextGroupRewardItem = null; }
     if( m_NextGroupRewardTag  != null ){ m_NextGroupRewardTag.Dispose();  m_NextGroupRewardTag = null; }
     
     if( m_IndividualPtText != null ){ m_IndividualPtText.Dispose(); m_IndividualPtText = null; }
     if( m_IndividualNumber != null ){ m_IndividualNumber.Dispose(); m_IndividualNumber = null; }
     if( m_IndividualText   != null ){ m_IndividualText.Dispose();   m_IndividualText   = null; }
     
     if( m_GroupPtText != null ){ m_GroupPtText.Dispose(); m_GroupPtText = null; }
     if( m_GroupNumber != null ){ m_GroupNumber.Dispose(); m_GroupNumber = null; }
     if( m_GroupText   != null ){ m_GroupText.Dispose();   m_GroupText   = null; }
     
     if( m_RecordTag     != null ){ m_RecordTag.Dispose();     m_RecordTag     = null; }
     if( m_TimeSpanText  != null ){ m_TimeSpanText.Dispose();  m_TimeSpanText  = null; }
     if( m_TimeSpanTag   != null ){ m_TimeSpanTag.Dispose();   m_TimeSpanTag   = null; }
     
     if( m_Base != null ){ m_Base.Dispose(); m_Base = null; }
   }
   
   //--------------------------------------------
   // 開始
   //--------------------------------------------
   public CEventGroupRootView( GameStatus.BaseEventList.BaseEvent ev,
                               int ZOrder,
                               CSpriteBasePos BasePos,
                               CSpriteBaseZ BaseZ,
                               CGameObjectFactory GameObjectFactory )
   {
     // The event counts as ended whenever IsHolding returns false. This single flag decides
     // between the next-reward preview and the ended message with team views further down.
     bool End = ev.IsHolding() == false;
     
     //--------
     m_BasePos = new CSpriteBasePos();
     // Parenting the private anchor to the caller's position lets the owner move the whole panel
     // through either anchor. Every child below is attached to this anchor, not to BasePos
     // directly.
     m_BasePos.SetParent( BasePos );
     
     // The frame is created at ZOrder and given its 9-slice size after creation. All content below
     // uses ZOrder + 1 or ZOrder + 2.
     m_Base = GameObjectFactory.CreateUISprite( "common_img_flame2_base", "EventBase", new Vector2( 1277.0f, 416.0f ), ZOrder );
     m_Base.SetBase( m_BasePos, BaseZ );
     m_Base.Set9Slice( new Vector2( 1250.0f, 428.0f ) );
     
     //--------
     m_TimeSpanTag = new CEventTag( "開催期間", new Vector2( 957.0f, 235.0f ), ZOrder + 1, m_BasePos, BaseZ, GameObjectFactory, true );
     
     m_TimeSpanText = GameObjectFactory.CreateTextSprite( "EventTimeSpanText", new Vector2( 676.0f, 318.0f ), ZOrder + 1, 36, new Vector2( 565.0f, 84.0f ) );
     m_TimeSpanText.SetBase( m_BasePos, BaseZ );
     m_TimeSpanText.SetColor( Color.black );
     // Start and end times go on two lines, both formatted with TimeUtil's SetYMDHM date type.
     m_TimeSpanText.SetText( string.Format( "{0}～\n{1}",
                                            TimeUtil.GetStringTime( ev.m_startTime, TimeUtil.DateType.SetYMDHM ),
                                            TimeUtil.GetStringTime( ev.m_lastTime,  TimeUtil.DateType.SetYMDHM ) ),
                             0.0f, true );
     
     m_RecordTag = new CEventTag( "成績", new Vector2( 957.0f, 416.0f ), ZOrder + 1, m_BasePos, BaseZ, GameObjectFactory, true );
     
     m_GroupText = GameObjectFactory.CreateTextSprite( "GroupText", new Vector2( 676.0f, 489.0f ), ZOrder + 1, 36, new Vector2( 768.0f, 42.0f ) );
     m_GroupText.SetBase( m_BasePos, BaseZ );
     m_GroupText.SetColor( Color.black );
     m_GroupText.SetText( "グループ", 0.0f, true );
     
     // The number sprite is created at the origin and moved with SetPos only after right
     // justification is switched on, so its digits line up at x 1202. The pt label starts just
     // after, at 1207.
     m_GroupNumber = GameObjectFactory.CreateNumberSprite( Vector2.zero, ZOrder + 2, CNumberSprite.ECGType.COMMON_NUM, Color.black, 7, 0.58f, null, null );
     m_GroupNumber.SetBase( m_BasePos, BaseZ );
     m_GroupNumber.SetRightJustified( true );
     m_GroupNumber.SetPos( new Vector2( 1202.0f, 487.0f ) );
     m_GroupNumber.SetNumber( ev.GetPoint() );
     
     m_GroupPtText = GameObjectFactory.CreateTextSprite( "PtText", new Vector2( 1207.0f, 490.0f ), ZOrder + 1, 30, new Vector2( 768.0f, 40.0f ) );
     m_GroupPtText.SetBase( m_BasePos, BaseZ );
     m_GroupPtText.SetColor( Color.black );
     m_GroupPtText.SetText( "pt", 0.0f, true );
     
     m_IndividualText = GameObjectFactory.CreateTextSprite( "IndividualText", new Vector2( 676.0f, 550.0f ), ZOrder + 1, 36, new Vector2( 768.0f, 42.0f ) );
     m_IndividualText.SetBase( m_BasePos, BaseZ );
     m_IndividualText.SetColor( Color.black );
     m_IndividualText.SetText( "個人", 0.0f, true );
     
     m_IndividualNumber = GameObjectFactory.CreateNumberSprite( Vector2.zero, ZOrder + 2, CNumberSprite.ECGType.COMMON_NUM, Color.black, 9, 0.58f, null, null );
     m_IndividualNumber.SetBase( m_BasePos, BaseZ );
     m_IndividualNumber.SetRightJustified( true );
     m_IndividualNumber.SetPos( new Vector2( 1202.0f, 549.0f ) );
     // Filled from ev.GetPoint(), the same call used for the group count.
     m_IndividualNumber.SetNumber( ev.GetPoint() );
     
     m_IndividualPtText = GameObjectFactory.CreateTextSprite( "IndividualPtText", new Vector2( 1207.0f, 550.0f ), ZOrder + 1, 30, new Vector2( 768.0f, 40.0f ) );
     m_IndividualPtText.SetBase( m_BasePos, BaseZ );
     m_IndividualPtText.SetColor( Color.black );
     m_IndividualPtText.SetText( "pt", 0.0f, true );
     
     // In the ended branch, the four next-reward fields stay null, so ActiveControl, UpdatePos and
     // Dispose skip them.
     if( End == true )
     {
        m_NextGroupRewardTag  = null;
        m_NextGroupRewardItem = null;
        
        m_NextIndividualRewardTag  = null;
        m_NextIndividualRewardItem = null;
        
        m_ExpiredText = GameObjectFactory.CreateTextSprite( "ExpiredText", new Vector2( 1260.0f, 413.0f ), ZOrder + 1, 40, new Vector2( 632.0f, 400.0f ) );
        m_ExpiredText.SetBase( m_BasePos, BaseZ );
        m_ExpiredText.SetColor( Color.black );
        // Best fit is switched on with a cap of 40, the same size the text was created with,
        // inside a 632 by 400 box.
        m_ExpiredText.SetBestFit( true );
        m_ExpiredText.SetMaxSize( 40 );
        // The two checks are independent. If neither holds, no message is set here. If both hold,
        // the ended message written second replaces the aggregation notice and its left alignment
        // with centred text.
        if( ev.IsAggregate() == true )
        {
           m_ExpiredText.SetTextAlignment( TextAnchor.MiddleLeft, false );
           // The aggregation notice includes the expected completion time from m_resultTime, in
           // TimeUtil's MDHM format.
           m_ExpiredText.SetText( string.Format( "イベントの結果を集計しています。\n集計完了予定：{0}頃\nランキング報酬はプレゼントに送られます。", TimeUtil.GetStringTime( ev.m_resultTime, TimeUtil.DateType.MDHM ) ), 0.0f, true );
        }
        if( ev.IsResulting() == true )
        {
           m_ExpiredText.SetTextAlignment( TextAnchor.MiddleCenter, false );
           m_ExpiredText.SetText( "イベントは終了しました。", 0.0f, true );
        }
        
        // The three team views get identical arguments except for the image name, the third
        // argument (0.75, 0.50, 0.25) and the seventh (0, 200, 400). They follow the same order as
        // the three group images on the selection screen.
        m_TeamList = new List<CEventGroupTeamView>();
        m_TeamList.Add( new CEventGroupTeamView( "event_img_group_memoria",  false, 0.75f, new Vector2( 1358.0f, 420.0f ), new Vector2( 1473.0f, 578.0f ), new Vector2( 1440.0f, 484.0f ), 0.0f, ZOrder + 1, m_BasePos, BaseZ, GameObjectFactory, 0.400f, 0.348f, 0.600f ) );
        m_TeamList.Add( new CEventGroupTeamView( "event_img_group_garnet",   false, 0.50f, new Vector2( 1358.0f, 420.0f ), new Vector2( 1473.0f, 578.0f ), new Vector2( 1440.0f, 484.0f ), 200.0f, ZOrder + 1, m_BasePos, BaseZ, GameObjectFactory, 0.400f, 0.348f, 0.600f ) );
        m_TeamList.Add( new CEventGroupTeamView( "event_img_group_natulike", false, 0.25f, new Vector2( 1358.0f, 420.0f ), new Vector2( 1473.0f, 578.0f ), new Vector2( 1440.0f, 484.0f ), 400.0f, ZOrder + 1, m_BasePos, BaseZ, GameObjectFactory, 0.400f, 0.348f, 0.600f ) );
     }
     else
     {
        int        Value = 0;
        GameStatus.ItemTypeInfo Info  = null;
        // In the holding branch, GetNextReward fills Value and Info by reference for the group
        // reward type. Info starts null, the tag is told whether it came back non-null, and the
        // reward item receives Info itself, null or not.
        CEventMainView.GetNextReward( ev, GameStatus.BaseEventRewardList.BaseEventReward.Type.Group, ref Value, ref Info );
        
        m_NextGroupRewardTag = new CEventRestTag( "次のグループ報酬", Value, Info != null, new Vector2( 1597.0f, 235.0f ), ZOrder + 1, m_BasePos, BaseZ, GameObjectFactory, 28 );
        m_NextGroupRewardItem = new CEventRewardItem( Info, new Vector2( 1356.0f, 324.0f ), ZOrder + 1, m_BasePos, BaseZ, GameObjectFactory, null );
        
        //--------
        int        IndividualValue = 0;
        GameStatus.ItemTypeInfo IndividualInfo  = null;
        // The same lookup runs for the individual reward type into separate locals. Its tag goes
        // at y 416 instead of 235, and its item 180 units lower than the group item (324 to 504).
        CEventMainView.GetNextReward( ev, GameStatus.BaseEventRewardList.BaseEventReward.Type.Individual, ref IndividualValue, ref IndividualInfo );
        
        m_NextIndividualRewardTag = new CEventRestTag( "次の個人報酬", IndividualValue, IndividualInfo != null, new Vector2( 1597.0f, 416.0f ), ZOrder + 1, m_BasePos, BaseZ, GameObjectFactory, 36 );
        m_NextIndividualRewardItem = new CEventRewardItem( IndividualInfo, new Vector2( 1356.0f, 504.0f ), ZOrder + 1, m_BasePos, BaseZ, GameObjectFactory, null );
        
        // The ended-only parts stay null in this branch.
        m_ExpiredText = null;
        m_TeamList = null;
     }
     
     //--------
     m_RewardButton = GameObjectFactory.CreateUISprite( "ms_btn_reward", "RewardButton", new Vector2( 961.0f - 234.0f, 725.0f ), ZOrder + 1 );
     m_RewardButton.SetBase( m_BasePos, BaseZ );
     
     m_RuleButton = GameObjectFactory.CreateUISprite( "event_btn_rule", "RuleButton", new Vector2( 961.0f - 36.0f, 725.0f ), ZOrder + 1 );
     m_RuleButton.SetBase( m_BasePos, BaseZ );
     
     m_NowButton = GameObjectFactory.CreateUISprite( "event_btn_now", "NowButton", new Vector2( 961.0f + 335.0f, 743.0f ), ZOrder + 1 );
     m_NowButton.SetBase( m_BasePos, BaseZ );
     
     m_ToLiveButton = GameObjectFactory.CreateUISprite( "event_btn_live", "ToLiveButton", new Vector2( 961.0f + 755.0f, 743.0f ), ZOrder + 1 );
     m_ToLiveButton.SetBase( m_BasePos, BaseZ );
   }
   
   //--------------------------------------------
   // アクティブ制御
   //--------------------------------------------
   public void ActiveControl( bool Active )
   {
     // Fixed parts are called directly and branch-dependent parts behind null checks. Calling this
     // after Dispose throws, because Dispose nulls every field.
     m_Base.ActiveControl( Active );
     
     m_TimeSpanTag.ActiveControl( Active );
     m_TimeSpanText.ActiveControl( Active );
     
     m_RecordTag.ActiveControl( Active );
     
     m_GroupText.ActiveControl( Active );
     m_GroupNumber.ActiveControl( Active );
     m_GroupPtText.ActiveControl( Active );
     
     m_IndividualText.ActiveControl( Active );
     m_IndividualNumber.ActiveControl( Active );
     m_IndividualPtText.ActiveControl( Active );
     
     if( m_NextGroupRewardTag != null ){ m_NextGroupRewardTag.ActiveControl( Active ); }
     if( m_NextGroupRewardItem != null ){ m_NextGroupRewardItem.ActiveControl( Active ); }
     if( m_NextIndividualRewardTag != null ){ m_NextIndividualRewardTag.ActiveControl( Active ); }
     if( m_NextIndividualRewardItem != null ){ m_NextIndividualRewardItem.ActiveControl( Active ); }
     
     if( m_ExpiredText != null ){ m_ExpiredText.ActiveControl( Active ); }
     
     if( m_TeamList != null )
     {
        foreach( CEventGroupTeamView obj in m_TeamList )
        {
           obj.ActiveControl( Active );
        }
     }
     
     m_RewardButton.ActiveControl( Active );
     m_RuleButton.ActiveControl( Active );
     m_NowButton.ActiveControl( Active );
     m_ToLiveButton.ActiveControl( Active );
   }
   
   public void ColliderControl( bool Collider )
   {
      // Only the four buttons receive the collider flag.
      m_RewardButton.ColliderControl( Collider );
      m_RuleButton.ColliderControl( Collider );
      m_NowButton.ColliderControl( Collider );
      m_ToLiveButton.ColliderControl( Collider );
   }

   //--------------------------------------------
   // 入力状態チェック
   //--------------------------------------------
   public void CheckInput( CInputState InputState )
   {
     // ボタンを登録
     m_RewardButton.CheckInput( InputState, false, null );
     // Every button gets the same input state, with false and null for its other two arguments.
     // The results are then read through the IsTapped methods below.
     m_RuleButton.CheckInput( InputState, false, null );
     m_NowButton.CheckInput( InputState, false, null );
     m_ToLiveButton.CheckInput( InputState, false, null );
   }

   //--------------------------------------------
   // ボタンが選択されたか
   //--------------------------------------------
   public bool IsTappedRewardButton(){ return m_RewardButton.IsTapped(); }
   /// <summary>
   /// Each query forwards to its own button, so the answer reflects the input last passed in
   /// through CheckInput.
   /// </summary>
   public bool IsTappedRuleButton(){ return m_RuleButton.IsTapped(); }
   public bool IsTappedNowButton(){ return m_NowButton.IsTapped(); }
   public bool IsTappedToLiveButton(){ return m_ToLiveButton.IsTapped(); }

   //--------------------------------------------
   // 座標制御
   //--------------------------------------------
   public void SetOriginPos( Vector2 Pos )
   {
     // The anchor is changed first, and UpdatePos runs right after so every child is re-placed
     // from the new origin.
     m_BasePos.Set( Pos );
     UpdatePos();
   }


   /// <summary>
   /// Covers the same parts as ActiveControl, in the same order and with the same null checks for
   /// branch-dependent parts. A part added in the constructor needs matching entries here, in
   /// ActiveControl and in Dispose.
   /// </summary>
   public void UpdatePos()
   {
     m_Base.UpdatePos();
     
     m_TimeSpanTag.UpdatePos();
     m_TimeSpanText.UpdatePos();
     
     m_RecordTag.UpdatePos();
     
     m_GroupText.UpdatePos();
     m_GroupNumber.UpdatePos();
     m_GroupPtText.UpdatePos();
     
     m_IndividualText.UpdatePos();
     m_IndividualNumber.UpdatePos();
     m_IndividualPtText.UpdatePos();
     
     if( m_NextGroupRewardTag != null ){ m_NextGroupRewardTag.UpdatePos(); }
     if( m_NextGroupRewardItem != null ){ m_NextGroupRewardItem.UpdatePos(); }
     if( m_NextIndividualRewardTag != null ){ m_NextIndividualRewardTag.UpdatePos(); }
     if( m_NextIndividualRewardItem != null ){ m_NextIndividualRewardItem.UpdatePos(); }
     
     if( m_ExpiredText != null ){ m_ExpiredText.UpdatePos(); }
     
     if( m_TeamList != null )
     {
        foreach( CEventGroupTeamView obj in m_TeamList )
        {
           obj.UpdatePos();
        }
     }
     
     m_RewardButton.UpdatePos();
     m_RuleButton.UpdatePos();
     m_NowButton.UpdatePos();
     m_ToLiveButton.UpdatePos();
   }
   
	//--------------------------------------------
	// 座標
	//--------------------------------------------
	private CSpriteBasePos m_BasePos;
	
	//--------------------------------------------
	// ベース
	//--------------------------------------------
	private CSprite m_Base;
	
	//--------------------------------------------
	// タグ(開催期間)
	//--------------------------------------------
	private CEventTag m_TimeSpanTag;
	/// <summary>
	/// Holds the two-line start and end text shown beside the period tag.
	/// </summary>
	private CTextSprite m_TimeSpanText;
	
	//--------------------------------------------
	// タグ(成績)
	//--------------------------------------------
	private CEventTag m_RecordTag;
	
	/// <summary>
	/// The group and individual rows each pair a label, a right-justified number and a pt suffix,
	/// placed 61 units apart vertically.
	/// </summary>
	private CTextSprite m_GroupText;
	private CNumberSprite m_GroupNumber;
	private CTextSprite m_GroupPtText;
	
	private CTextSprite m_IndividualText;
	private CNumberSprite m_IndividualNumber;
	private CTextSprite m_IndividualPtText;
	
	//--------------------------------------------
	// タグ(次の報酬)
	//--------------------------------------------
	private CEventRestTag m_NextGroupRewardTag;
	/// <summary>
	/// The next-reward tags and items are non-null only for an event that was held at construction.
	/// The expired text and team list below are non-null only for one that had ended.
	/// </summary>
	private CEventRewardItem m_NextGroupRewardItem;
	
	private CEventRestTag m_NextIndividualRewardTag;
	private CEventRewardItem m_NextIndividualRewardItem;
	
	//--------------------------------------------
	// 終了していた場合
	//--------------------------------------------
	private CTextSprite m_ExpiredText;
	
	//--------------------------------------------
	// チーム一覧を作成
	//--------------------------------------------
	private List<CEventGroupTeamView> m_TeamList;
	
	//--------------------------------------------
	// 報酬一覧ボタンセット
	// ルールボタンセット
	// Nowボタンセット
	// ライブボタンボタンセット
	//--------------------------------------------
	private CSprite m_RewardButton;
	/// <summary>
	/// These four buttons are the only parts used by CheckInput, ColliderControl and the tap
	/// queries.
	/// </summary>
	private CSprite m_RuleButton;
	private CSprite m_NowButton;
	private CSprite m_ToLiveButton;
}
