/*
 * Builds and runs one event panel that shows the event period, point totals and three buttons. The
 * middle of the panel has two layouts, chosen once in the constructor from ev.IsHolding(). While
 * the event runs, it shows the next group reward and the next individual reward. After the event,
 * it shows a status message plus overall and personal ranking blocks. Every sprite is anchored to
 * one shared child base position, so SetOriginPos moves the whole panel together. The caller sends
 * input through CheckInput and then reads the three IsTapped methods. Dispose, ActiveControl and
 * UpdatePos null-check only the elements that just one layout creates.
 */
using UnityEngine;
using System;

public class CEventAllPlayersRootView
{
	/// <summary>
	/// The panel's own base position, parented to the caller's. Every element passes it to SetBase,
	/// so the coordinates below are offsets in one shared frame.
	/// </summary>
	private CSpriteBasePos m_BasePos;

	private CSprite m_Base;			//背景
	
	private CEventTag m_TimeSpanTag;	//開催期間
	private CTextSprite m_TimeSpanText;

	private CEventTag m_RecordTag;		//成績
	private CTextSprite m_SumPtText;
	private CNumberSprite m_SumPtNumber;
	private CTextSprite m_GroupPtText;
	private CTextSprite m_IndividualPtTitle;
	private CNumberSprite m_IndividualPtNumber;
	private CTextSprite m_IndividualPtText;

	/// <summary>
	/// Created only while the event is running, like the other next-reward fields. After the event
	/// these stay null.
	/// </summary>
	private CEventRestTag m_NextRewardTag;	//次の報酬
	private CEventRewardItem m_NextRewardItem;

	private CEventRestTag m_NextIndividualRewardTag;	//次の個人報酬
	private CEventRewardItem m_NextIndividualRewardItem;

	/// <summary>
	/// Created only after the event ends, like the ranking fields below. While the event runs these
	/// stay null, so each layout's fields are null exactly when the other layout's are set.
	/// </summary>
	private CTextSprite m_ExpiredText;	//集計中 or 終了後

	private CEventTag m_AllPlayerRankTag;	//プレイヤー全体成績
	private CTextSprite m_AllPlayerRankText;
	
	private CEventTag m_MyRankTag;	//個人成績
	private CNumberSprite m_MyRankNumber;
	private CTextSprite m_MyRankText;

