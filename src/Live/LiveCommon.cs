/*
 * Runs one live session of a lane-based rhythm game as a static hub. It builds the display groups,
 * note camera, sprite and mesh pools and gameplay controllers (score, combo, HP, rank, asterisk,
 * evaluation, skills), holds the note chart, advances it every frame and tears it all down in
 * Dispose. InitArraySize must run before Init, because Init sizes its per-lane arrays from
 * RhythmData.lineNums. Init or InitAdjustment then runs InitGroup before anything that is parented
 * to a group. livePlayMode decides which parts are built, and Update checks it to skip the parts
 * that were not built. Most created objects are registered in m_uiBaseList so that Dispose can
 * release them in one pass.
 */
using UnityEngine;
using Project;
using System.Collections.Generic;

namespace Live {
	public class LiveCommon {
		/// <summary>
		/// Resolved once when the class initialises. InitCamera uses it as the single layer in the
		/// note camera's culling mask.
		/// </summary>
		public static readonly int LayerIndex = LayerMask.NameToLayer("UI");
		/// <summary>
		/// Read by Init, InitCache, InitTexture, Update and ActiveControl to choose what is built
		/// and updated. It must be set before Init runs.
		/// </summary>
		public static PlayMode livePlayMode = PlayMode.Normal;
		public static bool isAutoMode = false;
		
		/// <summary>
		/// Values are indexes into m_noteCache and noteNames, so the three must stay in the same
		/// order.
		/// </summary>
		public enum NoteType {
			NOTE = 0,
			ASTERISK,
			SIMULTANEOUS,
		}
		
		/// <summary>
		/// Values are indexes into uiSpriteCache, which InitTexture sizes from this enum's count.
		/// </summary>
		public enum UISprite{
			BtnEmptyOn = 0,
			IconOrb,
			BtnGiveup,
			BtnLive,
			SettingSliderBase,
			SliderControl
		}

		/// <summary>
		/// Indexed by (int)difficulty in Init, so the difficulty values must fall within these five
		/// entries. Both tutorial modes use 0 instead.
		/// </summary>
		private static readonly int[] BAD_DAMAGE  = new int[]{
			0, 50, 70, 90, 110
		};
		/// <summary>
		/// Same indexing as BAD_DAMAGE, with roughly double the values, for a miss.
		/// </summary>
		private static readonly int[] MISS_DAMAGE = new int[]{
			0, 100, 140, 180, 220
		};

		/// <summary>
		/// Used by GetMemberDiff together with MAX_MEMBER to choose which lanes share the first
		/// card.
		/// </summary>
		public const int MAIN_MEMBER = 3;
		/// <summary>
		/// Equals the length of m_TapPos. InitArraySize centres a subset of that many positions.
		/// </summary>
		public const int MAX_MEMBER = 9;
		public const int ZORDER_RHYTHM_MAX = -100;
		public const float HALF_PI = Mathf.PI/2;
		/// <summary>
		/// One pool per NoteType. InitAdjustment creates only the first entry.
		/// </summary>
		private static LiveSpriteCache[] m_noteCache;
		private static LiveSpriteCache m_noteMaskCache;
		private static LiveSpriteCache m_effectRingCache;
		private static LiveSpriteCache effectBadRingCache;
		private static LiveSpriteCache effectPerfectCache;
		/// <summary>
		/// The link and long-note line pools each hold 15 meshes. The getters return null once all
		/// of them are in use.
		/// </summary>
		private static LongNoteMesh[] m_linkNoteMeshs;
		private static LongNoteMesh[] m_longNoteMeshs;
		
		private static LiveSpriteCache m_arrowCache;
		private static LiveSpriteCache m_fingerCache;
		public static Texture2D skillBG;
		
		public static TapBtn[] taps;
		private static ScoreControl m_score;
		private static ComboControl m_combo;
		private static Connect m_connect;
		private static HpControl m_hp;
		private static AsteriskControl m_asterisk;
		private static EvaluationControl m_evaluation;
		private static OrthoCamera m_noteCamera;
		private static RankControl m_rank;

