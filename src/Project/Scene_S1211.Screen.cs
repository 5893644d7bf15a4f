/*
 * Rebuilds the story scene's on-screen state from the current script row, StoryScript.Column:
 * message text, character sprites, background and BGM. Characters and BGM are compared with the
 * previous row, StoryScript.Back, so unchanged ones are kept and not recreated. The menu bar opens
 * and closes by moving the message window, menu buttons and any text sprites 78 units down or up.
 * Text created while the up arrow shows is placed 78 units higher, so its position matches the
 * closed layout. Confirmation popups and the log window turn off the main colliders while open and
 * turn them back on when closed.
 */
using UnityEngine;

namespace Project
{
	public partial class Scene
	{
		// ストーリーシーン
		public partial class S1211 : CGameScene
		{
			// メッセージオブジェクト情報 
			private class MessageObject
			{
				/// <summary>
				/// TextSprite stays null whenever the current row has no text for this slot, so
				/// every member checks it before use.
				/// </summary>
				public CTextSprite TextSprite;
				public TextObject Text;

				public MessageObject()
				{
					TextSprite = null; // テキストスプライト
					// Text starts non-null because Dispose calls Text.Dispose without a null
					// check.
					Text = new TextObject(); // テキスト情報
				}

				// コライダー制御 
				public void ColliderControl( bool InputCollider )
				{
					// The sprite exists only after ChangeMainText or ChangeSubText found text for
					// this row.
					if( TextSprite != null )
					{
						TextSprite.ColliderControl( false );
					}
				}

				// アクティブ制御 
				public void ActiveControl( bool InputActive )
				{
					if( TextSprite != null )
					{
						TextSprite.ActiveControl( InputActive );
					}
				}

				// 破棄 
				public void Dispose()
				{
					if( TextSprite != null )
					{
						TextSprite.Dispose();
						// Nulling the sprite makes the menu-shift code skip this slot until a
						// later row creates new text.
						TextSprite = null;
					}

					// The disposed TextObject stays referenced; it is replaced only when the next
					// row has text.
					Text.Dispose();
				}
			}

			/// <summary>
			/// メインテキスト更新
			/// </summary>
			void ChangeMainText()
			{
				// すべてクリア
				m_Main.Dispose();

				// 指定があるか
				if( StoryScript.Column.MainText != string.Empty )
				{
					// 位置
					Vector2 TextPos = new Vector2( 256.0f, 928.0f ) + ( ( m_UpArrow.IsShow() == true ) ? new Vector2( 0.0f, 78.0f ) : Vector2.zero );

					// 作成
					m_Main.TextSprite = this.GetGameObjectFactory().CreateTextSpriteBold(
						"MainText", TextPos, 94, 36,
						new Vector2( 1600.0f, 96.0f ) );

					// 左付けにする
					m_Main.TextSprite.SetTextAlignment( TextAnchor.UpperLeft, false );
					// With pivot (0,0) the sprite is positioned by its corner, so TextPos and each
					// later 78-unit shift move that corner directly.
					m_Main.TextSprite.SetPivot( new Vector2( 0.0f, 0.0f ) );

					// 表示用データ
					m_Main.Text = new TextObject( StoryScript.Column.MainText, 40, 80, 0 );

					// コライダーを無効にする
					m_Main.ColliderControl( false );
				}
			}

			/// <summary>
			/// サブテキスト更新
			/// </summary>
			void ChangeSubText()
			{
				// すべてクリア
				m_Sub.Dispose();

				// 指定があるか
				if( StoryScript.Column.SubText != string.Empty )
				{
					// 位置
					Vector2 TextPos = new Vector2( 246.0f, 804.0f ) + ( ( m_UpArrow.IsShow() == true ) ? new Vector2( 0.0f, 78.0f ) : Vector2.zero );

					// 作成
					m_Sub.TextSprite = this.GetGameObjectFactory().CreateTextSpriteBold(
						"SubText", TextPos, 94, 36,
						new Vector2( 1920.0f, 96.0f ) );

					// 表示用データ
					m_Sub.Text = new TextObject( StoryScript.Column.SubText, 50, 0, 0 );

					// コライダーを無効にする
					m_Sub.ColliderControl( false );
				}
			}

