/*
 * Holds the shared client setup: screen scaling, data folders, mouse state and helper extension
 * methods. InitializeComponent sizes the camera from the screen, activates the root canvas and
 * creates the data folders, setting Error and Message if a folder cannot be made. Update redoes
 * the scaling whenever the screen size changes. MouseEvent fills the static Mouse state with
 * pointer position, button phase and the topmost hit object. NativeLoader calls an Android native
 * helper to schedule and cancel local notifications, including the LP recovery reminder.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using GameStatus;
using System;

namespace Project
{
	public class Common : MonoBehaviour
	{
		public string Version;
		public bool ReleaseMode;
		public bool DebugMode;
		public string AssetBundlePath;	// 通信先IPアドレス
		/// <summary>
		/// These are not serialized, so they start at their defaults on each run. DetectFilePath
		/// sets them when a folder cannot be created.
		/// </summary>
		[System.NonSerialized] public string Message;
		[System.NonSerialized] public bool Error;

		#region スクリーンサイズの変更
		private int screenWidth;
		private int screenHeight;
		#endregion

		#region コンポーネントの初期化
		public void InitializeComponent()
		{
			// スクリーンのサイズ格納
			screenWidth		= Screen.width;
			screenHeight	= Screen.height;
			
			// 基本サイズを計算
			Project.Common.Client.Calc(screenWidth, screenHeight);
			
			// Canvasの初期化(display 1以外は後々追加してActiveにする)
			SetOrthographicSize();
			Unity.Scene.Canvas.Root.ActiveControl(true);

			// ファイルパス
			DetectFilePath();
			if(Error) return;
		}
		#endregion

		#region スクリーンサイズの変更
		void Update()
		{
			// Recomputes only when the size differs from the last one seen.
			if((screenWidth == Screen.width) && (screenHeight == Screen.height)) return;
			screenWidth = Screen.width;
			screenHeight = Screen.height;
			Project.Common.Client.Calc(screenWidth, screenHeight);
			SetOrthographicSize();
		}
		#endregion
		#region OrthographicSizeを戻す
		private void SetOrthographicSize()
		{
			Unity.Scene.Canvas.Layer1C.GetComponent<Camera>().orthographicSize = Common.Client.OrthographicSize;
		}
		#endregion

		#region ファイルパス
		private void DetectFilePath()
		{
			// Every folder lives under the platform's persistent data path: data, data/save and
			// data/screenshot.
			FilePath.RootPath = Application.persistentDataPath;
			FilePath.DataPath = FilePath.RootPath + "/data";
			FilePath.SavePath = FilePath.DataPath + "/save";
			FilePath.ScreenShotPath = FilePath.DataPath + "/screenshot";

			// In release mode, the inspector value is replaced with a fixed server URL.
			if (ReleaseMode) {
				AssetBundlePath = "http://203.0.113.10/APP-0001/AssetBundle";
			}

			// ディレクトリがあるかどうか
			if(!Directory.Exists(FilePath.DataPath) && !Error){
				try{
					Directory.CreateDirectory(FilePath.DataPath);
				}
				catch (UnauthorizedAccessException) {
					Message						= string.Empty;
					Message						+= "システムエラー¥n";
					Message						+= "ディレクトリが作成できません。¥n";
					Message						+= "Directory: /data¥n";
					Error = true;
				}
			}
			if(!Directory.Exists(FilePath.SavePath) && !Error){
				try{
					Directory.CreateDirectory(FilePath.SavePath);
				}
				catch (UnauthorizedAccessException) {
					Message						= string.Empty;
					Message						+= "システムエラー¥n";
					Message						+= "ディレクトリが作成できません。¥n";
					Message						+= "Directory: /data/save¥n";
					Error = true;
				}
			}
			if(!Directory.Exists(FilePath.ScreenShotPath) && !Error){
				try{
					Directory.CreateDirectory(FilePath.ScreenShotPath);
				}
				catch (UnauthorizedAccessException) {
					Message						= string.Empty;
					Message						+= "システムエラー¥n";
					Message						+= "ディレクトリが作成できません。¥n";
					Message						+= "Directory: /data/screenshot¥n";
					Error = true;
				}
			}
		}
		#endregion

		#region 独自イベント
		public void Event()
		{
		}
		#endregion

		#region マウスイベント
		public void MouseEvent()
		{
			// Without a main camera, the previous Mouse state stays as it was.
			if(Camera.main == null) return;
			Mouse.Position = Camera.main.ScreenToWorldPoint(InputEx.mousePosition);
			// The status is reset before the button checks, and the down check comes first. A
			// frame where the button is both pressed and held therefore reports Down.
			Mouse.Status = MouseStatus.Neutral;
			if(InputEx.GetMouseButtonDown(0) && Mouse.Status == MouseStatus.Neutral){
				Mouse.Status = MouseStatus.Down;
				TapParticle.SetTapPos(new Vector3(Mouse.Position.x, Mouse.Position.y, Mouse.Position.z));
			}else if(InputEx.GetMouseButton(0) && Mouse.Status == MouseStatus.Neutral){
				Mouse.Status = MouseStatus.Active;
				TapParticle.SetMovePos(new Vector3(Mouse.Position.x, Mouse.Position.y, Mouse.Position.z));
			}else if(InputEx.GetMouseButtonUp(0) && Mouse.Status == MouseStatus.Neutral){
				Mouse.Status = MouseStatus.Up;
			}

			// マウスとのHIT判定
			Mouse.MouseHitObject = null;
			// Of the hits that have a SpriteRenderer and an enabled BoxCollider2D, the one with
			// the highest sortingOrder wins, and the first one found keeps a tie. With orders 3
			// and 7 under the pointer, 7 is picked.
			Collider2D[] HitObject = Physics2D.OverlapPointAll(new Vector2(Mouse.Position.x, Mouse.Position.y));
			if(HitObject != null && 0 < HitObject.Length){
				int MaxOrder = int.MinValue;
				for(int i=0; i<HitObject.Length; ++i){
					if(HitObject[i].gameObject == null)							continue;
					if(HitObject[i].gameObject.GetComponent<SpriteRenderer>() == null)	continue;
					if(HitObject[i].gameObject.GetComponent<BoxCollider2D>() == null)
						continue;
					if(HitObject[i].gameObject.GetComponent<BoxCollider2D>().enabled == false)
						continue;
					int Work = HitObject[i].gameObject.GetComponent<SpriteRenderer>().sortingOrder;
					if(MaxOrder < Work){
						MaxOrder				= Work;
						Mouse.MouseHitObject	= HitObject[i].gameObject;
					}
				}
			}
		}
		#endregion
		#region マウスイベントのリセット
		public void ResetMouseEvent()
		{
			Mouse.Status = MouseStatus.Neutral;
			Mouse.MouseHitObject = null;
		}
		#endregion

		#region アンカーを基準に位置を計算
		/// <summary>
		/// Returns an anchor's offset from the centre of a box: left anchors subtract HalfW, right
		/// anchors add it, top anchors subtract HalfH and bottom anchors add it.
		/// </summary>
		public static Vector2 CalcAnchorPos(Anchor anchor, float HalfW, float HalfH)
		{
			Vector2 Pos = Vector2.zero;
			switch(anchor){
				case Anchor.TopLeft:
				case Anchor.MiddleLeft:
				case Anchor.BottomLeft:
					Pos.x -= HalfW;
					break;
				case Anchor.TopCenter:
				case Anchor.MiddleCenter:
				case Anchor.BottomCenter:
					break;
				case Anchor.TopRight:
				case Anchor.MiddleRight:
				case Anchor.BottomRight:
					Pos.x += HalfW;
					break;
			}
			switch(anchor){
				case Anchor.TopLeft:
				case Anchor.TopCenter:
				case Anchor.TopRight:
					Pos.y += -HalfH;
					break;
				case Anchor.MiddleLeft:
				case Anchor.MiddleCenter:
				case Anchor.MiddleRight:
					break;
				case Anchor.BottomLeft:
				case Anchor.BottomCenter:
				case Anchor.BottomRight:
					Pos.y += HalfH;
					break;
			}
			return Pos;
		}
		#endregion

		#region スクリーン座標を代入したビュー座標を返す
		public static Vector3 TransScreenPosToViewPos(Anchor anchor, Vector2 ScreenPos)
		{
			// Uses 100 pixels per world unit on the 1920 by 1080 area, so HalfW is 9.6 and HalfH
			// is 5.4. HalfH is passed negated, so top anchors land at +5.4, and screen y is
			// flipped. TopLeft with (100, 50) gives (-8.6, 4.9, 0).
			float HalfW = (Common.Client.EffectiveWidth/100.0f)*0.5f;
			float HalfH = (Common.Client.EffectiveHeight/100.0f)*0.5f;
			Vector2 Effective = Common.CalcAnchorPos(anchor, HalfW, -HalfH);
			return new Vector3(Effective.x, Effective.y, 0.0f) + new Vector3(ScreenPos.x, -ScreenPos.y, 0.0f)/100.0f;
		}
		#endregion

		#region オブジェクトをソートする
		public static void ObjectSorting(GameObject InputObject)
		{
			// リストと配列を作る
			List<Transform> targetTransforms = new List<Transform>();
			// Children without a SpriteRenderer are keyed -32767, which sorts them to the front.
			int[] indexs = new int[InputObject.transform.childCount];
			int[] sortinglayers = new int[InputObject.transform.childCount];
			
			// 対象のトランスフォームを代入していく
			for(int index = 0; index < InputObject.transform.childCount; index++){
				targetTransforms.Add(InputObject.transform.GetChild(index));

				// 配列番号
				indexs[index] = index;

				// Rendererのない場合は感知しない
				if(InputObject.transform.GetChild(index).GetComponent<SpriteRenderer>() != null)
					sortinglayers[index] = InputObject.transform.GetChild(index).GetComponent<SpriteRenderer>().sortingOrder;
				else
					sortinglayers[index] = short.MinValue+1;
			}
			// ソーティング
			Array.Sort(sortinglayers, indexs);
			// Array.Sort reorders indexs along with the keys, so siblings end up in ascending
			// sortingOrder. The sort is not stable, so equal orders may swap places.
			for(int i = 0; i < InputObject.transform.childCount; i++){
				targetTransforms[indexs[i]].SetSiblingIndex(i);
			}
		}
		#endregion

		// 再利用しそうな物関連
		public static class Client
		{
			public static float OrthographicSize = 0.0f;
			public static int EffectiveWidth = 0;
			public static int EffectiveHeight = 0;

			/// <summary>
			/// Zoom is the smaller of the width and height ratios to 1920 by 1080, so the whole
			/// reference area always fits. At 1920x1080 or 2560x1080 the size is 5.4; at 1920x1440
			/// Zoom is 1 and the size becomes 1440 × 5.4 / 1080 = 7.2.
			/// </summary>
			public static void Calc(int ScreenWidth, int ScreenHeight)
			{
				float Size = 5.4f;
				float Zoom = 0f;
				float ZoomUa = (float)ScreenWidth / 1920;
				float ZoomUb = (float)ScreenHeight / 1080;
				if (ZoomUa < ZoomUb) {
					Zoom = ZoomUa;
				}
				else if (ZoomUa > ZoomUb) {
					Zoom = ZoomUb;
				} 
				else {
					Zoom = ZoomUa;
				}

				EffectiveWidth	= 1920;
				EffectiveHeight	= 1080;
				OrthographicSize =  (float)ScreenHeight * Size / (1080.0f*Zoom);
			}
		}

		public static class FilePath
		{
			public static string	RootPath			= string.Empty;		// 外部ストレージパス
			public static string	DataPath			= string.Empty;		// データ保存先
			public static string	SavePath			= string.Empty;		// プレイデータ保存先
			public static string	ScreenShotPath		= string.Empty;		// スクショファイル保存先
		}

		public static class Mouse
		{
			public static bool		Input				= false;
			public static MouseStatus	Status			= MouseStatus.Neutral;
			public static Vector3	Position			= Vector3.zero;
			public static MouseStatus ColliderStatus	= MouseStatus.Neutral;
			public static GameObject MouseHitObject		= null;
			public static void Initialize()
			{
				Input			= false;
				Status			= MouseStatus.Neutral;
				Position		= Vector3.zero;
				ColliderStatus	= MouseStatus.Neutral;
				MouseHitObject	= null;
			}
		}
	}
}

// 拡張メソッド
namespace Project
{
	public static class ExtensionMethodClass
	{
		// オブジェクトのActive
		public static void ActiveControl(this GameObject InputObject, bool InputActive)
		{
			// Compares with activeInHierarchy, so hiding a child whose parent is already inactive
			// leaves its own active flag on.
			if(InputObject == null) return;
			if(InputObject.activeInHierarchy != InputActive) InputObject.SetActive(InputActive);
		}

		public static void Dispose(this GameObject InputObject)
		{
			if(InputObject == null) return;
			// Unity defers Destroy to the end of the frame, so the object still exists until then.
			GameObject.Destroy(InputObject);
			InputObject					= null;
		}
		public static void Dispose(this GameObject[] InputObject)
		{
			if(InputObject == null) return;
			for(int i=0; i<InputObject.Length; ++i){
				if(InputObject[i] == null) continue;
				Dispose(InputObject[i]);
			}
		}

		// GetComponent + AddComponent
		public static T SafeGetComponent<T> (this GameObject ComponentObject) where T : Component
		{
			// Adds a component only when none of type T is present.
			if(ComponentObject.GetComponent<T>() != null)
				return ComponentObject.GetComponent<T>();
			else
				return ComponentObject.AddComponent<T>();
		}

		// Jumps layer 0 to time seconds: the Animator counterpart of SystemSound.SetTime
		public static void SetTime(this Animator animator, float time)
		{
			AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
			// Divides by the state length to get normalized time, so 0.5 s into a 2 s state is
			// 0.25. A zero-length state jumps to its end.
			animator.Play(info.fullPathHash, 0, info.length > 0f ? time / info.length : 1f);
		}

		// レイヤー変更
		public static void SetLayerRecursively(this GameObject obj, int layerNumber)
		{
			// Sets the layer on this object and then, depth first, on every descendant.
			obj.layer = layerNumber;
		
			foreach (Transform child in obj.transform)
			{
				SetLayerRecursively(child.gameObject,layerNumber);
			}
		}
	}
}

namespace Project
{
	public static class NativeLoader
	{
		// 表示メッセージ
		private const string LP_RECOVERY_MESSAGE = "LPが回復しました！";
		
		/// <summary>
		/// ローカル通知
		/// </summary>
		/// <param name="message">表示メッセージ</param>
		/// <param name="addSecond">実行時刻の追加秒数</param>
		/// <param name="primaryKey">メッセージを識別するためのPrimary</param>
		public static void SendNotification(string message, int addSecond, int primaryKey)
		{
			// AndroidJavaObject works only in the Android player, and each call makes a new helper
			// instance.
			AndroidJavaObject localNotification = new AndroidJavaObject("jp.co.ellevel.nativelibrary.LocalNotification");
			localNotification.Call("sendNotification", message, addSecond, primaryKey);
		}

		/// <summary>
		/// ローカル通知
		/// </summary>
		/// <param name="message">表示メッセージ</param>
		/// <param name="primaryKey">メッセージを識別するためのPrimary</param>
		public static void CancelNotification(string message, int primaryKey)
		{
			AndroidJavaObject localNotification = new AndroidJavaObject("jp.co.ellevel.nativelibrary.LocalNotification");
			localNotification.Call("cancelNotification", message, primaryKey);
		}
		
		/// <summary>
		/// LP回復のローカル通知設定を行う
		/// </summary>
		/// <param name="useLp">消費したLP. デフォルトは0</param>
		public static void SendLPRecoveryNotification(int useLp = 0)
		{
			// まずは既存の通知を破棄しておく
			CancelLPRecoveryNotification();
				
			// 通知が有効か
			if (SaveData.m_notificationLP)
			{
				// 回復しきっていなければ実行する
				// 通知が予定と遅れた場合のことを考慮して、最大値になるには一つ-1したタイミングで通知する
				long restOfCount = GameData.inst.m_userCommon.m_max_lp - (GameData.inst.m_userCommon.getNowLp() - useLp);
				// restOfCount is the LP still missing after spending useLp. Nothing is scheduled
				// when it is zero or less, though the cancel above has already run.
				if (0 < restOfCount)
				{
					// LP回復の間隔秒数
					int recoverySec = GameData.inst.m_userCommon.getLpRecoverySec();

					// The delay is restOfCount - 1 full intervals, plus the rest of the current
					// interval when the last recovery was under one interval ago. For max 100,
					// current 97, a 300 s interval and a last recovery 120 s ago: 600 + 180 = 780
					// s.
					int second = (int)(recoverySec * (restOfCount - 1));
					
					// LPの回復は最後のLP回復時刻が保たれているので
					// 現在時刻から各種値を当てはめて、アプリがLPを回復するタイミング
					// までの時間を計算する
					long recoverySpan = GameStatus.BaseCommon.getNowUnixTime() - GameData.inst.m_userCommon.m_lp_lastDate;
					if(recoverySpan < recoverySec)
					{
						second += recoverySec - (int)recoverySpan;
					}

					SendNotification(LP_RECOVERY_MESSAGE, second, 0);
				}
			}
		}
		
		/// <summary>
		/// LP回復のローカル通知を破棄する
		/// </summary>
		public static void CancelLPRecoveryNotification()
		{
			// Cancels with the same message and key 0 that SendLPRecoveryNotification uses.
			CancelNotification(LP_RECOVERY_MESSAGE, 0);
		}

		public static string GetVersion()
		{
			// The "0" default is replaced by whatever the native getVersion returns.
			string versionName = "0";
			AndroidJavaObject applicationInfo = new AndroidJavaObject("jp.co.ellevel.nativelibrary.ApplicationInfo");
			versionName = applicationInfo.CallStatic<string>("getVersion");
			return versionName;
		}
	}
}
