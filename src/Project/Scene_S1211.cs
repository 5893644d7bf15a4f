/*
 * Runs a story-reading scene: it loads a binary story script, then advances it one row at a time,
 * turning each row into changes to the background, character portraits, text, BGM, voice and sound
 * effects. Initialize builds the message window, the menu bar and its buttons, a full-screen black
 * fade sprite and a full-screen tap panel; Update then drives Event each frame while the scene is
 * active and accepting colliders. Event first hands the whole frame, in priority order, to name
 * input, pending server saves, tutorial gacha loads or the gacha animation; then it waits for
 * asset loading and the first fade-in before reading taps. Each advance, whether by tap, auto mode
 * or skip mode, goes through LogUpdate and then ScriptUpdate. Reaching the end of the script calls
 * ScriptEnd, which picks the next scene or tutorial step from the tutorial number given to the
 * constructor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Canvas = Project.Unity.Scene.Canvas;

namespace Project
{
	public partial class Scene : MonoBehaviour
	{
		/// <summary>
		/// S1211 : StoryRead画面
		/// </summary>
		public partial class S1211 : CGameScene
		{
			/// <summary>
			/// Three x, y positions, one per portrait slot in m_character: left at -600, centre at
			/// 0 and right at 600, all at height 80.
			/// </summary>
			private readonly Vector2[] characterPos = new Vector2[]
			{
				new Vector2(-300.0f * 2.0f, 80.0f),
				new Vector2(   0.0f, 80.0f),
				new Vector2( 300.0f * 2.0f, 80.0f),
			};

			/// <summary>
			/// Marks the scenario's story as read as soon as the scene is constructed, before any
			/// of it is shown. Sprites start null and are built in Initialize; only the log list,
			/// the three-slot character array and the two MessageObject text holders exist from
			/// here, which is why onActiveControl and Dispose call m_Sub and m_Main without null
			/// checks.
			/// </summary>
			public S1211( CGameSceneManager GameSceneManager, CStoryScenarioInfo ScenarioInfo, int tutorialNumber = 0 ) : base( GameSceneManager,
			                                                                      null,
																			      SaveStatus_StoryRead.SetupInit() )
			{
				m_ScenarioInfo = ScenarioInfo;
				m_tutorialNumber = tutorialNumber;
				GameData.inst.m_userStoryList.updateReadStory(m_ScenarioInfo.m_story.m_id);

				m_LogDataList = new CStoryLogDataList();
				
				m_Background		= null;
				// Three slots; ChangeCharacterSortingOrder pairs slot i with
				// StoryScript.Column.Character[i].
				m_character			= new CStoryCharacter[ 3 ];
				
				m_MessageWindow		= null;

				m_MenuBase			= null;
				
				m_CloseButton		= null;
				m_AllSkipButton		= null;
				m_SkipButton		= null;
				m_AutoButton		= null;
				m_LogButton			= null;
				m_NoneButton		= null;
				m_UpArrow			= null;
				m_DownArrow			= null;

				m_FadeSprite		= null;				// フェードスプライト
				
				m_PopupWindow		= null;
				m_LogWindow			= null;

				m_Sub				= new MessageObject();					// サブテキスト
				m_Main				= new MessageObject();					// メインテキスト
				
				m_DummyScreen		= null;

				m_Timestamp			= 0;
				// A skip time of 0 lets skip mode advance a row on any frame where TickCount has
				// moved past the last advance's stamp.
				m_SkipTime			= 0;
				
				// Auto mode waits at least this long after its timer starts before advancing; see
				// DoAutoMode.
				m_AutoTime			= 1000;				// ms

				m_VoicePlayer		= null;
				m_SePlayer			= null;
			}

			/// <summary>
			/// Pushes the scene's m_Active field to every sprite and window that currently exists;
			/// members that are still null, as before Initialize or after a window has closed, are
			/// skipped.
			/// </summary>
			public override void onActiveControl( bool InputActive )
			{
				if( m_Background != null ){		m_Background.ActiveControl( m_Active );														}
				if( m_character != null ){
					foreach(var character in m_character){
						if(character != null) {	character.ActiveControl( m_Active );	}
					}
				}

				if( m_MessageWindow != null ){	m_MessageWindow.ActiveControl( m_Active );													}
				if( m_MenuBase != null ){		m_MenuBase.ActiveControl( m_Active );														}

				if( m_CloseButton != null ){	m_CloseButton.ActiveControl( m_Active );													}
				if( m_AllSkipButton != null ){	m_AllSkipButton.ActiveControl( m_Active );													}
				if( m_SkipButton != null ){		m_SkipButton.ActiveControl( m_Active );														}
				if( m_AutoButton != null ){		m_AutoButton.ActiveControl( m_Active );														}
				if( m_LogButton != null ){		m_LogButton.ActiveControl( m_Active );														}
				if( m_NoneButton != null ){		m_NoneButton.ActiveControl( m_Active );														}
				if( m_UpArrow != null ){		m_UpArrow.ActiveControl( m_Active );														}
				if( m_DownArrow != null ){		m_DownArrow.ActiveControl( m_Active );														}

				if( m_FadeSprite != null ){		m_FadeSprite.ActiveControl( m_Active );														}
				
				if( m_PopupWindow != null ){	m_PopupWindow.ActiveControl( m_Active );													}
				if( m_LogWindow != null ){		m_LogWindow.ActiveControl( m_Active );														}
				
				m_Sub.ActiveControl( m_Active );
				m_Main.ActiveControl( m_Active );
				
				if( m_DummyScreen != null ){	m_DummyScreen.ActiveControl( m_Active );													}
				if( m_nameConfirmWindow != null ){		m_nameConfirmWindow.ActiveControl( m_Active );	}
				if( m_nameInputWindow != null ){		m_nameInputWindow.ActiveControl( m_Active );	}
			}
			
			/// <summary>
			/// Applies the m_Collider field through ColliderControlMain.
			/// </summary>
			public override void onColliderControl( bool InputCollider )
			{
				ColliderControlMain( m_Collider );
			}
			
			/// <summary>
			/// Turns tap detection on or off for the buttons, the popup and log windows, the tap
			/// panel and the name windows; the background, portraits, message window, menu base and
			/// fade sprite are left alone. EventNameInput calls it with false while a name save
			/// runs, and EventSaveStatusUserInfo turns it back on.
			/// </summary>
			private void ColliderControlMain( bool Collider )
			{
				if( m_CloseButton != null ){	m_CloseButton.ColliderControl( Collider );													}
				if( m_AllSkipButton != null ){	m_AllSkipButton.ColliderControl( Collider );												}
				if( m_SkipButton != null ){		m_SkipButton.ColliderControl( Collider );													}
				if( m_AutoButton != null ){		m_AutoButton.ColliderControl( Collider );													}
				if( m_LogButton != null ){		m_LogButton.ColliderControl( Collider );													}
				if( m_NoneButton != null ){		m_NoneButton.ColliderControl( Collider );													}
				if( m_UpArrow != null ){		m_UpArrow.ColliderControl( Collider );														}
				if( m_DownArrow != null ){		m_DownArrow.ColliderControl( Collider );													}
				
				if( m_PopupWindow != null ){	m_PopupWindow.ColliderControl( Collider );													}
				if( m_LogWindow != null ){		m_LogWindow.ColliderControl( Collider );													}
				
				if( m_DummyScreen != null ){	m_DummyScreen.ColliderControl( Collider );													}
				if( m_nameConfirmWindow != null ){		m_nameConfirmWindow.ColliderControl( Collider );						}
				if( m_nameInputWindow != null ){		m_nameInputWindow.ColliderControl( Collider );						}
			}

			/// <summary>
			/// Releases each created object and nulls its field, so objects that were never built
			/// are skipped.
			/// </summary>
			public override void Dispose()
			{
				if( m_Background != null ){		m_Background.Dispose( null );		m_Background = null;		}

				if( m_character != null ){		
					for(int index = 0; index < m_character.Length; ++index){
						if(m_character[index] != null) {m_character[index].Dispose( false ); m_character[index] = null; }
					}
					m_character = null; 
				}

				if( m_MessageWindow != null ){	m_MessageWindow.Dispose();	 	m_MessageWindow = null;		}

				if( m_MenuBase != null ){		m_MenuBase.Dispose();		 	m_MenuBase = null;			}

				if( m_CloseButton != null ){	m_CloseButton.Dispose();	 	m_CloseButton = null;		}
				if( m_AllSkipButton != null ){	m_AllSkipButton.Dispose(); 	m_AllSkipButton = null;	}
				if( m_SkipButton != null ){		m_SkipButton.Dispose(); 		m_SkipButton = null;		}
				if( m_AutoButton != null ){		m_AutoButton.Dispose(); 		m_AutoButton = null;		}
				if( m_LogButton != null ){		m_LogButton.Dispose(); 		m_LogButton = null;		}
				if( m_NoneButton != null ){		m_NoneButton.Dispose(); 		m_NoneButton = null;		}
				if( m_UpArrow != null ){		m_UpArrow.Dispose(); 		m_UpArrow = null;			}
				if( m_DownArrow != null ){		m_DownArrow.Dispose(); 		m_DownArrow = null;		}

				if( m_FadeSprite != null ){		m_FadeSprite.Dispose(); 		m_FadeSprite = null;		}
				
				if( m_PopupWindow != null ){	m_PopupWindow.Dispose();    	m_PopupWindow = null;		}
				if( m_LogWindow != null ){		m_LogWindow.Dispose();    	m_LogWindow = null;		}

				m_Sub.Dispose();
				m_Main.Dispose();
				
				if(m_DummyScreen != null){	m_DummyScreen.Dispose(); m_DummyScreen = null; }
								
				// Casting to UnityEngine.Object makes the check use Unity's overloaded equality,
				// which also treats a destroyed player as null.
				if((UnityEngine.Object)m_VoicePlayer != null){m_VoicePlayer.Dispose(); m_VoicePlayer = null;}
				if((UnityEngine.Object)m_SePlayer != null){m_SePlayer.Dispose(); m_SePlayer = null;}

				if(m_nameConfirmWindow != null){	m_nameConfirmWindow.Dispose(); m_nameConfirmWindow = null; }
				if(m_nameInputWindow != null){	m_nameInputWindow.Dispose(); m_nameInputWindow = null; }
				
				// The CStoryCharacter cache is cleared only after every portrait slot has been
				// disposed.
				CStoryCharacter.ClearCache();
			}
			
			/// <summary>
			/// 初期化
			/// </summary>
			public override void Initialize()
			{
				//--- メッセージ
				m_MessageWindow			= new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1200, "story_img_text_base" ),						// 部品GameObject
													  "MessageWindow",																				// GameObject名
													  Canvas.Layer1,																				// レイヤー
													  Anchor.BottomLeft,																			// アンカー
													  new Vector2( 960.0f,-194.0f ),																// 位置
													  92,																							// ソーティングオーダー
													  1.0f );																						// アルファ
				// With a bottom-left anchor, x 960 is the middle of the 1920-wide slice. Sorting
				// orders rise from 92 for this window to 93 for the menu base and 94 for its
				// buttons, so the buttons draw over the bar and the bar draws over the text
				// window.
				m_MessageWindow.Set9Slice( new Vector2( 1920.0f, 294.0f ) );
				
				//--- メニューバー
				m_MenuBase				= new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1200, "story_img_menu_base" ),						// 部品GameObject
													  "MenuBase",																					// GameObject名
													  Canvas.Layer1,																				// レイヤー
													  Anchor.BottomLeft,																			// アンカー
													  new Vector2( 960.0f,-64.0f ),																	// 位置
													  93,																							// ソーティングオーダー
													  1.0f );																						// アルファ
				m_MenuBase.Set9Slice( new Vector2( 1920.0f, 128.0f ) );
				
				//--- メニュー : 閉じるボタン
				m_CloseButton			= new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1200, "story_btn_close" ),						// 部品GameObject
													  "CloseButton",																				// GameObject名
													  Canvas.Layer1,																				// レイヤー
													  Anchor.BottomLeft,																			// アンカー
													  new Vector2( 120.0f,-40.0f ),																	// 位置
													  94,																							// ソーティングオーダー
													  1.0f );																						// アルファ
				m_CloseButton.SetColliderSize( new Vector2( 240.0f, 75.0f ) );

				//--- メニュー : 全スキップボタン
				m_AllSkipButton			= new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1200, "story_btn_allskip" ),						// 部品GameObject
													  "AllSkipButton",																				// GameObject名
													  Canvas.Layer1,																				// レイヤー
													  Anchor.BottomLeft,																			// アンカー
													  new Vector2( 417.0f,-40.0f ),																	// 位置
													  94,																							// ソーティングオーダー
													  1.0f );																						// アルファ
				m_AllSkipButton.SetColliderSize( new Vector2( 278.0f, 95.0f ) );

				//--- メニュー : スキップボタン
				m_SkipButton			= new CToggleButton( GetGameObjectFactory().Create( EAssetGroup.S1200, "story_btn_skip_on" ),					// 部品GameObject
													  GetGameObjectFactory().Create( EAssetGroup.S1200, "story_btn_skip_off" ),					// 部品GameObject
													  "SkipButton",																				// GameObject名
													  Anchor.BottomLeft,																			// アンカー
													  new Vector2( 1295.0f,-40.0f ),																// 位置
													  94 );																						// ソーティングオーダー
				// Skip and auto are toggle buttons built from separate on and off images. They are
				// not added to m_SpriteObserver below; Event polls them each frame through
				// CheckInput instead.
				m_SkipButton.SetColliderSize( new Vector2( 182.0f, 95.0f ) );

				//--- メニュー : 自動ボタン
				m_AutoButton			= new CToggleButton( GetGameObjectFactory().Create( EAssetGroup.S1200, "story_btn_auto_on" ),					// 部品GameObject
													  GetGameObjectFactory().Create( EAssetGroup.S1200, "story_btn_auto_off" ),						// 部品GameObject
													  "AutoButton",																				// GameObject名
													  Anchor.BottomLeft,																			// アンカー
													  new Vector2( 1050.0f,-40.0f ),																// 位置
													  94 );																						// ソーティングオーダー
				m_AutoButton.SetColliderSize( new Vector2( 132.0f, 95.0f ) );

				//--- メニュー : 履歴ボタン
				m_LogButton				= new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1200, "story_btn_log" ),								// 部品GameObject
													  "BacklogButton",																				// GameObject名
													  Canvas.Layer1,																				// レイヤー
													  Anchor.BottomLeft,																			// アンカー
													  new Vector2( 1537.0f,-40.0f ),																// 位置
													  94,																							// ソーティングオーダー
													  1.0f );																						// アルファ
				m_LogButton.SetColliderSize( new Vector2( 102.0f, 95.0f ) );

				//--- メニュー : メッセージ非表示ボタン
				m_NoneButton			= new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1200, "story_btn_none" ),							// 部品GameObject
													  "NoneButton",																					// GameObject名
													  Canvas.Layer1,																				// レイヤー
													  Anchor.BottomLeft,																			// アンカー
													  new Vector2( 1760.0f,-40.0f ),																// 位置
													  94,																							// ソーティングオーダー
													  1.0f );																						// アルファ
				m_NoneButton.SetColliderSize( new Vector2( 144.0f, 95.0f ) );

				//--- メニュー : 上矢印ボタン
				m_UpArrow				= new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1200, "story_img_arrow" ),							// 部品GameObject
													  "UpArrow",																					// GameObject名
													  Canvas.Layer1,																				// レイヤー
													  Anchor.BottomLeft,																			// アンカー
													  new Vector2( 122.0f, -18.0f ),																// 位置
													  94,																							// ソーティングオーダー
													  1.0f );																						// アルファ
				// The up arrow reuses the down arrow's image, flipped vertically by a y scale of
				// -1.
				m_UpArrow.SetLocalScale( new Vector2(1.0f, -1.0f) );
				m_UpArrow.SetColliderSize( new Vector2( 240.0f, 65.0f ) );

				//--- メニュー : 下矢印ボタン
				m_DownArrow				= new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1200, "story_img_arrow" ),							// 部品GameObject
													  "DownArrow",																					// GameObject名
													  Canvas.Layer1,																				// レイヤー
													  Anchor.BottomLeft,																			// アンカー
													  new Vector2( 122.0f, -96.0f ),																// 位置
													  94,																							// ソーティングオーダー
													  1.0f );																						// アルファ
				m_DownArrow.SetColliderSize( new Vector2( 210.0f, 40.0f ) );

				// This full-screen panel has sorting order 240, above every other sprite made
				// here. It is black and fully opaque, so the scene starts covered until the first
				// fade-in in Event runs.
				m_FadeSprite = new CSprite( GetGameObjectFactory().Create( EAssetGroup.S0000, "64Panel" ),
											 "FadeIn",
											 Canvas.Layer1,
											 Anchor.MiddleCenter,
											 Vector2.zero,
											 240,
											 1.0f );
				m_FadeSprite.Set9Slice( GetBackGroundSize() );
				m_FadeSprite.SetColor( Color.black );
				m_FadeSprite.SetAlpha( 1.0f );

				m_DummyScreen				= new CSprite( GetGameObjectFactory().Create( EAssetGroup.S0000, "64Panel" ),			// 部品GameObject
													  "DummyScreen",																				// GameObject名
													  Canvas.Layer1,																				// レイヤー
													  Anchor.MiddleCenter,																			// アンカー
													  Vector2.zero,																					// 位置
													  -1,																							// ソーティングオーダー
													  1.0f );																						// アルファ
				// This black full-screen panel has sorting order -1, beneath everything else.
				// Tapping it advances the story, and while the message window is hidden a tap on
				// it brings the window back.
				m_DummyScreen.Set9Slice( GetBackGroundSize() );
				m_DummyScreen.SetColor( Color.black );
				m_DummyScreen.SetDownSemiTransparent( false );

				m_SpriteObserver.Add( m_CloseButton );
				m_SpriteObserver.Add( m_AllSkipButton );
				m_SpriteObserver.Add( m_LogButton );
				m_SpriteObserver.Add( m_NoneButton );
				m_SpriteObserver.Add( m_UpArrow );
				m_SpriteObserver.Add( m_DownArrow );
				m_SpriteObserver.Add( m_DummyScreen );

				m_UpArrow.SetShow(false);

				// Load BinaryData
				m_cueSheetName = m_ScenarioInfo.GetScriptFileName();
				// The script file name doubles as the cue sheet name that PlayVoice later passes
				// to the sound manager.
				string path = AssetPath.getAbsolutePath(m_cueSheetName, AssetPath.Type.StoryData, AssetPath.FileType.BIN);
				// The tutorial number is passed to the binary loader along with the path. Rows are
				// only read from the first ScriptUpdate in Event onward.
				StoryScript.LoadBinary(path, m_tutorialNumber);
				StoryScript.Load();

				// Enables taps on the menu buttons; the close button and the arrows are not
				// enabled here.
				m_AllSkipButton.ColliderControl( true );
				m_SkipButton.ColliderControl( true );
				m_AutoButton.ColliderControl( true );
				m_LogButton.ColliderControl( true );
				m_NoneButton.ColliderControl( true );
				
				m_showWindow = true;
			}
						
			/// <summary>
			/// ゲーム更新
			/// </summary>
			public override void Update()
			{
				// Input handling and script advancing run only while the scene is both active and
				// accepting colliders.
				if( m_Active == true &&
				    m_Collider == true )
				{
					Event();
				}
			}

			/// <summary>
			/// イベント
			/// </summary>
			private void Event()
			{
				//----------------------------------------------
				// 名前入力中(独立処理)
				//----------------------------------------------
				if(m_nameInputWindow != null)
				{
					// While a name window exists, its flow owns the whole frame, including polling
					// its own save.
					EventNameInput();
					return;
				}

				//----------------------------------------------
				// 独立処理
				//----------------------------------------------
				if(m_saveStatus_UserInfo != null)
				{
					// Reached only when no name window is open, which means the tutorial-end save
					// started by ScriptEnd case 5; once that save succeeds, the scene moves to
					// S9030.
					if(EventSaveStatusUserInfo()){
						m_GameSceneManager.BeginTransition( new Scene.S9030( m_GameSceneManager ), ESceneTransitionType.FADEOUTIN );
					}
					return;
				}
				if(m_gachaAnimation != null)
				{
					EventGachaAnimation();
					return;
				}
				
				if(m_tutorialGachaStart != null)
				{
					// The tutorial gacha steps chain: success of the gacha start creates the gacha
					// end load, success of that creates the gacha animation, and the end of the
					// animation leaves the scene.
					EventTutorialGachaStart();
					return;
				}
				if(m_tutorialGachaEnd != null)
				{
					EventTutorialGachaEnd();
					return;
				}

				//----------------------------------------------
				// ロード
				//----------------------------------------------
				if(IsBackgroundLoading() || IsCharacterLoad())
				{
					// Nothing proceeds while the background or any portrait is loading. Both
					// checks also step their loading. Because || short-circuits, portraits are
					// only stepped on frames where the background reports it is done.
					return;
				}
				
				//----------------------------------------------
				// スクリプト開始
				//----------------------------------------------
				if(m_StartScript == false)
				{
					// Reads the first row once. m_StartScript is still false inside this call, so
					// ScriptUpdate skips the first row's voice.
					ScriptUpdate();
					m_StartScript = true;
				}
				
				//----------------------------------------------
				// フェードイン
				//----------------------------------------------
				if(UpdateFirstFadeIn() == false)
				{
					// Taps are ignored until UpdateFirstFadeIn reports true.
					return;
				}
				
				// The toggle buttons read input before the popup and log checks, so their state
				// updates even on frames that return early below.
				m_SkipButton.CheckInput( m_GameSceneManager.GetInputState() );
				m_AutoButton.CheckInput( m_GameSceneManager.GetInputState() );
				
				if( m_PopupWindow != null )
				{
					// An open confirmation popup or log window takes all remaining input for the
					// frame.
					DoPopupWindowForAllSkipConfirm();
					return;
				}
				
				if( m_LogWindow != null )
				{
					DoLogWindow();
					return;
				}

				// When the message window is hidden, the tap that restores it is consumed here, so
				// the same tap does not also advance the story.
				if( m_showWindow == false &&
				    m_DummyScreen.IsTapped() == true )
				{
					PlayTapSE();
					SetWindowActive( true );
					return;
				}
				
				// 全スキップ
				if( m_AllSkipButton.IsTapped() == true )
				{
					// The button checks below are independent, so more than one handler can run in
					// a single frame.
					PlayTapSE();
					OpenPopupWindowForAllSkipConfirm();
				}

				// スキップ
				if( m_SkipButton.IsTapped() == true )
				{
					PlayTapSE();
					ToggleSkipButton();
				}
				
				// 自動
				if( m_AutoButton.IsTapped() == true )
				{
					PlayTapSE();
					ToggleAutoButton();
				}
				
				// 履歴
				if( m_LogButton.IsTapped() == true )
				{
					PlayTapSE();
					OpenLogWindow();
				}
				
				// メッセージ非表示
				if( m_NoneButton.IsTapped() == true )
				{
					PlayTapSE();
					// Hiding the message window also turns off skip and auto, so the IsOn checks
					// at the end of this frame and later frames advance no rows while it is
					// hidden.
					m_SkipButton.SetOn( false );
					m_AutoButton.SetOn( false );
					SetWindowActive( false );
				}
				
				// メニューバー開く
				if( m_UpArrow.IsTapped() == true )
				{
					PlaySE(GameStatus.SystemSoundID.SE_Back);
					OpenMenuBar();
				}
			
				// メニューバー閉じる
				if( m_DownArrow.IsTapped() == true || m_CloseButton.IsTapped() == true)
				{
					PlayTapSE();
					CloseMenuBar();
				}
					
				// A tap on the panel cancels skip and auto, re-enables their buttons and resets
				// the timer. It then either finishes the line still being typed or, if that line
				// is done, advances.
				if(m_DummyScreen.IsTapped())
				{
					// スキップ・自動状態の解除
					m_SkipButton.SetOn( false );
					m_AutoButton.SetOn( false );
					m_SkipButton.ActiveControl( true );
					m_SkipButton.ColliderControl( true );
					m_AutoButton.ActiveControl( true );
					m_AutoButton.ColliderControl( true );
					m_Timestamp	= 0;
					
					// Text.Status true means the main line is still being revealed. For example, a
					// tap during typing shows the full line, and the next tap logs it and reads
					// the next row.
					if(!m_Main.Text.Status)
					{
						// A row with a non-empty Transition is not advanced by a tap.
						if(StoryScript.Column.Transition != string.Empty)
						{
							switch(StoryScript.Column.Transition) {
							case "S1511-T01":
								break;
							}
						}
						else
						{
							LogUpdate();
							ScriptUpdate();
						}
					}
					else if(m_Main.Text.Status)
					{
						m_Main.Text.Skip();
					}
				}
				
				// Skip runs whatever the typing state, because it completes both texts itself;
				// auto waits until the main line is fully shown.
				if(m_SkipButton.IsOn())		{	DoSkip();			}
				if(m_AutoButton.IsOn() 
				   && !m_Main.Text.Status)	{	DoAutoMode();	}
				
				// Every frame, each text holder's current Update result is written to its sprite,
				// including on frames where a toggle mode advanced the row above.
				if(m_Sub != null && m_Sub.TextSprite != null && m_Sub.Text != null)	{	m_Sub.TextSprite.SetText(m_Sub.Text.Update(), 0.0f, true);	}
				if(m_Main != null && m_Main.TextSprite != null && m_Main.Text != null)	{	m_Main.TextSprite.SetText(m_Main.Text.Update(), 0.0f, true);	}
			}

			/// <summary>
			/// バックグラウンドをロード中かどうか
			/// </summary>
			/// <returns>true：ロード中</returns>
			private bool IsBackgroundLoading()
			{
				// With no background there is nothing to wait for.
				if(m_Background == null){ return false; }
				
				// UpdateLoading steps the load before IsLoading is read.
				m_Background.UpdateLoading();
				return m_Background.IsLoading();
			}

			/// <summary>
			/// 立ち絵ロード中かどうか
			/// </summary>
			/// <returns>true：ロード中</returns>
			private bool IsCharacterLoad()
			{
				if(m_character == null){ return false; }

				bool load = false;
				foreach(var character in m_character){
					if(character == null){ continue; }
					
					character.UpdateLoading();
					// Every non-null portrait's UpdateLoading runs on each call, even after one
					// has reported loading; the result is true if any portrait is still loading.
					// For example, slots of loading, null and done give true, and the done
					// portrait is still stepped.
					if(!load){load = character.IsLoading();}
				}
				
				return load;
			}

			/// <summary>
			/// 全スキップ
			/// </summary>
			private	void SkipAll()
			{
				// A full skip goes straight to the end-of-script handling without reading the
				// remaining rows, so those rows never reach the log.
				ScriptEnd();
			}

			/// <summary>
			/// 自動ボタンのトグル処理
			/// </summary>
			private	void ToggleAutoButton()
			{
				// Turning auto on always turns skip off, so the two modes never run together.
				// Either way the timestamp resets to 0, so DoAutoMode starts a fresh wait.
				switch(m_AutoButton.IsOn())
				{
				case false:
					m_SkipButton.SetOn( false );
					m_AutoButton.SetOn( true );
					m_Timestamp = 0;
					break;
					
				case true:
					m_SkipButton.SetOn( false );
					m_AutoButton.SetOn( false );
					m_Timestamp	= 0;
					break;
				}
			}
			
			/// <summary>
			/// スキップボタンのトグル処理
			/// </summary>
			private	void ToggleSkipButton()
			{
				// Turning skip on stamps the current tick, so with a skip time of 0 the first
				// advance comes on the next frame where TickCount has moved on. For example,
				// stamped at 5000, a frame at 5016 passes 5000 + 0 < 5016 and advances.
				switch(m_SkipButton.IsOn())
				{
				case false:
					m_SkipButton.SetOn( true );
					m_AutoButton.SetOn( false );
					m_Timestamp = System.Environment.TickCount;
					break;
					
				case true:
					m_SkipButton.SetOn( false );
					m_AutoButton.SetOn( false );
					m_Timestamp	= 0;
					break;
				}
			}
			
			/// <summary>
			/// 自動の処理
			/// </summary>
			private void DoAutoMode()
			{
				// A timestamp of 0 means the wait has not started, so the first call after a reset
				// stamps the current tick.
				if(m_Timestamp == 0){ m_Timestamp = System.Environment.TickCount; }
				
				// Advances only after m_AutoTime has passed and no voice or SE is still playing.
				// For example, stamped at 10000 with m_AutoTime 1000, a frame at 11001 advances if
				// the voice has ended, while a frame at 10900 keeps waiting.
				if(m_Timestamp + m_AutoTime < System.Environment.TickCount
				   && !IsPlayVoice()
				   && !IsPlaySe())
				{
					// A row that carries a Transition ends both auto and skip instead of
					// advancing.
					if(StoryScript.Column.Transition != string.Empty)
					{
						m_SkipButton.SetOn( false );
						m_AutoButton.SetOn( false );
					}
					else
					{
						LogUpdate();
						ScriptUpdate();
					}
					// Resetting to 0 means the next row's wait starts the next time DoAutoMode
					// runs, and Event only calls it once the new main text is fully shown.
					m_Timestamp = 0;
				}
			}
			
			/// <summary>
			/// スキップの処理
			/// </summary>
			private	void DoSkip()
			{
				if(m_Timestamp + m_SkipTime < System.Environment.TickCount)
				{
					if(StoryScript.Column.Transition != string.Empty)
					{
						m_SkipButton.SetOn( false );
						m_AutoButton.SetOn( false );
					}
					else
					{
						LogUpdate();
						ScriptUpdate();
						// Both texts are completed at once, so every skipped row is drawn in full.
						m_Sub.Text.Skip();
						m_Main.Text.Skip();
					}
					// The stamp is the current tick rather than 0, because DoSkip has no zero
					// check; the next advance waits for TickCount to pass this stamp.
					m_Timestamp = System.Environment.TickCount;
				}
			}

			/// <summary>
			/// ログの更新
			/// </summary>
			private void LogUpdate()
			{
				// Records the row currently shown. Every caller runs this before ScriptUpdate, so
				// the log receives the row being left, not the one about to be read.
				m_LogDataList.Add(new CStoryLogData( StoryScript.Column.CharacterIcon, StoryScript.Column.SubText, StoryScript.Column.MainText, StoryScript.Column.VOICE));
			}

			/// <summary>
			/// ScriptReadの更新
			/// </summary>
			private	void ScriptUpdate()
			{
				// スクリプト読み込み
				StoryScript.Read();
				
				// EOFチェック
				if(StoryScript.EOF){ ScriptEnd(); return; }
				
				//**********************************
				//  オブジェクト更新
				//**********************************
				//--- 音楽(BGM)
				ChangeBGM();
		        
		        //--- 背景更新
				if(StoryScript.Column.Background != StoryScript.Back.Background)
				{
					// The background, sub text and main text are rebuilt only when the new row's
					// value differs from StoryScript.Back's. Reading past the last row calls
					// ScriptEnd before any object changes. BGM and portraits are handed to their
					// own methods on every row.
					ChangeBackground();
				}

		        //--- 立ち絵更新
		        ChangeCharacter();
		        
		        //--- テキスト更新(Sub)
				if(StoryScript.Column.SubText != StoryScript.Back.SubText)
				{
					ChangeSubText();
				}

		        //--- テキスト更新(Main)
				if(StoryScript.Column.MainText != StoryScript.Back.MainText)
				{
					// The voice that follows plays only once m_StartScript is set, so the first
					// row read from Event has no voice.
					ChangeMainText();
				}
		        
		        //--- ボイス再生
		 		if(StoryScript.Column.VOICE != string.Empty
		 		   && m_StartScript) { PlayVoice(StoryScript.Column.VOICE); }
				
				//--- SE再生
				PlaySe(StoryScript.Column.SE);

		        //--- 立ち絵ソーティングを再設定(タップした時用)
		        ChangeCharacterSortingOrder();
		        
		        //--- ソーティングを再設定(タップした時用)
		        Project.Common.ObjectSorting(Canvas.Layer1);
			}

			/// <summary>
			/// ScriptReadの終了判定
			/// </summary>
			private	void ScriptEnd()
			{
				// Skip and auto are cleared first, so DoSkip and DoAutoMode stop calling
				// ScriptUpdate, which would reach ScriptEnd again.
				m_SkipButton.SetOn( false );
				m_AutoButton.SetOn( false );

				// The constructor's tutorial number chooses what comes next. Any value other than
				// 1 to 5, including the default 0, goes to S1101.
				switch (m_tutorialNumber) {
				case 1:
					// Steps 1 and 2 first write the fixed five-card unit into game data, then
					// start S1511 or S1531 with a tutorial play mode.
					CreateTutorialUnit();
					m_GameSceneManager.BeginTransition( new Scene.S1511( m_GameSceneManager, 1, 0, Live.PlayMode.Tutorial ), ESceneTransitionType.FADEOUTIN );
					break;
				case 2:
					CreateTutorialUnit();
					m_GameSceneManager.BeginTransition( new Scene.S1531( m_GameSceneManager, 1, 0, Live.PlayMode.TutorialFull ), ESceneTransitionType.FADEOUTIN );
					break;
				case 3:
					// TLを終了済みであればホーム画面に遷移
					if (GameData.inst.m_userCommon.getTutorialState() == GameStatus.TutorialStateType.End)
						m_GameSceneManager.BeginTransition( new Scene.S1221( m_GameSceneManager, 4 ), ESceneTransitionType.FADEOUTIN );
					else
					{
						// Starts a load whose progress Event polls through EventTutorialGachaStart
						// on later frames.
						m_tutorialGachaStart = LoadStatus_TutorialGachaStart.SetupInit();
						m_tutorialGachaStart.Start();
					}
					break;
				case 4:
					// TLを終了済みであればホーム画面に遷移
					if (GameData.inst.m_userCommon.getTutorialState() == GameStatus.TutorialStateType.End)
						m_GameSceneManager.BeginTransition( new Scene.S1221( m_GameSceneManager, new CStoryScenarioInfo(GameStatus.BaseStory.Type.Team, 0, 0, 0), 5 ), ESceneTransitionType.FADEOUTIN );
					else
					{
						// Opens the name input; from the next frame Event routes everything to
						// EventNameInput until that flow leaves the scene.
						m_nameInputWindow = new NameInputWindow(100, "プロデューサー名設定",
						                                        "プロデューサー名を入力してください。\nプロデューサー名は１文字以上１０文字以内で入力できます。",
						                                        "common_btn_decision",
						                                        GetGameObjectFactory()
						);
						m_nameInputWindow.ColliderControl( true );
					}
					break;
				case 5:
					// Steps 3 to 5 each check whether the tutorial has already ended and, if so,
					// go straight to another scene instead of running their tutorial action.
					if (GameData.inst.m_userCommon.getTutorialState() == GameStatus.TutorialStateType.End)
						m_GameSceneManager.BeginTransition( new Scene.S1101( m_GameSceneManager ), ESceneTransitionType.FADEOUTIN );
					else
					{
						// チュートリアル終了をセットする
						MetapsAnalyticsScript.TrackEvent("Tutorial", "finish");
						// Starts the save that marks the tutorial as ended; Event polls it through
						// EventSaveStatusUserInfo and moves to S9030 on success.
						m_saveStatus_UserInfo = SaveStatus_UserInfo.SetupInitUserTutorial(GameStatus.TutorialStateType.End);
						m_saveStatus_UserInfo.Start();
					}
					break;
				default:
					m_GameSceneManager.BeginTransition( new Scene.S1101( m_GameSceneManager ), ESceneTransitionType.FADEOUTIN );
					break;
				}
			}

			/// <summary>
			/// チュートリアルユニットの作成
			/// </summary>
			private void CreateTutorialUnit()
			{
				// Five fixed card IDs become user cards whose local ids are 0 to 4 in array order.
				uint[] cardIDs = new uint[5] {	1120001u,
					2120001u,
					3120001u,
					4120001u,
					7120001u
				};

				GameDataStruct.UserCard[] userCards = new GameDataStruct.UserCard[cardIDs.Length];

				for (int i = 0; i < userCards.Length; ++i)
				{
					userCards[i] = new GameDataStruct.UserCard();
					userCards[i].card_id = cardIDs[i];
					userCards[i].id = i;
				}

				GameData.inst.m_userCardList.update(userCards);

				GameDataStruct.UserUnit[] userUnit = new GameDataStruct.UserUnit[1];
				userUnit[0] = new GameDataStruct.UserUnit();

				// The unit's five slots point at those local ids, so slot 1 holds the first card
				// listed and slot 5 the last.
				userUnit[0].user_card_id1 = 0;
				userUnit[0].user_card_id2 = 1;
				userUnit[0].user_card_id3 = 2;
				userUnit[0].user_card_id4 = 3;
				userUnit[0].user_card_id5 = 4;

				GameData.inst.m_userUnitList.update(userUnit);
			}

			/// <summary>
			/// プロデューサー名の入力イベント
			/// </summary>
			private void EventNameInput()
			{
				// Checks three stages, latest first: a running name save, then the confirm window,
				// then the input window.
				if(m_saveStatus_UserInfo != null)
				{
					// On a successful save, both windows are freed and the home status window is
					// refreshed before moving to S1221. After an error popup,
					// EventSaveStatusUserInfo has already restored colliders and cleared the save,
					// so the confirm window takes input again on the next frame.
					if(EventSaveStatusUserInfo()){
						if(m_nameInputWindow != null){ m_nameInputWindow.Dispose(); m_nameInputWindow = null; }
						if(m_nameConfirmWindow != null){ m_nameConfirmWindow.Dispose(); m_nameConfirmWindow = null; }
						m_GameSceneManager.GetHomeUISet().GetStatusWindow().UpdateProducerName();
						m_GameSceneManager.BeginTransition( new Scene.S1221( m_GameSceneManager, new CStoryScenarioInfo(GameStatus.BaseStory.Type.Team, 0, 0, 0), 5 ), ESceneTransitionType.FADEOUTIN );
					}
					return;
				}
				
				if(m_nameConfirmWindow != null)
				{
					m_nameConfirmWindow.CheckInput( m_GameSceneManager.GetInputState() );
					
					// 決定
					if(m_nameConfirmWindow.IsTappedRightButton())
					{
						PlayTapSE();
						// The name is read from the input window, which stays alive underneath the
						// confirm window.
						m_saveStatus_UserInfo = SaveStatus_UserInfo.SetupInitUserName(m_nameInputWindow.GetText());
						m_saveStatus_UserInfo.Start();
						// The main colliders stay off while the save runs.
						ColliderControlMain( false );
						return;
					}
					
					// 戻る・閉じるボタン
					if(m_nameConfirmWindow.IsTappedLeftButton() || m_nameConfirmWindow.IsTappedCloseButton())
					{
						PlaySE(GameStatus.SystemSoundID.SE_Back);
						m_nameConfirmWindow.Dispose();
						m_nameConfirmWindow = null;
						// Back or close returns to the input window, which was deactivated when
						// the confirm window opened.
						m_nameInputWindow.ActiveControl( true );
						return;
					}
					// While the confirm window is open, the input window gets no input.
					return;
				}

				// 名前入力
				m_nameInputWindow.CheckInput( m_GameSceneManager.GetInputState() );

				if(m_nameInputWindow.IsTappedPositiveButton())
				{
					PlayTapSE();
					m_nameConfirmWindow = new NameConfirmWindow(100,
					                                            "プロデューサー名", "以下のプロデューサー名で\nゲームを始めてもよろしいですか？",
					                                            m_nameInputWindow.GetText(),
					                                            GetGameObjectFactory()
					);
					m_nameConfirmWindow.ColliderControl( true );
					// The input window is deactivated rather than freed, so its text survives a
					// back tap and is still there for the save.
					m_nameInputWindow.ActiveControl( false );
					return;
				}
			}

			/// <summary>
			/// チュートリアル終了時のイベント
			/// </summary>
			/// <returns><c>true</c>, if user tutorial was saved, <c>false</c> otherwise.</returns>
			private bool EventSaveStatusUserInfo()
			{
				// Returns true only on the frame the save succeeds. m_saveStatus_UserInfo is
				// cleared on success and when an error popup finishes, so callers stop polling.
				// Error, reboot and cancel all open the same error popup, and while that popup is
				// open only DoErrorPopupWindow runs. A save still in progress matches no branch
				// and returns false.
				bool isEnd = false;

				// データ保存成功(独立処理)
				if( IsOpenErrorPopupWindow() ){
					// エラー用のポップアップウィンドウが開いていたら入力はしない
					if( DoErrorPopupWindow( m_saveStatus_UserInfo ) ){
						// Once the popup closes, the save is dropped and input is re-enabled; the
						// caller sees false and the scene stays open.
						ColliderControlMain(true);
						m_saveStatus_UserInfo = null;
					}
				} else if( m_saveStatus_UserInfo.isSuccess ){
					ColliderControlMain(true);
					m_saveStatus_UserInfo = null;

					isEnd = true;
				} else if( m_saveStatus_UserInfo.isError ){
					OpenErrorPopupWindow( m_saveStatus_UserInfo );
				} else if( m_saveStatus_UserInfo.isReboot ){
					OpenErrorPopupWindow( m_saveStatus_UserInfo );
				} else if( m_saveStatus_UserInfo.isCancel ){
					// このイベントはメンテナンス延長時すぐにタイトルに戻る
					OpenErrorPopupWindow( m_saveStatus_UserInfo );
				}

				return isEnd;
			}

			/// <summary>
			/// チュートリアル : ガチャ開始処理
			/// </summary>
			private void EventTutorialGachaStart()
			{
				// データ保存成功(独立処理)
				if( IsOpenErrorPopupWindow() ){
					// エラー用のポップアップウィンドウが開いていたら入力はしない
					if( DoErrorPopupWindow( m_tutorialGachaStart ) ){
						// After an error popup the gacha start load is dropped; with
						// m_tutorialGachaStart null, Event falls through to its normal story
						// handling.
						ColliderControlMain(true);
						m_tutorialGachaStart = null;
					}
				} else if( m_tutorialGachaStart.isSuccess ){
					m_tutorialGachaStart = null;
					// Success hands over to the gacha end load, which Event polls from the next
					// frame.
					m_tutorialGachaEnd = LoadStatus_TutorialGachaEnd.SetupInit();
					m_tutorialGachaEnd.Start();
				} else if( m_tutorialGachaStart.isError ){
					OpenErrorPopupWindow( m_tutorialGachaStart );
				} else if( m_tutorialGachaStart.isReboot ){
					OpenErrorPopupWindow( m_tutorialGachaStart );
				} else if( m_tutorialGachaStart.isCancel ){
					// このイベントはメンテナンス延長時すぐにタイトルに戻る
					OpenErrorPopupWindow( m_tutorialGachaStart );
				}
			}

			/// <summary>
			/// チュートリアル : ガチャ終了処理
			/// </summary>
			private void EventTutorialGachaEnd()
			{
				// データ保存成功(独立処理)
				if( IsOpenErrorPopupWindow() ){
					// エラー用のポップアップウィンドウが開いていたら入力はしない
					if( DoErrorPopupWindow( m_tutorialGachaEnd ) ){
						// After an error popup the gacha end load is dropped and input is
						// re-enabled.
						ColliderControlMain(true);
						m_tutorialGachaEnd = null;
					}
				} else if( m_tutorialGachaEnd.isSuccess ){
					m_tutorialGachaEnd = null;

					List<GameStatus.CardInfo> cards = new List<GameStatus.CardInfo>();
					
					// Copies every card in the user card list, not only newly drawn ones, into the
					// animation's card array.
					foreach(GameStatus.UserCard query in GameData.inst.m_userCardList)
					{
						cards.Add(GameStatus.CardInfo.CopyCardInfo(query));
					}

					// From the next frame, Event routes to EventGachaAnimation.
					m_gachaAnimation = new GachaAnimation(cards.ToArray(), GameStatus.BaseGachaTypeList.Type.Normal, this.GetGameObjectFactory() );
				} else if( m_tutorialGachaEnd.isError ){
					OpenErrorPopupWindow( m_tutorialGachaEnd );
				} else if( m_tutorialGachaEnd.isReboot ){
					OpenErrorPopupWindow( m_tutorialGachaEnd );
				} else if( m_tutorialGachaEnd.isCancel ){
					// このイベントはメンテナンス延長時すぐにタイトルに戻る
					OpenErrorPopupWindow( m_tutorialGachaEnd );
				}
			}
						
			/// <summary>
			/// ガチャアニメーションイベント
			/// </summary>
			private void EventGachaAnimation()
			{
				// Start is called on every frame on which IsLoading is false, not just once.
				if(!m_gachaAnimation.IsLoading()){
					m_gachaAnimation.Start();
				}
				
				if( m_gachaAnimation.IsEndAnimation() ){
					m_gachaAnimation.Dispose();
					m_gachaAnimation = null;
					
					// The animation is disposed before the move to S1221 with 4, the same target
					// used at step 3 when the tutorial has already ended.
					m_GameSceneManager.BeginTransition( new Scene.S1221( m_GameSceneManager, 4 ), ESceneTransitionType.FADEOUTIN );
				}
			}

			/// <summary>
			/// キャラの立ち絵のソーティングを変更 
			/// この処理をしないと情報ウィンドウに隠される
			/// </summary>
			private void ChangeCharacterSortingOrder()
			{
				// Portraits marked isFront in the current row get 91 and all others get 90; both
				// are below the message window's 92 from Initialize. For example, slots with
				// isFront true, false, true receive 91, 90, 91.
				int coverScreenSortingOrder		= ( ( 91 ) );
				int noCoverScreenSortingOrder	= ( ( 90 ) );

				// Empty slots are skipped, and each filled slot i reads
				// StoryScript.Column.Character[i].
				for(int i = 0; i < m_character.Length; ++i){
					if(m_character[i] != null) {
						m_character[i].SetZ(StoryScript.Column.Character[i].isFront ? coverScreenSortingOrder : noCoverScreenSortingOrder);
					}
				}
			}

			/// <summary>
			/// ボイスを再生する
			/// </summary>
			private void PlayVoice(string Voice)
			{
				if(!String.IsNullOrEmpty(Voice))
				{
					try
					{
						// The new player replaces m_VoicePlayer, which IsPlayVoice then checks.
						// Any exception from creating or playing it is discarded, so a failed
						// voice does not stop the story.
						m_VoicePlayer = SystemSoundManager.GetInstance().CreatePlayer(
							m_cueSheetName,
							Voice,
							GameStatus.SoundType.VOICE,
							AssetPath.Type.StorySound,
							false
						);
						m_VoicePlayer.Play();
					}
					catch{}
				}
			}

			/// <summary>
			/// ボイスを再生中かどうか
			/// </summary>
			private bool IsPlayVoice()
			{
				// Auto mode holds a row while this returns true; having no player, a stopped
				// player or a finished player all count as not playing.
				if((UnityEngine.Object)m_VoicePlayer == null){ return false; }
				if(m_VoicePlayer.IsStop() || m_VoicePlayer.IsPlayEnd()){ return false; }
				return true;
			}

			/// <summary>
			/// SEを再生する
			/// </summary>
			private void PlaySe(string fileName)
			{
				if(string.IsNullOrEmpty(fileName)){ return; }
				
				try
				{
					// The lookup reads StoryScript.Column.SE, the same value ScriptUpdate passes
					// in as fileName. An unknown SE returns without playing, and exceptions are
					// discarded.
					GameStatus.BaseSystemSound baseSE = GameData.inst.m_systemSoundList.getWavFile(StoryScript.Column.SE);
					if(baseSE == null){ return; }
					
					m_SePlayer = baseSE.createPlayer(false);
					m_SePlayer.Play();
				}
				catch
				{
				}
			}
			
			/// <summary>
			/// SEを再生中かどうか
			/// </summary>
			private bool IsPlaySe()
			{
				// Uses the same rule as IsPlayVoice, applied to the SE player; DoAutoMode also
				// waits on this.
				if((UnityEngine.Object)m_SePlayer == null || m_SePlayer.IsStop() || m_SePlayer.IsPlayEnd()){ return false; }
				return true;
			}
		}
	}
}