		private static readonly string[] noteNames = new string[]{
			"main_note", 
			"main_note_asta",
			"main_note_link",
		};
		/// <summary>
		/// Nine lane positions on a symmetric arc, with the centre lane at index 4. The outer lanes
		/// sit higher on screen.
		/// </summary>
		private static readonly Vector3[] m_TapPos = new Vector3[]{
			new Vector3(-820, -220, ZORDER_RHYTHM_MAX),
			new Vector3(-636, -270, ZORDER_RHYTHM_MAX),
			new Vector3(-452, -320, ZORDER_RHYTHM_MAX),
			new Vector3(-268, -370, ZORDER_RHYTHM_MAX),
			new Vector3(0, -370, ZORDER_RHYTHM_MAX),
			new Vector3(268, -370, ZORDER_RHYTHM_MAX),
			new Vector3(452, -320, ZORDER_RHYTHM_MAX),
			new Vector3(636, -270, ZORDER_RHYTHM_MAX),
			new Vector3(820, -220, ZORDER_RHYTHM_MAX),
		};
		/// <summary>
		/// Uses the x of lanes 2, 4 and 6 at y 318. The two-argument Vector3 constructor leaves z
		/// at 0.
		/// </summary>
		public static readonly Vector3[] m_startPos = new Vector3[]{
			new Vector3(m_TapPos[ 2].x,  318),
			new Vector3(m_TapPos[ 4].x, 318),
			new Vector3(m_TapPos[ 6].x, 318)
		};
		public static readonly float[] judgeTimeAfter = new float[]{
			-0.1f, -0.3f, -0.5f,
		};
		/// <summary>
		/// Matches judgeTimeAfter except for the third entry, which is -0.3 instead of -0.5.
		/// </summary>
		public static readonly float[] judgeTimeAfterSlide = new float[]{
			-0.1f, -0.3f, -0.3f,
		};
		/// <summary>
		/// Replaced only through SetRhythm, which disposes the previous notes first. It is null
		/// before a chart is set and after Dispose.
		/// </summary>
		public static RhythmData[] rhythm { get; private set; }
		public static readonly float[] judgeTimeBefor = new float[]{
			0.1f, 0.2f, 0.21f,
		};
		/// <summary>
		/// A long note counts twice and any other note once. For example, 10 notes with 3 long ones
		/// gives 13. Returns 0 when no chart is set.
		/// </summary>
		public static int fullComboNum{
			get{
				int ret = 0;
				if(rhythm != null){
					foreach(RhythmData data in rhythm){
						ret += data.m_isLongNote?2:1;
					}
				}
				return ret;
			}
		}
		/// <summary>
		/// Registry that Dispose walks to release each entry before clearing the list.
		/// </summary>
		private static List<LiveImpl> m_uiBaseList = new List<LiveImpl>();
		private static UnityEngine.GameObject m_grpRhythm = null;
		private static UnityEngine.GameObject m_grpTap = null;
		private static UnityEngine.GameObject m_grpEffect = null;
		private static UnityEngine.GameObject m_grpLine = null;
		private static UnityEngine.GameObject m_grpSystem = null;
		private static UnityEngine.GameObject m_grpLive = null;
		public static UnityEngine.GameObject grpRhythm{get{return m_grpRhythm;}private set{m_grpRhythm = value;}}
		public static UnityEngine.GameObject grpTap{get{return m_grpTap;}private set{m_grpTap = value;}}
		public static UnityEngine.GameObject grpEffect{get{return m_grpEffect;}private set{m_grpEffect = value;}}
		public static UnityEngine.GameObject grpLine{get{return m_grpLine;}private set{m_grpLine = value;}}
		public static UnityEngine.GameObject grpSystem{get{return m_grpSystem;}private set{m_grpSystem = value;}}
		public static UnityEngine.GameObject grpLive{get{return m_grpLive;}private set{m_grpLive = value;}}
		/// <summary>
		/// Dereferences m_score, so it is only usable after Init in a mode other than Appreciation.
		/// Adjustment does not create a score either.
		/// </summary>
		public static LiveScore score{
			get{
				return m_score.GetScore();
			}
		}
		public static int maxComboNumber {
			get {
				return m_combo.MaxComboNumber;
			}
		}
		/// <summary>
		/// Filled by InitArraySize and set to null by Dispose.
		/// </summary>
		public static Vector3[] TapPos {
			get;
			private set;
		}
		
		/// <summary>
		/// grpLive is the root and the other five groups are its children. The system group gets
		/// -100 where the others get 0. Dispose releases the children before the root.
		/// </summary>
		public static void InitGroup(){
			grpLive = GraphicsControl.CreateGroup("Live");
			grpLine = GraphicsControl.CreateGroup(grpLive, "Group_Line", 0);
			grpTap = GraphicsControl.CreateGroup(grpLive, "Group_Tap", 0);
			grpRhythm = GraphicsControl.CreateGroup(grpLive, "Group_Rhythm", 0);
			grpEffect = GraphicsControl.CreateGroup(grpLive, "Group_Effect", 0);
			grpSystem = GraphicsControl.CreateGroup(grpLive, "Group_System", -100);
		}
		
		/// <summary>
		/// offset centres the lanes within the nine positions. With 5 lanes, offset = (9-5)/2 = 2,
		/// so positions 2 to 6 are used. With 7 lanes it uses 1 to 7, and with 9 it uses all of
		/// them. With 6 lanes it uses 1 to 6. lineNum must be between 0 and MAX_MEMBER to stay
		/// inside m_TapPos.
		/// </summary>
		public static void InitArraySize(int lineNum){
			RhythmData.lineNums = lineNum;
			Vector3[] tmpPos = new Vector3[lineNum];
			int offset = (MAX_MEMBER-lineNum)/2;
			for(int i=0;i<lineNum;++i){
				tmpPos[i] = m_TapPos[i+offset];
			}
			TapPos = tmpPos;
		}
		/// <summary>
		/// Created hidden by InitTexture.
		/// </summary>
		private static LiveGraphic m_popupBase = null;
		public static LiveGraphic popupBase{
			get{
				return m_popupBase;
			}
		}
		