	/// <summary>
	/// Created in both layouts. The other methods touch these three buttons without null checks.
	/// </summary>
	private CSprite m_RewardButton;	//ランキング報酬ボタン
	private CSprite m_RuleButton;	//ルールボタン
	private CSprite m_ToLiveButton;	//クエストに行くボタン
    /// <summary>
    /// Most elements use ZOrder+1. The point numbers in the record block use ZOrder+2, one step
    /// higher than their labels. The finished flag is computed once, so the layout does not change
    /// if the event state changes later.
    /// </summary>
    public CEventAllPlayersRootView(GameStatus.BaseEventList.BaseEvent ev, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory) {
		bool finished=!ev.IsHolding();

        // A new base is made and parented instead of using BasePos directly, so SetOriginPos can
        // move this panel without changing the caller's base.
        m_BasePos = new CSpriteBasePos();
        m_BasePos.SetParent(BasePos);
        
        // The frame sprite is placed first and then nine-sliced to 1250 by 428, so its corners
        // keep their shape while the middle stretches.
        m_Base=GameObjectFactory.CreateUISprite("common_img_flame2_base","EventBase",new Vector2(1277.0f,416.0f),ZOrder);
		m_Base.SetBase(m_BasePos,BaseZ);
		m_Base.Set9Slice(new Vector2(1250.0f,428.0f));
		
		//開催期間
		m_TimeSpanTag=new CEventTag(
			"開催期間",new Vector2(957.0f,235.0f),ZOrder+1,
			m_BasePos,BaseZ,GameObjectFactory,true
		);
		m_TimeSpanText=GameObjectFactory.CreateTextSprite(
			"EventTimeSpanText",
			new Vector2(676.0f,318.0f),ZOrder+1,
			36,new Vector2(565.0f,84.0f)
		);
		m_TimeSpanText.SetBase(m_BasePos,BaseZ);
		m_TimeSpanText.SetColor(Color.black);
		// Two lines of text: the start time followed by "～", then the end time below. Both times
		// use the SetYMDHM format.
		m_TimeSpanText.SetText(string.Format("{0}～\n{1}",
			TimeUtil.GetStringTime(ev.m_startTime,TimeUtil.DateType.SetYMDHM),
			TimeUtil.GetStringTime(ev.m_lastTime,TimeUtil.DateType.SetYMDHM)),
			0.0f,true
		);
		
		//成績
		m_RecordTag=new CEventTag(
			"成績",new Vector2(957.0f,416.0f),ZOrder+1,
			m_BasePos,BaseZ,GameObjectFactory,true
		);
		m_SumPtText=GameObjectFactory.CreateTextSprite(
			"SumPtText",
			new Vector2(676.0f,489.0f),ZOrder+1,
			36,new Vector2(768.0f,42.0f)
		);
		m_SumPtText.SetBase(m_BasePos,BaseZ);
		m_SumPtText.SetColor(Color.black);
		m_SumPtText.SetText("pt合計",0.0f,true);
		// Created at zero and then placed. Right-justified with its right edge at x 1202, so the
		// "pt" label at x 1207 sits just after the last digit however many digits there are. This
		// sprite is given 7 digits; the individual one below is given 9.
		m_SumPtNumber=GameObjectFactory.CreateNumberSprite(
			Vector2.zero,ZOrder+2,
			CNumberSprite.ECGType.COMMON_NUM,
			Color.black,7,0.58f
		);
		m_SumPtNumber.SetBase(m_BasePos,BaseZ);
		m_SumPtNumber.SetRightJustified(true);
		m_SumPtNumber.SetPos(new Vector2(1202.0f,487.0f));
		m_SumPtNumber.SetNumber( ev.GetPoint( ) ) ;

		m_GroupPtText=GameObjectFactory.CreateTextSprite(
			"PtText",
			new Vector2(1207.0f,490.0f),ZOrder+1,
			30,new Vector2(768.0f,40.0f)
		);
		m_GroupPtText.SetBase(m_BasePos,BaseZ);
		m_GroupPtText.SetColor(Color.black);
		m_GroupPtText.SetText("pt",0.0f,true);
		m_IndividualPtTitle=GameObjectFactory.CreateTextSprite(
			"IndividualPtText",
			new Vector2(676.0f,550.0f),ZOrder+1,
			36,new Vector2(768.0f,42.0f)
		);
		m_IndividualPtTitle.SetBase(m_BasePos,BaseZ);
		m_IndividualPtTitle.SetColor(Color.black);
		m_IndividualPtTitle.SetText("個人pt",0.0f,true);
		m_IndividualPtNumber=GameObjectFactory.CreateNumberSprite(
			Vector2.zero,ZOrder+2,
			CNumberSprite.ECGType.COMMON_NUM,
			Color.black,9,0.58f
		);
		m_IndividualPtNumber.SetBase(m_BasePos,BaseZ);
		m_IndividualPtNumber.SetRightJustified(true);
		m_IndividualPtNumber.SetPos(new Vector2(1202.0f,549.0f));
		m_IndividualPtNumber.SetNumber( ev.GetPoint( ) );
		m_IndividualPtText=GameObjectFactory.CreateTextSprite(
			"IndividualPtText",
			new Vector2(1207.0f,550.0f),ZOrder+1,
			30,new Vector2(768.0f,40.0f)
		);
		m_IndividualPtText.SetBase(m_BasePos,BaseZ);
		m_IndividualPtText.SetColor(Color.black);
		m_IndividualPtText.SetText("pt",0.0f,true);
		
		//次の報酬 or 集計中/終了後
		if(finished){
			m_NextRewardTag=null;
			m_NextRewardItem=null;

			m_NextIndividualRewardTag=null;
			m_NextIndividualRewardItem=null;

			m_ExpiredText=GameObjectFactory.CreateTextSprite(
				"ExpiredText",
				new Vector2(1260.0f,413.0f),ZOrder+1,40,
				new Vector2(632.0f,400.0f)
			);
			m_ExpiredText.SetBase(m_BasePos,BaseZ);
			m_ExpiredText.SetColor(Color.black);
			// Best-fit text is capped at size 40, so the long three-line message can shrink to fit
			// its 632 by 400 box.
			m_ExpiredText.SetBestFit(true);
			m_ExpiredText.SetMaxSize(40);
			// The two status checks are separate ifs, not else-if. If both are true, the second
			// text and alignment overwrite the first. If neither is true, no text is set here.
			if(ev.IsAggregate()){
				m_ExpiredText.SetTextAlignment(TextAnchor.MiddleLeft,false);
				// The expected finish time of the tally comes from ev.m_resultTime in MDHM format,
				// inserted at {0}.
				m_ExpiredText.SetText(string.Format(
					"イベントの結果を集計しています。\n"+
					"集計完了予定：{0}頃\n"+
					"ランキング報酬はプレゼントに送られます。",
					TimeUtil.GetStringTime(ev.m_resultTime,TimeUtil.DateType.MDHM)),
					0.0f,true
				);
			}
			if(ev.IsResulting()){
				m_ExpiredText.SetTextAlignment(TextAnchor.MiddleCenter,false);
				m_ExpiredText.SetText("イベントは終了しました。",0.0f,true);
			}

			//プレイヤー全体成績
			m_AllPlayerRankTag=new CEventTag(
				"プレイヤー全体成績",new Vector2(1597.0f,338.0f),ZOrder+1,
				m_BasePos,BaseZ,GameObjectFactory,false
			);
			m_AllPlayerRankText=GameObjectFactory.CreateTextSprite(
				"AllPlayerRankText",
				new Vector2(1314.0f,412.0f),ZOrder+1,36,
				new Vector2(768.0f,42.0f)
			);
			m_AllPlayerRankText.SetBase(m_BasePos,BaseZ);
			m_AllPlayerRankText.SetColor(Color.black);
			m_AllPlayerRankText.SetText("ボーダー１０までクリア",0.0f,true);
			
			//個人成績
			m_MyRankTag=new CEventTag(
				"個人成績",new Vector2(1597.0f,498.0f),ZOrder+1,
				m_BasePos,BaseZ,GameObjectFactory,false
			);
			// Right-justified at x 1848, with the rank suffix text at x 1850 just after the last
			// digit. This number uses ZOrder+1, unlike the point numbers.
			m_MyRankNumber=GameObjectFactory.CreateNumberSprite(
				Vector2.zero,ZOrder+1,
				CNumberSprite.ECGType.COMMON_NUM,
				Color.black,9,0.58f
			);
			m_MyRankNumber.SetBase(m_BasePos,BaseZ);
			m_MyRankNumber.SetRightJustified(true);
			m_MyRankNumber.SetPos(new Vector2(1848.0f,568.0f));
			m_MyRankNumber.SetNumber(999999999);
			m_MyRankText=GameObjectFactory.CreateTextSprite(
				"MyRankText",
				new Vector2(1850.0f,573.0f),ZOrder+1,
				30,new Vector2(768.0f,40.0f)
			);
			m_MyRankText.SetBase(m_BasePos,BaseZ);
			m_MyRankText.SetColor(Color.black);
			m_MyRankText.SetText("位",0.0f,true);
		}
		else{
			//次の報酬を求める
			int Count=0;
			GameStatus.ItemTypeInfo ItemTypeInfo=null;
			CEventMainView.GetNextReward(ev,GameStatus.BaseEventRewardList.BaseEventReward.Type.Group,ref Count,ref ItemTypeInfo);
			m_NextRewardTag=new CEventRestTag(
				"次の報酬",Count,(ItemTypeInfo!=null),
				new Vector2(1597.0f,235.0f),ZOrder+1,
				m_BasePos,BaseZ,GameObjectFactory,36
			);
			m_NextRewardItem=new CEventRewardItem(
				ItemTypeInfo,new Vector2(1356.0f,324.0f),ZOrder+1,
				m_BasePos,BaseZ,GameObjectFactory,null
			);

			//次の個人報酬を求める
			Count=0;
			GameStatus.ItemTypeInfo IndividualItemTypeInfo=null;
			CEventMainView.GetNextReward(ev,GameStatus.BaseEventRewardList.BaseEventReward.Type.Individual,ref Count,ref IndividualItemTypeInfo);
			m_NextIndividualRewardTag=new CEventRestTag(
				"次の個人報酬",Count,(IndividualItemTypeInfo!=null),
				new Vector2(1597.0f,416.0f),ZOrder+1,
				m_BasePos,BaseZ,GameObjectFactory,36
			);
			m_NextIndividualRewardItem=new CEventRewardItem(
				IndividualItemTypeInfo,new Vector2(1356.0f,504.0f),ZOrder+1,
				m_BasePos,BaseZ,GameObjectFactory,null
			);
            
            // The finished-layout fields are set to null, so the guarded methods skip them while
            // the event is running.
            m_ExpiredText=null;
			m_AllPlayerRankTag=null;
			m_AllPlayerRankText=null;
			m_MyRankTag=null;
			m_MyRankNumber=null;
			m_MyRankText=null;
		}

		// The buttons are created after the branch, so both layouts get the same three buttons at
		// the same positions.
		m_RewardButton=GameObjectFactory.CreateUISprite(
			"ms_btn_reward","RewardButton",
			new Vector2(727.0f,725.0f),ZOrder+1
		);
		m_RewardButton.SetBase(m_BasePos,BaseZ);
		m_RuleButton=GameObjectFactory.CreateUISprite(
			"event_btn_rule","RuleButton",
			new Vector2(925.0f,725.0f),ZOrder+1
		);
		m_RuleButton.SetBase(m_BasePos,BaseZ);
		m_ToLiveButton=GameObjectFactory.CreateUISprite(
			"event_btn_live","ToLiveButton",
			new Vector2(1716.0f,743.0f),ZOrder+1
		);
		m_ToLiveButton.SetBase(m_BasePos,BaseZ);
	}
	