			/// <summary>
			/// キャラクターの表情を変える
			/// </summary>
			void ChangeCharacter()
			{
				// 前の表情と比較して変更があるか判定
				for( int i = 0; i < StoryScript.Column.Character.Length; i++ )
				{
					// 今回設定予定のキャラクター
					StoryScript.CharacterClass Now_Character = StoryScript.Column.Character[ i ];
					// Back.Character is read with the same index, so it needs at least as many
					// entries as Column.Character. A null entry means the slot was empty on the
					// previous row. Now_Character.Base is read without a null check, so every
					// Column entry must be non-null.
					StoryScript.CharacterClass Old_Character = StoryScript.Back.Character[ i ];

					// 今回もいる場合は表情を変更
					if( Old_Character != null && string.IsNullOrEmpty( Now_Character.Base ) == false )
					{
						// 元々同じキャラかどうか
						if( Now_Character.Base.Equals( Old_Character.Base ) == true )
						{
							// コスチュームが同じかどうか
							if( Now_Character.GetCostumeID().Equals( Old_Character.GetCostumeID() ) == true )
							{
								// 顔IDが同じか
								if( Now_Character.GetFaceID().Equals( Old_Character.GetFaceID() ) == false )
								{
									// 表情を変更
									m_character[ i ].ChangeFace( Now_Character.GetFaceID() );
								}

								// ここはもう処理を行わない
								continue;
							}
						}
					}

					// 前回表示中のキャラクターがいる場合は終了
					if( m_character[ i ] != null )
					{
						// 破棄
						m_character[ i ].Dispose( false );
						// Reached when the character, costume or slot changed. For example, same
						// Base with a different costume ID falls through to here, and the old
						// sprite is replaced.
						m_character[ i ] = null;
					}

					// 設定予定キャラクターがいれば作成
					if( string.IsNullOrEmpty( Now_Character.Base ) == false )
					{
						// The new sprite is placed at the fixed position for its slot index.
						m_character[ i ] = new CStoryCharacter( Now_Character.GetID(), Now_Character.GetCostumeID(), Now_Character.GetFaceID(), characterPos[ i ], 91 );
					}
				}
			}

			/// <summary>
			/// 背景を変更する
			/// </summary>
			void ChangeBackground()
			{
				// 終了する 
				if( m_Background != null )
				{
					// 破棄
					m_Background.Dispose( null );
					// The background is always torn down and rebuilt, even when the name matches
					// the previous row.
					m_Background = null;
				}

				// 背景作成
				if( string.IsNullOrEmpty( StoryScript.Column.Background ) == false )
				{
					// The name is lowercased before the asset lookup. If no BG asset exists,
					// m_Background stays null and no background is shown.
					string str = StoryScript.Column.Background.ToLower();
					if( true == AssetBundleUtil.FileIO.isFile( str, AssetPath.Type.BG, AssetPath.FileType.Asset ) )
					{
						m_Background = new CBGSprite( str, 0, this.GetGameObjectFactory() );
					}
				}
			}

			/// <summary>
			/// メニューを開く
			/// </summary>
			void OpenMenuBar()
			{
				// 矢印の表示を切り替え
				m_UpArrow.SetShow( false );
				// Showing the down arrow offers the way back; CloseMenuBar reverses this swap.
				m_DownArrow.SetShow( true );

				// 下げた情報
				Vector2 Down = new Vector2( 0.0f, -78.0f );

				// ウインドウを下にシフト
				m_MessageWindow.SetPos( m_MessageWindow.GetPos() + Down );

				// メニューベースを下にシフト
				m_MenuBase.SetPos( m_MenuBase.GetPos() + Down );
				// Every element moves by the same delta, so the layout keeps its shape. Open and
				// Close must alternate: two opens in a row would shift everything 156 units.
				m_CloseButton.SetPos( m_CloseButton.GetPos() + Down );
				m_AllSkipButton.SetPos( m_AllSkipButton.GetPos() + Down );
				m_SkipButton.SetPos( m_SkipButton.GetPos() + Down );
				m_AutoButton.SetPos( m_AutoButton.GetPos() + Down );
				m_LogButton.SetPos( m_LogButton.GetPos() + Down );
				m_NoneButton.SetPos( m_NoneButton.GetPos() + Down );

				// コライダーを有効にする
				this.MenuBarColliderControl( true );

				// テキストが作成済 
				if( m_Main.TextSprite != null )
				{
					// メインテキストを下にシフト
					m_Main.TextSprite.SetPos( m_Main.TextSprite.GetPos() + Down );
				}

				// テキストが作成済 
				if( m_Sub.TextSprite != null )
				{
					// サブテキストを下にシフト
					m_Sub.TextSprite.SetPos( m_Sub.TextSprite.GetPos() + Down );
				}
			}

