/*
 * Runs the live scene's tutorial, its exit paths, the continue-after-game-over dialog and the
 * timing-adjustment check, and receives the asterisk and combo callbacks. The tutorial is a
 * per-frame state machine. EventTutorial dispatches on m_tutorialState, and each Next* method
 * switches state and either fills m_messageText or hands LiveCommon a new note list with m_time
 * reset. IsTutorialLiveEnd advances that clock and the live. Each lesson cycles through message,
 * demo notes, pause text, auto play, practice text and practice, and m_tutorialIndex then moves to
 * the next lesson. The scene exits shown all go through NextScene, which lets the play mode
 * override the requested destination before a fade transition starts.
 */
using UnityEngine;
using Live;
using System;
using System.Collections.Generic;
using GameStatus;

// ライブ
namespace Project { public partial class Scene : MonoBehaviour {

	public partial class S1511 : CGameScene, AsteriskControl.AsteriskImpl, ComboControl.ComboImpl {
		//----------------------------------------
		// シーン一覧
		private enum SceneList {
			/// <summary>
			/// Destinations for NextScene. Each one maps to one scene constructor there, and
			/// STORY_SECOND and STORY_THIRD map to the same story scene with argument 2 or 3.
			/// </summary>
			TITLE,
			LIVE_SELECT,
			LIVE_RESULT,
			STORY_SECOND,
			STORY_THIRD,
			HOME,
		}

		// ライブ状態一覧
		private enum LiveState {
			None,				// ライブ中
			Retire,				// リタイヤ中
			RetireEnd,			// リタイヤ終了
		}

		// チュートリアルインデックス
		private enum TutorialIndex {
			/// <summary>
			/// Lessons in play order. Their implicit values run from 0 (TapNote) to 7 (Exit) and
			/// are compared as ints with m_tutorialIndex. AsteriskNoteMessage is 6, which
			/// EventTutorial checks as the literal 6.
			/// </summary>
			TapNote,			// タップノート練習
			LongNote,			// ロングノート練習
			SimNote,			// 同時ノート練習
			SimLongNote,		// 同時ロングノート練習
			SlideNote,			// スライドノート練習
			AsteriskNote,		// アスタノート練習
			AsteriskNoteMessage,// アスタノート練習メッセージ
			Exit,				// 終了
		}

		// チュートリアル状況
		private enum TutorialState {
			/// <summary>
			/// A lesson normally walks these states top to bottom. MANUAL repeats until two
			/// practice runs are clean, and some lessons skip states through the default or
			/// early-return branches of the Next* methods.
			/// </summary>
			MESSAGE,			// メッセージ表示中
			MOVE_NOTE,			// ノーツ移動中
			PAUSE_MESSAGE,		// ポーズメッセージ表示中
			AUTO,				// オート解説中
			MANUAL_MESSAGE,		// マニュアルメッセージ表示中
			MANUAL,				// マニュアル解説中
		}

		//----------------------------------------

		// チュートリアル

		/// <summary>
		/// チュートリアルのイベント中
		/// </summary>
		private void EventTutorial()
		{
			// 開始時の処理を共通化
			LiveCommon.UpdateTutorial();

			// メッセージ表示中
			if( m_messageWindow != null )
			{
				// 決定
				if( m_messageWindow.IsTapPositiveButton() )
				{
					// 決定SE
					PlayTapSE();

					// ストーリーへ遷移
					NextScene( SceneList.STORY_SECOND );
				}
				// キャンセル
				else if( m_messageWindow.IsTapNegativeButton() )
				{
					// キャンセルSE
					SoundControl.PlaySE( SoundControl.LiveSE.Cancel );

					// メッセージを消す
					m_messageWindow.Dispose( );
					// Clearing the window lets the next frame fall through to the stop button and
					// tutorial steps again, so the tutorial resumes where it paused.
					m_messageWindow = null;
				}
				// While the skip dialog exists, nothing below runs, so m_time, the live and the
				// message text all stay frozen.
				return;
			}

			// ゲームストップ
			if( m_stopButton.IsTapped() )
			{
				// 停止SE
				SoundControl.PlaySE( SoundControl.LiveSE.Stop );

				// メッセージ表示
				m_messageWindow = new LiveMessageWindow( Unity.FontRegular, LiveMessageWindow.MessageWindowType.YES_NO);
				// Only the window is created here. Its Yes/No taps are handled at the top of the
				// following frames.
				m_messageWindow.SetMessage( "練習を飛ばしますか？" );
				return;
			}
			// テキスト送り可能なら送る
			else if( m_messageText.isActive )
			{
				// Touching the screen advances or finishes the current text page. The MESSAGE,
				// PAUSE_MESSAGE and MANUAL_MESSAGE cases then poll isEnd to move on.
				m_messageText.UpdateEvent( TouchControl.IsTouch() );
			}

			// Each case polls one exit condition per frame and calls the matching Next* method,
			// which sets the next state. A state therefore lasts at least one frame.
			switch( m_tutorialState )
			{
			// メッセージ表示
			case TutorialState.MESSAGE:
				// After the last page of a lesson's intro text, the lesson's demo notes start. At
				// index 6 (AsteriskNoteMessage, which has no notes) the live ends instead.
				if( m_messageText.isEnd )
				{
					// 最後のメッセージならライブ終了
					if( m_tutorialIndex == 6 )
					{
						// ライブ終了
						LiveExit();
					}
					// 練習ノーツ移動
					else
					{
						// 練習ノーツ移動
						NextTutorialMoveNote();
					}
				}
				break;

			// ノーツ移動中
			case TutorialState.MOVE_NOTE:
				// Moves the demo forward and, after 1.75 s, freezes it with the notes still on
				// their way, because PAUSE_MESSAGE does not call IsTutorialLiveEnd.
				if( this.IsTutorialLiveEnd() )
				{
					// ポーズメッセージ
					NextTutorialPauseMessage();
				}
				break;

			// ポーズメッセージ表示中
			case TutorialState.PAUSE_MESSAGE:
				if( m_messageText.isEnd )
				{
					// オート解説開始
					NextTutorialAuto();
				}
				break;

			// オート解説中
			case TutorialState.AUTO:
				// Auto play resumes from the paused m_time, which is not reset, and ends 1.5 s
				// after the last note's end. For a tap at 2.5 s that is 4.0 s, and for a long note
				// ending at 4.5 s it is 6.0 s.
				if( this.IsTutorialLiveEnd() )
				{
					// ノート練習開始
					NextTutorialManualMessage();
				}
				break;

			// マニュアルメッセージ表示中
			case TutorialState.MANUAL_MESSAGE:
				// Blinks the part of the HUD that the current page talks about, and does so each
				// frame while the text is shown.
				this.EventTutorialManualMessage();
				if( m_messageText.isEnd )
				{
					// マニュアル解説開始
					NextTutorialManual();
				}
				break;

			// マニュアル解説中
			case TutorialState.MANUAL:
				// When the practice notes have finished, the run is graded. The lesson moves on
				// only after two clean runs. Any other run regenerates new random notes.
				if( this.IsTutorialLiveEnd() )
				{
					// 全部BAD以下かを調べる
					bool f = true;
					// A run counts as clean only if no note has BAD or MISS at either its start or
					// its end judgement. For example, a long note that starts GOOD and ends MISS
					// fails the run.
					foreach( RhythmData rhythm in LiveCommon.rhythm )
					{
						if( rhythm.m_startJudge == Evaluation.BAD || rhythm.m_startJudge == Evaluation.MISS ||
							rhythm.m_endJudge == Evaluation.BAD || rhythm.m_endJudge == Evaluation.MISS )
						{
							f = false;
							break;
						}
					}

					// 全部BAD以下じゃなかったら
					if( f )
					{
						// m_tutorialCount is reset to 0 in NextTutorialManualMessage and is not
						// reset by a failed run. The two clean runs therefore need not be in a
						// row.
						m_tutorialCount++;
						if( 2 <= m_tutorialCount )
						{
							// 次のメッセージに行く
							NextTutorialMessage( );
							break;
						}
					}

					// 練習ノーツ移動
					NextTutorialManual( );
				}
				break;
			}
		}