		/// <summary>
		/// Builds fixed-size pools for notes, masks, line meshes, arrows and effects. It must run
		/// after InitGroup because every pool is parented to a group.
		/// </summary>
		private static void InitCache(){
			m_noteCache = new LiveSpriteCache[noteNames.Length];
			// 18 plain-note sprites.
			int num = 5+5+5+3;
			m_noteCache[0] = new LiveSpriteCache(noteNames[0], TapBtn.Size, grpRhythm, "Note",  num, LiveSpriteShader.Type.SingleNote);
			m_uiBaseList.Add(m_noteCache[0]);
			
			num = 2;
			m_noteCache[1] = new LiveSpriteCache(noteNames[1], TapBtn.Size, grpRhythm, "AsteriskNote", num, LiveSpriteShader.Type.SingleNote);
			m_uiBaseList.Add(m_noteCache[1]);
			
			// 20 simultaneous-note sprites.
			num = 3+3+5+3+2+4;
			m_noteCache[2] = new LiveSpriteCache(noteNames[2], TapBtn.Size, grpRhythm, "SimultaneousNote", num, LiveSpriteShader.Type.SingleNote);
			m_uiBaseList.Add(m_noteCache[2]);
			
			// 25 note masks.
			num = 20+5;
			m_noteMaskCache = new LiveSpriteCache("main_note_mask", TapBtn.Size, grpRhythm, "NoteMask", num, LiveSpriteShader.Type.SingleNoteMask);
			m_uiBaseList.Add(m_noteMaskCache);

			// 15 meshes for each of the long-line and link-line pools. The arrow pool below reuses
			// this count of 15.
			num = 15;
			m_longNoteMeshs = new LongNoteMesh[num];
			Texture2D texture = GraphicsControl.LoadLiveTexture("main_notelong_line");
			for(int i=0;i<m_longNoteMeshs.Length;++i){
				m_longNoteMeshs[i] = LongNoteMesh.Create(texture);
				m_longNoteMeshs[i].SetParent(grpRhythm);
				m_longNoteMeshs[i].SetUse(false);
				m_uiBaseList.Add(m_longNoteMeshs[i]);
			}
			m_linkNoteMeshs = new LongNoteMesh[num];
			texture = GraphicsControl.LoadLiveTexture("main_note_link_line");
			for(int i=0;i<num;++i){
				m_linkNoteMeshs[i] = LongNoteMesh.Create(texture);
				m_linkNoteMeshs[i].SetParent(grpRhythm);
				m_linkNoteMeshs[i].SetUse(false);
				m_linkNoteMeshs[i].SetName("LinkLineMesh");
				m_uiBaseList.Add(m_linkNoteMeshs[i]);
			}
			
			m_arrowCache = new LiveSpriteCache("main_img_note_arrow", new Vector2(117,137)*0.701f, grpRhythm, "Arrow", num, LiveSpriteShader.Type.UI);
			m_uiBaseList.Add(m_arrowCache);
			
			// Each of the three tap-effect rings gets a pool of 10.
			num = 10;
			m_effectRingCache = new LiveSpriteCache("main_note_effect_success",TapBtn.Size, grpEffect, "EffectSuccess", num, LiveSpriteShader.Type.UI);
			effectBadRingCache = new LiveSpriteCache("main_note_effect_failure",TapBtn.Size, grpEffect, "EffectFailure", num, LiveSpriteShader.Type.UI);
			effectPerfectCache = new LiveSpriteCache("main_note_effect_success_particle",TapBtn.Size, grpEffect, "EffectParticle", num, LiveSpriteShader.Type.UI);
			m_uiBaseList.Add(effectPerfectCache);
			skillBG = GraphicsControl.LoadLiveTexture("common_img_flame2_base");
			// The finger pool exists only in Tutorial mode. In any other mode GetFinger reaches a
			// null pool.
			if(livePlayMode == PlayMode.Tutorial) {
				m_fingerCache = new LiveSpriteCache("common_icon_hand",new Vector2(116,136), grpTap,"Finger", 2, LiveSpriteShader.Type.UI);
				m_fingerCache.AddComponent<TutorialFinger>();
				m_uiBaseList.Add(m_fingerCache);
			}
			// Four slide guide effects are created inactive. GetSlideNoteGuideEffect grows the
			// array when all four are active.
			m_slideNoteGuideEffectCache = new SlideNoteGuideEffect[4];
			for(int i=0; i < m_slideNoteGuideEffectCache.Length; ++i) {
				m_slideNoteGuideEffectCache[i] = SlideNoteGuideEffect.Create(grpEffect);
				m_slideNoteGuideEffectCache[i].ActiveControl(false);
				m_uiBaseList.Add(m_slideNoteGuideEffectCache[i]);
			}
		}
		/// <summary>
		/// The note display lead time comes from the saved speed setting for this difficulty.
		/// </summary>
		public static void InitDispShowTime(GameStatus.Difficulty difficulty){
			RhythmData.dispStartTime = SaveData.GetLiveSpeed(difficulty);
		}
		/// <summary>
		/// Builds an orthographic camera that renders only the UI layer and clears only depth, so
		/// it draws over what earlier cameras rendered. The near plane of -104 matches the z that
		/// CreateMask uses. It is registered for disposal, and its fullSize supplies GetScreenSize.
		/// </summary>
		public static void InitCamera(UnityEngine.GameObject parent){
			UnityEngine.GameObject camera = new UnityEngine.GameObject("NoteCamera");
			Camera com = camera.AddComponent<Camera>();
			com.clearFlags = CameraClearFlags.Depth;
			com.cullingMask = 1<<LayerIndex;
			com.orthographicSize = -540;
			com.nearClipPlane = -100-4;
			com.farClipPlane = 100;
			com.renderingPath = RenderingPath.UsePlayerSettings;
			com.orthographic = true;
			m_noteCamera = camera.AddComponent<OrthoCamera>();
			m_uiBaseList.Add(m_noteCamera);
			if(parent != null){
				m_noteCamera.transform.SetParent(parent.transform);
			}
		}
		private static Sprite[] uiSpriteCache;
		/// <summary>
		/// Sprites load from different asset groups, and two come from the live sprite loader. The
		/// two slider sprites are loaded only in Adjustment mode and stay null otherwise. The popup
		/// base is parented to grpLive, so InitGroup must have run.
		/// </summary>
		private static void InitTexture(CGameObjectFactory factory) {
			uiSpriteCache = new Sprite[System.Enum.GetValues(typeof(UISprite)).Length];
			uiSpriteCache[(int)UISprite.BtnEmptyOn]	= GraphicsControl.GetSprite(factory, EAssetGroup.GraphicUI, "common_btn_empty_on");
			
			uiSpriteCache[(int)UISprite.IconOrb]	= GraphicsControl.GetSprite(factory, EAssetGroup.CommonUI, GameData.inst.m_baseItemList.getItemIconName(GameStatus.ItemIDType.MoneyPiece, GameStatus.ItemIconType.Small));
			uiSpriteCache[(int)UISprite.BtnGiveup]	= GraphicsControl.LoadLiveSprite("main_btn_giveup");
			uiSpriteCache[(int)UISprite.BtnLive]	= GraphicsControl.LoadLiveSprite("main_btn_live");
			if(livePlayMode == PlayMode.Adjustment){
				uiSpriteCache[(int)UISprite.SettingSliderBase] = GraphicsControl.GetSprite(factory, EAssetGroup.CommonUI, "setting_live_tap_base");
				uiSpriteCache[(int)UISprite.SliderControl]	= GraphicsControl.GetSprite(factory, EAssetGroup.CommonUI, "setting_control");
			}
			
			m_popupBase = LiveGraphic.Create(
				GraphicsControl.GetSprite(factory, EAssetGroup.DefaultSet, "common_img_popup_base").texture,
				LiveSpriteShader.Type.UI);
			m_popupBase.SetParent(grpLive);
			m_popupBase.SetName("PopupBaseCache");
			m_popupBase.ActiveControl(false);
			m_uiBaseList.Add(m_popupBase);
		}
		/// <summary>
		/// Maps each lane to a card. Lanes before GetMemberDiff() all use card 0, and each later
		/// lane advances by one, capped at the last card. With 5 lanes, diff = 1, so the lanes get
		/// cards 0 to 4. With 9 lanes, diff = 3, so lanes 0 to 2 share card 0 and lanes 3 to 8 get
		/// cards 1 to 6. userCardData must not be empty.
		/// </summary>
		private static GameStatus.UserCard[] NewUsercards(GameStatus.UserCard[] userCardData){
			GameStatus.UserCard[] ret = new GameStatus.UserCard[RhythmData.lineNums];
			
			int diff = GetMemberDiff();
			int index = 0;
			for(int i=0;i<RhythmData.lineNums;++i){
				if(i>=diff){
					index = (index >= userCardData.Length-1)?index:index+1;
				}
				ret[i] = userCardData[index];
			}
			
			return ret;
		}
		public static void IncCombo(){
			m_combo.Inc();
		}
		
