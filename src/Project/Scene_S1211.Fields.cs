/*
 * Holds the state of the story scenario playback scene. This includes the scenario info and log,
 * background, characters and message window, the menu controls, the popup, log and name-input
 * windows, the tutorial gacha loaders, the message objects, the advance timing values and the
 * sound players.
 */
using UnityEngine;

using GameStatus;


using System.Collections.Generic;

namespace Project {
	public partial class Scene {
		//--------------------------------------------------
		// 1211_物語シナリオ
		//--------------------------------------------------
		public partial class S1211 : CGameScene
		{
			//--------------------------------------------------
			private bool m_StartScript = false;
			//--------------------------------------------------
			// 初回のみのフェードインのフラグ.

			bool m_FirstFadeIn = true;
			//--------------------------------------------------
			// シナリオのタイプやID
			CStoryScenarioInfo m_ScenarioInfo = null;

			// ログ
			CStoryLogDataList m_LogDataList = null;

			// 背景
			CBGSprite		m_Background; // 背景

			//--------------------------------------------------
			// キャラクター.
			CStoryCharacter[]	m_character;
			// メッセージ枠.
			CSprite		m_MessageWindow; // メッセージ枠
			//--------------------------------------------------
			// メニュー
			CSprite		m_MenuBase;
			/// <summary>
			/// The menu sprites act as buttons.
			/// </summary>
			CSprite		m_CloseButton;

			CSprite		m_AllSkipButton;
			/// <summary>
			/// Skip and auto are toggles, so they are the only menu controls that keep an on/off
			/// state.
			/// </summary>
			CToggleButton	m_SkipButton;
			CToggleButton	m_AutoButton;
			CSprite		m_LogButton;
			CSprite		m_NoneButton;

			CSprite		m_UpArrow;
			CSprite		m_DownArrow;
			
			/// <summary>
			/// The fade sprite is kept in its own field so it can be shown or hidden independently
			/// of the other sprites.
			/// </summary>
			CSprite		m_FadeSprite;	// 消したり消さなかったりしたいので個別変数にする。
			//--------------------------------------------------
			bool			m_showWindow = true;
			
			/// <summary>
			/// The popup and log windows are null until they are created.
			/// </summary>
			CPopupWindow	m_PopupWindow = null;
			CStoryLogWindow	m_LogWindow = null;
			//--------------------------------------------------
			string		m_cueSheetName = null;

			//--------------------------------------------------
			// 名前入力まわり;
			SaveStatus_UserInfo m_saveStatus_UserInfo = null;
			
			/// <summary>
			/// The name input and name confirm windows start as null.
			/// </summary>
			NameInputWindow m_nameInputWindow = null;
			NameConfirmWindow m_nameConfirmWindow = null;
			
			/// <summary>
			/// The tutorial gacha start and end loaders start as null.
			/// </summary>
			LoadStatus_TutorialGachaStart m_tutorialGachaStart = null;
			LoadStatus_TutorialGachaEnd m_tutorialGachaEnd = null;
			
			GachaAnimation m_gachaAnimation = null;
			//--------------------------------------------------
			private MessageObject m_Sub;
			private MessageObject m_Main;
			private CSprite		m_DummyScreen;
			// 進行スタンプ
			int					m_Timestamp;
			// 送り速度
			int	m_SkipTime;
			/// <summary>
			/// These are the advance speeds used while skipping and while on auto.
			/// </summary>
			int	m_AutoTime;

			//--------------------------------------------------

			SystemSound			m_VoicePlayer;
			/// <summary>
			/// There are separate players for voice and for sound effects.
			/// </summary>
			SystemSound			m_SePlayer;

			int m_tutorialNumber = 0;
			/// <summary>
			/// This dictionary is static, so every instance shares it. Its single entry is keyed by
			/// the tutorial command tag.
			/// </summary>
			private static Dictionary<string, int> cm = new Dictionary<string, int>
			{
				{ CMessage.CommandTag.TUTORIAL, 521  }
			};
		}
	}
}