		/// <summary>
		/// 練習メッセージに遷移
		/// </summary>
		private void NextTutorialMessage()
		{
			// メッセージ表示中
			m_tutorialState = TutorialState.MESSAGE;
			// The index is incremented before the switch, so each call moves to the next lesson.
			// Once it passes AsteriskNoteMessage, the default branch ends the live.
			m_tutorialIndex++;

			List<string> msgList = new List<string>();
			switch( m_tutorialIndex )
			{
			// タップノート
			case (int)TutorialIndex.TapNote:
				msgList.Add( "ライブが始まるとキャラクターボタンに向かって\nノートが流れてきます。" );
				Unity.StartCoroutine( Unload() );
				break;
			
			// ロングノート
			case (int)TutorialIndex.LongNote:
				msgList.Add( "続いてロングノートの説明を行います。" );
				break;
			
			// 同時ノート
			case (int)TutorialIndex.SimNote:
				msgList.Add( "続いて同時ノートの説明を行います。" );
				break;
			
			// 同時ロングノート
			case (int)TutorialIndex.SimLongNote:
				msgList.Add( "続いて同時ロングノートの説明を行います。" );
				break;
			
			// スライドノート
			case (int)TutorialIndex.SlideNote:
				msgList.Add( "続いてスライドノートの説明を行います。" );
				break;
			
			// アスタノート
			case (int)TutorialIndex.AsteriskNote:
				msgList.Add( "最後にアスタノートの説明を行います。" );
				break;

			// アスタノートメッセージ
			case (int)TutorialIndex.AsteriskNoteMessage:
				// Keeps the asterisk gauge blinking while the message explains the three-note
				// rule.
				LiveCommon.ShowBlinkAsterisk( true );
				msgList.Add( "アスタノートを3つタイミングよくタップすると\nアスタゲージが消え、スコア効率が上昇する\nアスタリスクモードに突入します。" );
				break;

			// Returns without touching m_messageText, so no text list is shown after LiveExit.
			default:
				// ライブ終了
				LiveExit();
				return;
			}

			// 練習メッセージ表示
			m_messageText.SetTextList( msgList.ToArray() );
			m_messageText.ActiveControl( true );
		}