		/// <summary>
		/// A reduced setup for timing adjustment. It builds only taps, a 5-sprite effect ring pool,
		/// a single 5-sprite note pool kept fully transparent, a mask pool and the UI textures. No
		/// score, HP, combo or skill controllers are made, and Update skips them in Adjustment
		/// mode.
		/// </summary>
		public static void InitAdjustment(CGameObjectFactory factory){
			InitGroup();
			InitCamera(grpLive);
			
			taps = TapBtn.CreateAdjustment(GraphicsControl.LoadLiveSprite(noteNames[0]));
			m_effectRingCache = new LiveSpriteCache("main_note_effect_success",TapBtn.Size, grpEffect, "EffectSuccess", 5, LiveSpriteShader.Type.UI);
			m_uiBaseList.Add(m_effectRingCache);
			m_noteCache = new LiveSpriteCache[1];
			m_noteCache[0] = new LiveSpriteCache(noteNames[0], TapBtn.Size, grpRhythm, "Note",  5, LiveSpriteShader.Type.SingleNote);
			m_uiBaseList.Add(m_noteCache[0]);
			m_noteCache[0].SetAlpha(0);
			
			m_noteMaskCache = new LiveSpriteCache("main_note_mask", TapBtn.Size, grpRhythm, "NoteMask", 5, LiveSpriteShader.Type.SingleNoteMask);
			m_uiBaseList.Add(m_noteMaskCache);
			InitTexture(factory);
		}
		
		/// <summary>
		/// Returns every pooled note and mask sprite used during adjustment.
		/// </summary>
		public static void ResetAdjustment(){
			m_noteCache[0].SetUnUse();
			m_noteMaskCache.SetUnUse();
		}
		