			/// <summary>
			/// メニューを閉じる
			/// </summary>
			void CloseMenuBar()
			{
				// 矢印の表示を切り替え
				m_UpArrow.SetShow( true );
				// The up-arrow state set here is what ChangeMainText and ChangeSubText read to add
				// their 78-unit offset.
				m_DownArrow.SetShow( false );

				// 上げた情報
				Vector2 Up = new Vector2( 0.0f, 78.0f );

				// ウインドウを上にシフト
				m_MessageWindow.SetPos( m_MessageWindow.GetPos() + Up );

				// メニューベースを上にシフト
				m_MenuBase.SetPos( m_MenuBase.GetPos() + Up );
				// Each element moves back by exactly the amount OpenMenuBar moved it.
				m_CloseButton.SetPos( m_CloseButton.GetPos() + Up );

				m_AllSkipButton.SetPos( m_AllSkipButton.GetPos() + Up );
				m_SkipButton.SetPos( m_SkipButton.GetPos() + Up );
				m_AutoButton.SetPos( m_AutoButton.GetPos() + Up );
				m_LogButton.SetPos( m_LogButton.GetPos() + Up );
				m_NoneButton.SetPos( m_NoneButton.GetPos() + Up );

				// コライダーを無効にする
				this.MenuBarColliderControl( false );

				// テキストが作成済 
				if( m_Main.TextSprite != null )
				{
					// メインテキストを上にシフト
					m_Main.TextSprite.SetPos( m_Main.TextSprite.GetPos() + Up );
				}

				// テキストが作成済 
				if( m_Sub.TextSprite != null )
				{
					// サブテキストを上にシフト
					m_Sub.TextSprite.SetPos( m_Sub.TextSprite.GetPos() + Up );
				}
			}

			/// <summary>
			/// メニューバーに表示されているボタンを制御
			/// </summary>
			void MenuBarColliderControl( bool collider )
			{
				// 各ボタンのコライダーを制御
				m_LogButton.ColliderControl( collider );
				// Passing true enables the menu buttons and the down arrow.
				m_AutoButton.ColliderControl( collider );
				m_SkipButton.ColliderControl( collider );
				m_AllSkipButton.ColliderControl( collider );
				m_CloseButton.ColliderControl( collider );
				// The up arrow gets the opposite value, so only the arrow that toggles the current
				// state can be tapped.
				m_UpArrow.ColliderControl( !collider );
				m_DownArrow.ColliderControl( collider );
				m_NoneButton.ColliderControl( collider );
			}

			/// <summary>
			/// 全部スキップのポップアップウインドウを開く
			/// </summary>
			void OpenPopupWindowForAllSkipConfirm()
			{
				// すでに存在しているか
				if( m_PopupWindow != null )
				{
					// This guard stops a second popup from replacing, and leaking, the first.
					return;
				}

				// ポップアップ準備
				m_PopupWindow = new CPopupWindow( 100, "確認",
					"ストーリーを飛ばしますか？", this.GetGameObjectFactory(), CPopupMode.YES_NO, "はい", "いいえ" );

				// ボタンを押せないようにする
				this.ColliderControlMain( false );

				// ポップアップ
				m_PopupWindow.ColliderControl( true );
			}

			/// <summary>
			/// 全部飛ばすかのポップアップ
			/// </summary>
			void DoPopupWindowForAllSkipConfirm()
			{
				// Callers must invoke this only while m_PopupWindow is non-null. Input is fed to
				// the popup first, and its tap flags are then checked.
				m_PopupWindow.Update( m_GameSceneManager.GetInputState() );

				// OK
				if( m_PopupWindow.IsTappedOKButton() == true )
				{
					// タップした
					this.PlayTapSE();

					// ボタンを押せるようにする
					this.ColliderControlMain( true );

					// ウインドウ制御 
					m_PopupWindow.Dispose();
					// Nulling the field lets OpenPopupWindowForAllSkipConfirm open a popup again
					// later.
					m_PopupWindow = null;

					// 全量スキップする
					this.SkipAll();
				}
				// Cancel
				else if( m_PopupWindow.IsTappedCancelButton() == true )
				{
					// 決定SE再生 
					this.PlaySE( GameStatus.SystemSoundID.SE_Back );

					// ボタンを押せるようにする
					this.ColliderControlMain( true );

					// ウインドウ制御 
					m_PopupWindow.Dispose();
					// Cancel only closes the popup; the story continues from where it was.
					m_PopupWindow = null;
				}
			}

			/// <summary>
			/// ログウインドウを開く
			/// </summary>
			void OpenLogWindow()
			{
				// すでに存在しているか
				if( m_LogWindow != null )
				{
					// This guard keeps a single log window open at a time.
					return;
				}

				// ログ作成 
				m_LogWindow = new CStoryLogWindow( 100, m_LogDataList, this.GetGameObjectFactory() );

				// ボタンを押せないようにする
				this.ColliderControlMain( false );

				// ログ表示 
				m_LogWindow.ColliderControl( true );
			}

