/*
 * Wraps a Unity WWW request with custom headers, encrypted query and post values, and response
 * decoding. Headers go into a dictionary, AES-encrypted by default, unless the connection is
 * binary; then no dictionary exists and header calls do nothing. Start or Retry builds the URL and
 * sends the request with the last session ID, which a static field shares across every instance
 * and UpdateSession refreshes. Once isSuccess is true, getData, getText and getJSon read the
 * response's encode and gzip headers and then undo AES and gzip to match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

public class HttpConnection
{

	public enum HeaderType : int
	{
		MyLoginID = 1,
		MyUserID = 2,
		AppID = 3,
		Region = 4,
		Encode = 5,
		Device = 6,
		Session = 7,
		Compress = 8,
		Compress2 = 9,

		//レスポンス用
		ResponseSession = 10,
	};


	public string m_url { get; private set; }

	private WWW m_www;

	private Dictionary<string, string> m_header;

	private bool m_isBinaly;

	private byte[] m_postData;

	private Dictionary<string, string> m_getData;

	public string start_log;


	/// <summary>
	/// Stays null until a response carries a non-empty session header. Until then Start sends no
	/// session header, because a null value removes it.
	/// </summary>
	static string m_lastSessionID=null;
	
	public HttpConnection(string url, bool isBinalyData=false)
	{
		m_url = url;

		m_isBinaly = isBinalyData;

		isReqEncode = false;
		isReqCompress2 = false;

		if( !m_isBinaly )
		{
			m_header = new Dictionary<string, string>();

			SetHeader( HeaderType.AppID, IdolTypeSystemInfo.getVersion() );
			SetHeader( HeaderType.Region, "ja" );
			SetHeader( HeaderType.Encode, "on" );
			isReqEncode = true;

			// The gzip request header is sent in plain text, while the other default headers pass
			// through Encrypt.
			SetHeader( HeaderType.Compress2, "on",false );
			isReqCompress2 = true;

			SetDevice();						
		}
	}

	public const string AES_KEY = "StpmqAtZlrIxz14m";	// shared with the server stand-in (16 bytes: AES-128)

	public bool isReqEncode;
	public bool isReqCompress2;

	/// <summary>
	/// The comparison ignores case, so "GZIP" also counts.
	/// </summary>
	private bool isReqCompress1 { 
		get{
			string s = getResponseHeader("Content-Encoding", false);	//ヘッダはplainで比較するしかない
			if( s == null ) return false;
			if( s.ToLower() == "gzip" ) return true;
			return false;
		}
	}

	public void Remove()
	{
		if( m_www != null )
		{
			m_www.Dispose();
		}

		m_www = null;

		m_header = null;
	}

	void SetHeader( string key, string value, bool isEncode  )
	{
		if( m_header == null ) return;

		// A null value removes the header instead of storing it. This is how Start clears the
		// session header when no ID is known yet.
		if( value == null )
		{
			try{ m_header.Remove(key); }catch{}
			return;
		}

		if( isEncode ) m_header[ key ] = Encrypt( value );
		else m_header[ key ] = value;
	}

	/// <summary>
	/// Values are sent as their ToString text. Types without a case here, such as ResponseSession,
	/// are ignored.
	/// </summary>
	public void SetHeader<T>( HeaderType type, T value, bool isEncode=true )
	{
		string sv = null;
		if( value != null ) sv = value.ToString();
		
		switch( type )
		{
		case HeaderType.MyLoginID: SetHeader( "X-idolconnect-myloginid", sv, isEncode ); break;
		case HeaderType.MyUserID:  SetHeader( "X-idolconnect-myuserid", sv, isEncode ); break;
		case HeaderType.AppID:  SetHeader( "X-idolconnect-appversion", sv, isEncode ); break;
		case HeaderType.Region:  SetHeader( "X-idolconnect-region", sv, isEncode ); break;
		case HeaderType.Device:  SetHeader( "X-idolconnect-deviceinfo", sv, isEncode ); break;
		case HeaderType.Session:  SetHeader( "X-idolconnect-sessionid", sv, isEncode ); break;
		case HeaderType.Encode:  SetHeader( "X-idolconnect-enc", sv, isEncode ); break;
		case HeaderType.Compress:  SetHeader( "Accept-Encoding", sv, isEncode ); break;
		case HeaderType.Compress2:  SetHeader( "X-idolconnect-gzip", sv, isEncode ); break;
		default:
			break;
		}
	}

	public void SetPostData( byte[] data )
	{
		m_postData = data;
	}

	public void SetPostData( string data )
	{
		// String bodies are always encrypted, whatever isReqEncode holds; byte bodies are sent as
		// given.
		m_postData = Encoding.UTF8.GetBytes( Encrypt(data) );
	}

	public void SetGetData( Dictionary<string, string> param )
	{
		m_getData = param;
	}

	public void SetDevice()
	{
		string deviceOS = "unity";
		string device = "device";
		string operatingSystem = "operatingSystem";

		deviceOS = "Android";

		device = SystemInfo.deviceModel;
		operatingSystem = SystemInfo.operatingSystem;

		SetHeader( HeaderType.Device, deviceOS+"#"+device+"#"+operatingSystem );
	}
	
	public string getHeaderText()
	{
		if (m_header == null ) return string.Empty;


		string rv = string.Empty;

		foreach (KeyValuePair<string,string> kvp in m_header)
		{
			rv += "  head:"+kvp.Key +"  |  "+ kvp.Value +"\n";
		}

		return rv;
	}

	string getURL()
	{
		// The "unixtime" entry is written into the same dictionary passed to SetGetData. The
		// caller's dictionary therefore gains that key, and every call refreshes it.
		if (m_getData == null) m_getData = new Dictionary<string, string>();


		m_getData["unixtime"] = "" + TimeUtil.getLocalUnixTimeUtc();

		string url = m_url;
		

		int cnt = 0;

		foreach (KeyValuePair<string,string> kvp in m_getData)
		{
			// Pairs with an empty key or value are left out, and only values are encrypted. The
			// first kept pair opens with "?" and the rest with "&", as in "base?a=X&unixtime=Y".
			if (string.IsNullOrEmpty(kvp.Key) || string.IsNullOrEmpty(kvp.Value) ) continue;

			string val = Encrypt( kvp.Value );
			
			if (cnt == 0)
			{
				url = url + "?" +kvp.Key + "=" + val;
			}
			else
			{
				url = url + "&" +kvp.Key + "=" + val;
			}
			cnt ++;
		}

		return url;
	}

	public void Start()
	{
		// The session header must be set before WWW is constructed, since the header dictionary is
		// handed over then.
		SetHeader( HeaderType.Session, m_lastSessionID );

		string url = getURL();

		m_www = new WWW( url, m_postData, m_header );	
	}

	public void Retry()
	{
		if( m_www != null )
		{
			m_www.Dispose();
		}

		// Rebuilding the URL gives the retry a fresh unixtime value.
		string url = getURL();

		SetHeader( HeaderType.Session, m_lastSessionID );

		m_www = new WWW( url, m_postData, m_header );	
	}

	public void Update()
	{
	}

	public bool isSuccess()
	{
		// m_www stays null until Start or Retry has run, so every result accessor needs one of
		// them first.
		if( m_www.isDone && m_www.error == null )
		{
			return true;
		}
		return false;
	}

	public bool isError()
	{
		if( m_www.isDone && m_www.error != null )
		{
			return true;
		}
		return false;
	}

	public string getError()
	{
		if( isError() )
		{
            return m_www.error;
        }
		return null;
	}

	public byte[] getOriginalData()
	{
		if( isSuccess() ) return m_www.bytes;

		return null;
	}

	/////// ヘッダので、判断
	public void ResultHeaderCheck()
	{
		// The encode header is read through Decrypt, so it is interpreted with the isReqEncode
		// value from before this call. An unrecognised or missing value leaves isReqEncode
		// unchanged.
		string s = getResponseHeader("X-idolconnect-enc" ,true);

		if( s != null )
		{
			if( s.ToLower() == "on" )
			{
				isReqEncode = true;
			}
			else if( s.ToLower() == "off" )
			{
				isReqEncode = false;
			}
			else
			{
				isReqCompress2 = true;// 知らない場合は、戻さない。
			}
		}
		else
		{
			isReqCompress2 = true;// 知らない場合は、戻さない。	
		}

		// This block assigns isReqCompress2 in every branch, so its final value depends only on
		// this header: true for "on" in any case, false otherwise.
		string s2 = getResponseHeader("X-idolconnect-gzip" ,true);
		if( s2 != null )
		{
			if( s2.ToLower() == "on" )
			{
				isReqCompress2 = true;
			}
			else if( s2.ToLower() == "off" )
			{
				isReqCompress2 = false;
			}
			else
			{
				isReqCompress2 = false;// 知らない場合は、戻さない。	
			}
		}
		else
		{
			isReqCompress2 = false;// 知らない場合は、戻さない。	
		}

	}

	////////////////////////////////////////////////////////////////
	
	public byte[] getData()
	{
		if( !isSuccess() ) return null;

		ResultHeaderCheck();

		// With the gzip flag set, the bytes go through AES when enabled and then gzip. Otherwise
		// they are returned as received, gunzipped only when Content-Encoding is gzip.
		if( isReqCompress2 )
		{
			return GZipDecrypt( m_www.bytes ); //encode 後に弐号化戻すと相性が悪い。
		}

		byte[] data = getOriginalData();
		if( data != null && isReqCompress1 )
		{
			data = GZip.Decompress( data );
		}

		return data;
	}


	public string getText()
	{
		if( !isSuccess() ) return null;

		ResultHeaderCheck();

		string str = null;

		if( isReqCompress2 )
		{
			return GZipDecryptString( m_www.bytes );
		}

		// In both branches the text is passed through Decrypt, which applies Base64 and AES only
		// when the encode flag is on.
		if( isReqCompress1 )
		{
			byte[] buf = getData();
			str = Encoding.UTF8.GetString( buf );
		}
		else
		{
			str = m_www.text;
		}

		return Decrypt( str );
	}

	public string[] getJsonDataKeys( LitJson.JsonData data )
	{
		List<string> keys = new List<string>();
		
		// Enumerating JsonData as an IDictionary yields the member names of a JSON object.
		foreach( string key in (IDictionary)data )
		{
			keys.Add(key);
		}

		return keys.ToArray();
	}

	public LitJson.JsonData getJSon()
	{
		if( !isSuccess() ) return null;

		return LitJson.JsonMapper.ToObject( getText() );
	}

	//////////
	///
	/// ヘッダ部

	public Dictionary<string, string> getResponseHeader()
	{
		if( !isSuccess() ) return null;
		return m_www.responseHeaders;
	}

	public string getResponseHeader(string key, bool isEncode=true)
	{
		if( !isSuccess() ) return null;

		try
		{
			// Header names match without regard to case, and by default the value is passed
			// through Decrypt. Any exception while scanning yields null.
			key = key.ToLower();
			foreach (KeyValuePair<string,string> kvp in m_www.responseHeaders)
			{
				if (kvp.Key.ToLower() == key)
				{
					if (isEncode)
						return Decrypt(kvp.Value);
					return kvp.Value;
				}
			}
		}
		catch 
		{
		}
		
		return null;
	}

	public string getResponseHeader(HeaderType type)
	{
		switch( type )
		{
		case HeaderType.ResponseSession: return getResponseHeader( "X-idolconnect-sessionid" );
		default:
			break;
		}

		return null;
	}

	public string getResponseHeaderText()
	{
		Dictionary<string, string> ht = getResponseHeader();
		if( ht == null) return null;

		string msg = string.Empty;	

		foreach( KeyValuePair<string,string> kvp in ht )
		{
			msg += "  header : "+kvp.Key + "  |  "+kvp.Value +"\n";
		}

		return msg;
	}

	public void UpdateSession()
	{		
		string lastsessionID = getResponseHeader( HeaderType.ResponseSession );
		// A missing or empty session header keeps the previous ID.
		if( string.IsNullOrEmpty( lastsessionID ) ) return;
		
		m_lastSessionID = lastsessionID;
	}


	////////////////////////////
	/// 

	/// <summary>
	/// 復号化を行うテキストを「Base64」でデコードして「AES」で復号化した文字列を返す
	/// </summary>
	/// <param name="text">復号化を行うテキスト(UTF-8)</param>
	/// <returns>「Base64」でデコードして「AES」で復号化した文字列</returns>
	string Decrypt(string text)
	{
		// Decrypt is a no-op unless the encode flag is set, while Encrypt always encrypts.
		if( isReqEncode )
		{
			text = AesUtil.Decrypt(text, AES_KEY);
		}

		return text;
	}

	string GZipDecryptString( byte[] src )
	{
		try{
		// If AES or gzip decoding throws, the raw bytes are decoded as UTF-8 instead.
		byte[] buf = GZipDecrypt( src );
		
		return Encoding.UTF8.GetString( buf );
		}
		catch{
			
			return Encoding.UTF8.GetString( src );
		}
	}

	byte[] GZipDecrypt( byte[] src )
	{
		byte[] data = src;

		// Each stage runs only when its flag is set, AES first and gzip second.
		if( isReqEncode )
		{
			data = AesUtil.DecryptBytes(src, AES_KEY);
		}

		if(isReqCompress2 )
		{
			data = GZip.Decompress( data );
		}

		return data;
	}



	/// <summary>
	/// 暗号化を行うテキストを「AES」で暗号化して「Base64」でエンコードした文字列を返す
	/// </summary>
	/// <param name="text">暗号化を行うテキスト(UTF-8)</param>
	/// <returns>「AES」で暗号化して「Base64」でエンコードした文字列</returns>
	string Encrypt(string text)
	{	
		text = AesUtil.Encrypt(text, AES_KEY);

		return text;
	}


}