		/// <summary>
		/// 練習ノーツ移動に遷移
		/// </summary>
		private void NextTutorialMoveNote()
		{
			// ノーツ移動中
			m_tutorialState = TutorialState.MOVE_NOTE;

			// Auto mode stays on through the PAUSE_MESSAGE and AUTO states and is turned off only
			// by NextTutorialManual, so the game plays the demo notes itself.
			LiveCommon.isAutoMode = true;

			// テキスト非表示
			m_messageText.ActiveControl( false );

			// 時間リセット
			m_time = 0.0;

			RhythmData[] rhythmList = null;
			// Demo charts are fixed. Single notes use the middle lane (GetMemberDiff() + 1) at 2.5
			// s, long and slide notes last until 4.5 s, and paired notes use the outer lanes +0
			// and +2.
			switch( m_tutorialIndex )
			{
			// タップノート
			case (int)TutorialIndex.TapNote:
				rhythmList = new RhythmData[1];
				{
					RhythmData rhythm = new RhythmData( );
					// Equal start and end times with the same lane on both ends make a plain tap
					// note.
					rhythm.m_line1 = rhythm.m_line2 = LiveCommon.GetMemberDiff() + 1;
					rhythm.m_startTime = rhythm.m_endTime = 2.5;
					rhythmList[0] = rhythm;
					LiveCommon.SetRhythm( rhythmList );
				}
				break;
			
			// ロングノート
			case (int)TutorialIndex.LongNote:
				rhythmList = new RhythmData[1];
				{
					RhythmData rhythm = new RhythmData();
					rhythm.m_isLongNote = true;
					rhythm.m_line1 = rhythm.m_line2 = LiveCommon.GetMemberDiff() + 1;
					rhythm.m_startTime = 2.5;
					rhythm.m_endTime = 4.5;
					rhythmList[0] = rhythm;
					LiveCommon.SetRhythm( rhythmList );
				}
				break;
			
			// 同時ノート
			case (int)TutorialIndex.SimNote:
				rhythmList = new RhythmData[2];
				rhythmList[0] = new RhythmData();
				rhythmList[0].m_index = 0;
				rhythmList[1] = new RhythmData();
				rhythmList[1].m_index = 1;
				// The two notes of a simultaneous pair point at each other through m_linkLine1.
				// Index 0 links to 1, and index 1's zero-filled array links to 0.
				rhythmList[0].m_linkLine1 = new int[]{ 1, 0 };
				rhythmList[1].m_linkLine1 = new int[ 2 ];
				// This chart uses the left and right of the three lanes from GetMemberDiff(), so
				// the two taps never share a lane.
				rhythmList[0].m_line1 = rhythmList[0].m_line2 = LiveCommon.GetMemberDiff();
				rhythmList[1].m_line1 = rhythmList[1].m_line2 = LiveCommon.GetMemberDiff() + 2;
				rhythmList[0].m_startTime = rhythmList[0].m_endTime
										  = rhythmList[1].m_startTime = rhythmList[1].m_endTime = 2.5;
				LiveCommon.SetRhythm( rhythmList );
				break;

			// 同時ロングノート
			case (int)TutorialIndex.SimLongNote:
				rhythmList = new RhythmData[2];
				rhythmList[0] = new RhythmData();
				rhythmList[0].m_index = 0;
				rhythmList[0].m_isLongNote = true;
				rhythmList[1] = new RhythmData();
				rhythmList[1].m_index = 1;
				rhythmList[1].m_isLongNote = true;
				rhythmList[0].m_linkLine1 = new int[]{ 1, 0 };
				rhythmList[1].m_linkLine1 = new int[ 2 ];
				rhythmList[0].m_linkLine2 = new int[]{ 1, 1 };
				rhythmList[1].m_linkLine2 = new int[]{ 0, 1 };
				rhythmList[0].m_line1 = rhythmList[0].m_line2 = LiveCommon.GetMemberDiff();
				rhythmList[1].m_line1 = rhythmList[1].m_line2 = LiveCommon.GetMemberDiff() + 2;
				rhythmList[0].m_startTime = rhythmList[1].m_startTime = 2.5;
				rhythmList[0].m_endTime = rhythmList[1].m_endTime = 4.5;
				LiveCommon.SetRhythm( rhythmList );
				break;
			
			// スライドノート
			case (int)TutorialIndex.SlideNote:
				rhythmList = new RhythmData[1];
				RhythmData slideData = new RhythmData();
				slideData.m_isLongNote = true;
				slideData.m_line1 = LiveCommon.GetMemberDiff() + 1;
				slideData.m_line2 = LiveCommon.GetMemberDiff() + 2;
				slideData.m_startTime = 2.5;
				slideData.m_endTime = 4.5;
				rhythmList[0] = slideData;
				LiveCommon.SetRhythm( rhythmList );
				break;

			// アスタノート
			case (int)TutorialIndex.AsteriskNote:
				rhythmList = new RhythmData[1];
				{
					RhythmData rhythm = new RhythmData( );
					rhythm.m_isStartAsteriskNote = true;
					rhythm.m_line1 = rhythm.m_line2 = LiveCommon.GetMemberDiff() + 1;
					rhythm.m_startTime = rhythm.m_endTime = 2.5;
					rhythmList[0] = rhythm;
				}
				break;

			default:
				NextTutorialManualMessage( );
				return;
			}
			// Lessons with no demo chart leave through the default branch before this line. This
			// line hands over each chart built above, including the asterisk one, which is not
			// handed over inside its case.
			LiveCommon.SetRhythm( rhythmList );
		}

		/// <summary>
		/// ノーツ移動ポーズメッセージに遷移
		/// </summary>
		private void NextTutorialPauseMessage()
		{
			// ポーズメッセージ表示中
			m_tutorialState = TutorialState.PAUSE_MESSAGE;

			List<string> msgList = new List<string>();
			// AsteriskNote and any later index show no pause text and go straight to auto play.
			switch( m_tutorialIndex )
			{
			// タップノート
			case (int)TutorialIndex.TapNote:
				msgList.Add( "ノートがキャラクターボタンと重なった時に\nタイミング良くキャラクターボタンを\nタップしましょう！" );
				Unity.StartCoroutine( Unload() );
				break;
			
			// ロングノート
			case (int)TutorialIndex.LongNote:
				msgList.Add( "ノートがキャラクターボタンと重なった時に\nタイミング良くキャラクターボタンをタッチ！\nノートの終わりで指をはなしましょう！" );
				break;
			
			// 同時ノート
			case (int)TutorialIndex.SimNote:
				msgList.Add( "ノートがキャラクターボタンと重なった時\nふたつのノートを同時にタップしましょう。" );
				break;
			
			// 同時ロングノート
			case (int)TutorialIndex.SimLongNote:
				msgList.Add( "ノートがキャラクターボタンと重なった時に\nタイミング良くキャラクターボタンを同時にタッチ！\nノートの終わりで指をはなしましょう！" );
				break;
			
			// スライドノート
			case (int)TutorialIndex.SlideNote:
				msgList.Add( "ノートがキャラクターボタンと重なった時に\nタイミング良くキャラクターボタンをタッチ！\nノートの動きに合わせて、指を動かしましょう！" );
				break;
			
			// アスタノート
			case (int)TutorialIndex.AsteriskNote:
				this.NextTutorialAuto( );
				return;

			default:
				this.NextTutorialAuto( );
				return;
			}

			// 練習メッセージ表示
			m_messageText.SetTextList( msgList.ToArray() );
			m_messageText.ActiveControl( true );
		}

