/*
 * Plays a character cut-in for a card's skill: a card portrait, with a larger black translucent
 * copy behind it, slides in from one side of the screen and then moves on while fading out. Create
 * builds one CutinData per card. Start picks the one whose card id matches and alternates the
 * entry side on each successful start. Only the portrait's animation-end callback drives the
 * sequence: a finished Move starts Move2, and a finished MoveAndFade hides the cut-in and clears
 * m_nowCutinData. Update has to be called every frame, because it is what advances the running
 * animations.
 */
using UnityEngine;

namespace Live {
	public class SkillCutin2D {
		/**
		 * フィールド
		 */
		private CutinData[] m_cutinDatas; /**< キャラカットインデータ */
		/// <summary>
		/// 0 enters from the left unrotated; 1 enters from the right, mirrored.
		/// </summary>
		private int         m_index;      /**< 左右の切り替えに使用 */
		private CutinData   m_nowCutinData; /**< 現在動いてるカットイン */

		/**
		 * カットインクラス
		 */
		private class CutinData {
			private const float MOVE_TIME_CHAR = 0.7f; /**< 移動終了まで */
			private const float MOVE_TIME_CHARBG = 0.4f; /**< 移動終了まで */

			public uint cardID;          /**< カードID */
			public LiveSprite charSprite;   /**< キャラ絵表示用 */
			public LiveSprite bgCharSprite; /**< キャラ絵背景表示用 */
			/// <summary>
			/// The X2 pair are the stopping points of the second move; the X1 pair lie half a
			/// sprite width away from them and are the first move's targets.
			/// </summary>
			private float m_toLeftX1;  /**< X座標変換値 */
			private float m_toRightX1;
			private float m_toLeftX2;
			private float m_toRightX2;
			/// <summary>
			/// Start leaves the second-phase targets in these two fields, and Move2 reads them.
			/// </summary>
			private Vector3 m_charPos;   /**< キャラ絵ポジション(位置の計算中に使用) */
			private Vector3 m_charBgPos; /**< キャラ絵背景ポジション(位置の計算中に使用) */

			/**
			 * コンストラクタ
			 */
			public CutinData(GameStatus.UserCard card) {
				cardID = card.m_cardId;

				// カードの画像取得
				string path = card.getCardFile(GameStatus.CardImageType.HomeChara);
				Sprite tex = GraphicsControl.LoadSprite(path, path, AssetPath.Type.Card);
				charSprite = LiveSprite.Create(tex, LiveSpriteShader.Type.EffectBase);
				charSprite.SetParent(LiveCommon.grpLive);

				// カードの画像取得
				bgCharSprite = LiveSprite.Create(tex, LiveSpriteShader.Type.EffectBase);
				bgCharSprite.SetParent(LiveCommon.grpLive);
				// The background copy is 1.5 times larger and solid black; Reset gives it alpha
				// 0.3.
				bgCharSprite.SetScale(1.5f);
				bgCharSprite.SetColor(Color.black);
				Reset();

				// 座標取得
				m_toLeftX2  = charSprite.ToLeftTop(1920f - charSprite.GetWidth(), 0, 0).x;
				m_toRightX2 = charSprite.ToLeftTop(Vector2.zero).x;

				// Example: a 600-wide sprite puts each X1 value 300 units from its X2 value.
				m_toLeftX1  = m_toLeftX2  + charSprite.GetWidth() / 2f;
				m_toRightX1 = m_toRightX2 - charSprite.GetWidth() / 2f;

				// ポジション
				m_charPos   = new Vector3(0, 0, 0.01f);
				m_charBgPos = new Vector3(0, 0, 0.001f);
			}

			/**
			 * リセット
			 */
			public void Reset() {
				// Hides both sprites and restores the alphas that MoveAndFade took to 0, so the
				// next Start begins visible.
				charSprite.ActiveControl(false);
				bgCharSprite.ActiveControl(false);
				charSprite.SetAlpha(1f);
				bgCharSprite.SetAlpha(0.3f);
			}

			/**
			 * 色の変更
			 */
			public void SetColor(Color color) {
				charSprite.SetColor(color);
				bgCharSprite.SetColor(color);
			}