		/// <summary>
		/// Groups, textures and the camera are always built, in that order. Appreciation mode stops
		/// there. Every other mode also builds the pools, per-lane taps and all gameplay
		/// controllers. RhythmData.lineNums must already be set by InitArraySize.
		/// </summary>
		public static void Init(CGameObjectFactory factory, GameStatus.UserCard[] userCards, 
			float unitRate, float[] attrRates, GameStatus.BaseMusicInfoList.BaseMusicInfo.Mode mode,
			GameStatus.FriendCommon friendCommon, GameStatus.Difficulty difficulty){
			InitGroup();
			InitTexture(factory);
			InitCamera(grpLive);
			
			if( livePlayMode != PlayMode.Appreciation ) {
				SlideNoteGuideEffect.LoadResource();
				InitCache();
				m_asterisk = new AsteriskControl();
								// Per-lane card list from NewUsercards. Its entries pick each tap
								// icon and are passed to TapBtn.Create.
								GameStatus.UserCard[] temp = NewUsercards(userCards);
				Sprite[] sprites = new Sprite[RhythmData.lineNums];
				for(int i=0;i<sprites.Length;++i){
					string filename = temp[i].getCardFile(GameStatus.CardImageType.LiveTapIcon);
					sprites[i] = GraphicsControl.LoadSprite(filename,filename, AssetPath.Type.Card);
				}
				
				taps = TapBtn.Create(sprites, temp);
				m_connect = new Connect();
				m_uiBaseList.Add(m_connect);
				
				// Parameters are summed from the original card list, not the per-lane list, so
				// cards repeated across lanes are not counted twice.
				int[] paramList = InitParam(userCards, friendCommon);
				m_score = new ScoreControl(paramList, attrRates, unitRate);
				m_uiBaseList.Add(m_score);
				m_combo = new ComboControl();
				m_uiBaseList.Add(m_combo);
				
				// Tutorial uses fixed rank thresholds, and every other mode uses the song mode's
				// own thresholds.
				int[] rankParams = null;
				if(livePlayMode == PlayMode.Tutorial){
					rankParams = new int[]{0,4000,6000,8000,10000};
				}else{
					rankParams = mode.m_rankScore;
				}
				m_rank = new RankControl(rankParams);
				m_uiBaseList.Add(m_rank);
				
				// Both tutorial modes take no damage. Otherwise the difficulty value indexes the
				// damage tables.
				int bad = (livePlayMode == PlayMode.TutorialFull || livePlayMode == PlayMode.Tutorial)?0:BAD_DAMAGE[(int)difficulty];
				int miss = (livePlayMode == PlayMode.TutorialFull || livePlayMode == PlayMode.Tutorial)?0:MISS_DAMAGE[(int)difficulty];
				// Starting HP is the summed Life parameter from InitParam.
				m_hp = HpControl.Create(paramList[(int)GameStatus.UserCard.ParameterIndex.Life], 
					bad, miss);
				m_uiBaseList.Add(m_hp);
				m_evaluation = new EvaluationControl();
				m_uiBaseList.Add(m_evaluation);
				
				// The tutorial hides the combo and connect displays. ActiveControl leaves them
				// alone in Tutorial mode, so they stay hidden.
				if(livePlayMode == PlayMode.Tutorial){
					m_combo.ActiveControl(false);
					m_connect.ActiveControl(false);
				}
				
				m_skillManager = SkillManager.GetInstance();
				m_skillManager.Init();

				// The masks size themselves from GetScreenSize, so this must follow InitCamera.
				CreateMask(factory);
			}
		}

		private static SkillManager m_skillManager = null;

		static LiveSprite   m_2DBackground = null;
		static LiveSprite[] m_maskBG       = null;

		/// <summary>
		/// Parented to grpLive and registered for disposal. SetColor tints it. InitGroup must have
		/// run first.
		/// </summary>
		public static void Create2DBG(string assetName) {
			m_2DBackground = LiveSprite.Create(GraphicsControl.LoadSprite(assetName, assetName, AssetPath.Type.BG), LiveSpriteShader.Type.EffectBase);
			m_2DBackground.SetParent(grpLive);
			m_2DBackground.SetName("background");
			m_2DBackground.SetSize(new Vector2(1920.2f, 1080.2f)); // 縁を切るためオーバースケール
			m_uiBaseList.Add(m_2DBackground);
		}

		/// <summary>
		/// Places four screen-sized tiled sprites just outside the left, top, right and bottom
		/// edges of a 1920 by 1080 area, at z -104. The tile size repeats the texture about 7.5
		/// times across and 4.2 times down.
		/// </summary>
		public static void CreateMask(CGameObjectFactory gameObjectFactory) {
			m_maskBG = new LiveSprite[4];

			Sprite tile = GraphicsControl.GetSprite(gameObjectFactory, EAssetGroup.DefaultSet, "mask_tile");
			Vector2 texSize = new Vector2(1920.2f, 1080.2f) / 256f; // オーバースケール

			for( int i = 0 ; i < m_maskBG.Length ; ++i ) {
				m_maskBG[i] = LiveSprite.Create(tile, LiveSpriteShader.Type.Tiled);
				m_maskBG[i].SetSize(GetScreenSize());
				if( grpLive != null ) { m_maskBG[i].SetParent(grpLive); }
				m_maskBG[i].SetName("mask");
				m_maskBG[i].SetTileSize(texSize);
				m_uiBaseList.Add(m_maskBG[i]);
			}

			// 左
			m_maskBG[0].SetPos(m_maskBG[0].ToLeftTop(new Vector3(-m_maskBG[0].GetWidth() - 0.1f, 0f, -100 - 4)));
			// 上
			m_maskBG[1].SetPos(m_maskBG[1].ToLeftTop(new Vector3(0f, -m_maskBG[1].GetHeight() - 0.1f, -100 - 4)));
			// 右
			m_maskBG[2].SetPos(m_maskBG[2].ToLeftTop(new Vector3(1920.1f,0f, -100 - 4)));
			// 下
			m_maskBG[3].SetPos(m_maskBG[3].ToLeftTop(new Vector3(0f, 1080.1f, -100 - 4)));
		}
		