		/// <summary>
		/// オート解説に遷移
		/// </summary>
		private void NextTutorialAuto()
		{
			// オート解説中
			m_tutorialState = TutorialState.AUTO;

			// テキスト非表示
			m_messageText.ActiveControl( false );

			// Every lesson index keeps AUTO so that EventTutorial waits for the demo to finish.
			// Only an index past AsteriskNote jumps straight to practice.
			switch( m_tutorialIndex )
			{
			// タップノート
			case (int)TutorialIndex.TapNote:
			// ロングノート
			case (int)TutorialIndex.LongNote:
			// 同時ノート
			case (int)TutorialIndex.SimNote:
			// 同時ロングノート
			case (int)TutorialIndex.SimLongNote:
			// スライドノート
			case (int)TutorialIndex.SlideNote:
			// アスタノート
			case (int)TutorialIndex.AsteriskNote:
				break;

			default:
				this.NextTutorialManual( );
				break;
			}
		}

		/// <summary>
		/// ノート練習メッセージに遷移
		/// </summary>
		private void NextTutorialManualMessage()
		{
			// マニュアルメッセージ表示中
			m_tutorialState = TutorialState.MANUAL_MESSAGE;

			List<string> msgList = new List<string>();
			// TapNote gets the long score and stamina explanation, AsteriskNote gets the asterisk
			// explanation, and the other lessons only get the prompt to practise.
			switch( m_tutorialIndex )
			{
			// タップノート
			case (int)TutorialIndex.TapNote:
			{
				msgList.Add("ノートをタイミングよくタップすることで\nSCOREを獲得できます。\nSCOREを獲得することでSCOREゲージが溜まっていきます。");
				msgList.Add("ノートをタップできなかったり、タイミングを外して\nしまうとスタミナが減っていきます。スタミナが0に\nなるとライブ失敗となってしまうので気を付けましょう。");
				msgList.Add("それでは練習してみましょう。");
			}
			break;
			
			// ロングノート
			case (int)TutorialIndex.LongNote:
			// 同時ノート
			case (int)TutorialIndex.SimNote:
			// 同時ロングノート
			case (int)TutorialIndex.SimLongNote:
			// スライドノート
			case (int)TutorialIndex.SlideNote:
			{
				msgList.Add("それでは練習してみましょう。");
			}
			break;
			
			// アスタノート
			case (int)TutorialIndex.AsteriskNote:
			{
				msgList.Add("アスタノートはライブ中に3つ出現し、\nタイミングよくタップすることで\nアスタゲージが点灯します。");
				msgList.Add("それでは練習してみましょう。");
			}
			break;

			default:
				this.NextTutorialManual( );
				return;
			}
			// Starts a new lesson's count of clean practice runs. The default branch returns above
			// this line, so the reset is skipped there.
			m_tutorialCount = 0;

			// 練習メッセージ表示
			m_messageText.SetTextList( msgList.ToArray() );
			m_messageText.ActiveControl( true );
		}

		/// <summary>
		/// チュートリアルのマニュアルメッセージ表示中
		/// </summary>
		private void EventTutorialManualMessage()
		{
			switch( m_tutorialIndex )
			{
			// タップノート
			case (int)TutorialIndex.TapNote:
				// NowPage is 0-based and follows the three TapNote pages: the score gauge blinks
				// on page 0, stamina blinks on page 1, and neither blinks on the closing prompt.
				if( m_messageText.NowPage == 0 )
				{
					LiveCommon.ShowBlinkRank( true );
					LiveCommon.ShowBlinkHP( false );
				}
				else if( m_messageText.NowPage == 1 )
				{
					LiveCommon.ShowBlinkRank( false );
					LiveCommon.ShowBlinkHP( true );
				}
				else
				{
					LiveCommon.ShowBlinkRank( false );
					LiveCommon.ShowBlinkHP( false );
				}
				break;

			case (int)TutorialIndex.AsteriskNote:
				// The asterisk gauge blinks only on the first AsteriskNote page, and the blink is
				// turned off once the reader advances.
				if( m_messageText.NowPage == 0 )
				{
					LiveCommon.ShowBlinkAsterisk( true );
				}
				else
				{
					LiveCommon.ShowBlinkAsterisk( false );
				}
				break;

			}
		}

