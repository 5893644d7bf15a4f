/*
 * Drives navigation on the story selection screen. Each frame, Event feeds input to every control,
 * advances any running local transition, and then turns taps and swipes into state changes.
 * m_LocalState holds either a resting SELECT state or a TRANSITION state. BeginLocalTransition
 * stores the target in m_NextLocalState and enters the transition; the UpdateLocalTransition
 * methods move scroll positions over time; EndLocalTransition commits the target and disposes
 * lists that can no longer be reached. Swipe distance builds up in m_TotalScrollX, which the
 * team/character page swipe and the chapter/scenario page swipe share.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using GameStatus;

namespace Project {
	public partial class Scene {
		public partial class S1201 : CGameScene
		{

			/// <summary>
			/// SELECT states accept input. TRANSITION states only animate, and EndLocalTransition
			/// always replaces them with m_NextLocalState.
			/// </summary>
			private enum ELocalState
			{
				SELECTTEAM,
				SELECTCHARACTER,
				
				SELECTTEAMCHAPTER,
				SELECTTEAMSCENARIO,
				SELECTCHARACTERSCENARIO,
				SELECTEVENTSCENARIO,
				
				TRANSITION_TEAMORCHARACTER,
				TRANSITION_TEAMCHAPTER,
				TRANSITION_TEAMSCENARIO,
				TRANSITION_CHARACTERSCENARIO,
				TRANSITION_SCROLLCHAPTERORSCENARIO
			};
			
			/// <summary>
			/// Every control receives the input state before any IsTapped query.
			/// UpdateLocalTransition runs before the tap checks, so a transition that ends this
			/// frame has already put its resting state into m_LocalState.
			/// </summary>
			private void Event()
			{
				if(m_TeamListView != null) {
					m_TeamListView.CheckInput(this.m_GameSceneManager.GetInputState());
				}
				
				if(m_CharacterListView != null) {
					m_CharacterListView.CheckInput(this.m_GameSceneManager.GetInputState());
				}
				
				m_BackButton.CheckInput(this.m_GameSceneManager.GetInputState());
				
				if(m_ChapterButtonList != null) {
					m_ChapterButtonList.CheckInput(this.m_GameSceneManager.GetInputState());
				}
				
				if(m_ScenarioButtonList != null) {
					m_ScenarioButtonList.CheckInput(this.m_GameSceneManager.GetInputState());
				}
				
				// Each state feeds only one of the two input rectangles, so swipes are detected
				// only in the area that matches the current screen. During TRANSITION states
				// neither rectangle is checked.
				switch(m_LocalState) {
				case ELocalState.SELECTTEAM:
				case ELocalState.SELECTCHARACTER:
					m_InputRectForTeamOrCharacter.Check(this.m_GameSceneManager.GetInputState());
					break;
				case ELocalState.SELECTTEAMCHAPTER:
				case ELocalState.SELECTTEAMSCENARIO:
				case ELocalState.SELECTCHARACTERSCENARIO:
				case ELocalState.SELECTEVENTSCENARIO:
					m_InputRectForChapterOrScenario.Check(this.m_GameSceneManager.GetInputState());
					break;
				}
				
				UpdateLocalTransition();
				CheckTeamOrCharacterSwipe();
				CheckChapterOrScenarioSwipe();
				
				
				
				{
					int selectedIndex = -1;
					if(m_TeamListView != null && m_TeamListView.IsTapped(ref selectedIndex)) {
						this.PlayTapSE();
						// Turning the collider off blocks a second tap during the slide. The back
						// button is placed one view width to the right, and
						// UpdateLocalTransitionTeamChapter slides it in.
						m_TeamListView.ColliderControl(false);
						m_TeamListView.SetSelectedMotionType(selectedIndex);
						CreateChapterButtonList(selectedIndex);
						m_BackButton.SetScrollX(this.GetViewSize().x);
						BeginLocalTransition(ELocalState.SELECTTEAMCHAPTER, ELocalState.TRANSITION_TEAMCHAPTER);
						
					}
					int selectedCharacterIndex = -1;
					if(m_CharacterListView != null && m_CharacterListView.IsTapped(ref selectedCharacterIndex)) {
						this.PlayTapSE();
						m_CharacterListView.ColliderControl(false);
						m_CharacterListView.SetSelectedMotionType(selectedCharacterIndex);
						CreateCharacterScenarioButtonList(selectedCharacterIndex);
						m_BackButton.SetScrollX(this.GetViewSize().x);
						BeginLocalTransition(ELocalState.SELECTCHARACTERSCENARIO, ELocalState.TRANSITION_CHARACTERSCENARIO);
					}
				}
				
				
				if(m_BackButton.IsTapped()) {
					this.PlaySE(SystemSoundID.SE_Back);
					// Three states reverse the same TRANSITION state that brought them in. The
					// event scenario state leaves for another scene with a slide. Any other state
					// ignores the back tap.
					switch(this.m_LocalState) {
					case ELocalState.SELECTTEAMCHAPTER:
						BeginLocalTransition(ELocalState.SELECTTEAM, ELocalState.TRANSITION_TEAMCHAPTER);
						break;
						
					case ELocalState.SELECTCHARACTERSCENARIO:
						BeginLocalTransition(ELocalState.SELECTCHARACTER, ELocalState.TRANSITION_CHARACTERSCENARIO);
						break;
						
					case ELocalState.SELECTTEAMSCENARIO:
						BeginLocalTransition(ELocalState.SELECTTEAMCHAPTER, ELocalState.TRANSITION_TEAMSCENARIO);
						break;
						
					case ELocalState.SELECTEVENTSCENARIO:
						m_GameSceneManager.BeginTransition(new S8001(m_GameSceneManager, this.m_baseEvent, CEventMainView.ELocalState.ROOT, true, 0), ESceneTransitionType.SLIDEOUTIN);
						break;
					}
				}
				
				
				if(m_ChapterButtonList != null) {
					int selectedIndex = -1;
					if(m_ChapterButtonList.IsTapped(ref selectedIndex)) {
						this.PlayTapSE();
						// Only SELECTTEAMCHAPTER reacts to a chapter tap, so a tap that arrives
						// during a transition is dropped.
						switch(m_LocalState)
						{
						case ELocalState.SELECTTEAMCHAPTER:
							CreateTeamScenarioList(selectedIndex);
							BeginLocalTransition(ELocalState.SELECTTEAMSCENARIO, ELocalState.TRANSITION_TEAMSCENARIO);
							break;
						}
					}
				}
				
				if(m_ScenarioButtonList != null) {
					int selectedIndex = -1;
					if(m_ScenarioButtonList.IsTapped(ref selectedIndex)) {
						this.PlayTapSE();
						
						// Event is chosen whenever m_baseEvent is set. Otherwise m_SelectedTeam
						// picks Team or Idol; CreateChapterButtonList sets it true and
						// CreateCharacterScenarioButtonList sets it false.
						GameStatus.BaseStory.Type storyType = this.m_baseEvent == null ? (this.m_SelectedTeam ? BaseStory.Type.Team : BaseStory.Type.Idol)
							: GameStatus.BaseStory.Type.Event;
						if(this.m_baseEvent != null) {
							this.m_SelectedTeamOrCharacterIndex--;
						}
						
						m_GameSceneManager.BeginTransition(
							new S1221(m_GameSceneManager, new CStoryScenarioInfo(storyType, m_SelectedTeamOrCharacterIndex, m_SelecterdChapterIndex, selectedIndex), 0, null), 
							ESceneTransitionType.FADEOUTIN);
					}
				}
				
				if(m_CharaButton != null) {
					m_CharaButton.CheckInput(this.m_GameSceneManager.GetInputState());

					// Each page toggle acts only from the opposite resting page.
					// SetActiveTeamAndCharaList makes both lists visible before
					// SetEndScrollTeamAndCharaList starts the slide.
					if (m_CharaButton.IsTapped())
					{
						if (this.m_LocalState == ELocalState.SELECTTEAM)
						{
							this.PlayTapSE();
							SetActiveTeamAndCharaList();
							SetEndScrollTeamAndCharaList(ELocalState.SELECTCHARACTER);
						}
					}
				}
				
				if(m_UnitButton != null) {
					m_UnitButton.CheckInput(this.m_GameSceneManager.GetInputState());

					if (m_UnitButton.IsTapped())
					{
						if (this.m_LocalState == ELocalState.SELECTCHARACTER)
						{
							this.PlayTapSE();
							SetActiveTeamAndCharaList();
							SetEndScrollTeamAndCharaList(ELocalState.SELECTTEAM);
						}
					}
				}
				UpdateShowArrow();
			}
			

			/// <summary>
			/// A null button is ignored. When shown, a button that is on has its collider off, so
			/// only the button that is off can be tapped.
			/// </summary>
			public void SetCToggleButton(CToggleButton button, bool isOn, bool isShow = true)
			{
				if (button == null)
				{
					return;
				}

				if (isShow)
				{
					button.ActiveControl(true);
					button.SetOn(isOn);
					button.ColliderControl(!isOn);
				}
				else
				{
					button.ActiveControl(false);
				}
			}

			/// <summary>
			/// Both lists move together by one shared offset: the page base (0 for the team page,
			/// minus one view width for the character page) plus the current drag. For example,
			/// with a view width of 1000, the character page dragged +300 gives -700. Colliders
			/// stay off while dragging.
			/// </summary>
			private void SetActiveTeamAndCharaList()
			{
				float scrollX = (m_LocalState == ELocalState.SELECTTEAM) ? 0 : -this.GetViewSize().x;
				scrollX += m_TotalScrollX;

				if (m_TeamListView != null)
				{
					m_TeamListView.ActiveControl(true);
					m_TeamListView.ColliderControl(false);
					m_TeamListView.ClearInput();
					m_TeamListView.SetScrollX(scrollX);
				}

				if (m_CharacterListView != null)
				{
					m_CharacterListView.ActiveControl(true);
					m_CharacterListView.ColliderControl(false);
					m_CharacterListView.ClearInput();
					m_CharacterListView.SetScrollX(scrollX);
				}
			}

			/// <summary>
			/// m_BeginScrollX becomes the current on-screen offset (page base plus drag), and
			/// m_EndScrollX becomes the target page base. For example, with a width of 1000, the
			/// team page dragged -150 toward the character page gives begin -150 and end -1000.
			/// Passing the current state snaps back to that page. The drag is cleared because begin
			/// now holds it.
			/// </summary>
			private void SetEndScrollTeamAndCharaList(ELocalState next)
			{
				if(next == ELocalState.SELECTCHARACTER)
				{
					if(m_LocalState == ELocalState.SELECTTEAM)
					{
						m_BeginScrollX = m_TotalScrollX;
					}
					else
					{
						m_BeginScrollX = -this.GetViewSize().x + m_TotalScrollX;
					}

					m_EndScrollX = -this.GetViewSize().x;
					BeginLocalTransition(ELocalState.SELECTCHARACTER, ELocalState.TRANSITION_TEAMORCHARACTER);
				}
				else if (next == ELocalState.SELECTTEAM)
				{
					if(m_LocalState == ELocalState.SELECTCHARACTER)
					{
						m_BeginScrollX = -this.GetViewSize().x + m_TotalScrollX;
					}
					else
					{
						m_BeginScrollX = m_TotalScrollX;
					}

					m_EndScrollX = 0;
					BeginLocalTransition(ELocalState.SELECTTEAM, ELocalState.TRANSITION_TEAMORCHARACTER);
				}

				m_TotalScrollX = 0;
			}
			
			/// <summary>
			/// Runs only on the team and character pages. While swiping, the lists follow the drag.
			/// On release, a drag of at least 100 in the right direction switches pages, and any
			/// smaller drag snaps back. Colliders come back on every frame without a swipe.
			/// </summary>
			private void CheckTeamOrCharacterSwipe()
			{
				switch(m_LocalState) {
				case ELocalState.SELECTTEAM:
				case ELocalState.SELECTCHARACTER:
					break;
				default:
					return;
				}
				if(m_InputRectForTeamOrCharacter.IsSwiping()) {
					Vector2 distance = m_InputRectForTeamOrCharacter.GetSwipeDistance();
					m_TotalScrollX += distance.x;
					SetActiveTeamAndCharaList();
				}else{
					if(m_TotalScrollX != 0.0f) {
						// A leftward drag (negative) moves from the team page to the character
						// page, and a rightward drag moves back.
						if(m_LocalState == ELocalState.SELECTTEAM && m_TotalScrollX <= -100) {
							SetEndScrollTeamAndCharaList(ELocalState.SELECTCHARACTER);
						} else if(m_LocalState == ELocalState.SELECTCHARACTER && m_TotalScrollX >= 100) {
							SetEndScrollTeamAndCharaList(ELocalState.SELECTTEAM);
						} else {
							SetEndScrollTeamAndCharaList(m_LocalState);
						}
					}
					
					if(m_TeamListView != null) {
						m_TeamListView.ColliderControl(true);
					}
					
					if(m_CharacterListView != null) {
						m_CharacterListView.ColliderControl(true);
					}
				}
			}
			
			/// <summary>
			/// Works like the page swipe, but on the current chapter or scenario list. On release,
			/// a drag of at least 100 animates one page width left or right, but only when the list
			/// can scroll that way; otherwise it animates back to 0. The transition targets
			/// m_LocalState, so the same screen resumes afterwards.
			/// </summary>
			private void CheckChapterOrScenarioSwipe()
			{
				CStoryTextButtonList buttonList = null;
				switch(m_LocalState)
				{
				case ELocalState.SELECTTEAMCHAPTER:
					buttonList = m_ChapterButtonList;
					break;
					
				case ELocalState.SELECTTEAMSCENARIO:
				case ELocalState.SELECTCHARACTERSCENARIO:
				case ELocalState.SELECTEVENTSCENARIO:
					buttonList = m_ScenarioButtonList;
					break;
					
				default:
					return;
				}
				
				if(m_InputRectForChapterOrScenario.IsSwiping()) {
					Vector2 distance = m_InputRectForChapterOrScenario.GetSwipeDistance();
					m_TotalScrollX += distance.x;
					if(buttonList != null)
					{
						buttonList.ActiveControl(true);
						buttonList.ColliderControl(false);
						buttonList.SetShowAll();
						buttonList.ClearInput();
						buttonList.SetScrollX(m_TotalScrollX);
					}
				}else{
					if(m_TotalScrollX != 0.0f) {
						if(buttonList.CanScrollLeft() && m_TotalScrollX <= -100) {
							m_BeginScrollX = m_TotalScrollX;
							// The target is relative to the list's current page. At the end of the
							// transition, FinishScrollX receives this value.
							m_EndScrollX = -CStoryTextButtonList.GetPageWidth();
						} else if(buttonList.CanScrollRight() && m_TotalScrollX >= 100) {
							m_BeginScrollX = m_TotalScrollX;
							m_EndScrollX = CStoryTextButtonList.GetPageWidth();
						} else {
							m_BeginScrollX = m_TotalScrollX;
							m_EndScrollX = 0;
						}
						BeginLocalTransition(m_LocalState, ELocalState.TRANSITION_SCROLLCHAPTERORSCENARIO);
						m_TotalScrollX = 0.0f;
					}
					
					if(buttonList != null) {
						buttonList.ColliderControl(true);
					}
				}
			}
			
			/// <summary>
			/// Clears the timer, then switches into the transition state. When returning to a team
			/// or character page, all list entries are shown and colliders enabled before the
			/// animation. UpdateShow then updates the back button and arrows for the transition
			/// state.
			/// </summary>
			private void BeginLocalTransition(ELocalState NextLocalState, ELocalState TransitionState)
			{
				m_LocalTransitionParseTime = 0.0f;
				m_NextLocalState = NextLocalState;
				m_LocalState = TransitionState;
				
				switch(m_NextLocalState)
				{
				case ELocalState.SELECTTEAM:
				case ELocalState.SELECTCHARACTER:
					if(m_TeamListView != null) {
						m_TeamListView.SetShowAll();
						m_TeamListView.ColliderControl(true);
					}
					if(m_CharacterListView != null) {
						m_CharacterListView.SetShowAll();
						m_CharacterListView.ColliderControl(true);
					}
					break;
				}
				
				UpdateShow();
			}
			
			/// <summary>
			/// Going back to the team page frees the chapter list, and going back to the character
			/// page frees the scenario list. Entering chapter view also frees the scenario list,
			/// which is how returning from team scenarios releases it. The list views shrink to the
			/// selected entry, and the back button label changes.
			/// </summary>
			private void EndLocalTransition()
			{
				m_LocalState = m_NextLocalState;
				switch(m_LocalState)
				{
				case ELocalState.SELECTTEAM:
					if(m_ChapterButtonList != null) {
						m_ChapterButtonList.Dispose();
						m_ChapterButtonList = null;
					}
					break;
				case ELocalState.SELECTCHARACTER:
					if(m_ScenarioButtonList != null) {
						m_ScenarioButtonList.Dispose();
						m_ScenarioButtonList = null;
					}
					break;
				case ELocalState.SELECTTEAMCHAPTER:
					if(m_TeamListView != null) {
						m_TeamListView.SetShowSelectedOnly();
						m_TeamListView.ColliderControl(false);
					}
					
					if(m_CharacterListView != null) {
						m_CharacterListView.SetShowSelectedOnly();
						m_CharacterListView.ColliderControl(false);
					}

					if(m_ChapterButtonList != null)
					{
						m_ChapterButtonList.ColliderControl(true);
					}
					
					if(m_ScenarioButtonList != null)
					{
						m_ScenarioButtonList.Dispose();
						m_ScenarioButtonList = null;
					}

					if(m_BackButton != null)
					{
						m_BackButton.SetText("章選択");
					}
					break;

				case ELocalState.SELECTTEAMSCENARIO:
					if(m_ScenarioButtonList != null)
					{
						m_ScenarioButtonList.ColliderControl(true);
					}

					if(m_BackButton != null)
					{
						m_BackButton.SetText("ストーリー選択");
					}
					break;
					
				case ELocalState.SELECTCHARACTERSCENARIO:
					if(m_TeamListView != null) {
						m_TeamListView.SetShowSelectedOnly();
						m_TeamListView.ColliderControl(false);
					}
					
					if(m_CharacterListView != null) {
						m_CharacterListView.SetShowSelectedOnly();
						m_CharacterListView.ColliderControl(false);
					}
					
					if(m_ScenarioButtonList != null)
					{
						m_ScenarioButtonList.ColliderControl(true);
					}

					if(m_BackButton != null)
					{
						m_BackButton.SetText("ストーリー選択");
					}
					break;
				}
				
				UpdateShow();
			}
			
			/// <summary>
			/// Resting states have no case here, so nothing animates for them.
			/// </summary>
			private void UpdateLocalTransition()
			{
				switch(m_LocalState)
				{
				case ELocalState.TRANSITION_TEAMORCHARACTER:
					UpdateLocalTransitionTeamOrCharacter();
					break;
					
				case ELocalState.TRANSITION_TEAMCHAPTER:
					UpdateLocalTransitionTeamChapter();
					break;
					
				case ELocalState.TRANSITION_TEAMSCENARIO:
					UpdateLocalTransitionTeamScenario();
					break;
					
				case ELocalState.TRANSITION_CHARACTERSCENARIO:
					UpdateLocalTransitionCharacterScenario();
					break;
					
				case ELocalState.TRANSITION_SCROLLCHAPTERORSCENARIO:
					UpdateLocalTransitionScrollChapterOrScenario();
					break;
				}
			}
			
			/// <summary>
			/// The duration scales with distance at half a second per view width. For example,
			/// begin -150 and end -1000 with a width of 1000 gives 0.425 s. If begin equals end,
			/// the limit is 0 and the slide ends on the first frame. At the end, the page that is
			/// not shown is deactivated.
			/// </summary>
			private void UpdateLocalTransitionTeamOrCharacter()
			{
				m_LocalTransitionParseTime += Time.deltaTime;
				float parseLimit = 0.5f * Mathf.Abs(m_EndScrollX - m_BeginScrollX) / this.GetViewSize().x;
				if(m_LocalTransitionParseTime >= parseLimit)
				{
					if(m_TeamListView != null) {
						m_TeamListView.SetScrollX(m_EndScrollX);
						m_TeamListView.ActiveControl(m_NextLocalState == ELocalState.SELECTTEAM);
					}
					if(m_CharacterListView != null) {
						m_CharacterListView.SetScrollX(m_EndScrollX);
						m_CharacterListView.ActiveControl(m_NextLocalState == ELocalState.SELECTCHARACTER);
					}
					
					EndLocalTransition();
					return;
				}
				
				// This is linear interpolation. Halfway through the example above, -150 + (-850 ×
				// 0.5) gives -575.
				float newScrollX = m_BeginScrollX + (m_EndScrollX - m_BeginScrollX) * (m_LocalTransitionParseTime / parseLimit);
				
				if(m_TeamListView != null)
				{
					m_TeamListView.SetScrollX(newScrollX);
				}
				
				if(m_CharacterListView != null)
				{
					m_CharacterListView.SetScrollX(newScrollX);
				}
			}

			/// <summary>
			/// The duration is fixed at 0.5 s. The ratio runs 0 to 1 when entering chapters and 1
			/// to 0 when going back, so the same formulas play in either direction. The back button
			/// and chapter list sit at width × (1 − ratio), sliding from the right edge to 0.
			/// </summary>
			private void UpdateLocalTransitionTeamChapter()
			{
				m_LocalTransitionParseTime += Time.deltaTime;
				float parseLimit = 0.5f;
				if(m_LocalTransitionParseTime >= parseLimit)
				{
					m_TeamListView.UpdateSelectedMotion(m_NextLocalState == ELocalState.SELECTTEAMCHAPTER ? 1.0f : 0.0f);
					m_BackButton.SetScrollX(0);
					m_ChapterButtonList.SetScrollX(0);
					EndLocalTransition();
					return;
				}
				
				float parseRatio = m_LocalTransitionParseTime / parseLimit;
				if(m_NextLocalState == ELocalState.SELECTTEAM)
				{
					parseRatio = 1.0f - parseRatio;
				}
				
				m_TeamListView.UpdateSelectedMotion(parseRatio);
				m_BackButton.SetScrollX(this.GetViewSize().x * (1.0f - parseRatio));
				m_ChapterButtonList.SetScrollX(this.GetViewSize().x * (1.0f - parseRatio));
			}
			
			/// <summary>
			/// The chapter list moves from 0 out to one view width while the scenario list moves
			/// from one width in to 0. Going back reverses the ratio. The final positions are
			/// snapped exactly.
			/// </summary>
			private void UpdateLocalTransitionTeamScenario()
			{
				m_LocalTransitionParseTime += Time.deltaTime;
				float parseLimit = 0.5f;
				if(m_LocalTransitionParseTime >= parseLimit)
				{
					m_ChapterButtonList.SetScrollX(m_NextLocalState == ELocalState.SELECTTEAMSCENARIO ? this.GetViewSize().x : 0.0f);
					m_ScenarioButtonList.SetScrollX(m_NextLocalState == ELocalState.SELECTTEAMSCENARIO ? 0.0f : this.GetViewSize().x);
					EndLocalTransition();
					return;
				}				
				
				float parseRatio = m_LocalTransitionParseTime / parseLimit;
				if(m_NextLocalState == ELocalState.SELECTTEAMCHAPTER)
				{
					parseRatio = 1.0f - parseRatio;
				}
				
				m_ChapterButtonList.SetScrollX(this.GetViewSize().x * parseRatio);
				m_ScenarioButtonList.SetScrollX(this.GetViewSize().x * (1.0f - parseRatio));
			}
			
			/// <summary>
			/// This mirrors UpdateLocalTransitionTeamChapter, using the character list's selected
			/// motion and the scenario list instead of the chapter list.
			/// </summary>
			private void UpdateLocalTransitionCharacterScenario()
			{
				m_LocalTransitionParseTime += Time.deltaTime;
				float parseLimit = 0.5f;
				if(m_LocalTransitionParseTime >= parseLimit)
				{
					m_CharacterListView.UpdateSelectedMotion(m_NextLocalState == ELocalState.SELECTCHARACTERSCENARIO ? 1.0f : 0.0f);
					m_BackButton.SetScrollX(0);
					m_ScenarioButtonList.SetScrollX(0);
					EndLocalTransition();
					return;
				}
				
				float parseRatio = m_LocalTransitionParseTime / parseLimit;
				if(m_NextLocalState == ELocalState.SELECTCHARACTER)
				{
					parseRatio = 1.0f - parseRatio;
				}
				
				m_CharacterListView.UpdateSelectedMotion(parseRatio);
				m_BackButton.SetScrollX(this.GetViewSize().x * (1.0f - parseRatio));
				m_ScenarioButtonList.SetScrollX(this.GetViewSize().x * (1.0f - parseRatio));
			}
			
			private void UpdateLocalTransitionScrollChapterOrScenario()
			{
				m_LocalTransitionParseTime += Time.deltaTime;
				// The duration scales as in the page slide, at 0.5 s per view width of distance.
				// At the end, FinishScrollX receives the target, and the collider is restored on
				// the list that matches m_NextLocalState.
				float parseLimit = 0.5f * Mathf.Abs(m_EndScrollX - m_BeginScrollX) / this.GetViewSize().x;
				if(m_LocalTransitionParseTime >= parseLimit)
				{
					switch(m_NextLocalState)
					{
					case ELocalState.SELECTTEAMCHAPTER:
						m_ChapterButtonList.FinishScrollX(m_EndScrollX);
						m_ChapterButtonList.ColliderControl(true);
						break;
						
					case ELocalState.SELECTTEAMSCENARIO:
					case ELocalState.SELECTCHARACTERSCENARIO:
					case ELocalState.SELECTEVENTSCENARIO:
						m_ScenarioButtonList.FinishScrollX(m_EndScrollX);
						m_ScenarioButtonList.ColliderControl(true);
						break;
					}

					EndLocalTransition();
					return;
				}
				
				float newScrollX = m_BeginScrollX + (m_EndScrollX - m_BeginScrollX) * (m_LocalTransitionParseTime / parseLimit);
				switch(m_NextLocalState)
				{
				case ELocalState.SELECTTEAMCHAPTER:
					m_ChapterButtonList.SetScrollX(newScrollX);
					break;
					
				case ELocalState.SELECTTEAMSCENARIO:
				case ELocalState.SELECTCHARACTERSCENARIO:
				case ELocalState.SELECTEVENTSCENARIO:
					m_ScenarioButtonList.SetScrollX(newScrollX);
					break;
				}
			}
			
			private void UpdateShow()
			{
				UpdateShowBackButton();
				UpdateShowArrow();
			}
			
			/// <summary>
			/// The back button is visible in every chapter and scenario state and in the
			/// transitions into and among them. It is hidden on the team and character pages and
			/// during the slide between them.
			/// </summary>
			private void UpdateShowBackButton()
			{
				if(m_BackButton == null)
				{
					return;
				}
				
				switch(m_LocalState)
				{
				case ELocalState.SELECTTEAMCHAPTER:
				case ELocalState.SELECTTEAMSCENARIO:
				case ELocalState.SELECTCHARACTERSCENARIO:
				case ELocalState.SELECTEVENTSCENARIO:

				case ELocalState.TRANSITION_TEAMCHAPTER:
				case ELocalState.TRANSITION_TEAMSCENARIO:
				case ELocalState.TRANSITION_CHARACTERSCENARIO:
				case ELocalState.TRANSITION_SCROLLCHAPTERORSCENARIO:
					m_BackButton.SetShow(true);
					break;
					
				default:
					m_BackButton.SetShow(false);
					break;
				}
			}
			
			/// <summary>
			/// All arrows are cleared first, then only the arrow toward the other page is shown.
			/// During the page slide both toggles show as on, so both colliders are off; in other
			/// non-page states the toggles are hidden. For lists, the left arrow follows
			/// CanScrollRight and the right arrow follows CanScrollLeft, and both are hidden while
			/// swiping.
			/// </summary>
			private void UpdateShowArrow()
			{
				m_LRArrow_Unit.SetShowLeft(false);
				m_LRArrow_Unit.SetShowRight(false);
				m_LRArrow_Chara.SetShowLeft(false);
				m_LRArrow_Chara.SetShowRight(false);

				switch(m_LocalState)
				{
				case ELocalState.SELECTTEAM:
					m_LRArrow_Unit.SetShowRight(true);
					SetCToggleButton(m_UnitButton, true, true);
					SetCToggleButton(m_CharaButton, false, true);
					break;

				case ELocalState.SELECTCHARACTER:
					m_LRArrow_Chara.SetShowLeft(true);
					SetCToggleButton(m_UnitButton, false, true);
					SetCToggleButton(m_CharaButton, true, true);
					break;
					
				case ELocalState.TRANSITION_TEAMORCHARACTER:
					SetCToggleButton(m_UnitButton, true, true);
					SetCToggleButton(m_CharaButton, true, true);
					break;
				default:
					SetCToggleButton(m_UnitButton, true, false);
					SetCToggleButton(m_CharaButton, true, false);
					break;
				}
				
				m_LRArrow_Unit.UpdateFrame();
				m_LRArrow_Chara.UpdateFrame();
				m_LRArrowForChapterOrScenario.UpdateFrame();
				
				switch(m_LocalState)
				{
				case ELocalState.SELECTTEAMCHAPTER:
					m_LRArrowForChapterOrScenario.SetShowLeft (m_ChapterButtonList.CanScrollRight () && !m_InputRectForChapterOrScenario.IsSwiping ());
					m_LRArrowForChapterOrScenario.SetShowRight(m_ChapterButtonList.CanScrollLeft  () && !m_InputRectForChapterOrScenario.IsSwiping ());
					break;
					
				case ELocalState.SELECTTEAMSCENARIO:
				case ELocalState.SELECTCHARACTERSCENARIO:
				case ELocalState.SELECTEVENTSCENARIO:
					m_LRArrowForChapterOrScenario.SetShowLeft (m_ScenarioButtonList.CanScrollRight () && !m_InputRectForChapterOrScenario.IsSwiping ());
					m_LRArrowForChapterOrScenario.SetShowRight(m_ScenarioButtonList.CanScrollLeft  () && !m_InputRectForChapterOrScenario.IsSwiping ());
					break;
					
				default:
					m_LRArrowForChapterOrScenario.SetShowLeft (false);
					m_LRArrowForChapterOrScenario.SetShowRight(false);
					break;
				}
			}

			/// <summary>
			/// In event mode the index is used unchanged with the Event type. Otherwise index + 1
			/// is used as the type id, so index 2 for a team asks for Team id 3.
			/// </summary>
			private GameStatus.Chapter[] GetChapterList(bool Team, int TeamOrCharacterIndex) {
				if(m_baseEvent != null) {
					return GameData.inst.m_userStoryList.getChapters(GameStatus.BaseStory.Type.Event, (uint)TeamOrCharacterIndex);
				}
				return GameData.inst.m_userStoryList.getChapters(Team ? BaseStory.Type.Team : BaseStory.Type.Idol, (uint)(TeamOrCharacterIndex + 1));

			}
			/// <summary>
			/// Creates one entry per chapter, marked new if any of its stories is unread. The list
			/// starts one view width to the right so the transition can slide it in. The selected
			/// index is stored after the list is built.
			/// </summary>
			private void CreateChapterButtonList(int TeamOrCharacterIndex)
			{
				if(m_ChapterButtonList != null)
				{
					m_ChapterButtonList.Dispose();
				}
				m_SelectedTeam = true;

				List<CStoryTextData> textList = new List<CStoryTextData>();

				
				GameStatus.Chapter[] chapters = GetChapterList(this.m_SelectedTeam, TeamOrCharacterIndex);
				foreach(var chapter in chapters)
				{
					var chapterStories = GameData.inst.m_userStoryList.getChapterStories(chapter);
					bool isNew = false;
					foreach(var chapterStory in chapterStories)
					{
						//既読か未読かを判別し、色を変えるかを判別するための処理
						if(GameData.inst.m_userStoryList.getUserStoryIsRead(chapterStory.m_id) == false)
						{
							isNew = true;
							break;
						}
					}
					
					textList.Add(new CStoryTextData(chapter.m_name, isNew));
				}
				
				//テキストリストの作成
				this.m_ChapterButtonList = new CStoryTextButtonList(m_BasePos, m_BaseZ, textList, m_MaskForChapterOrScenario.GetSprite(), this.GetGameObjectFactory());
				this.m_ChapterButtonList.ColliderControl(true);
				this.m_ChapterButtonList.SetScrollX(GetViewSize().x);
				Common.ObjectSorting(Project.Unity.Scene.Canvas.Layer1);
				
				
				m_SelectedTeamOrCharacterIndex = TeamOrCharacterIndex;
			}
			
			/// <summary>
			/// An out-of-range chapter index produces an empty scenario list rather than failing.
			/// Each story is flagged new while it is unread.
			/// </summary>
			private void CreateTeamScenarioList(int chapterIndex)
			{
				List<CStoryTextData> scenarioList = new List<CStoryTextData>();
				
				GameStatus.Chapter[] chapters = GetChapterList(true, m_SelectedTeamOrCharacterIndex);
				
				if(chapterIndex >= 0 && chapterIndex < chapters.Length)
				{
					GameStatus.Chapter chapter = chapters[chapterIndex];
					var chapterStories = GameData.inst.m_userStoryList.getChapterStories(chapter);
					
					foreach(var story in chapterStories)
					{
						scenarioList.Add(new CStoryTextData(story.m_storyName, GameData.inst.m_userStoryList.getUserStoryIsRead(story.m_id) == false));
					}
				}
				
				CreateScenarioButtonList(scenarioList);
				m_SelecterdChapterIndex = chapterIndex;
			}
			
			/// <summary>
			/// All stories from every chapter of the character are flattened into one list, in
			/// chapter order.
			/// </summary>
			private void CreateCharacterScenarioButtonList(int teamOrCharacterIndex)
			{
				List<CStoryTextData> scenarioList = new List<CStoryTextData>();

				GameStatus.Chapter[] chapters = GetChapterList(false, teamOrCharacterIndex);
				foreach(var chapter in chapters)
				{
					var chapterStories = GameData.inst.m_userStoryList.getChapterStories(chapter.m_type, chapter.m_typeid, chapter.m_id);
					foreach(var story in chapterStories)
					{
						scenarioList.Add(new CStoryTextData(story.m_storyName, GameData.inst.m_userStoryList.getUserStoryIsRead(story.m_id) == false));
					}
				}
				
				CreateScenarioButtonList(scenarioList);
				m_SelectedTeam = false;
				m_SelectedTeamOrCharacterIndex = teamOrCharacterIndex;
			}
			
			/// <summary>
			/// Replaces any previous scenario list. The new list starts one view width to the
			/// right, off screen.
			/// </summary>
			private void CreateScenarioButtonList(List<CStoryTextData> textList)
			{
				if(m_ScenarioButtonList != null)
				{
					m_ScenarioButtonList.Dispose();
				}
				
				m_ScenarioButtonList = new CStoryTextButtonList(m_BasePos, m_BaseZ, textList, m_MaskForChapterOrScenario.GetSprite(), this.GetGameObjectFactory());
				m_ScenarioButtonList.ColliderControl(true);
				m_ScenarioButtonList.SetScrollX(this.GetViewSize().x);
				
				Common.ObjectSorting(Project.Unity.Scene.Canvas.Layer1);
			}
			
			/// <summary>
			/// Sets m_EndTransitionInCounter to 2 when the incoming scene transition completes.
			/// </summary>
			protected override void FinishedTransitionIn()
			{
				this.m_EndTransitionInCounter = 2;
			}

		}
	}
}