		/// <summary>
		/// Totals the three attributes and Life over the non-null cards. The COMBO slot is reset to
		/// 0 for each card, so the cards never add to it. The friend adds its first five m_attr_one
		/// values to the five slots, so that array must have at least five entries. The centre
		/// skill then uses the middle card, for example index 4 of 9 or index 2 of 5.
		/// </summary>
		private static int[] InitParam(GameStatus.UserCard[] userCards, GameStatus.FriendCommon friendCommon){
			int[] ret = new int[5];
			foreach(GameStatus.UserCard card in userCards){
				if(card != null){
					ret[(int)GameStatus.UserCard.ParameterIndex.COMBO] =
						0;
					ret[(int)GameStatus.UserCard.ParameterIndex.ATTR_ONE] +=
						card.getAttr1();
					ret[(int)GameStatus.UserCard.ParameterIndex.ATTR_TWO] +=
						card.getAttr2();
					ret[(int)GameStatus.UserCard.ParameterIndex.ATTR_THREE] +=
						card.getAttr3();
					ret[(int)GameStatus.UserCard.ParameterIndex.Life] +=
						card.getLife();
				}
		 	}
			if(friendCommon != null) {
				for(int i=0; i<ret.Length; ++i) {
					ret[i] += friendCommon.m_attr_one[i];
				}
			}

			// センタースキルを考慮
			SkillManager.GetCenterSkill( userCards[ userCards.Length/2 ], ret );

			return ret;
		}
		
		/// <summary>
		/// Loads the chart by name and replaces the current one through SetRhythm.
		/// </summary>
		public static void InitRhythm(string name){
			SetRhythm(BMSE.load(name));
		}
		/// <summary>
		/// Index of the first chart note that Update scans. SetRhythm and Dispose reset it.
		/// </summary>
		private static int minIndex = 0;
		
		/// <summary>
		/// The old notes are disposed before the reference is replaced. minIndex restarts at 0 so
		/// scanning begins at the new chart's first note.
		/// </summary>
		public static void SetRhythm(RhythmData[] rhythmDatas){
			minIndex = 0;
			
			if(rhythm != null){
				foreach(var note in rhythm){
					note.Dispose();
				}
			}
			rhythm = rhythmDatas;
		}
		
		/// <summary>
		/// Per-frame driver. It updates the camera and lane touches, then scans notes from
		/// minIndex. A note that returns Move flags both of its lanes to show the next note, and a
		/// tapped note flags its first lane. After the scan each lane runs ShowSub. The HUD
		/// controllers and effects are updated only outside Appreciation and Adjustment.
		/// </summary>
		public static void Update(double time){
			m_noteCamera.UpdateEvent();
			for(int i=0;i<RhythmData.lineNums;++i){
				taps[i].UpdateTouch();
			}
			int minTmpIndex = -1;
			for(int i=minIndex;i<rhythm.Length;++i){
				RhythmData note = rhythm[i];
				
				// An ended note is skipped. The minIndex written here is overwritten after the
				// loop.
				if(note.isEnd){
					minIndex = i+1;
					continue;
				}
				RhythmData.RhythmUpdateType ret = note.Update(time);
				if(ret == RhythmData.RhythmUpdateType.Move){
					taps[note.m_line1].isNextShow = true;
					taps[note.m_line2].isNextShow = true;
				}
				if(note.Tapped){
					taps[note.m_line1].isTapBtn = true;
				}
				// The first live note is always updated, whatever it returns. After that, the scan
				// stops at the first note that returns NotCreate; notes later in the chart are not
				// reached this frame.
				if(minTmpIndex == -1){
					minTmpIndex = i;
					continue;
				}
				if(ret == RhythmData.RhythmUpdateType.NotCreate){
					break;
				}
			}
			// Example: notes 0 to 2 have ended, note 3 is live and note 4 returns NotCreate.
			// minIndex becomes 3 and the scan breaks at 4. If every note has ended, the scan
			// restarts at 0 next frame and skips the ended notes through isEnd.
			minIndex = (minTmpIndex == -1)?0:minTmpIndex;
			for(int i = 0; i < RhythmData.lineNums; ++i){
				taps[i].ShowSub();
			}
			
			if( livePlayMode != PlayMode.Appreciation && livePlayMode != PlayMode.Adjustment ) {
				m_skillManager.Update();
				m_skillManager.UpdateName();
				m_combo.Update();
				m_evaluation.Update();
				m_asterisk.Update();
				m_connect.Update();
				m_hp.UpdateEvent();
				TapEffect.UpdateEffect();
			}
		}
		
		/// <summary>
		/// Only effects and blinking advance here. The rank, asterisk and HP controllers must
		/// exist.
		/// </summary>
		public static void UpdateTutorial(){
			TapEffect.UpdateEffect();
			m_rank.UpdateBlink();
			m_asterisk.UpdateBlink();
			m_hp.UpdateBlink();
		}

		/// <summary>
		/// Advances the HP event before querying, so calling this also progresses the HP animation.
		/// </summary>
		public static bool IsMoveHP(){
			m_hp.UpdateEvent();
			return m_hp.IsMoveHP();
		}
		/// <summary>
		/// Returns false when no HP controller exists, as in Appreciation and Adjustment.
		/// </summary>
		public static bool IsGameOver(){
			return (m_hp != null)?m_hp.IsGameOver():false;
		}
		/// <summary>
		/// Ignored when the asterisk controller has not been built.
		/// </summary>
		public static void SetAsteriskListener(AsteriskControl.AsteriskImpl pDelegate){
			if(m_asterisk != null){
				m_asterisk.SetAsteriskListener(pDelegate);
			}
		}
		public static void SetComboListener(ComboControl.ComboImpl pDelegate){
			if(m_combo != null){
				m_combo.SetComboListener(pDelegate);
			}
		}