		/// <summary>
		/// マニュアル解説に遷移
		/// </summary>
		private void NextTutorialManual()
		{
			// マニュアル解説中
			m_tutorialState = TutorialState.MANUAL;

			// テキスト非表示
			m_messageText.ActiveControl( false );

			// オート解除
			LiveCommon.isAutoMode = false;

			// 時間リセット
			m_time = 0.0;

			RhythmData[] rhythmList = null;
			// Practice charts mirror the demo charts but pick lanes at random. Times follow
			// 2.5·(i+1), with long notes gaining a further 2 s per earlier note, so each one-note
			// (or one-pair) list lands at 2.5 s and ends at 4.5 s when it is long.
			switch( m_tutorialIndex )
			{
			// タップノート
			case (int)TutorialIndex.TapNote:
			{
				rhythmList = new RhythmData[1];
				for( int i = 0; i < rhythmList.Length; i++ )
				{
					RhythmData rhythm = new RhythmData();
					// The int overload of Random.Range excludes its maximum, so the offset is 0, 1
					// or 2, which is one of the three lanes used by the demos.
					rhythm.m_line1 = rhythm.m_line2 = LiveCommon.GetMemberDiff() + UnityEngine.Random.Range( 0, 3 );
					rhythm.m_startTime = rhythm.m_endTime = 2.5f * (i + 1);
					rhythmList[i] = rhythm;
				}
			}
			break;
			
			// ロングノート
			case (int)TutorialIndex.LongNote:
			{
				int space = 2;
				rhythmList = new RhythmData[1];
				for( int i = 0; i < rhythmList.Length; i++ )
				{
					RhythmData rhythm = new RhythmData();
					rhythm.m_isLongNote = true;
					rhythm.m_line1 = rhythm.m_line2 = LiveCommon.GetMemberDiff() + UnityEngine.Random.Range( 0, 3 );
					// For i = 0 this gives a start of 2.5 and an end of 4.5. A second note would
					// start at 2.5·2 + 2 = 7.0, after the first has ended.
					float time = 2.5f * (i + 1) + space * i;
					rhythm.m_startTime = time;
					rhythm.m_endTime = time + space;
					rhythmList[i] = rhythm;
				}
			}
			break;
			
			// 同時ノート
			case (int)TutorialIndex.SimNote:
			{
				rhythmList = new RhythmData[2];
				int rhythmIndex = 0;
				for( int i = 0; i < rhythmList.Length / 2; i++ )
				{
					int[] randomLine = new int[2];
					// Both entries start at 0 and so are equal, which forces at least one draw.
					// The loop repeats until the two lanes differ, for example 2 and 0.
					while( randomLine[0] == randomLine[1] )
					{
						randomLine[0] = UnityEngine.Random.Range( 0, 3 );
						randomLine[1] = UnityEngine.Random.Range( 0, 3 );
					}

					rhythmList[rhythmIndex] = new RhythmData();
					rhythmList[rhythmIndex].m_index = rhythmIndex;
					// The first note of the pair links forward to rhythmIndex + 1 and the second
					// links back to rhythmIndex − 1, so each pair references only itself.
					rhythmList[rhythmIndex].m_linkLine1 = new int[]{ rhythmIndex + 1, 0 };
					rhythmList[rhythmIndex].m_line1 = rhythmList[rhythmIndex].m_line2 = LiveCommon.GetMemberDiff() + randomLine[0];
					rhythmIndex++;
					rhythmList[rhythmIndex] = new RhythmData();
					rhythmList[rhythmIndex].m_index = rhythmIndex;
					rhythmList[rhythmIndex].m_linkLine1 = new int[]{ rhythmIndex - 1, 0 };
					rhythmList[rhythmIndex].m_line1 = rhythmList[rhythmIndex].m_line2 = LiveCommon.GetMemberDiff() + randomLine[1];
					rhythmList[rhythmIndex - 1].m_startTime = rhythmList[rhythmIndex - 1].m_endTime
															= rhythmList[rhythmIndex].m_startTime = rhythmList[rhythmIndex].m_endTime = 2.5f * (i + 1);
					rhythmIndex++;
				}
			}
			break;
			
			// 同時ロングノート
			case (int)TutorialIndex.SimLongNote:
			{
				int space = 2;
				rhythmList = new RhythmData[2];
				int rhythmIndex = 0;
				for( int i = 0; i < rhythmList.Length / 2; i++ )
				{
					int[] randomLine = new int[2];
					while( randomLine[0] == randomLine[1] )
					{
						randomLine[0] = UnityEngine.Random.Range( 0, 3 );
						randomLine[1] = UnityEngine.Random.Range( 0, 3 );
					}

					rhythmList[rhythmIndex] = new RhythmData();
					rhythmList[rhythmIndex].m_index = rhythmIndex;
					rhythmList[rhythmIndex].m_isLongNote = true;
					rhythmList[rhythmIndex].m_linkLine1 = new int[]{ rhythmIndex + 1, 0 };
					rhythmList[rhythmIndex].m_linkLine2 = new int[]{ rhythmIndex + 1, 1 };
					rhythmList[rhythmIndex].m_line1 = rhythmList[rhythmIndex].m_line2 = LiveCommon.GetMemberDiff() + randomLine[0];
					rhythmIndex++;
					rhythmList[rhythmIndex] = new RhythmData();
					rhythmList[rhythmIndex].m_index = rhythmIndex;
					rhythmList[rhythmIndex].m_isLongNote = true;
					rhythmList[rhythmIndex].m_linkLine1 = new int[]{ rhythmIndex - 1, 0 };
					rhythmList[rhythmIndex].m_linkLine2 = new int[]{ rhythmIndex - 1, 1 };
					rhythmList[rhythmIndex].m_line1 = rhythmList[rhythmIndex].m_line2 = LiveCommon.GetMemberDiff() + randomLine[1];
					// Both notes of the pair share the same start and end, so they are pressed and
					// released together. m_linkLine2 connects their end points.
					float time = 2.5f * (i + 1) + space * i;
					rhythmList[rhythmIndex - 1].m_startTime = rhythmList[rhythmIndex].m_startTime = time;
					rhythmList[rhythmIndex - 1].m_endTime = rhythmList[rhythmIndex].m_endTime = time + space;
					rhythmIndex++;
				}
			}
			break;
			
			// スライドノート
			case (int)TutorialIndex.SlideNote:
			{
				int space = 2;
				rhythmList = new RhythmData[1];
				for( int i = 0; i < rhythmList.Length; i++ )
				{
					// Drawing two different lanes guarantees that the slide moves sideways, from
					// line1 at the start to line2 at the end.
					int[] randomLine = new int[2];
					while( randomLine[0] == randomLine[1] )
					{
						randomLine[0] = UnityEngine.Random.Range( 0, 3 );
						randomLine[1] = UnityEngine.Random.Range( 0, 3 );
					}

					RhythmData slideData = new RhythmData();
					slideData.m_isLongNote = true;
					slideData.m_line1 = LiveCommon.GetMemberDiff() + randomLine[0];
					slideData.m_line2 = LiveCommon.GetMemberDiff() + randomLine[1];
					float time = 2.5f * (i + 1) + space * i;
					slideData.m_startTime = time;
					slideData.m_endTime = time + space;
					rhythmList[i] = slideData;
				}
			}
			break;

			// アスタノート
			case (int)TutorialIndex.AsteriskNote:
			{
				rhythmList = new RhythmData[1];
				for( int i = 0; i < rhythmList.Length; i++ )
				{
					RhythmData rhythm = new RhythmData();
					rhythm.m_isStartAsteriskNote = true;
					rhythm.m_line1 = rhythm.m_line2 = LiveCommon.GetMemberDiff() + UnityEngine.Random.Range( 0, 3 );
					rhythm.m_startTime = rhythm.m_endTime = 2.5f * (i + 1);
					rhythmList[i] = rhythm;
				}
			}
			break;

			// This branch is reached only when the index has no practice chart, so the next
			// lesson's message begins.
			default:
				this.NextTutorialMessage( );
				return;
			}
			LiveCommon.SetRhythm( rhythmList );
		}

