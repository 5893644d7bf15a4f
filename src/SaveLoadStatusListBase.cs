/*
 * Runs a list of status steps one after another. count is the current step's index: -1 before
 * ListStart, then 0 up to au.Count, where au.Count means every step has finished. Reading
 * isSuccess moves the list forward: when the current step succeeds it calls doOneEnd, then
 * NextAccess starts the next step. The other state properties pass through to the current step.
 * ListCancel freezes the list, makes isCancel true and sets the error message.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static GameDataStruct;
using LitJson;

/// <summary> 
///  SaveLoadStatusBaseのリストを実行するクラス
/// </summary>
public class SaveLoadStatusListBase: SaveLoadStatusBase
{
	protected List<SaveLoadStatusBase> au = new List<SaveLoadStatusBase>();
	/// <summary>
	/// -1 marks "not started", which isStart checks.
	/// </summary>
	private int count = -1;
	/// <summary>
	/// This becomes true once the current step has been started, so Retry can choose between the
	/// step's Retry and FirstStart.
	/// </summary>
	private bool access_isRetry;

	/// <summary>
	/// doSuccess runs once after the last step, unless that call appended more steps.
	/// </summary>
	private bool	is_CallSuccess;

	private bool m_InitCancel = false;
	private string m_InitCancelMessage;

	public SaveLoadStatusListBase() {
	}

	public void AddList(SaveLoadStatusOneBase load) {
		au.Add (load);
	}

	public void AddList(DownloadOneBinalyBase load) {
		au.Add (load);
	}

	public void AddList(ResourceUnloadBase load) {
		au.Add (load);
	}
		
	public void AddList(InAppPurchaseBase load) {
		au.Add (load);
	}
		
	public void AddList(InAppPurchaseInitBase load) {
		au.Add ( load );
	}

	public void InsertList(SaveLoadStatusOneBase load) {
		// The step goes right after the current one, so it runs next. For example, count 2 inserts
		// at index 3; when count is at or past the end, the step is appended.
		if( count >= au.Count ) {
			au.Add (load);
		} else {
			au.Insert (count+1, load);
		}
	}


	public void ListInit() {
		m_InitCancel = false;
		au.Clear ();
		// This also clears the cancel flag, so a cancelled list can be refilled and started again.
		count = -1;
	}
	
	public virtual void ListStart() {
		//初期化
		if( m_InitCancel ) {
			return;
		}
		is_CallSuccess = false;
		count = 0;
		access_isRetry = false;
		// For an empty list, count 0 already equals au.Count, so the next Update treats the list
		// as complete.
		if( au.Count > 0 ) {
			StartAccess ();
		}
	}

	// 処理を開始したか？
	public bool isStart() {
		if( count < 0 ) {
			return false;
		}
		return true;
	}
	
	/// <summary> 
	/// 現在処理中のアクセス処理をスタートさせる
	/// </summary>
	protected virtual void StartAccess() {
		if( isStart() == false ) {
			return;
		}
		au [count].FirstStart ();
		access_isRetry = true;
	}
	
	/// <summary> 
	/// 現在処理中のアクセス処理をスタートさせる
	/// </summary>
	public override void Retry() {
		if( m_InitCancel ) {
			return;
		}
		//過度なリトライ？
		if( count >= au.Count ) {
			return;
		}

		if( isStart() == false ) {
			return;
		}

		if( access_isRetry == true ) {
			au[count].Retry ();
		} else {
			au [count].FirstStart ();
		}
		//アクセス済みにする
		access_isRetry = true;
	}
	
	/// <summary> 
	/// 次のアクセスを開始
	/// </summary>
	/// <returns>全部のアクセスが完了したらtrue</returns>
	virtual protected bool NextAccess() {
		//スタートしていない場合は次へ行かない
		if( isStart() == false ) {
			return false;
		}

		//処理中を次のアクセスに移動
		count++;
		
		access_isRetry = false;
		if (count < au.Count) {
			StartAccess ();
			return false;
		}

		return true;
	}

	public void ListCancel( string message ) {
		m_InitCancel = true;
		m_InitCancelMessage = message;
	}

	//priv時にUpdateする
	public override bool isSuccess {
		get{
			if( m_InitCancel ) {
				return false;
			}
			Update ();
			
			//全リクエスト完了
			if( count >= au.Count ) {
				return true;
			}
				
			//処理中の失敗は失敗
			if( isStart() == false ) return false;
			// A step that has not succeeded keeps the list on that step.
			if (au [count].isSuccess == false) {
				return false;
			}
					
			//成功のときは次のアクセス
			doOneEnd ( au[count], count);
			// The read that finishes the last step still returns false. Only a later read, after
			// count has reached au.Count, returns true.
			NextAccess ();
			return false;
		}
	}



	//priv時にUpdateする
	public override bool isReboot {
		get{
			if( m_InitCancel ) {
				return false;
			}
			Update ();
			
			//全リクエスト完了
			if (count >= au.Count) {
				return false;
			}

			//処理開始していない
			if( isStart() == false ) {
				return true;
			}

			//処理中で次へ
			return au[count].isReboot;
		}
	}

	//priv時にUpdateする
	public override bool isVersionUpReboot {
		get{
			// The current step is asked about a version-up only when the list already reports a
			// reboot.
			if( isReboot == false ) {
				return false;
			}
			//全リクエスト完了
			if (count >= au.Count) {
				return false;
			}
			
			//処理開始していない
			if( isStart() == false ) {
				return false;
			}

			//処理中で次へ
			return au[count].isVersionUpReboot;
		}
	}

	
	//priv時にUpdateする
	public override bool isError {
		get{
			if( m_InitCancel ) {
				return false;
			}
			Update ();
			
			//全リクエスト完了
			if (count >= au.Count) {
				return false;
			}

			//処理開始していない
			if( isStart() == false ) {
				return false;
			}

			return au[count].isError;
		}
	}
	
	
	//priv時にUpdateする
	public override bool isCancel {
		get{
			if( m_InitCancel ) {
				return true;
			}
			Update ();
			
			//全リクエスト完了
			if (count >= au.Count) {
				return false;
			}

			//処理開始していない
			if( isStart() == false ) {
				return false;
			}

			return au[count].isCancel;
		}
	}


	//priv時にUpdateする
	public override bool isWait {
		get{
			if( m_InitCancel ) {
				return false;
			}
			Update ();
			
			//全リクエスト完了
			if (count >= au.Count) {
				return false;
			}
			//処理開始していない
			if( isStart() == false ) {
				return false;
			}

			return au [count].isWait;
		}
	}
	
	
	// 必要な場合は、updateしてください　アクセス処理は１０msくらいで終わるはずなので、Updateが不要になっているかも
	public override void Update()
	{
		if( isStart() == false ) return;

		if( m_InitCancel ) {
			return;
		}
		//全リクエスト完了
		if (count >= au.Count) {
			if (is_CallSuccess) {
				return;
			}
			// doSuccess is the hook for finishing the list. If it adds steps, count is again below
			// au.Count and the new step at count starts at once.
			doSuccess();
			//たくさん処理を追加したらすぐ戻す
			if( count < au.Count ) {
				StartAccess();
				return;
			}
			is_CallSuccess = true;
			return;
		}
		// Only the current step is updated; steps further on stay idle until NextAccess starts
		// them.
		au [count].Update ();
	}

	public override string getDispErrorMessage() {
		if( m_InitCancel ) {
			return m_InitCancelMessage;
		}
		if( isStart() == false ) {
			return this.GetType().Name + " 通信処理の実行開始が行われていません。プログラムを確認してください。";
		}
		return au [count].getDispErrorMessage ();
	}
	

	public override float progress {
		get{
			if( isStart() == false ) {
				return 0.0f;
			}
			if( m_InitCancel ) {
				return 0.0f;
			}
			if( isSuccess ) {
				return 1.0f;
			}

			// The fraction counts finished steps; for example, 4 steps with count 3 gives 0.75.
			int max = progressMaxNum;
			int num = progressNum;
			if( max <= 0 ) {
				return 0.0f;
			}
			if( num > max ) {
				return 1.0f;
			}
			float result = (float)num / (float)max;
			// The fraction is capped at 0.99, so 1.0 comes from the isSuccess check above.
			if( result >= 0.99f ) {
				//完了の場合は必ず上に書き換え
				result = 0.99f;
			}
			return result;
		}
	}

	

	/// <summary>
	/// 進捗状況最大値.
	/// </summary>
	public virtual int progressMaxNum
	{
		get{
			if( isStart() == false ) {
				return 0;
			}
			return au.Count;
		}
	}
	
	//現在の進捗状況
	public virtual int progressNum
	{
		get{
			if( isStart() == false ) {
				return 0;
			}
			return count;
		}
	}

	//オーバーライド用
	virtual protected void doOneEnd( object obj, int count ) {
	}
}