			/**
			 * 起動
			 */
			public void Start(int index) {
				charSprite.ActiveControl(true);
				bgCharSprite.ActiveControl(true);

				// Example with a screen width of 1920: index 0 starts at x -960 and index 1 at 960
				// + 1920 = 2880, both outside the 0 to 1920 layout before ToLeftTop converts them.
				float toWidth = LiveCommon.GetScreenSize().x / 2f;
				float toX1 = 0;
				float toX2 = 0;

				if (index == 0) {
					charSprite.SetRotate(Vector3.zero);
					toWidth *= -1f;

					toX1 = m_toRightX1;
					toX2 = charSprite.GetWidth() / 2f;
				} else {
					// Rotating 180 degrees about y mirrors the portrait for the right-hand entry.
					charSprite.SetRotate(new Vector3(0, 180));

					toX1 = m_toLeftX1;
					toX2 = -charSprite.GetWidth() / 2f;
					toWidth += 1920f;
				}

				m_charPos.x = toWidth;
				m_charPos = charSprite.ToLeftTop(m_charPos);

				charSprite.SetPos(m_charPos);
				// The background copies the portrait's rotation so both face the same way.
				bgCharSprite.SetRotate(charSprite.GetRotate());
				m_charBgPos.x = bgCharSprite.ToLeftTop(m_charPos).x;
				bgCharSprite.SetPos(m_charBgPos);

				m_charPos.x = toX1;
				// Both sprites move, but only charSprite reports its end, so the 0.7 s portrait
				// move, not the 0.4 s background move, decides when Move2 begins.
				charSprite.Move(MOVE_TIME_CHAR, m_charPos);

				m_charBgPos.x = toX1 + toX2;
				bgCharSprite.Move(MOVE_TIME_CHARBG, m_charBgPos);

				// Stores the second-phase targets that Move2 will use.
				if (index == 0) {
					m_charPos.x = m_toRightX2;
					m_charBgPos.x = m_toRightX2 + toX2;
				} else {
					m_charPos.x = m_toLeftX2;
					m_charBgPos.x = m_toLeftX2 + toX2;
				}
			}

			/**
			 * 最初の移動が終わった時に呼ばれる
			 */
			public void Move2() {
				// Moves on to the stored targets while fading to alpha 0; its end leads to Reset
				// through OnAnimationEnd.
				charSprite.MoveAndFade(MOVE_TIME_CHAR, m_charPos, 0f);
				bgCharSprite.MoveAndFade(MOVE_TIME_CHARBG, m_charBgPos, 0f);
			}

			/**
			 * 削除
			 */
			public void Dispose() {
				charSprite.Dispose();
				bgCharSprite.Dispose();
			}

			/**
			 * 更新
			 */
			public void Update() {
				// Steps both sprites' animations; it is the only call in this class that advances
				// them.
				charSprite.UpdateEvent();
				bgCharSprite.UpdateEvent();
			}
		}


		/**
		 * インスタンスの生成
		 */
		public static SkillCutin2D Create(GameStatus.UserCard[] userCardData) {
			SkillCutin2D data = new SkillCutin2D();
			data.Init(userCardData);
			return data;
		}

		/**
		 * 初期化
		 */
		private void Init(GameStatus.UserCard[] userCardData) {
			// One cut-in per card is built up front, so every card image is loaded at creation
			// rather than when a skill fires.
			m_cutinDatas = new CutinData[userCardData.Length];

			for (int i = 0; i < m_cutinDatas.Length; i++) {
				m_cutinDatas[i] = new CutinData(userCardData[i]);
				// Only the portrait gets the callback; the background's animation ends are not
				// reported.
				m_cutinDatas[i].charSprite.SetOnAnimEndDelegate(OnAnimationEnd);
			}
		}

		/**
		 * 削除
		 */
		public void Dispose() {
			if (m_cutinDatas != null) {
				foreach (var cutin in m_cutinDatas) {
					cutin.Dispose();
				}
				m_cutinDatas = null;
			}
		}

		/**
		 * 起動
		 */
		public void Start(GameStatus.UserCard userCardData) {
			// An unknown card id does nothing and leaves m_index unchanged. Starting a new cut-in
			// while one is running resets the old one before replacing m_nowCutinData.
			for (int i = 0; i < m_cutinDatas.Length; i++) {
				CutinData data = m_cutinDatas[i];
				if (data.cardID == userCardData.m_cardId) {
					if (m_nowCutinData != null) {
						m_nowCutinData.Reset();
					}
					data.Start(m_index);
					if(m_index == 0) {
						m_index++;
					} else {
						m_index = 0;
					}

					m_nowCutinData = data;
					break;
				}
			}
		}

		/**
		 * アニメーション終了時に呼ばれる
		 */
		private void OnAnimationEnd(LiveMeshBase meshBase) {
			// Any other animation type is ignored. One handler serves every cut-in, so it acts on
			// m_nowCutinData whichever sprite reported.
			switch (meshBase.prevAnimType) {
				case LiveMeshBase.AnimType.Move:
					m_nowCutinData.Move2();
					break;

				case LiveMeshBase.AnimType.MoveAndFade:
					m_nowCutinData.Reset();
					m_nowCutinData = null;
					break;
			}
		}

		/**
		 * 更新
		 */
		public void Update() {
			if (m_nowCutinData != null) {
				m_nowCutinData.Update();
			}
		}

		/**
		 * 色の変更
		 */
		public void SetColor(Color color) {
			// Only the running cut-in is recoloured; idle ones keep their colour.
			if (m_nowCutinData != null) {
				m_nowCutinData.SetColor(color);
			}
		}
	}
}