		/// <summary>
		/// チュートリアルのライブ終了か
		/// </summary>
		/// <returns></returns>
		private bool IsTutorialLiveEnd()
		{
			// 時間を更新
			m_time += Time.deltaTime;

			// ライブ更新
			this.UpdateLive();

			// The demo freezes at a fixed 1.75 s, before the first note's 2.5 s hit time, so the
			// pause text appears while the note is still approaching.
			if( m_tutorialState == TutorialState.MOVE_NOTE )
			{
				// m_time is a double that grows by Time.deltaTime each call, so the threshold is
				// crossed on the first frame at or past 1.75 s.
				return ( 1.75 <= m_time );
			}

			// Uses the last entry of LiveCommon.rhythm as the end of the chart. The lists built
			// here have their latest note last, so this waits 1.5 s after the final note.
			return ( ( LiveCommon.rhythm[LiveCommon.rhythm.Length - 1].m_endTime + 1.5 <= m_time ) );
		}

		//----------------------------------------
		// ライブセレクトシーンに戻る処理
		private void BackLiveSelectScene()
		{
			// With a tutorial, full-tutorial or appreciation play mode, NextScene may replace this
			// destination.
			NextScene( SceneList.LIVE_SELECT );
			return;
		}

		/// <summary>
		/// ポーズ
		/// </summary>
		void PauseControl( bool InputPause )
		{
			// プレイヤーポーズ
			this.player.Pause( InputPause );
			// コライダーコントロール
			this.SetColliderControl(!InputPause);
			return;
		}

		/// <summary>
		/// ライブ終了
		/// </summary>
		public void LiveExit()
		{
			// 調整モードなら
			if( Live.LiveCommon.livePlayMode == Live.PlayMode.Adjustment )
			{
				// 調整用確認ウィンドウ
				if( m_adjustmentConfirmWindow != null )
				{
					// The first call in Adjustment mode creates the window. Each later call
					// updates it and acts on at most one button.
					m_adjustmentConfirmWindow.Update();

					// While the slider is being dragged, the buttons are ignored for that call.
					if( m_adjustmentConfirmWindow.IsTapSlider() )
						return;

					// OK
					if( m_adjustmentConfirmWindow.IsTapOKButton() )
					{
						// タップSE
						PlayTapSE( );

						// セーブ
						SaveAdjustment();

						// ホームへ
						NextScene( SceneList.HOME );

					}
					// 中断
					else if( m_adjustmentConfirmWindow.IsTapCancelButton() )
					{
						// キャンセルSE
						SoundControl.PlaySE( SoundControl.LiveSE.Cancel );

						// ホームへ
						NextScene( SceneList.HOME );
					}
					// もう一回
					else if( m_adjustmentConfirmWindow.IsTapReadjustmentButton() )
					{
						// タップSE
						PlayTapSE( );

						// 調整リセット
						m_time = 0.0d;
						// Clearing the timing samples and the end time, and reloading the chart,
						// lets OnAdjustment collect four new taps from the start.
						m_adjustmentTime = 0.0f;
						m_adjustmentList.Clear();
						LoadBmseAdjustment();

						// 音楽再度再生
						SoundControl.PlayBgm();

						// 確認ウィンドウ破棄
						m_adjustmentConfirmWindow.Dispose();
						m_adjustmentConfirmWindow = null;
					}
				}
				else
				{
					// 調整値リセット
					LiveCommon.ResetAdjustment();

					// 確認ウィンドウ作成
					m_adjustmentConfirmWindow = new AdjustmentConfirmWindow( Unity.FontRegular, CalcAdjustment() );
				}
			}
			else
			{
				// リザルトへ
				NextScene( SceneList.LIVE_RESULT );
			}
		}