		/// <summary>
		/// Shows the judgment and records it in the score's counters.
		/// </summary>
		public static void ShowEvaluation(Evaluation eva){
			m_evaluation.Show(eva);
			m_score.Increment(eva);
		}
		
		/// <summary>
		/// Returns the first lane whose card differs from lane 0's card: 3 for 9 lanes, 2 for 7 and
		/// 1 for 5.
		/// </summary>
		public static int GetMemberDiff(){
			int lineDiff = MAX_MEMBER - RhythmData.lineNums;
			return MAIN_MEMBER - lineDiff/2;
		}
		/// <summary>
		/// Score and rank receive the same value, so the rank thresholds track the displayed score.
		/// </summary>
		public static void AddScore(int value){
			m_score.AddScore(value);
			m_rank.AddScore(value);
		}
		
		/// <summary>
		/// Releases the registered objects, then the chart notes, then drops the controller and
		/// pool references. Groups are released child first and the root last. Shared static
		/// resources are released after that, and minIndex is reset. Every field dereferenced here
		/// is null-checked first.
		/// </summary>
		public static void Dispose(){
			if(m_uiBaseList != null){
				foreach(LiveImpl impl in m_uiBaseList){
					if(impl != null){
						impl.Dispose();
					}
				}
				m_uiBaseList.Clear();
			}
			if(rhythm != null){
				for(int i=0;i<rhythm.Length;++i){
					rhythm[i].Dispose();
					rhythm[i] = null;
				}
				rhythm = null;
			}
			m_noteCamera = null;
			m_2DBackground = null;
			m_maskBG = null;
			m_slideNoteGuideEffectCache = null;
			
			m_rank = null;
			m_score = null;
			m_combo = null;
			TapBtn.Dispose();
			taps = null;
			skillBG = null;
			m_connect = null;
			m_hp = null;
			m_asterisk = null;
			m_evaluation = null;
			m_noteMaskCache = null;			
			m_effectRingCache = null;
			m_noteCache = null;
			m_linkNoteMeshs = null;
			
			m_longNoteMeshs = null;
			
			m_fingerCache = null;
			m_arrowCache = null;
			m_popupBase = null;
			
			if(m_grpRhythm != null){
				m_grpRhythm.Dispose();
				m_grpRhythm = null;
			}
			if(m_grpTap != null){
				m_grpTap.Dispose();
				m_grpTap = null;
			}
			if(m_grpEffect != null){
				m_grpEffect.Dispose();
				m_grpEffect = null;
			}
			if(m_grpLine != null){
				m_grpLine.Dispose();
				m_grpLine = null;
			}
			if(m_grpSystem != null){
				m_grpSystem.Dispose();
				m_grpSystem = null;
			}
			if(m_grpLive != null){
				m_grpLive.Dispose();
				m_grpLive = null;
			}
			TapPos = null;
			
			SlideNoteGuideEffect.Release();
			
			if( m_skillManager != null) {
				m_skillManager.Dispose();
			}
			m_skillManager = null;
			
			TapEffect.Clear();
			
			if(uiSpriteCache != null) {
				for(int i=0; i < uiSpriteCache.Length; ++i) {
					uiSpriteCache[i] = null;
				}
				uiSpriteCache = null;
			}
			minIndex = 0;
		}

		/// <summary>
		/// In Tutorial mode the HUD controllers are left untouched. grpLive itself is not toggled,
		/// so objects parented directly to it, such as the background, masks and popup base, keep
		/// their state.
		/// </summary>
		public static void ActiveControl(bool isActive){
			TapBtn.ActiveControl(isActive);
			if(livePlayMode != PlayMode.Tutorial){
				if(m_hp != null){ m_hp.ActiveControl(isActive); }
				if(m_asterisk != null){ m_asterisk.ActiveControl(isActive); }
				if(m_rank != null){ m_rank.ActiveControl(isActive); }
				if(m_score != null){ m_score.ActiveControl(isActive); }
				if(m_combo != null){ m_combo.ActiveControl(isActive); }
				if(m_connect != null){ m_connect.ActiveControl(isActive); }
			}
			if(m_evaluation != null){ m_evaluation.ActiveControl(isActive); }
			if(m_grpRhythm != null){ m_grpRhythm.ActiveControl(isActive); }
			if(m_grpTap != null){ m_grpTap.ActiveControl(isActive); }
			if(m_grpEffect != null){ m_grpEffect.ActiveControl(isActive); }
			if(m_grpLine != null){ m_grpLine.ActiveControl(isActive); }
			if(m_grpSystem != null){ m_grpSystem.ActiveControl(isActive); }
		}
		
		/// <summary>
		/// Needs the asterisk controller, which exists only after a non-Appreciation Init.
		/// </summary>
		public static bool IsPerformanceMode() {
			return m_asterisk.IsPerformanceMode();
		}


		public static float GetPerformanceBonus() {
			return m_asterisk.GetPerformanceBonus();
		}
		
		public static Vector3 GetStartPos(int line){
			return taps[line].StartPos;
		}
		public static float GetDistance(int line){
			return taps[line].Distance;
		}

