/*
 * Base for one game-server API request whose JSON reply carries an error code and a result flag.
 * Subclasses call BaseInit and set m_http, or switch to a simulated request through the offline
 * debug setters; FirstStart then starts the request. Reading isSuccess, isError, isReboot or
 * isCancel runs Update. On HTTP success, Update parses the reply into m_result and sorts its error
 * code into success, retryable error, cancel or reboot, with a display message. On success it
 * calls doSuccess so the subclass can apply the data. getResultData and getResultDataToList then
 * map the reply's data array to typed objects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static GameDataStruct;
using LitJson;

 // *** アプリケーションをサーバーにアクセスさせるペンディングする基底クラス　Web通信の層だとおもってくだされ
public class SaveLoadStatusOneBase : SaveLoadStatusBase {
	protected HttpConnection m_http;
	// root of the config, card and cardunit requests
	protected const string gameServerURL = ConnectionInfo.API_Root_URL + "/";

	private bool m_isSuccess;
	private bool m_isError;
	private bool m_isReboot;
	private bool m_isVersionUp;
	private bool m_isWait;
	private bool m_isCancel;
	private bool m_isTest;
	private int m_isRandomErrorNum;
	private bool m_isTestRandomError;
	private float m_isTestTime;

	private string m_ResultMessage;
	private JsonResult m_result;

	/// <summary>
	/// The constructor leaves m_isWait false, so FirstStart does nothing until BaseInit or a debug
	/// setter sets it.
	/// </summary>
	protected SaveLoadStatusOneBase() {
		SetFlagIsAccessStart();
	}

	private static int debug_count = 0;


	public override void FirstStart( ) {
		//開始待ち
		if( m_isWait == false ) {
			return;
		}

		if( m_isTest == true ) {
			StartOfflineDebug();
			return;
		}

		SetFlagIsAccessStart ();

		// With no connection, FirstStart finishes at once: doSuccess runs, and success is set
		// whatever it returns.
		if ( m_http != null ) {
			m_http.Start();
		} else {
			doSuccess();
			m_isSuccess = true;
		}
	}

	public override void Retry() {
		//待機中じゃなかったら再送とかありえないでしょ
		if( isWait == false ) {
			return;
		}

		if( m_isTest == true ) {
			StartOfflineDebug();
			return;
		}

		SetFlagIsAccessStart ();

		m_http.Retry();
	}
		

	protected void BaseInit() {
		SetFlagIsAccessStart ();
		m_isWait = true;
		if ( m_http != null ) {
			m_http.Remove();
		}
		m_http = null;
	}

	
	void SetFlagIsAccessStart() {
		m_isSuccess = false;
		m_isError = false;
		m_isReboot = false;
		m_isVersionUp = false;
		m_isWait = false;
		m_isCancel = false;
		m_ResultMessage = m_ResultMessage = null;
	}
	
	/// <summary>
	/// Both debug setters only act while waiting. They drop any connection through BaseInit and
	/// switch the request to simulated mode.
	/// </summary>
	protected void SetAndStartOfflineDebug( int isRandomError = 10  ) {
		if( isWait ) {
			SetAndWaitOfflineDebug ( isRandomError );
			StartOfflineDebug();
		}
	}

	protected void SetAndWaitOfflineDebug( int isRandomError = 10  ) {
		if( isWait ) {
			BaseInit();
			m_isTest = true;
			m_isRandomErrorNum = isRandomError;
		}
	}

	private void StartOfflineDebug() {
		if( m_isTest && isWait ) {
			SetFlagIsAccessStart ();
			// A simulated request lasts a random 1.0 to 2.0 seconds.
			m_isTestTime = 1.0f + UnityEngine.Random.value;
			if( m_isRandomErrorNum > 0 ) {
				// The failure chance is (n+1)%, so the default 10 fails 11% of the time.
				m_isTestRandomError = UnityEngine.Random.value < (m_isRandomErrorNum+1)/100.0f;
			} else {
				m_isTestRandomError = false;
			}
		}
	}


	//------
	public override bool isSuccess {
		get{
			Update ();
			return m_isSuccess;
		}
	}
	public override bool isReboot {
		get{
			Update ();
			return m_isReboot;
		}
	}
	public override bool isVersionUpReboot {
		get{
			// This getter does not run Update; it reads the flag set by an earlier poll.
			return m_isVersionUp;
		}
	}
	public override bool isError {
		get{
			Update ();
			return m_isError;
		}
	}
	public override bool isCancel {
		get{
			Update ();
			return m_isCancel;
		}
	}
	
	public override bool isWait {
		get{
			// isSuccess and isCancel both run Update, so reading this property can move the
			// request forward.
			if( isSuccess || isCancel ) {
				return false;
			}
			return m_isWait | m_isError | m_isReboot ;
		}
	}


	override protected bool doSuccess() {
		return true;
	}

	override protected void doError() {
	}

	/// <summary>
	/// Returning true asks for an automatic retry. The default calls doError and returns false, so
	/// the code is then handled by Update.
	/// </summary>
	virtual protected bool doErrorCode(HTTP_ERROR code) {
		doError ();
		return false;
	}

	override protected void doReboot() {
	}

	override protected void doDebugSuccess() {
	}


	public override void Update( ) {
		//開始待ち？成功？エラー？
		if( m_isWait ) return;
		if( m_isSuccess ) return;
		if( m_isError ) return;
		if( m_isReboot ) return;
		// Any outcome flag freezes the request until FirstStart, Retry or a debug starter clears
		// the flags.
		if( m_isCancel ) return;

		if( m_isTest ) {
			// The countdown uses frame time. When it passes zero, the outcome chosen in
			// StartOfflineDebug is applied.
			m_isTestTime -= Time.deltaTime;
			if( m_isTestTime < 0.0f ) {
				if( m_isTestRandomError ) {
					m_isError = true;
					Debug.Log( this.GetType().Name + " 通信エラーが発生しました。（シミュレーション通信）" );
					debug_count--;
					doError();
				} else {
					m_isSuccess = true;
					Debug.Log( this.GetType().Name + " 通信が完了しました。（シミュレーション通信）" );
					debug_count--;
					doDebugSuccess();
				}
			}
			return;
		}

		//通信が未接続？
		if( m_http == null ) return;

		if( m_http.isSuccess() ) {			
			debug_count--;
			JsonData jd = null;
			String jdS;
			
			try {
				jdS = m_http.getResponseHeaderText();
			} catch {
				jdS = null;
			}

			try {
				jd = m_http.getJSon();
				if( jd == null ) throw new System.Exception("getJSon Null Error");
				m_result = JsonUtil.ToObject<JsonResult>( jd.ToJson(), false );
				{
					String jdT = String.Empty;
					try {
						if (m_http != null) {
							jdT = m_http.getText ();
						}
					} catch {
							
					}
				}
			} catch (System.Exception) {
				// Missing or unparseable JSON becomes a retryable error.
				m_isError = true;
				return;
			} finally {
				// The session is updated after every reply, whether parsing succeeded or threw.
				m_http.UpdateSession();
			}
			//セッションが切れていた場合、再起動する
			if( m_result == null ) {
				m_isError = true;
				return;
			}
			// Session errors, OS errors and a stopped account force a reboot with a message,
			// before any other code is checked.
			if( m_result.err_code == HTTP_ERROR.SESSION_ERROR || m_result.err_code == HTTP_ERROR.OS_ERROR ) {
				m_ResultMessage = "通信が切断されました。再起動します。";
				m_isReboot = true;
				return;
			} else if ( m_result.err_code == HTTP_ERROR.ACCOUNT_STOP_ERROR ) {
				m_ResultMessage = "お客様のアカウントは現在停止しております。<br>もし、ご不明な場合は、サポート窓口にてお問い合わせ下さい。";
				m_isReboot = true;
				return;
			}
			// A non-success code, or a result field other than the string "true", counts as a
			// failure.
			if( m_result.err_code != HTTP_ERROR.SUCCESS || m_result.result != "true" ) {
				if( doErrorCode( m_result.err_code ) == true && m_isCancel == false ) {
					//プログラム処理待ち
					m_isSuccess = false;
					// Setting the waiting flag lets Retry's isWait check pass, so the request is
					// sent again right away.
					m_isWait = true;
					//リトライの場合
					Retry();
					return;
				}
				//キャンセル済みならなら終わり
				if( m_isCancel ) {
					return;
				}
				//終わり
				if( m_isSuccess ) {
					return;
				}
						
				// Record and request errors cancel, maintenance and version errors reboot (version
				// errors also mark a version-up), and any other code becomes a retryable error.
				if( m_result.err_code == HTTP_ERROR.DB_RECORD_ERROR ) {
					m_ResultMessage = "データベースに存在しない情報へアクセスしようとしています。";
					m_isCancel = true;
					return;
				} else if( m_result.err_code == HTTP_ERROR.MAINTENANCE_ERROR ) {
					m_ResultMessage = "ただいまメンテナンス中です。<br>";
					m_isReboot = true;
					return;
				} else if( m_result.err_code == HTTP_ERROR.VERSION_ERROR ) {
					m_ResultMessage = "アプリが更新されています。<br>最新のアプリにアップデートしてください。";
					m_isReboot = true;
					m_isVersionUp = true;
					return;
				} else if( m_result.err_code == HTTP_ERROR.REQ_METHOD_ERROR || m_result.err_code == HTTP_ERROR.REQ_PARAM_ERROR ) {
					m_ResultMessage = "リクエストが不正です。エラーコード：" + (int)m_result.err_code;
					m_isCancel = true;
					return;
				} else {
					m_isError = true;
				}
				return;
			} else {
				//ここが大事！結果を画面に反映していく！
				//リクエストが不正なやつみたいな画面上でエラーにしたほうがいいのがあったのでここにも同じ処理を追加
				if( m_result.err_code == HTTP_ERROR.REQ_METHOD_ERROR || m_result.err_code == HTTP_ERROR.REQ_PARAM_ERROR ) {
					m_ResultMessage = "リクエストが不正です。エラーコード：" + (int)m_result.err_code;
					m_isCancel = true;
					return;
				}
				//ないと時差表示で大変だしサーバー時間をセット
				if( m_result.time != 0 ) {
					GameStatus.BaseCommon.lastSetServerTime( m_result.time );
				}

				try {
					if( doSuccess () ) {
						m_isSuccess = true;
					} else {
						//通信エラー
						m_isError = true;
					}
				} catch(Exception) {
					//ここで再起動判定。スマホだとdoSuccessの中でフリーズ。
					m_ResultMessage = "サーバーの応答データに誤りがあります。<br>通信は正常終了しましたが、続行できない為アプリを再起動します。";
					m_isReboot = true;
				}
				return;
			}			
		}
				
		// This branch is a transport-level failure, separate from the error codes the server
		// returns.
		if( m_http.isError() ) {
			m_isError = true;
			Debug.Log( this.GetType().Name + " 通信エラーが発生しました。" );
			debug_count--;
			doError ();
			return;
		}
	}
	

	public JsonResult getResult() {
		return m_result;
	}

	public override string getDispErrorMessage() {
		// A cancel returns its own message. For errors, the order is the stored message, then the
		// server error code, then the simulated text, then a generic retry prompt.
		if( m_isCancel ) {
			return m_ResultMessage;
		}
		if( m_isError ) {
			if( m_ResultMessage != null ) {
				return m_ResultMessage;
			} else if( m_result != null ) {
				return "通信エラーが発生しました。<br/>error code = " + (int)m_result.err_code + "<br/>リトライしますか？";
			} else if( m_isTest ) {
				return "通信エラー<br/>(シミュレーション)<br/>リトライしますか？";
			} else {
				return "通信エラーが発生しました。<br/>リトライしますか？";
			}

		}
		if( m_isReboot ) {
			if( m_ResultMessage != null ) {
				return m_ResultMessage;
			}
			return "再起動が必要です。";
		}
		return null;
	}

	public T getResultData<T>() {
		JsonResult jr = getResult();
		// Only the first data element is mapped; missing or empty data gives default(T). getResult
		// must already hold a parsed reply.
		if( jr.data == null || jr.data.Length <= 0 ) {
			return default(T);
		}
		try {
			return JsonMapper.ToObject<T>( JsonUtil.toJson( jr.data[0]) );
		} catch( Exception e ) {
			Debug.LogError( "getResultData Error " + e.Message );
		}
		return default(T);
	}

	public T[] getResultDataToList<T>() {
		JsonResult jr = getResult();
		// If any element fails to map, the whole call returns null instead of a partial array.
		if( jr.data == null ) {
			return null;
		}
		try {
			List<T> dataList = new List<T>();
			foreach( var jd in jr.data ) {
				T data = JsonMapper.ToObject<T>( JsonUtil.toJson( jd ) );
				dataList.Add( data );
			}
			return dataList.ToArray();
		} catch( Exception e ) {
			Debug.LogError( "getResultDataToList Error " + e.Message );
		}
		return null;
	}

	//このリクエストの処理をキャンセルする
	public void SetCancel( string message ) {
		// A null message is ignored, so a cancel made here always carries a message.
		if( message == null ) {
			return;
		}
		m_isCancel = true;
		m_ResultMessage = message;
	}

	public void ForceSuccess() {
		// Only the success flag is set; the other flags keep their values.
		m_isSuccess = true;
	}
}