		/// <summary>
		/// 次のシーンに遷移
		/// </summary>
		/// <param name="scene"></param>
		private void NextScene( SceneList scene )
		{
			// The play modes named below force the destination, so a tutorial always returns to
			// the story scene whatever the caller asked for, and Appreciation always returns to
			// live select.
			m_GameSceneManager.SetLivePlay( false );

			switch( LiveCommon.livePlayMode )
			{
			case PlayMode.Tutorial:
				// オート解除
				LiveCommon.isAutoMode = false;

				// ストーリーへ
				scene = SceneList.STORY_SECOND;
				break;
			case PlayMode.TutorialFull:
				scene = SceneList.STORY_THIRD;
				break;
			case PlayMode.Appreciation:
				scene = SceneList.LIVE_SELECT;
				break;
			}

			// The overlay canvas, scene root and UI set are brought back before the next scene is
			// built.
			Project.Unity.Scene.Canvas.Overlay.ActiveControl( true );
			Unity.SceneRoot.ActiveControl( true );
			m_GameSceneManager.CreateUISet();
			Enabled( true );

			CGameScene nextScene = null;
			switch( scene )
			{
			case SceneList.TITLE:
				nextScene = new Scene.S1011( m_GameSceneManager );
				break;

			case SceneList.LIVE_RESULT:
			{
				// リザルト情報作成
				LiveScore score = LiveCommon.score;
				// Judgement counts are passed in the order perfect, good, bad, miss.
				int[] notesCounts = new int[]{ score.perfectCount, score.goodCount, score.badCount, score.missCount };

				// The result is stored on GameData.inst before the result scene is built, and the
				// result scene receives only the guest.
				GameData.inst.m_userLiveResult = new UserLiveResult( m_musicID, m_difficulty, m_GameData.m_userUnitList[m_unitIndex],
																  score.score, LiveCommon.maxComboNumber, LiveCommon.fullComboNum, notesCounts );
				nextScene = new Scene.S1521( m_GameSceneManager, m_userMusicGuest );
				break;
			}

			case SceneList.LIVE_SELECT:
				nextScene = new Scene.S1501( m_GameSceneManager, null );
				break;

			case SceneList.STORY_SECOND:
				nextScene = new Scene.S1221( m_GameSceneManager, 2 );
				break;

			case SceneList.STORY_THIRD:
				nextScene = new Scene.S1221( m_GameSceneManager, 3 );
				break;

			case SceneList.HOME:
				nextScene = new Scene.S1101( m_GameSceneManager );
				break;
			}

			// 切り替え
			m_GameSceneManager.BeginTransition( nextScene, ESceneTransitionType.FADEOUTIN );
		}

		/// <summary>
		/// ライブコンティニューイベント
		/// </summary>
		private void EventLiveContinue()
		{
			// With no dialog open, the method polls the continue request once per call and opens
			// at most one dialog for an error, reboot or cancel outcome.
			if( m_messageWindow == null )
			{
				// 成功したら次に進む
				if( m_liveContinue.isSuccess )
				{
					// Clearing m_liveContinue and resetting HP happen before the countdown is
					// created, so the restarted live begins with restored stamina.
					m_liveContinue = null;

					// HP回復
					LiveCommon.ResetHP( );

					// ゲームオーバーウィンドウ破棄
					if( m_gameOverWindow != null )
					{
						m_gameOverWindow.Dispose();
						m_gameOverWindow = null;
					}

					// リスタートカウントダウン
					m_restaratCountDown = new LiveRestartCountDown( );
					// The countdown is created inactive here.
					m_restaratCountDown.ActiveControl( false );
					return;
				}
				// エラーの場合
				else if( m_liveContinue.isError )
				{
					// 通信エラーのアラートを表示し、「リトライ」なら通信再度実行。
					m_messageWindow = new LiveMessageWindow( Unity.FontRegular, LiveMessageWindow.MessageWindowType.YES_NO );
					// In the error dialog, the positive button retries the request and the
					// negative button returns to the title.
					string errorMsg = ReplaceLine( m_liveContinue.getDispErrorMessage() );
					m_messageWindow.SetMessage( errorMsg );
					m_messageWindow.SetTitle( "エラー" );
					m_messageWindow.SetPositiveButtonTitle( "リトライ" );
					m_messageWindow.SetNegativeButtonTitle( "再起動" );
				}
				// リブート
				else if( m_liveContinue.isReboot )
				{
					// レスポンスに基づいて再起動する。
					m_messageWindow = new LiveMessageWindow( Unity.FontRegular, LiveMessageWindow.MessageWindowType.OK );
					string rebootMsg = ReplaceLine( m_liveContinue.getDispErrorMessage() );
					m_messageWindow.SetMessage( rebootMsg );
					m_messageWindow.SetTitle( "エラー" );
					m_messageWindow.SetPositiveButtonTitle( "再起動" );
				}
				// 通信キャンセル
				else if( m_liveContinue.isCancel )
				{
					// レスポンスに基づいてコンテニューさせずゲームオーバー
					m_messageWindow = new LiveMessageWindow( Unity.FontRegular, LiveMessageWindow.MessageWindowType.OK );
					string cancelMsg = ReplaceLine( m_liveContinue.getDispErrorMessage() );
					m_messageWindow.SetMessage( cancelMsg );
					m_messageWindow.SetTitle( "エラー" );
				}
			}
			// 決定かキャンセル
			else
			{
				// The action after a positive tap depends on which outcome opened the dialog:
				// error retries, reboot goes to the title, and cancel re-shows the game-over
				// window.
				if( m_messageWindow.IsTapPositiveButton() )
				{
					PlayTapSE( );
					m_messageWindow.Dispose();
					m_messageWindow = null;

					// The dialog is already disposed and set to null, so the next call polls the
					// retried request again.
					if( m_liveContinue.isError )
						m_liveContinue.Retry();
					else if( m_liveContinue.isReboot )
						NextScene( SceneList.TITLE );
					else if( m_liveContinue.isCancel )
					{
						m_liveContinue = null;
						m_gameOverWindow.ActiveControl( true );
					}
				}
				// 再起動
				else if( m_messageWindow.IsTapNegativeButton() )
				{
					// キャンセルSE
					SoundControl.PlaySE( SoundControl.LiveSE.Cancel );

					m_messageWindow.Dispose();
					m_messageWindow = null;

					NextScene( SceneList.TITLE );
				}
			}

			return;
		}