			/// <summary>
			/// ログウインドウの動作
			/// </summary>
			void DoLogWindow()
			{
				// As with the popup, the window must exist before this is called.
				m_LogWindow.CheckInput( m_GameSceneManager.GetInputState() );

				// 閉じる
				if( m_LogWindow.IsTappedCloseButton() == true )
				{
					// 決定SE再生 
					this.PlaySE( GameStatus.SystemSoundID.SE_Back );

					// ボタンを押せるようにする
					this.ColliderControlMain( true );

					// ログウインドウ削除 
					m_LogWindow.Dispose();
					// Clearing the field lets OpenLogWindow create a fresh window with the current
					// log list.
					m_LogWindow = null;
				}
				// ボイス再生
				else
				{
					// ボイスIDを調べる
					string VoiceID = string.Empty;
					// VoiceID is filled through ref only when a voice button was tapped.
					if( m_LogWindow.IsTappedVoicePlayButton( ref VoiceID ) == true )
					{
						this.PlayVoice( VoiceID );
					}
				}
			}

			/// <summary>
			/// BGM更新
			/// </summary>
			void ChangeBGM()
			{
				// ファイル名がないなら終了
				if( string.IsNullOrEmpty( StoryScript.Column.BGM ) )
				{
					// A row without a BGM name stops the music instead of keeping the previous
					// track.
					this.StopBGM();
					return;
				}

				// 前回と同じBGMの場合は何もしない
				if( StoryScript.Back != null && StoryScript.Back.BGM.Equals( StoryScript.Column.BGM ) )
				{
				 	// When the name matches the previous row, the track keeps playing without
				 	// restarting. Back.BGM must be non-null whenever Back exists.
				 	return;
				}

				// BGM作成
				GameStatus.BaseSystemSound work = GameData.inst.m_systemSoundList.getWavFile( StoryScript.Column.BGM );
				// A name missing from the system sound list leaves whatever BGM is already
				// playing.
				if( work == null )
				{
					return;
				}

				// 再生 
				this.PlayBGM( ( GameStatus.SystemSoundID )work.m_id );
			}

			/// <summary>
			/// ウインドウをアクティブにする
			/// </summary>
			void SetWindowActive( bool active )
			{
				// 状態を復元
				m_Sub.ActiveControl( active );
				m_Main.ActiveControl( active );
				m_MessageWindow.ActiveControl( active );
				m_MenuBase.ActiveControl( active );

				// コマンドボタン
				m_AllSkipButton.ActiveControl( active );
				m_SkipButton.ActiveControl( active );
				m_AutoButton.ActiveControl( active );
				m_LogButton.ActiveControl( active );
				m_DownArrow.ActiveControl( active );
				m_UpArrow.ActiveControl( active );
				m_NoneButton.ActiveControl( active );
				m_CloseButton.ActiveControl( active );

				// m_showWindow records the visibility that was just applied to every element.
				m_showWindow = active;
			}

			/// <summary>
			/// 最初のフェードインの更新
			/// </summary>
			bool UpdateFirstFadeIn()
			{
				// Runs only on the first call: it shows the fade sprite and starts a 1-second
				// FADEOUT.
				if( m_FirstFadeIn == false )
				{
					// アクティブにしてフェードアウトを開始する
					m_FadeSprite.SetShow( true );
					m_FadeSprite.BeginAnimation( CSprite.AnimationType.FADEOUT, 1.0f );

					// 最初のフェードインを行った
					m_FirstFadeIn = true;
				}

				// フェードアニメーションが終わったか
				if( m_FadeSprite.IsShow() == true && m_FadeSprite.IsAnimation() == false )
				{
					// 消す 
					m_FadeSprite.SetShow( false );

					// ゲーム開始時にスキップを行わないのでボイスの調整ができないため今ここで再生
					this.PlayVoice( StoryScript.Column.VOICE );
					// Returns true once the fade finishes. The first row's voice is played here,
					// when the screen becomes visible.
					return true;
				}
				// フェードアニメ中か
				else if( m_FadeSprite.IsShow() == true )
				{
					// フェードアウトを更新
					m_FadeSprite.UpdateAnimation();
				}
				// フェードアニメがない
				else
				{
					// The fade sprite is already hidden, so there is nothing left to wait for.
					return true;
				}

				// Returns false while the fade is still animating, so the caller keeps calling.
				return false;
			}
		}
	}
}
