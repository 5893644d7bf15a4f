/*
 * Downloads one file from the asset server at the BaseFile's download path and writes the bytes
 * locally through AssetBundleUtil, reusing the base class polling and flags.
 */
using System.Collections.Generic;

using GameStatus;

public class DownloadAndSaveInfo : DownloadOneBinalyBase {
	private BaseFile				m_info;
	public DownloadAndSaveInfo( BaseFile info ) {
		Init ();

		m_info = info;

		string assetServerUrl = ConnectionInfo.AssetsDownloadUrl;
		m_http = new HttpConnection( assetServerUrl + m_info.m_DownloadPath, true );
	}

	override protected bool doSuccess() {
		try {
			byte[] adata = getData ();
			if( adata == null ) return false;

			if( AssetBundleUtil.LocalWriteData( m_info, adata ) ) {
				m_http.Remove();
				m_http = null;
				return true;
			}
		} catch {

		}
		// A null body, a failed write or an exception marks a reboot. The base Update then clears
		// the error flag it sets on a false return.
		SetReboot ();
		return false;
	}

	override protected void doError() {
	}

	override protected void doReboot() {
	}

	public override void Update() {
		base.Update();
	}
}