		/// <summary>
		/// Tutorial scoring ignores the combo coefficient and the lane. Otherwise the combo
		/// coefficient and lane feed the score calculation.
		/// </summary>
		public static int CalcScore(Evaluation eva, int line, bool isTutorial) {
			
			if(isTutorial){ return m_score.CalcTutorial(eva); }
			
			int ret = m_score.Calc(eva, m_combo.GetCoefficient(), line);
			
			return ret;
		}
		public static LiveSprite GetNoteMask(){
			return m_noteMaskCache.Get();
		}
		/// <summary>
		/// After InitAdjustment, only NoteType.NOTE has a pool.
		/// </summary>
		public static LiveSprite GetNote(NoteType rhythmType){
			return m_noteCache[(int)rhythmType].Get();
		}
		/// <summary>
		/// BAD gets the failure ring, and every other judgment gets the success ring.
		/// </summary>
		public static LiveSprite GetEffectRing(Evaluation eva){
			if(eva == Evaluation.BAD){
				return effectBadRingCache.Get();
			}
			return m_effectRingCache.Get();
		}
		public static LiveSprite GetEffectParticle(){
			return effectPerfectCache.Get();
		}
		public static LiveSprite GetArrow(){
			return m_arrowCache.Get();
		}
		public static LiveSprite GetFinger(){
			return m_fingerCache.Get();
		}
		/// <summary>
		/// Marks the first free mesh as in use and returns it. Returns null when all 15 are in use,
		/// so callers must handle null.
		/// </summary>
		public static LongNoteMesh GetLinkMesh(){
			for(int i=0;i<m_linkNoteMeshs.Length;++i){
				if(!m_linkNoteMeshs[i].IsUse){
					m_linkNoteMeshs[i].SetUse(true);
					return m_linkNoteMeshs[i];
				}
			}
			return null;
		}
		/// <summary>
		/// Same scheme as GetLinkMesh, over the long-note pool.
		/// </summary>
		public static LongNoteMesh GetLongNoteMesh(){
			for(int i=0;i<m_longNoteMeshs.Length;++i){
				if(!m_longNoteMeshs[i].IsUse){
					m_longNoteMeshs[i].SetUse(true);
					return m_longNoteMeshs[i];
				}
			}
			return null;
		}

		/// <summary>
		/// A difficulty not listed here gives 0 lines.
		/// </summary>
		public static int DifficultyToLineNumber(GameStatus.Difficulty difficulty){
			int num = 0;
			switch(difficulty){
				case GameStatus.Difficulty.easy:{
					num = 5;
				}break;
				case GameStatus.Difficulty.normal:{
					num = 7;
				}break;
				case GameStatus.Difficulty.hard:{
					num = 9;
				}break;
				case GameStatus.Difficulty.expert:{
					num = 9;
				}break;
			}
			return num;
		}
		
		public static Vector2 GetScreenSize(){
			return m_noteCamera.fullSize;
		}
		/// <summary>
		/// Returns null for the slider sprites outside Adjustment mode.
		/// </summary>
		public static Sprite GetSpriteCache(UISprite type){
			return uiSpriteCache[(int)type];
		}
		
		public static void ResetCombo(){
			m_combo.Reset();
		}
		
		public static void Damage(Evaluation eva){
			m_hp.Damage(eva);
		}
		public static void Recovery(int add){
			m_hp.Recovery(add);
		}
		public static void ShowBlinkHP(bool isShow){
			m_hp.ShowBlink(isShow);
		}
		public static void ResetHP(){
			m_hp.Reset();
		}
		
		public static void AddAsterisk(){
			m_asterisk.AddAsterisk();
		}
		public static void ShowBlinkAsterisk(bool isShow){
			m_asterisk.ShowBlink(isShow);
		}

		public static void ShowBlinkRank(bool isShow){
			m_rank.ShowBlink(isShow);
		}

		private static SlideNoteGuideEffect[] m_slideNoteGuideEffectCache;
		
		/// <summary>
		/// Reuses the first inactive effect and activates it. When all are active, the array grows
		/// by one and the new effect is returned; for example, with four active effects a fifth is
		/// created at index 4.
		/// </summary>
		public static SlideNoteGuideEffect GetSlideNoteGuideEffect() {
			int num = m_slideNoteGuideEffectCache.Length;
			for(int i=0;i<num;++i){
				if(!m_slideNoteGuideEffectCache[i].isActiveAndEnabled){
					m_slideNoteGuideEffectCache[i].ActiveControl(true);
					return m_slideNoteGuideEffectCache[i];
				}
			}
			//足りない場合
			SlideNoteGuideEffect[] temp = new SlideNoteGuideEffect[num+1];
			for(int i=0;i<num;++i){
				temp[i] = m_slideNoteGuideEffectCache[i];
			}
			//新しいエフェクトを作る
			temp[num] = SlideNoteGuideEffect.Create(grpEffect);
			m_slideNoteGuideEffectCache = temp;

			return m_slideNoteGuideEffectCache[num];
		}
		
		/// <summary>
		/// Tints every display element that currently exists, including each chart note and the
		/// skill display. Elements not built in this mode are skipped.
		/// </summary>
		public static void SetColor(Color color){
			if(m_asterisk != null) { m_asterisk.SetColor(color); }
			if(m_2DBackground != null) { m_2DBackground.SetColor(color); }
			if(m_hp != null) { m_hp.SetColor(color); }
			if(m_rank != null) { m_rank.SetColor(color); }
			if(m_score != null) { m_score.SetColor(color); }
			if(m_connect != null) { m_connect.SetColor(color); }
			if(m_combo != null) { m_combo.SetColor(color); }
			if(m_evaluation != null) { m_evaluation.SetColor(color); }
			TapBtn.SetColor(color);
			if(rhythm != null) {
				foreach(var note in rhythm){
					note.SetColor(color);
				}
			}
			if(m_skillManager != null) {
				m_skillManager.SetColor(color);
			}
		}
	}
}