		/// <summary>
		/// 改行を整形
		/// </summary>
		/// <returns></returns>
		private string ReplaceLine( string msg )
		{
			// Turns the three HTML line-break spellings in the server's error text into newlines
			// for the window. Replacing "<br />" before "<br/>" and "<br>" keeps each tag whole.
			string newline = m_liveContinue.getDispErrorMessage().Replace("<br />", "\n").Replace("<br/>", "\n").Replace("<br>", "\n");
			return newline;
		}

		/// <summary>
		/// アスタリスクモード開始終了通知
		/// </summary>
		/// <param name="isStarted">開始したなら true。終了したなら false。</param>
		public void OnAsteriskMode(bool isStarted)
		{
			// 2Dモードかプレイヤーがnullなら何もしない
			if( is2DMode || player == null )
				return;

			// Plays the on or off effect on the 3D player. The null and 2D checks above cover the
			// case where no player exists.
			if( isStarted )
			{
				// アスタリスクモード開始
				player.effectCall(LivePlayer.EffectType.EffectAsterModeOn, 0);
			}
			else
			{
				// アスタリスクモード終了
				player.effectCall(LivePlayer.EffectType.EffectAsterModeOff, 0);
			}
			return;
		}

		/// <summary>
		/// アスタのノーツ達成数を通知
		/// </summary>
		/// <param name="count">アスタ達成数</param>
		public void OnAsteriskCount(int count)
		{
			// 2Dモードかプレイヤーがnullなら何もしない
			if( is2DMode || player == null )
				return;

			player.effectCall(LivePlayer.EffectType.EffectAsterNote, count);
		}


		/// <summary>
		/// コンボが途切れた時の通知
		/// </summary>
		/// <param name="prevCount">途切れる前のコンボ数</param>
		public void OnComboReset( int prevCount )
		{
			// The combo-break voice plays only when the lost combo was at least 100. For example,
			// losing 99 is silent and losing 100 is not.
			if( 100 <= prevCount )
			{
				// コンボ途切れの音声
				SoundControl.PlayMainVoice( SoundControl.MainVoiceType.ComboEnd );
			}
			return;
		}

		/// <summary>
		/// コンボ数の通知
		/// </summary>
		/// <param name="count">コンボ数</param>
		public void OnCombo( int count )
		{
			// コンボ数音声
			if( count == 30 || count == 50 || (count % 100) == 0 )
			{
				// The voice plays at 30, 50 and every multiple of 100, such as 100 or 200. It
				// plays even in 2D mode, because that check comes after it.
				SoundControl.PlayMainVoice( SoundControl.MainVoiceType.Combo );
			}

			// 2Dモードかプレイヤーがnullなら何もしない
			if( is2DMode || player == null )
				return;

			player.effectCall(LivePlayer.EffectType.EffectCombo, count);
			return;
		}

		/// <summary>
		/// Keeps only the latest four tap offsets. When the newest is within 0.1 of each of the
		/// three before it, the adjustment is finished: the end time is set to 1.5 s after now and
		/// the music fades out over the same 1.5 s.
		/// </summary>
		private void OnAdjustment( float adjustment )
		{
			// 値を保持
			m_adjustmentList.Add( adjustment );

			// 4つ以上なければ終了
			if( m_adjustmentList.Count < 4 )
				return;

			// 規定数以上を超えていたら削除
			while( m_adjustmentList.Count > 4 )
			{
				// Drops the oldest samples first, so the list is a sliding window of the four most
				// recent taps.
				m_adjustmentList.RemoveAt(0);
			}

			// 過去のタップと違いすぎたら終了
			for( int i=0; i<m_adjustmentList.Count-1; i++ )
			{
				// Compares the three older entries with the newest one. For example, {0.02, 0.05,
				// 0.04, 0.08} gives differences of 0.06, 0.03 and 0.04, so the adjustment
				// finishes.
				if( Mathf.Abs( (m_adjustmentList[i] - adjustment) ) > 0.1f )
				{
					return;
				}
			}

			// 終了設定
			m_adjustmentTime = Convert.ToSingle(m_time + 1.5);

			// 音楽をフェードアウト
			SoundControl.FadeOutBgm( 1.5f );

		}

		/// <summary>待機SE再生</summary>
		private void PlayWaitSE()
		{
			// 観賞モードだったら何もしない
			if( LiveCommon.livePlayMode == PlayMode.Appreciation )
				return;

			// タッチ中に限定する。
			if( TouchControl.IsTouch() )
			{
				// 再生
				SoundControl.PlayWwaitSE( );
			}
		}

		void OnSkillCutin(LiveSkillData data)
		{
		}

		void FadeUI(float value)
		{
			// Grey scaling applied to LiveCommon's elements and to the stop button. value 1 is
			// full brightness and 0.5 gives (0.5, 0.5, 0.5) with alpha left at 1.
			Color fadeColor = new Color(value, value, value);
			LiveCommon.SetColor(fadeColor);
			if (this.m_stopButton != null)
				this.m_stopButton.SetColor(fadeColor);
		}
	}
} }
