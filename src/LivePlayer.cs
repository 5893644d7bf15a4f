/*
 * Plays a three-character 3D music performance in Unity, kept in step with a background track
 * played through CRI Atom. The constructor reads the quality setting and the chosen unit's cards.
 * LoadStart moves the state from INIT to LOAD, and each later Update call then advances the Setup
 * coroutine by one step until the sound, stage, camera, motions and models are ready, after which
 * the state becomes PLAYWAIT. Play starts the track, and from then on the animation frame comes
 * from the track's playback time at 30 frames per second; when the track stops, the scene fades
 * out through END_FADE to END. Remove tears down the audio and the created objects, and most
 * methods that catch exceptions rethrow them through ThrowExceptionError, tagged with the name
 * last passed to DebugFuncSet.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using GameStatus;
using UnityEngine.UI;

public class LivePlayer
{
	/// <summary>
	/// Static quality levels shared by every LivePlayer and read by Load.ObjectCheck when prefabs
	/// are instantiated. The constructor sets all three to High when the saved setting is 1 and to
	/// Low otherwise, so Mid is never assigned here.
	/// </summary>
	public static QualityType QualityType_Shader	= QualityType.Low;
	public static QualityType QualityType_Light 	= QualityType.Low;
	public static QualityType QualityType_Effect	= QualityType.Low;

	public const bool ModelDispDefault = true;

	/// <summary>
	/// Playback position, in the units of getMillisecond, seen at the previous Update; the
	/// difference gives the time step fed to the confetti effect.
	/// </summary>
	public long lasttime = 0;
	/// <summary>
	/// Grows by twice the frame time during END_FADE; getFadeValue uses 1 - fadetime as the light
	/// level, and reaching 1.3 ends the fade.
	/// </summary>
	public float fadetime = 0;
	/// <summary>
	/// Seconds spent in PLAYWAIT or later states; getFadeValue clamps it to 1 and caps its
	/// contribution at 0.5.
	/// </summary>
	public float loadendfadetime = 0;

	/// <summary>
	/// State as seen by callers: END_FADE is reported as PLAY so the fade-out still counts as
	/// playing, while internal code checks m_State0.
	/// </summary>
	public ProcessState m_State 
	{
		get 
		{
			if (m_State0 == ProcessState.END_FADE) 
			{
				return ProcessState.PLAY;
			}
			return m_State0;
		}
	}
	public ProcessState m_State0	{ get; private set; }

	GameObject m_ObjLivePlayerRoot = null;

	LiveEffectConfetti m_LiveEffectConfetti = null;
	public GameObject	m_ObjCamera	= null;
	public Camera		m_Camera	= null;
	/// <summary>
	/// Camera motion; Setup binds it to the CameraRoot transform.
	/// </summary>
	Record				m_MotionCam = null;

	public GameObject	m_ObjStage	= null;

	bool isPlayingGame = false;

	public readonly uint 	m_MusicID;
	public readonly string 	m_MusicName;
	public readonly int		m_MusicSkipFrame;

	/// <summary>
	/// Slots are in L, C, R order as used in the file names. The constructor puts the unit's first
	/// card in slot 1 (C), its second in slot 0 (L) and its third in slot 2 (R).
	/// </summary>
	public readonly CharacterInfo[] m_Characters;

	/// <summary>
	/// Passed with a 16:9 reference and the screen size to ViewAngle.getFovY on every posed frame
	/// to set the camera's field of view.
	/// </summary>
	private int m_FovX = 40;

	/// <summary>
	/// Every Light under the camera prefab, collected by SetLight; SetPlayFrame sets their
	/// intensity to getFadeValue each frame, which is how the fade in and fade out are shown.
	/// </summary>
	private List<Light> m_light = new List<Light>();

	private string	m_LoadErrorMsg;
	private bool	m_LoadErrorMsgDisp = false;
	/// <summary>
	/// Files that Setup loads, built once by getFileList with the same names and order.
	/// </summary>
	public readonly string[] m_fileLists;

	GameObject		 m_BgmSourceObject;
	CriAtomSource	m_BgmSource;
	/// <summary>
	/// ACB data registered as the "LiveSound" cue sheet; it is kept until Remove removes that cue
	/// sheet.
	/// </summary>
	byte[]			m_AcbSoundData;

	bool isRemove = false;

	/// <summary>
	/// Negative values mark failures. LoadWait and Update compare the numeric values, so the order
	/// from INIT to END matters.
	/// </summary>
	public enum ProcessState
	{
		INIT		= 0,
		LOAD		= 1,
		PLAYWAIT	= 2,
		PLAY		= 3,
		PAUSE		= 4,
		END_FADE	= 5,
		END			= 6,

		INITERROR	= -1,
		LOADERROR	= -2,
	};

	public enum QualityType
	{
		High	= 1,
		Mid		= 2,
		Low		= 3,
	}

	public enum EffectType
	{
		EffectCombo 		= 0,
		EffectAsterNote 	= 1,
		EffectAsterModeOn	= 2,
		EffectAsterModeOff	= 3,
	}

	/// <summary>
	/// One performer: the IDs fixed at construction, plus the body, costume and hair objects and
	/// their motion records, which Setup fills in.
	/// </summary>
	public class CharacterInfo
	{
		public readonly uint	m_CharacterID;
		public readonly uint	m_BodyID		= 1;//BodyID
		public readonly uint	m_CostumeID;
		public readonly uint	m_HairID;

		public GameObject		m_ObjChr		= null;
		public GameObject		m_ObjCos		= null;
		public GameObject		m_ObjHair		= null;

		public Record			m_MotionChr	= null;
		public Record			m_MotionCos	= null;
		public Record			m_MotionHair	= null;

		/// <summary>
		/// Clones of the left-foot shadow, the right-foot shadow and the spot, in that order; an
		/// entry stays null when the stage has no matching template.
		/// </summary>
		public GameObject[] m_Shadow = new GameObject[3];

		/// <summary>
		/// Replaced in Setup by a height-based scale; SetPlayFrame passes its reciprocal to the
		/// motions.
		/// </summary>
		public float m_ModelScale = 0.5f;

		public CharacterInfo( uint characterID, uint bodyID, uint costumeID, uint hairID )
		{
			m_CharacterID = characterID;
			m_CostumeID = costumeID;
			m_BodyID = bodyID;
			m_HairID = hairID;
		}

		/// <summary>
		/// For costume IDs of 11 or more with hair 1, removes hair objects whose lower-case name
		/// starts with "charhairaccessory", one per pass, for up to 11 passes. DestroyImmediate is
		/// needed because a deferred Destroy would leave the object in place, and the next find
		/// would return it again. The loop also stops when find returns nothing, returns the hair
		/// root itself, or throws.
		/// </summary>
		public void FinalModelSetup()
		{
			if (m_CostumeID >= 11 && m_HairID == 1) 
			{
				int safe = 0;
				while (true) 
				{
					if (safe++ > 10) 
					{
						break;
					}
					try 
					{
						var obj = find (m_ObjHair, "charHairAccessory", true, true);
						if (obj == m_ObjHair)
						{
							break;
						}
						if (obj == null) 
						{
							break;
						}
						obj.SetActive (false);
						GameObject.DestroyImmediate (obj);
					} catch 
					{
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Reads the saved quality setting, takes the first three cards of the unit at unitIndex,
	/// resolves the music name and skip frame, and creates the root object. An empty music name
	/// sets INITERROR and returns before the characters, file list and root are created; LoadStart
	/// then does nothing because the state is not INIT.
	/// </summary>
	public LivePlayer( uint musicID, int unitIndex, bool isModelLoad = true )
	{
		// Must run first so that m_3dQualitySetting reflects the saved value.
		SaveData.Load ();
		switch (SaveData.m_3dQualitySetting) 
		{
		case 1:
			QualityType_Shader		= QualityType.High;
			QualityType_Light		= QualityType.High;
			QualityType_Effect		= QualityType.High;
			break;
			
		default:
		case 2:
		case 3:
			QualityType_Shader		= QualityType.Low;
			QualityType_Light		= QualityType.Low;
			QualityType_Effect		= QualityType.Low;
			break;
		}

		DebugFuncSet( "LivePlayer", isLogDisp: true );
		try
		{
			UserUnitList.UserUnit userUnit = GameData.inst.m_userUnitList[unitIndex];

			CharacterInfo[] characterInfo = new CharacterInfo[3];
			for( int i = 0; i < 3; ++i )
			{
				UserCard stamp = userUnit.m_UserCardList[i];
				// The hair ID is fixed at 1, which is the value FinalModelSetup tests.
				characterInfo[i] = new CharacterInfo( stamp.getIdolID(), stamp.getBodyModelID(), stamp.getCostumeModelID(), 1 );
			}

			// Must be set before getFileList below, which lists the stage, camera and model files
			// only when it is true.
			m_isModelUsed = isModelLoad;

			m_State0			= ProcessState.INIT;

			m_MusicID		= musicID;
			m_MusicName		= GameStatus.MusicInfo.getMusicName( musicID );
			m_MusicSkipFrame	= GameStatus.MusicInfo.getMusicSkipFrame( musicID );
			if ( string.IsNullOrEmpty(m_MusicName) )
			{
				m_State0 = ProcessState.INITERROR;
				return;
			}

			m_Characters = new CharacterInfo[3];
			m_Characters[0] = characterInfo[1];
			m_Characters[1] = characterInfo[0];
			m_Characters[2] = characterInfo[2];

			// Needs m_Characters and m_MusicName to be assigned already.
			m_fileLists = getFileList (); 

			m_ObjLivePlayerRoot = new GameObject( "LivePlayer" );
			m_ObjLivePlayerRoot.transform.position		= Vector3.zero;
			m_ObjLivePlayerRoot.transform.localScale	= Vector3.one;
			m_ObjLivePlayerRoot.transform.rotation		= Quaternion.identity;
			m_LiveEffectConfetti = m_ObjLivePlayerRoot.AddComponent<LiveEffectConfetti>();

			// These are global render settings, so they change the whole scene and not only this
			// player.
			RenderSettings.skybox = null;
			QualitySettings.shadowDistance = 15;


		}
		catch (Exception e)
		{
			ThrowExceptionError( e.Message );
		}
		lasttime = 0;
	}

	static string m_RootPath = null;
	/// <summary>
	/// Prefixes file with the root set by SetDataRootPath. With no root set, file is returned
	/// unchanged, or null when no file is given, which Load's concatenation treats as an empty
	/// prefix.
	/// </summary>
	static string getRootPath(string file = null)
	{
		if (m_RootPath == null) 
		{
			return file;
		}
		if (file == null) 
		{
			return m_RootPath;
		}
		return m_RootPath + file;
	}
	/// <summary>
	/// Normalises the path to forward slashes with exactly one trailing slash, e.g. data\live\ and
	/// data/live both become data/live/. It writes the static root, so it affects every LivePlayer
	/// and every later Load.
	/// </summary>
	public void SetDataRootPath( string path )
	{
		path = path.Replace("\\", "/");		
		m_RootPath = path.TrimEnd('/')+ '/';
	}

	/// <summary>
	/// Unity defers Destroy to the end of the frame; the reference is nulled at once so that later
	/// checks treat the object as gone.
	/// </summary>
	private void RemoveGameObject( ref GameObject obj )
	{
		if (obj != null) 
		{
			UnityEngine.Object.Destroy( obj );
		}
		obj	= null;
	}

	/// <summary>
	/// Destroys the camera, the stage, the character objects, the shadow clones and finally the
	/// root, clearing each reference on the way.
	/// </summary>
	private void RemoveAllAssets()
	{
		DebugFuncSet( "RemoveAllAssets", isLogDisp: true );
		m_light.Clear ();
		RemoveGameObject( ref m_ObjCamera );
		RemoveGameObject( ref m_ObjStage );

		for (int i = 0; i < 3; i++) 
		{
			RemoveGameObject( ref m_Characters[i].m_ObjChr );
			RemoveGameObject( ref m_Characters[i].m_ObjCos );
			RemoveGameObject( ref m_Characters[i].m_ObjHair );

			for (int j = 0; j < m_Characters [i].m_Shadow.Length; j++) 
			{
				RemoveGameObject (ref m_Characters [i].m_Shadow [j]);
			}
		}

		RemoveGameObject( ref m_ObjLivePlayerRoot );
	}

	/// <summary>
	/// Stops the music before removing its cue sheet, then releases the data and the objects;
	/// isRemove is set only when every step succeeded.
	/// </summary>
	public void Remove()
	{
		DebugFuncSet( "Remove", isLogDisp: true );
		try
		{
			if (m_BgmSource != null) 
			{
				m_BgmSource.Stop ();
				m_BgmSource = null;
			}
			CriAtom.RemoveCueSheet ("LiveSound");
			m_AcbSoundData = null;
			if (m_BgmSourceObject != null) 
			{
				RemoveGameObject (ref m_BgmSourceObject);
			}
			RemoveAllAssets();
			if (m_LiveEffectConfetti   != null) 
			{
				m_LiveEffectConfetti.Remove();
			}

			isRemove = true;
		}
		catch (Exception e)
		{
			ThrowExceptionError( e.Message );
		}
	}

	~LivePlayer()
	{
		DebugFuncSet( "~LivePlayer", isLogDisp: true );
	}

	private bool m_isModelUsed = false;
	/// <summary>
	/// Each entry matches a Load in Setup. For music name "song", the left slot, character 7, hair
	/// 1 and costume 12 the entries are song_L_character01_body01.bin,
	/// song_L_character07_hair01.bin, song_L_costume12.bin, then character07_body01.icdata for body
	/// ID 1, character07_hair01.icdata and costume12.icdata. The body motion file always uses 01
	/// for both numbers, while the body model uses the real IDs.
	/// </summary>
	private string[] getFileList()
	{
		DebugFuncSet( "getFileList  musicID = "+ m_MusicID, isLogDisp: true );
		try
		{
			List<string> fileList = new List<string>();

			// The music track depends on the character in the centre slot.
			fileList.Add(GameStatus.MusicInfo.getMusicFileName (m_MusicID, m_Characters[1].m_CharacterID));

			if (m_isModelUsed) {
				fileList.Add (GameStatus.MusicInfo.getStageFileName (m_MusicID));
				fileList.Add (string.Format ("camera01.icdata"));
				fileList.Add (string.Format ("{0}_cam.bin", m_MusicName));

				for (int ii = 0; ii < 3; ii++) {
					uint chrID = m_Characters [ii].m_CharacterID;
					uint bodyID = m_Characters [ii].m_BodyID;
					uint hairID = m_Characters [ii].m_HairID;
					uint costumeID = m_Characters [ii].m_CostumeID;

					string[] posstrings = { "L", "C", "R" };
					string mpos = posstrings [ii];

					fileList.Add (string.Format ("{0}_{1}_character{2:00}_body{3:00}.bin", m_MusicName, mpos, 1, 1));
					fileList.Add (string.Format ("{0}_{1}_character{2:00}_hair{3:00}.bin", m_MusicName, mpos, chrID, hairID));
					fileList.Add (string.Format ("{0}_{1}_costume{2:00}.bin", m_MusicName, mpos, costumeID));
				}
				for (int ii = 0; ii < 3; ii++) {
					uint chrID = m_Characters [ii].m_CharacterID;
					uint bodyID = m_Characters [ii].m_BodyID;
					uint hairID = m_Characters [ii].m_HairID;
					uint costumeID = m_Characters [ii].m_CostumeID;
					fileList.Add (string.Format ("character{0:00}_body{1:00}.icdata", chrID, bodyID));
					fileList.Add (string.Format ("character{0:00}_hair{1:00}.icdata", chrID, hairID));
					fileList.Add (string.Format ("costume{0:00}.icdata", costumeID));
				}
			}

			var log = "";
			foreach (var element in fileList)
			{
				log += @"" + "" + element + "\n";
			}
			return fileList.ToArray ();
		}
		catch (Exception e)
		{
			ThrowExceptionError( e.Message );
			return null;
		}
	}

	/// <summary>
	/// Coroutine stepped once per frame by isSetupEnd. The root stays hidden for the whole load so
	/// partly built models are never drawn; LoadEnd shows it. When models are not used, only the
	/// sound is loaded.
	/// </summary>
	private IEnumerator Setup()
	{
		m_ObjLivePlayerRoot.SetActive( false );

		GameObject chr_shadow_L = null;
		GameObject chr_shadow_R = null;
		GameObject chr_spot = null;
		Transform camroot = null;

		{
			var load = new Load( GameStatus.MusicInfo.getMusicFileName (m_MusicID, m_Characters [1].m_CharacterID),Load.Type.Sound );
			while (!load.isLoadEnd ())
				yield return new WaitForEndOfFrame ();
			m_AcbSoundData = load.binary;
			// Removing first lets the sheet name be reused if a cue sheet of that name is already
			// registered.
			CriAtom.RemoveCueSheet ("LiveSound");
			CriAtom.AddCueSheet ("LiveSound", m_AcbSoundData, null, null);
			load.Destroy ();
		}
		if (m_isModelUsed == true) {
			{
				var load = new Load(GameStatus.MusicInfo.getStageFileName (m_MusicID),Load.Type.ModelPrefab);
				while (!load.isLoadEnd()) {
					yield return new WaitForEndOfFrame();
				}

				// Takes ownership of the instantiated stage so that the Destroy below does not
				// delete it.
				m_ObjStage	= load.getPrefabAndNull( m_ObjLivePlayerRoot ); 

				// Templates for the per-character shadows and spot; they are cloned for each
				// character below and destroyed at the end.
				chr_shadow_L = find (m_ObjStage, "chr_shadow_L", false, false);
				chr_shadow_R = find (m_ObjStage, "chr_shadow_R", false, false);
				chr_spot     = find (m_ObjStage, "chr_spot", false, false);

				load.Destroy ();
			}
			{
				var load = new Load (string.Format ("camera01.icdata"),Load.Type.ModelPrefab);
				while (!load.isLoadEnd ()) {
					yield return new WaitForEndOfFrame ();
				}
				m_ObjCamera = load.getPrefabAndNull( m_ObjLivePlayerRoot );

				// The camera used is the first direct child of CameraRoot that has a Camera
				// component.
				camroot = m_ObjCamera.transform.Find ("CameraRoot");
				foreach (Transform t in camroot.transform) 
				{
					m_Camera = t.GetComponent<Camera> ();
					if (m_Camera != null) 
					{
						break;
					}
				}
				// Collects the lights from the whole camera prefab so their intensity can follow
				// the fade.
				SetLight (m_ObjCamera.transform);
				m_Camera.farClipPlane = (float)GameStatus.MusicInfo.CameraFar (m_MusicID);

				load.Destroy ();
			}
			{
				var load = new Load (string.Format ("{0}_cam.bin", m_MusicName),Load.Type.MotionData );
				while (!load.isLoadEnd ()) {
					yield return new WaitForEndOfFrame ();
				}
				byte[] b_motCam = load.binary;
				m_MotionCam = Record.ReadRecord (b_motCam);
				// The camera motion moves CameraRoot, which carries the selected camera with it.
				m_MotionCam.AddCtrlGameObject (camroot.gameObject);

				load.Destroy ();
			}	

			for (int ii = 0; ii < 3; ii++) 
			{
				uint chrID = m_Characters[ii].m_CharacterID;
				uint bodyID = m_Characters[ii].m_BodyID;
				uint hairID = m_Characters[ii].m_HairID;
				uint costumeID = m_Characters[ii].m_CostumeID;

				string[] posstrings = { "L", "C", "R" };
				string mpos = posstrings[ii];

				{
					var load = new Load (string.Format ("{0}_{1}_character{2:00}_body{3:00}.bin", 
						m_MusicName, mpos, 1, 1),Load.Type.MotionData);
					while (!load.isLoadEnd ()) {
						yield return new WaitForEndOfFrame ();
					}
					byte[] b_motChr = load.binary;
					m_Characters [ii].m_MotionChr = Record.ReadRecord (b_motChr);

					load.Destroy ();
				}
				{
					var load = new Load (string.Format ("{0}_{1}_character{2:00}_hair{3:00}.bin", 
						m_MusicName, mpos, chrID, hairID),Load.Type.MotionData );
					while (!load.isLoadEnd ()) {
						yield return new WaitForEndOfFrame ();
					}
					byte[] b_motHair = load.binary;
					m_Characters [ii].m_MotionHair = Record.ReadRecord (b_motHair); 
					// Interpolation is enabled only on the hair motion.
					m_Characters [ii].m_MotionHair.interpolation = true;

					load.Destroy ();
				}
				{
					var load = new Load (string.Format ("{0}_{1}_costume{2:00}.bin", 
						m_MusicName, mpos, costumeID),Load.Type.MotionData );
					while (!load.isLoadEnd ()) {
						yield return new WaitForEndOfFrame ();
					}
					byte[] b_motCos = load.binary;
					m_Characters [ii].m_MotionCos = Record.ReadRecord (b_motCos);

					load.Destroy ();
				}
			}
			for (int ii = 0; ii < 3; ii++) 
			{
				uint chrID = m_Characters[ii].m_CharacterID;
				uint bodyID = m_Characters[ii].m_BodyID;
				uint hairID = m_Characters[ii].m_HairID;
				uint costumeID = m_Characters[ii].m_CostumeID;

				{
					var load = new Load (string.Format ("character{0:00}_body{1:00}.icdata", chrID, bodyID),Load.Type.ModelPrefab );
					while (!load.isLoadEnd ()) {
						yield return new WaitForEndOfFrame ();
					}
					m_Characters [ii].m_ObjChr = load.getPrefabAndNull( m_ObjLivePlayerRoot);

					load.Destroy ();
				}
				{
					var load = new Load (string.Format ("character{0:00}_hair{1:00}.icdata", chrID, hairID),Load.Type.ModelPrefab  );
					while (!load.isLoadEnd ()) {
						yield return new WaitForEndOfFrame ();
					}
					m_Characters [ii].m_ObjHair = load.getPrefabAndNull( m_ObjLivePlayerRoot);

					load.Destroy ();
				}
				{
					var load = new Load (string.Format ("costume{0:00}.icdata", costumeID),Load.Type.ModelPrefab );
					while (!load.isLoadEnd ()) {
						yield return new WaitForEndOfFrame ();
					}
					m_Characters [ii].m_ObjCos = load.getPrefabAndNull( m_ObjLivePlayerRoot);

					load.Destroy ();
				}

				// Runs before the motions are bound; it copies textures onto the body and destroys
				// the costume's ChangeMaterials carrier.
				ChangeMaterial_CostumeToBody (m_Characters[ii].m_ObjChr,m_Characters[ii].m_ObjCos);
				// The body motion drives the body, hair and costume; the hair motion drives the
				// hair and costume; the costume motion drives only the costume.
				m_Characters [ii].m_MotionChr.AddCtrlGameObject (m_Characters [ii].m_ObjChr);
				m_Characters [ii].m_MotionChr.AddCtrlGameObject (m_Characters [ii].m_ObjHair);
				m_Characters [ii].m_MotionChr.AddCtrlGameObject (m_Characters [ii].m_ObjCos);

				m_Characters [ii].m_MotionHair.AddCtrlGameObject (m_Characters [ii].m_ObjHair);
				m_Characters [ii].m_MotionHair.AddCtrlGameObject (m_Characters [ii].m_ObjCos);

				m_Characters [ii].m_MotionCos.AddCtrlGameObject (m_Characters [ii].m_ObjCos);

				// The height falls back to 160 when the idol lookup throws or gives a value under
				// 50.
				float chr_height = 160f;
				string name = string.Empty;
				try 
				{
					var idol = GameData.inst.m_baseIdolList.getIdol(m_Characters[ii].m_CharacterID);

					name = idol.m_fullName;
					chr_height = idol.m_height;

					if (chr_height < 50f) 
					{
						chr_height = 160f;
					}
				}
				catch
				{
					chr_height = 160f;
				}
				// Only part of the height difference is applied: a height of 153 gives 160 -
				// 7/1.75 = 156 and a scale of 0.975, and a height of 174 gives 168 and a scale of
				// 1.05.
				float chr_height2 = 160f + (chr_height - 160f) / 1.75f;

				m_Characters[ii].m_ModelScale= chr_height2 / 160f;

				Vector3 scale = new Vector3 (m_Characters [ii].m_ModelScale, m_Characters [ii].m_ModelScale, m_Characters [ii].m_ModelScale);
				m_Characters [ii].m_ObjChr.transform.localScale = scale;
				m_Characters [ii].m_ObjHair.transform.localScale = scale;
				m_Characters [ii].m_ObjCos.transform.localScale = scale;

				// Foot bones that the two shadow clones follow.
				var left = find (m_Characters [ii].m_ObjChr.transform, "Char_LeftFoot");
				var right = find (m_Characters [ii].m_ObjChr.transform, "Char_RightFoot");

				if (chr_shadow_L != null) 
				{
					// The clones live under the root rather than the stage, so they are kept when
					// the templates are removed below.
					m_Characters [ii].m_Shadow[0] = GameObject.Instantiate (chr_shadow_L) as GameObject;
					m_Characters [ii].m_Shadow[0].transform.SetParent (m_ObjLivePlayerRoot.transform);
					SetShadowSpot (m_Characters [ii].m_Shadow[0],false,true,left);

				}
				if (chr_shadow_R != null) 
				{
					m_Characters [ii].m_Shadow[1] = GameObject.Instantiate (chr_shadow_R) as GameObject;
					m_Characters [ii].m_Shadow[1].transform.SetParent (m_ObjLivePlayerRoot.transform);
					SetShadowSpot (m_Characters [ii].m_Shadow[1],false,true,right);
				}
				if (chr_spot != null) 
				{
					// The spot follows two spine bones and rotates on its own, without foot
					// scaling.
					var sp1 = find (m_Characters [ii].m_ObjChr.transform, "Char_Spine1");
					var sp2 = find (m_Characters [ii].m_ObjChr.transform, "Char_Spine2");
					m_Characters [ii].m_Shadow[2] = GameObject.Instantiate (chr_spot) as GameObject;
					m_Characters [ii].m_Shadow[2].transform.SetParent (m_ObjLivePlayerRoot.transform);
					SetShadowSpot (m_Characters [ii].m_Shadow[2], true,false, sp1, sp2);
				}

				m_Characters[ii].FinalModelSetup();
			}
		}

		// Two more frames pass before the stage's templates are destroyed, leaving only the
		// per-character clones. When models are not used, the templates are null and nothing is
		// destroyed.
		for (int i = 0; i < 2; i++) 
		{
			yield return new WaitForEndOfFrame ();
		}

		RemoveGameObject(ref chr_shadow_L);
		RemoveGameObject(ref chr_shadow_R);
		RemoveGameObject(ref chr_spot);
	}

	/// <summary>
	/// Created on the first isSetupEnd call and never reset, so Setup runs at most once per player.
	/// </summary>
	IEnumerator enumerator = null;
	/// <summary>
	/// Advances Setup by one step and returns true once it has finished. An exception inside Setup
	/// comes out of MoveNext here, and LoadWait turns it into LOADERROR.
	/// </summary>
	private bool isSetupEnd()
	{
		if (enumerator == null) 
		{
			enumerator = Setup();
		}
		if (enumerator.MoveNext())
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Acts only in INIT. It sets LOADERROR when no CriAtom component exists in the scene, because
	/// the music playback needs one; otherwise it moves to LOAD so that Update begins loading.
	/// </summary>
	public void LoadStart()
	{
		DebugFuncSet( "LoadStart", isLogDisp: true );
		try
		{
			if ( m_State0 != ProcessState.INIT )
			{
				return;
			}

			var criAtom = UnityEngine.Object.FindObjectOfType( typeof(CriAtom) ) as CriAtom;
			if ( criAtom == null )
			{
				m_LoadErrorMsg	= "CriAtom が Hierarchy に見つかりません。";
				m_State0		= ProcessState.LOADERROR;
				return;
			}

			m_LoadErrorMsg	= null;
			m_State0		= ProcessState.LOAD;

		}
		catch (Exception e)
		{
			ThrowExceptionError( e.Message );
		}

	}
	/// <summary>
	/// Called from Update while in LOAD; the two early returns cover the error states (negative)
	/// and INIT (0).
	/// </summary>
	private void LoadWait()
	{
		DebugFuncSet( "LoadWait" );
		try
		{
			if( (int)m_State0 < 0 )
			{
				return;
			}
			if( (int)m_State0 == 0 )
			{
				return;
			}

			if ( m_State0 == ProcessState.LOAD )
			{
				try
				{
					if (!isSetupEnd())
					{
						return;
					}
					// Shows the root and moves to PLAYWAIT in the same frame that Setup finishes.
					LoadEnd();
					m_State0 = ProcessState.PLAYWAIT;
				}
				catch 
				{
					// Any failure during Setup ends in LOADERROR instead of being rethrown.
					m_LoadErrorMsg	= "liveplayer load and setup error " ;
					m_State0		= ProcessState.LOADERROR;
					return;		
				}
			}
		}
		catch (Exception e)
		{
			ThrowExceptionError( e.Message );
		}
	}

	/// <summary>
	/// Sets isPlayingGame even when the state is neither PLAYWAIT nor PAUSE, which lets
	/// getFadeValue use the track time. From PLAYWAIT it starts the music; from PAUSE it resumes
	/// it.
	/// </summary>
	public void Play()
	{
		DebugFuncSet( "Play", isLogDisp: true );
		isPlayingGame = true;
		try
		{
			if ( m_State0 == ProcessState.PLAYWAIT )
			{
				m_State0 = ProcessState.PLAY;
				PlayMusic();
				DebugFuncSet( "Play", isLogDisp: true );
			}
			if ( m_State0 == ProcessState.PAUSE )
			{
				Pause(false);
			}
		}
		catch (Exception e)
		{
			ThrowExceptionError( e.Message );
		}
	}

	private void LoadCheck()
	{
	}

	/// <summary>
	/// Cuts the name at the first space or '(' so Unity's instance suffix is ignored, e.g. "skin
	/// (Instance)" gives "skin"; a name with neither character is returned whole.
	/// </summary>
	public string getMaterialName(string matName)
	{
		int length = 0;
		for (int i = 0; i < matName.Length; i++) 
		{
			if (matName[i]  == ' ' || matName[i] == '(') 
			{
				break;
			}
			length ++;
		}
		return matName.Substring(0, length);
	}

	/// <summary>
	/// Copies each main texture from the costume's ChangeMaterials renderer onto the body materials
	/// with the same base name, looking only at the body's direct children. The carrier is
	/// destroyed even when it has no MeshRenderer, and a costume without it leaves the body
	/// unchanged.
	/// </summary>
	public void ChangeMaterial_CostumeToBody(GameObject body, GameObject costume)
	{
		var chengeMat = costume.transform.Find ("ChangeMaterials");
		if (chengeMat == null) 
		{
			return;
		}

		var renderer = chengeMat.GetComponent<MeshRenderer> ();
		if (renderer != null) 
		{
			foreach (Transform t in body.transform) 
			{
				var bodyRenderer = t.GetComponent<Renderer> ();
				if (bodyRenderer == null) 
				{
					continue;
				}
				for (int ii = 0; ii < bodyRenderer.materials.Length; ii++) 
				{
					foreach (Material m in renderer.materials) 
					{
						if (getMaterialName (m.name) == getMaterialName (bodyRenderer.materials [ii].name)) 
						{
							bodyRenderer.materials [ii].mainTexture = m.mainTexture;
						}
					}
				}

			}
		}

		GameObject.Destroy (chengeMat.gameObject);
	}

	/// <summary>
	/// Walks the whole subtree depth first; each transform adds at most one light because
	/// GetComponent returns a single component.
	/// </summary>
	private void SetLight(Transform t)
	{
		var light = t.GetComponent<Light> ();
		if (light != null) 
		{
			m_light.Add (light);
		}

		foreach (Transform tt in t) 
		{
			SetLight (tt);
		}
	}

	/// <summary>
	/// Breadth-first search that starts with root itself, so the shallowest match wins and root can
	/// be returned. isLowName compares lower-cased names and isStartName matches a prefix instead
	/// of the whole name; a null root or an empty name gives null.
	/// </summary>
	private static Transform find( Transform root, string name, bool isLowName = false, bool isStartName = false )
	{
		if ( root == null )
		{
			return null;
		}
		if (string.IsNullOrEmpty (name)) 
		{
			return null;
		}

		List<Transform> childs = new List<Transform>();
		childs.Add (root);

		if (isLowName) 
		{
			name = name.ToLower ();
		}

		while (childs.Count > 0) 
		{
			// The children are queued before the current transform is tested.
			foreach (Transform t in childs[0])
			{
				childs.Add(t);
			}
			var child = childs[0];
			childs.RemoveAt(0);
			if (null == child) 
			{
				continue;
			}
			if (string.IsNullOrEmpty (child.name)) 
			{
				continue;
			}

			var src = child.name;
			if (isLowName) 
			{
				src = src.ToLower ();
			}
			if (isStartName) 
			{
				if (src.Length < name.Length) 
				{
					continue;
				}
				if (src.StartsWith (name)) 
				{
					return child;
				}
			}
			else 
			{
				if (src == name) 
				{
					return child;
				}
			}
		}
		return null;
	}

	private static GameObject find( GameObject root, string name, bool isLowName = false, bool isStartName = false )
	{
		if ( root == null || root.transform == null)
		{
			return null;
		}

		var t = find (root.transform, name, isLowName, isStartName);
		if (t == null) 
		{
			return null;
		}
		return t.gameObject;
	}

	/// <summary>
	/// Attaches a LiveSpotAndShadow2 to the clone and hands it the bones to follow; a null shadow
	/// is ignored.
	/// </summary>
	public void SetShadowSpot( GameObject shadow, bool isAutoRotate,bool isFootScale, params Transform[] center )
	{
		if (shadow == null) 
		{
			return;
		}
		var tmp = shadow.AddComponent<LiveSpotAndShadow2>();
		tmp.SetTransforms (center);
		tmp.isAutoRotate = isAutoRotate;
		tmp.isFootScale = isFootScale;
	}

	private void LoadEnd()
	{
		m_ObjLivePlayerRoot.SetActive( true );
	}

	/// <summary>
	/// Parents the source under the root so it is removed along with the root. Plays cue 0 of the
	/// "LiveSound" sheet registered in Setup, without 3D positioning, at the BGM volume and in the
	/// BGM category.
	/// </summary>
	private void PlayMusic()
	{
		DebugFuncSet( "PlayMusic", isLogDisp: true );
		try
		{
			m_BgmSourceObject = new GameObject( "BGM_CriAtomSource" );
			m_BgmSourceObject.transform.SetParent( m_ObjLivePlayerRoot.transform, worldPositionStays: true );
			m_BgmSource = m_BgmSourceObject.AddComponent<CriAtomSource>();
			m_BgmSource.volume = SaveData.GetSoundVolume(SoundType.BGM, true);
			m_BgmSource.cueSheet = "LiveSound";
			m_BgmSource.use3dPositioning = false;
			m_BgmSource.player.SetCategory ("Category_BGM");
			m_BgmSource.Play(0);
		}
		catch (Exception e)
		{
			ThrowExceptionError( e.Message );
		}
	}

	/// <summary>
	/// Light level from 0 to 1, where each later check overrides the earlier ones. Before Play it
	/// is the load fade, at most 0.5; during the first second of playback it is the track seconds
	/// plus that fade, e.g. 0.3 s gives 0.8. In END_FADE it is 1 - fadetime, which reaches 0 once
	/// fadetime hits 1, and END gives 0. The method also clamps loadendfadetime to 1 in place.
	/// </summary>
	public float getFadeValue()
	{
		if (loadendfadetime > 1) 
		{
			loadendfadetime = 1;
		}
		float	fadeValue = loadendfadetime;
		if (fadeValue > 0.5) 
		{
			fadeValue = 0.5f;
		}
		float sum = 1f;
		if (getTime () < 1f) 
		{
			sum = getTime () + fadeValue;
		}
		if (isPlayingGame == false) 
		{
			sum = fadeValue;
		}
		if (m_State0 == ProcessState.END_FADE) 
		{
			sum = 1f - fadetime;
		}
		if (m_State0 == ProcessState.END) 
		{
			return 0f;
		}
		return Mathf.Clamp01( sum );
	}

	/// <summary>
	/// Poses all character and camera motions at the given frame, then updates the field of view
	/// and the light intensity. Character motions receive the reciprocal of the model scale and the
	/// camera motion receives 1.
	/// </summary>
	private void SetPlayFrame( int frame )
	{
		if (m_isModelUsed == true) 
		{
			DebugFuncSet ("SetPlayFrame");

			for( int i = 0; i < 3; ++i )
			{
				var c = m_Characters[i];
				if( c == null )
				{
					continue;
				}
				if( c.m_MotionChr != null )
				{
					c.m_MotionChr.SetFrame( frame, 1f / c.m_ModelScale );
				}
				if( c.m_MotionCos != null )
				{
					c.m_MotionCos.SetFrame( frame, 1f / c.m_ModelScale ); 
				}
				if( c.m_MotionHair != null )
				{
					c.m_MotionHair.SetFrame( frame, 1f / c.m_ModelScale ); 
				}
			}

			m_MotionCam.SetFrame( frame, 1f );
			// Recomputed every frame so that changes in screen size are picked up.
			m_Camera.fieldOfView = ViewAngle.getFovY (16, 9, m_FovX, UnityEngine.Screen.width, UnityEngine.Screen.height);
		}
		float fadeValue = getFadeValue ();
		// Also runs when models are not used; the list is empty then.
		foreach (Light obj in m_light) 
		{
			obj.intensity = fadeValue;
		}
	}

	long lastMillisecond = 0;
	/// <summary>
	/// Reads the source time, treated as milliseconds since getTime scales it by 0.001. During
	/// END_FADE the last value is repeated, so the scene holds its final pose while fading; other
	/// states give 0.
	/// </summary>
	public long getMillisecond()
	{
		if (m_State0 == ProcessState.PLAY || m_State0 == ProcessState.PAUSE) 
		{
			lastMillisecond = (long)m_BgmSource.time;
			return (long)m_BgmSource.time;
		}
		if (m_State0 == ProcessState.END_FADE) 
		{
			return lastMillisecond;
		}
		return 0;
	}

	public float getTime()
	{
		return (float)(getMillisecond() * 0.001);
	}

		/// <summary>
		/// Name recorded by the last DebugFuncSet call, prefixed to the messages from
		/// ThrowExceptionError.
		/// </summary>
		string lastFunc = "";

	/// <summary>
	/// Must be called once per frame. The state checks run in sequence, so a change made earlier in
	/// a call is handled later in the same call: LOAD to PLAYWAIT poses frame m_MusicSkipFrame at
	/// once, and PLAY to END_FADE starts the fade in that frame.
	/// </summary>
	public void Update()
	{
		long now = getMillisecond ();
		// Because the step comes from track time, the confetti receives zero while paused or
		// fading.
		long deltaMillisec = now - lasttime;
		lasttime = now;

		// States above LOAD, i.e. PLAYWAIT and every later state, including END.
		if ((int)m_State0 > 1) 
		{
			loadendfadetime += Time.deltaTime;
		}
		m_LiveEffectConfetti.update (deltaMillisec / 1000.0f); 

		DebugFuncSet("Update");
		try
		{
			if( m_State0 == ProcessState.LOAD )
			{
				LoadWait();
			}

			if( m_State0 == ProcessState.PLAYWAIT )
			{
				SetPlayFrame( 0 + m_MusicSkipFrame );
			}

			if( m_State0 == ProcessState.PLAY )
			{
				// 30 frames per second of track time plus the skip offset: 2.5 s with a skip of 12
				// gives 75 + 12 = 87.
				SetPlayFrame( (int)(getTime() * 30f) + m_MusicSkipFrame );

				var bgmStatus = m_BgmSource.status;
				if (bgmStatus == CriAtomSource.Status.Stop || bgmStatus == CriAtomSource.Status.PlayEnd )
				{
					// Both a stopped source and a finished source start the fade.
					m_State0 = ProcessState.END_FADE;
				}
			}
			if( m_State0 == ProcessState.PAUSE )
			{
				SetPlayFrame( (int)(getTime() * 30f) + m_MusicSkipFrame );
			}
			if( m_State0 == ProcessState.END_FADE )
			{
				SetPlayFrame( (int)(getTime() * 30f) + m_MusicSkipFrame );

				// Checked before the increment, so END comes one Update after the root is hidden.
				// fadetime grows by 2 per second, so it reaches 1.3 after about 0.65 s.
				if (fadetime >= 1.3) 
				{
					m_State0 = ProcessState.END;
				}
				fadetime += Time.deltaTime * 2;
				if (fadetime >= 1.3) 
				{
					m_ObjLivePlayerRoot.SetActive( false );
				}
			}
			if( m_State0 == ProcessState.END)
			{
			}
			if( m_State0 == ProcessState.LOADERROR )
			{
				// Only sets a flag; the message stays in m_LoadErrorMsg.
				m_LoadErrorMsgDisp = true;
			}
		}
		catch (Exception e)
		{
			ThrowExceptionError( e.Message );
		}

	}

	/// <summary>
	/// Toggles between PLAY and PAUSE by pausing or resuming the source; other states are left
	/// unchanged.
	/// </summary>
	public void Pause(bool isPause = true)
	{
		DebugFuncSet("Pause");
		try
		{
			if( m_State0 == ProcessState.PLAY )
			{
				m_BgmSource.Pause(true);
				m_State0 = ProcessState.PAUSE;

			}
			else if( m_State0 == ProcessState.PAUSE )
			{
				m_BgmSource.Pause(false);
				m_State0 = ProcessState.PLAY;
			}
		}
		catch (Exception e)
		{
			ThrowExceptionError( e.Message );
		}
	}

	/// <summary>
	/// Always throws, with a message that includes lastFunc and the given text.
	/// </summary>
	public void ThrowExceptionError( string log = null )
	{
		log = "LivePlayer Exception : func = " + lastFunc + " : " + log;
		throw new Exception( log );
	}
	/// <summary>
	/// Only records the name; nothing is logged here.
	/// </summary>
	public void DebugFuncSet( string func, bool isLogDisp = true )
	{
		lastFunc = func;
	}

	/// <summary>
	/// Does nothing when effects are off in the save data, or for EffectCombo. An aster note adds
	/// confetti slots 0 to 2 and mode on adds slots 10 and 11; mode off calls add on the same two
	/// slots with zero vectors and -1 values.
	/// </summary>
	public void effectCall( EffectType type, int count )
	{
		if (!SaveData.m_isEffect) 
		{
			return;
		}
		if (type == EffectType.EffectAsterNote) 
		{
			m_LiveEffectConfetti.add (0, new Vector3 (-2f, 0f, 4f), new Vector3 (-1f, 4f, -1f), new Vector3 (3f, 15f, -6f), 0.2f, 6f, 5f);
			m_LiveEffectConfetti.add (1, new Vector3 (0f, 0f, 4f), new Vector3 (-3f, 4f, -1f), new Vector3 (3f, 8f, -8f), 0.2f, 6f, 8f);
			m_LiveEffectConfetti.add (2, new Vector3 (2f, 0f, 4f), new Vector3 (-3f, 4f, -1f), new Vector3 (1f, 8f, -8f), 0.2f, 6f, 8f);
		}
		if (type == EffectType.EffectAsterModeOn) 
		{
			m_LiveEffectConfetti.add (10, new Vector3 (-5f, 0f, -1f), new Vector3 (3f, 4f, -1f), new Vector3 (6f, 8f, 4f), 20f, 999f, 0.7f);
			m_LiveEffectConfetti.add (11, new Vector3 (5f, 0f, -1f), new Vector3 (-3f, 4f, -1f), new Vector3 (-6f, 8f, 4f), 20f, 999f, 0.7f);
		}
		if (type == EffectType.EffectAsterModeOff) 
		{
			m_LiveEffectConfetti.add (10, Vector3.zero, Vector3.zero, Vector3.zero, -1f, -1f, -1f);
			m_LiveEffectConfetti.add (11, Vector3.zero, Vector3.zero, Vector3.zero, -1f, -1f, -1f);
		}
	}

	/// <summary>
	/// Wraps one asynchronous file load. Create it, then poll isLoadEnd until it returns true and
	/// stop, because the loader is disposed and cleared at that point. Then take the prefab with
	/// getPrefabAndNull or read binary, and call Destroy.
	/// </summary>
	public class Load 
	{
		private AssetsLoaderASync loader;
		private string m_file;
		private Type m_type;

		public byte[] binary;
		private GameObject prefab;
		public enum Type
		{
			Sound = 0,
			ModelPrefab = 1,
			MotionData = 2,
		}

		public Load (string file, Type type) 
		{
			var rootPath = getRootPath ();

			var dir = rootPath + file;

			m_file = file;
			m_type = type;
			// The path is the data root plus file, or file alone when no root is set; the two
			// model flags are true only for prefabs.
			loader = new AssetsLoaderASync (dir, type == Type.ModelPrefab, type == Type.ModelPrefab, true);
		}

		public bool isLoadEnd()
		{
			// Errors are only logged, on every poll; completion is still judged by isDone, so a
			// failed model load leaves prefab null.
			if (loader.error != null) 
			{
				UnityEngine.Debug.Log ("Load Error " + loader.error + "    " + this.m_file);
			}

			if (loader.isDone == false) 
			{
				return false;
			}

			if (m_type == Type.ModelPrefab) 
			{
				var data = loader.assetBundle;

				if (data != null) 
				{
					prefab = getPrefab (data);
					prefab.SetActive (false);
				}
			}
			if (m_type == Type.MotionData || m_type == Type.Sound) 
			{
				binary = loader.bytes;
			}
			loader.Dispose ();
			loader = null;

			return true;
		}

		/// <summary>
		/// Uses the first asset of the bundle as the prefab; returns null for a null or empty
		/// bundle.
		/// </summary>
		private GameObject getPrefab(UnityEngine.AssetBundle asset)
		{
			if (asset == null) 
			{
				return null;
			}
			var objs = asset.LoadAllAssets ();
			if (objs == null || objs.Length <= 0) 
			{
				return null;
			}
			var ret = UnityEngine.GameObject.Instantiate (objs [0]) as UnityEngine.GameObject;
		
			ObjectCheck (ret.transform);
			// Restores the asset's own name in place of the "(Clone)" suffix that Instantiate
			// adds.
			ret.name = objs [0].name;
			return ret;
		}

		/// <summary>
		/// Applied recursively to the whole instance: swaps shaders by quality, sets up the lights,
		/// and removes colliders and GraphicRaycasters.
		/// </summary>
		private void ObjectCheck(Transform t)
		{
			var renderer = t.GetComponent<Renderer> ();
			if (renderer) 
			{
				var materials = renderer.materials;
				foreach (var mat in materials) 
				{
					var shaderName = mat.shader.name;
					// Below High, the shader's "_low" variant is used when Shader.Find resolves it
					// by that exact name, e.g. "Toon" becomes "Toon_low"; otherwise the shader is
					// looked up again under its own name.
					if (LivePlayer.QualityType_Shader != QualityType.High) 
					{
						shaderName += "_low";
					}
					var shader = Shader.Find(shaderName);
					if (shader == null || shader.name != shaderName) 
					{
						shader = Shader.Find (mat.shader.name);
					}
					mat.shader = shader;
				}
			}


			var lights = t.GetComponents<Light> ();
			if (lights != null) 
			{
				foreach (var light in lights) 
				{
					// At High, every light renders per pixel with soft shadows. Otherwise only
					// directional lights stay per pixel, the others render per vertex, and shadows
					// and flares are removed.
					if (LivePlayer.QualityType_Light == QualityType.High) 
					{
						light.renderMode = LightRenderMode.ForcePixel;
						light.shadows = LightShadows.Soft;

					}
					else 
					{
						if (light.type == LightType.Directional) 
						{
							light.renderMode = LightRenderMode.ForcePixel;
						}
						else 
						{
							light.renderMode = LightRenderMode.ForceVertex;
						}
						light.shadows = LightShadows.None;
						light.flare = null;
					}
				}
			}

			// Destroy is deferred, so these components are gone from the next frame.
			DeleteObjects<Collider> (t);
			DeleteObjects<GraphicRaycaster> (t);

			foreach (Transform child in t) 
			{
				ObjectCheck (child);
			}
		}
		private void DeleteObjects<T>(Transform t)
		{
			var comps = t.GetComponents<T> ();

			foreach (var comp in comps)
			{
				UnityEngine.Object.Destroy (comp as UnityEngine.Object);
			}
		}

		/// <summary>
		/// Destroys the prefab only if getPrefabAndNull has not taken it, then releases the bytes.
		/// </summary>
		public void Destroy ()
		{
			if (prefab != null) 
			{
				UnityEngine.GameObject.Destroy (prefab);
			}
			prefab = null;
			binary = null;
		}


		/// <summary>
		/// Moves the prefab under root while keeping its world pose, shows it and gives up
		/// ownership, so Destroy leaves it alone. It throws when the load produced no prefab, and
		/// in Setup that failure becomes LOADERROR.
		/// </summary>
		public GameObject getPrefabAndNull(GameObject root)
		{
			GameObject tmp = prefab;
			tmp.transform.SetParent (root.transform, true);
			tmp.SetActive (true);
			prefab = null;

			return tmp;
		}
	}
}
