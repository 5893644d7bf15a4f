/*
 * Shows a skill name panel made of an icon, the skill's name, its description and a nine-sliced
 * background, all grouped under one object placed at y 335 in the system layer. Start fills in the
 * skill data and fades every part in. From there a small state machine advances on each animation
 * end of the background: fade-in done, then a 3 second delay with the card's skill voice, then a
 * fade-out, then End. The caller calls Update every frame and polls IsEnd; reaching End does not
 * hide the group.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Project;

namespace Live {
	public class SkillNameCutin {
		private SkillNameCutin() {
		}

		private enum LocalState {
			FadeInStart,       /**< フェードイン待ち */
			Delay,             /**< 待機中 */
			FadeOutEnd,        /**< フェードアウト待ち */
			End,               /**< 終了 */
		}
		
		/**
		 * 定数
		 */
		private static readonly Vector2 ICON_SIZE = new Vector2(100,100); /**< アイコンのサイズ */
		private const float FADE_TIME = 0.3f; /**< フェードにかける時間 */
		private const float DELAY_TIME = 3.0f; /**< 表示終了までの時間 */
		
		/**
		 * フィールド
		 */
		private GameObject    m_baseObj; /**< このクラスの親 */
		private LiveText      m_skillNameText;
		private LiveText      m_skillDetailText;
		private LiveSprite    m_iconSprite;
		private LiveGraphic   m_bgSprite;
		/// <summary>
		/// Every part added through Add, in creation order; Start, Update, Dispose and SetColor
		/// walk this list.
		/// </summary>
		private List<LiveMeshBase> m_children;
		private LocalState    m_localState;

		private LiveSkillData m_liveSkillData; /**< スキルデータ */
		
		private bool          m_isActive;
		public bool isActive {
			get { return m_isActive; }
		}
		
		/**
		 * インスタンスの生成
		 */
		public static SkillNameCutin Create(Font font) {
			SkillNameCutin data = new SkillNameCutin();
			data.Init(font);
			return data;
		}
		
		/**
		 * 初期化
		 */
		private void Init(Font font) {
			m_children = new List<LiveMeshBase>();
			
			// このクラスの親を作成
			m_baseObj = GraphicsControl.CreateGroup(LiveCommon.grpSystem, "SkillCutin", 0);
			m_baseObj.transform.localPosition = new Vector3(0, 335);
			
			// アイコン
			m_iconSprite = LiveSprite.Create((Sprite)null, LiveSpriteShader.Type.SkillName);
			m_iconSprite.SetName("icon");
			Add(m_iconSprite);
			m_iconSprite.SetPos(new Vector3(-250f, 0f, -0.1f));
			
			// スキル名
			m_skillNameText = LiveText.Create(string.Empty, font, 30, Color.black);
			Add(m_skillNameText);
			m_skillNameText.SetName("SkillNameText");
			m_skillNameText.SetAlignment(TextAlignment.Left);
			m_skillNameText.SetAnchor(TextAnchor.MiddleLeft);
			m_skillNameText.SetPos(new Vector3(-180f, 40f, -0.1f));
			m_skillNameText.ChangeShader(LiveSpriteShader.Type.SkillName);
			
			// スキルの説明
			m_skillDetailText = LiveText.Create(string.Empty, font, 20, Color.black);
			Add(m_skillDetailText);
			m_skillDetailText.SetName("SkillDetailText");
			m_skillDetailText.SetAlignment(TextAlignment.Left);
			m_skillDetailText.SetAnchor(TextAnchor.UpperLeft);
			m_skillDetailText.SetPos(new Vector3(-180f, 20f, -0.1f));
			m_skillDetailText.SetMaxWidth(500);
			m_skillDetailText.ChangeShader(LiveSpriteShader.Type.SkillName);

			// 背景追加
			m_bgSprite = LiveGraphic.Create(LiveCommon.skillBG, LiveSpriteShader.Type.SkillName);
			// Only the background reports animation ends; every child fades with the same
			// FADE_TIME, so its end stands for the whole panel.
			m_bgSprite.SetOnAnimEndDelegate(OnAnimationEnd);
			Add(m_bgSprite);
			m_bgSprite.SetName("base");
			// This first size is the extent Slice9 reads: with border 10 it gives vertex columns
			// 0, 10, 190, 200 and rows 0, 10, 42, 52.
			m_bgSprite.SetSize(new Vector2(200, 52));
			m_bgSprite.Slice9(10, 0.8f);
			// The second size scales that grid as a whole, so the 200x52 layout ends up 660 by
			// 145.6 units.
			m_bgSprite.SetSize(new Vector2(3.3f, 2.8f));
			m_bgSprite.SetPos(new Vector2(-319, -75f));
			ActiveControl(false); // スタート時は表示しない
		}
		
		/**
		 * 表示、非表示切り替え
		 */
		public void ActiveControl(bool isActive) {
			m_isActive = isActive;
			m_baseObj.ActiveControl(isActive);
		}
		
		/**
		 * 起動
		 */
		public void Start(LiveSkillData data) {
			m_liveSkillData = data;
			m_skillNameText.SetText(data.skill.m_name);
			m_skillDetailText.SetText(data.skill.m_help);
			m_iconSprite.ChangeSprite(data.iconSprite);
			// Forces the icon to 100x100 whatever the new sprite's size.
			m_iconSprite.SetSize(ICON_SIZE);
			
			for (int i = 0; i < m_children.Count; i++) {
				LiveMeshBase tmpMesh = m_children[i];
				// Alpha is set to 0 first so each part starts invisible before Fadein.
				tmpMesh.SetAlpha(0);
				tmpMesh.Fadein(FADE_TIME);
			}
			
			m_localState = LocalState.FadeInStart;
			
			ActiveControl(true);
		}
		
		/**
		 * 削除
		 */
		public void Dispose() {
			// Children are disposed before the group that parents them.
			foreach(var child in m_children) {
				child.Dispose();
			}
			m_children.Clear();
			m_children = null;
			
			if(m_baseObj != null) {
				m_baseObj.Dispose();
				m_baseObj = null;
			}

			m_liveSkillData = null;
		}

		/**
		 * 終了したかどうか
		 */
		public bool IsEnd() {
			return m_localState == LocalState.End;
		}

		/**
		 * アニメーション終了時に呼ばれる
		 */
		private void OnAnimationEnd(LiveMeshBase mesh) {
			switch (m_localState) {
				case LocalState.FadeInStart:
					// Only the background runs the delay, and its end starts the fade-out below.
					m_bgSprite.Delay(DELAY_TIME);
					m_localState = LocalState.Delay;
					// The voice plays once the fade-in has finished.
					SoundControl.PlaySkillVoice(m_liveSkillData.userCard.m_cardId);
					break;
				
				case LocalState.Delay:
					for (int i = 0; i < m_children.Count; i++) {
						m_children[i].Fadeout(FADE_TIME);
					}
					m_localState = LocalState.FadeOutEnd;
					break;
				
				case LocalState.FadeOutEnd:
					// End is only reported through IsEnd; the panel stays active until
					// ActiveControl(false) is called.
					m_localState = LocalState.End;
					break;
			}
		}
		
		/**
		 * 更新
		 */
		public void Update() {
			for (int i = 0; i < m_children.Count; i++) {
				m_children[i].UpdateEvent();
			}
		}
		
		/**
		 * 子を追加
		 */
		private void Add(LiveMeshBase mesh) {
			m_children.Add(mesh);
			mesh.SetParent(m_baseObj);
		}

		/**
		 * 色の変更
		 */
		public void SetColor(Color color) {
			foreach(var mesh in m_children) {
				// LiveSprite is tested before LiveGraphic; LiveText parts match neither and keep
				// their colour.
				var tmpSprite = mesh as LiveSprite;
				if (tmpSprite != null) {
					tmpSprite.SetColor(color);
				} else {
					var tmpGraph = mesh as LiveGraphic;
					if (tmpGraph != null) {
						tmpGraph.SetColor(color);
					} else {
						//テキストは対象外
					}
				}
			}
		}
	}
}