	/// <summary>
	/// Releases elements roughly in reverse order of creation, ending with the frame. Each field is
	/// null-checked and then set to null. This skips elements the chosen layout never made and
	/// turns a second call into a no-op.
	/// </summary>
	public void Dispose(){
		if(m_ToLiveButton!=null){
			m_ToLiveButton.Dispose();
			m_ToLiveButton=null;
		}
		if(m_RuleButton!=null){
			m_RuleButton.Dispose();
			m_RuleButton=null;
		}
		if(m_RewardButton!=null){
			m_RewardButton.Dispose();
			m_RewardButton=null;
		}

		if(m_MyRankText!=null){
			m_MyRankText.Dispose();
			m_MyRankText=null;
		}
		if(m_MyRankNumber!=null){
			m_MyRankNumber.Dispose();
			m_MyRankNumber=null;
		}
		if(m_MyRankTag!=null){
			m_MyRankTag.Dispose();
			m_MyRankTag=null;
		}

		if(m_AllPlayerRankText!=null){
			m_AllPlayerRankText.Dispose();
			m_AllPlayerRankText=null;
		}
		if(m_AllPlayerRankTag!=null){
			m_AllPlayerRankTag.Dispose();
			m_AllPlayerRankTag=null;
		}

		if(m_ExpiredText!=null){
			m_ExpiredText.Dispose();
			m_ExpiredText=null;
		}

		if(m_NextIndividualRewardItem!=null){
			m_NextIndividualRewardItem.Dispose();
			m_NextIndividualRewardItem=null;
		}
		if(m_NextIndividualRewardTag!=null){
			m_NextIndividualRewardTag.Dispose();
			m_NextIndividualRewardTag=null;
		}
		if(m_NextRewardItem!=null){
			m_NextRewardItem.Dispose();
			m_NextRewardItem=null;
		}
		if(m_NextRewardTag!=null){
			m_NextRewardTag.Dispose();
			m_NextRewardTag=null;
		}

		if(m_IndividualPtText!=null){
			m_IndividualPtText.Dispose();
			m_IndividualPtText=null;
		}
		if(m_IndividualPtNumber!=null){
			m_IndividualPtNumber.Dispose();
			m_IndividualPtNumber=null;
		}
		if(m_IndividualPtTitle!=null){
			m_IndividualPtTitle.Dispose();
			m_IndividualPtTitle=null;
		}
		if(m_GroupPtText!=null){
			m_GroupPtText.Dispose();
			m_GroupPtText=null;
		}
		if(m_SumPtNumber!=null){
			m_SumPtNumber.Dispose();
			m_SumPtNumber=null;
		}
		if(m_SumPtText!=null){
			m_SumPtText.Dispose();
			m_SumPtText=null;
		}
		if(m_RecordTag!=null){
			m_RecordTag.Dispose();
			m_RecordTag=null;
		}

		if(m_TimeSpanText!=null){
			m_TimeSpanText.Dispose();
			m_TimeSpanText=null;
		}
		if(m_TimeSpanTag!=null){
			m_TimeSpanTag.Dispose();
			m_TimeSpanTag=null;
		}

		if(m_Base!=null){
			m_Base.Dispose();
			m_Base=null;
		}
	}
	
