/*
 * Base for a single binary download over an HttpConnection. A subclass constructor calls Init,
 * which drops any old connection and sets the waiting state, then assigns m_http. FirstStart
 * clears the flags and starts the connection. Reading isSuccess, isError or isReboot runs Update,
 * which calls doSuccess on HTTP success and doError on HTTP failure.
 */
using UnityEngine;
using LitJson;

using static GameDataStruct;


/// <summary> 
/// バイナリのダウンロードを行う場合の基底クラス
/// </summary>
public class DownloadOneBinalyBase : SaveLoadStatusBase {
	protected HttpConnection m_http;

	private bool m_isSuccess;
	private bool m_isError;
	private bool m_isReboot;
	private bool m_isWait;

	protected DownloadOneBinalyBase() {
		m_isSuccess = m_isError = m_isReboot = false;
	}

	protected void Init() {
		SetFlagIsAccessStart ();
		// While m_isWait is true, Update does nothing, so polling has no effect until FirstStart
		// runs.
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
		m_isWait = false;
	}

	public override void FirstStart( ) {
		//開始待ち
		if( m_isWait == false ) {
			return;
		}

		SetFlagIsAccessStart ();

		if ( m_http != null ) {
			m_http.Start();
		}
	}

	public override void Retry() {
		//待機中じゃなかったら再送とかありえないでしょ
		if( isWait == false ) {
			return;
		}

		SetFlagIsAccessStart ();

		m_http.Retry();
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
	public override bool isError {
		get{
			Update ();
			return m_isError;
		}
	}

	public override bool isWait {
		get{
			if( isSuccess ) {
				return false;
			}
			// An errored or reboot-flagged download reports as waiting, just like one that has not
			// started.
			return m_isWait | m_isError | m_isReboot ;
		}
	}

	public override void Update( ) {
		//開始待ち？成功？エラー？
		if( m_isWait ) return;
		if( m_isSuccess ) return;
		if( m_isError ) return;
		if( m_isReboot ) return;

		//通信が未接続？
		if( m_http == null ) return;

		if( m_http.isSuccess() ) {
			if( doSuccess() ) {
				m_isSuccess = true;
			} else {
				//通信エラー
				m_isError = true;
			}
					
			// A doSuccess that called SetReboot ends with only the reboot flag set, whichever way
			// it returned.
			if( m_isReboot ) {
				m_isError = false;
				m_isSuccess = false;
			}
					
			return;
		}
				
		if( m_http.isError() ) {
			m_isError = true;
			doError ();
			return;
		}
	}

	public override string getDispErrorMessage() {
		if( m_isError ) {
			return "通信エラーが発生しました。<br/>リトライしますか？";
		}
		if( m_isReboot ) {
			return "再起動が必要です。";
		}
		return null;
	}

	public byte[] getData() {
		return m_http.getOriginalData();
	}

	public string getText() {
		return m_http.getText();
	}

	public void SetReboot() {
		m_isReboot = true;
	}
}