	/// <summary>
	/// The frame, the time and record blocks, and the buttons are called without null checks. These
	/// fields are null after Dispose, so this method must not be called once the panel is disposed.
	/// The same holds for UpdatePos and the input methods.
	/// </summary>
	public void ActiveControl(bool Active){
		m_Base.ActiveControl(Active);

		m_TimeSpanTag.ActiveControl(Active);
		m_TimeSpanText.ActiveControl(Active);

		m_RecordTag.ActiveControl(Active);
		m_SumPtText.ActiveControl(Active);
		m_SumPtNumber.ActiveControl(Active);
		m_GroupPtText.ActiveControl(Active);
		m_IndividualPtTitle.ActiveControl(Active);
		m_IndividualPtNumber.ActiveControl(Active);
		m_IndividualPtText.ActiveControl(Active);
		
		if(m_NextRewardTag!=null){
			m_NextRewardTag.ActiveControl(Active);
		}
		if(m_NextRewardItem!=null){
			m_NextRewardItem.ActiveControl(Active);
		}
		if(m_NextIndividualRewardTag!=null){
			m_NextIndividualRewardTag.ActiveControl(Active);
		}
		if(m_NextIndividualRewardItem!=null){
			m_NextIndividualRewardItem.ActiveControl(Active);
		}
		if(m_ExpiredText!=null){
			m_ExpiredText.ActiveControl(Active);
		}

		if(m_AllPlayerRankTag!=null){
			m_AllPlayerRankTag.ActiveControl(Active);
		}
		if(m_AllPlayerRankText!=null){
			m_AllPlayerRankText.ActiveControl(Active);
		}
		
		if(m_MyRankTag!=null){
			m_MyRankTag.ActiveControl(Active);
		}
		if(m_MyRankNumber!=null){
			m_MyRankNumber.ActiveControl(Active);
		}
		if(m_MyRankText!=null){
			m_MyRankText.ActiveControl(Active);
		}

		m_RewardButton.ActiveControl(Active);
		m_RuleButton.ActiveControl(Active);
		m_ToLiveButton.ActiveControl(Active);
	}

	/// <summary>
	/// Only the three buttons have their colliders toggled, so this can block taps while the panel
	/// stays visible.
	/// </summary>
	public void ColliderControl(bool Collider){
		m_RewardButton.ColliderControl(Collider);
		m_RuleButton.ColliderControl(Collider);
		m_ToLiveButton.ColliderControl(Collider);
	}
	
	/// <summary>
	/// Passes the same input state to each button in turn. The IsTapped methods below only read
	/// each button's own result.
	/// </summary>
	public void CheckInput(CInputState InputState){
		m_RewardButton.CheckInput(InputState);
		m_RuleButton.CheckInput(InputState);
		m_ToLiveButton.CheckInput(InputState);
	}

	public bool IsTappedRewardButton(){
		return m_RewardButton.IsTapped();
	}
	public bool IsTappedRuleButton(){
		return m_RuleButton.IsTapped();
	}
	public bool IsTappedToLiveButton(){
		return m_ToLiveButton.IsTapped();
	}

	/// <summary>
	/// The shared base is moved first, then UpdatePos makes every child recompute its position from
	/// it. Without that second step the sprites would stay where they were.
	/// </summary>
	public void SetOriginPos(Vector2 Pos){
		m_BasePos.Set( Pos ) ;
		UpdatePos();
	}
	/// <summary>
	/// Uses the same pattern as ActiveControl: always-present elements are called directly, and
	/// elements from only one layout are null-checked.
	/// </summary>
	public void UpdatePos(){
		m_Base.UpdatePos();
		m_TimeSpanTag.UpdatePos();
		m_TimeSpanText.UpdatePos();
		m_RecordTag.UpdatePos();
		m_SumPtText.UpdatePos();
		m_SumPtNumber.UpdatePos();
		m_GroupPtText.UpdatePos();
		m_IndividualPtTitle.UpdatePos();
		m_IndividualPtNumber.UpdatePos();
		m_IndividualPtText.UpdatePos();
		if(m_NextRewardTag!=null){
			m_NextRewardTag.UpdatePos();
		}
		if(m_NextRewardItem!=null){
			m_NextRewardItem.UpdatePos();
		}
		if(m_NextIndividualRewardTag!=null){
			m_NextIndividualRewardTag.UpdatePos();
		}
		if(m_NextIndividualRewardItem!=null){
			m_NextIndividualRewardItem.UpdatePos();
		}
		if(m_ExpiredText!=null){
			m_ExpiredText.UpdatePos();
		}
		if(m_AllPlayerRankTag!=null){
			m_AllPlayerRankTag.UpdatePos();
		}
		if(m_AllPlayerRankText!=null){
			m_AllPlayerRankText.UpdatePos();
		}
		if(m_MyRankTag!=null){
			m_MyRankTag.UpdatePos();
		}
		if(m_MyRankNumber!=null){
			m_MyRankNumber.UpdatePos();
		}
		if(m_MyRankText!=null){
			m_MyRankText.UpdatePos();
		}

		m_RewardButton.UpdatePos();
		m_RuleButton.UpdatePos();
		m_ToLiveButton.UpdatePos();
	}
}
