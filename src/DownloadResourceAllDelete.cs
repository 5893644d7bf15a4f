/*
 * Deletes everything under the download save folder a little at a time, one Update per step, so a
 * large tree does not stall a single frame. DeleteStart creates one GameObject with this component
 * and seeds it with the save folder. Each frame then either scans one directory or, once scanning
 * is finished, deletes up to ten files or directories. When nothing is left, the object destroys
 * itself and clears inst, which is what isDone reports.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


// 			Resource保存フォルダにあるダウンロード資源を全て削除する
// 			アプリ起動時に実行すれば良いと考えるが、そうするとスプラッシュを放置した場合、n秒放置で全て削除という
// 			策を使われる可能性が有る。起動時以外も実行できるようにしておくこと。

public class DownloadResourceAllDelete : MonoBehaviour {

	// [static]生存
	private static GameObject inst = null;

	// 前回処理メンバ
	private List<string>	m_searchDirList		= new List<string>();		// 検索ディレクトリリスト	：検索していない(stlListで云う「未処理」)は、こちらに
	private List<string>	m_deleteFileList	= new List<string>();	// 削除ファイルリスト		：削除していない(〃)は、こちらに
	private List<string>	m_deleteDirList		= new List<string>();		// 削除ディレクトリリスト	：削除していない(〃)は、こちらに
	//		(注：「処理」の単位(中途上限やOutOfMemory等による停止単位)は、一ファイルや一ディレクトリを指す。)

	// [static]処理指示
	public static void DeleteStart() {
		// A call while a deletion is already running is ignored, so the running queues are not
		// restarted.
		if(inst != null) {
			return;
		}
		inst = new GameObject("DownloadResourceAllDelete");
		if(inst != null) {
			DownloadResourceAllDelete aComp = inst.AddComponent<DownloadResourceAllDelete>();
			if(aComp != null) {
				aComp.AddSearchPath(AssetPath.DownloadResourceSavePath);
			}
		}
	}

	// [static]DLリソース削除完了
	public static bool isDone() {
		// The result is also true before DeleteStart has ever been called.
		if(inst == null) {
			return true;
		}
		return false;			// 未完了
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		// While directories remain to be scanned, each frame scans exactly one and stops there.
		// Deleting therefore starts only after the whole tree is queued.
		if(searchOneDir()) {		// まずディレクトリ検索(かき集め)
			return;
		}
		// n回削除(次フレMAX待ち回避)
		int nDeleteOk = 0;
		// Files are tried before directories, and the loop ends early once both queues are empty.
		for(int nDCnt = 0 ;nDCnt < 10;nDCnt++) {
			if(deleteOneFile())  {	// まずファイル削除
				nDeleteOk++;
				continue;
			} else if(deleteOneDir()) {			// 次にディレクトリ削除
				nDeleteOk++;
				continue;
			} else {
				break;		// 削除アイテム(ファイル・ディレクトリ)が無いので終了
			}
		}
		// Teardown waits for a frame that deletes nothing.
		if(nDeleteOk != 0) {
			return;
		}
		// 消し終わったら消える
		if(inst != null && inst == gameObject) {	// gameObject確認>クラスがシングルトンでも同フレームが責任
			GameObject.Destroy(inst);
			inst = null;
			return;
		}
		// 別の[inst]は消えない
		if(gameObject != null) {
			GameObject.Destroy(gameObject);			// この[inst]はGameObject.Destroyで消える
			return;
		}
	}

	//	指定したパス以下を走査対象に(m_searchDirList)に追加
	private void AddSearchPath(string path)
	{
		// パスが無効の場合は削除せず終了
		if(string.IsNullOrEmpty(path)) {
			return;
		}

		// パスの終端が「/」なら削除
		path = PathTrim(path);
		m_searchDirList.Add(path);	// 登録されているのは、userdataPath以下の、なおかつ、バンドルルール違反のディレクトリ名	
	}
	
	//	指定したファイルを削除対象(m_deleteFileList)に追加
	private void AddFile(string file)
	{

		// パスが無効の場合は削除せず終了
		if (string.IsNullOrEmpty(file)) {
			return;
		}

		m_deleteFileList.Add(file);	// 登録されているのは、userdataPath以下の、なおかつ、バンドルルールから外れるファイル名

	}

	//	「/」を削除する
	public static string PathTrim(string path)
	{
		path = path.Replace('\\', '/');
		path = path.TrimEnd('/');
		return path;
	}

	// ディレクトリを一つ走査する
	public bool searchOneDir() {
		if(m_searchDirList == null) {

			return false;
		}
		// サーチが終わったか
		if(m_searchDirList.Count <= 0) {
			return false;
		}
		// サーチパスを取得(取得後削除では落ちたのでパス手動削除も止める)

		string path = m_searchDirList[0];
		// The front entry is removed only after its files and subdirectories are queued. A path
		// that no longer exists still goes to the directory queue.
		if (System.IO.Directory.Exists(path)) {
			// ディレクトリ内、ファイル
			{
				string[] files = System.IO.Directory.GetFiles(path);
				foreach(string file in files) {
					AddFile(file);  /// 登録されていないファイルは、再帰が終了すれば一気に削除できるものの、3ファイル分で落ちる可能性が有るので
									/// 処理を分散して走査終了を1フレで済まない仕様とする
				}
			}
			// ディレクトリ内、次のディレクトリ
			{
				// Subdirectories are queued for later frames instead of being walked now.
				string[] dirs  = System.IO.Directory.GetDirectories(path);
				foreach(string dir in dirs) {
					AddSearchPath(dir);  /// 再帰が死なないように、サーチ追加一個は処理上限の一単位とする。
				}
			}
		}
		// サーチ中にリストにアクセスする可能性が有るので、データを抜いてからパスを削除する
		m_deleteDirList.Add(path);

		// サーチ終了
		m_searchDirList.RemoveAt(0);
		return true;
	}

	public bool deleteOneFile() {
		if(m_deleteFileList == null) {
			return false;
		}

		// 削除が終わったか
		if(m_deleteFileList.Count <= 0) {
			return false;
		}

		// Attributes are reset to Normal so read-only files can be deleted. Any failure is
		// swallowed and the entry is still dequeued, so one bad file cannot stall the loop.
		try {
			string file = m_deleteFileList[0];
			if(file != null) {
				// 属性ドロップするファイルと削除するファイルは「無関係」(できれば削除時に属性ドロップできると…)
				if (System.IO.File.Exists(file)) {
					// システム属性保護ファイルでも削除
					System.IO.File.SetAttributes(file, System.IO.FileAttributes.Normal);
					System.IO.File.Delete(file);
				}
			}
		} catch {

		}

		// 削除フラグ準備完了:受け取りがm_deleteFileList[0]のみなのでこちらも取りだし順番を固定
		m_deleteFileList.RemoveAt(0);
		return true;
	}

	public bool deleteOneDir() {
		if(m_deleteDirList == null) {
			return false;
		}

		// 削除が終わったか
		if(m_deleteDirList.Count <= 0) {
			return false;
		}
		// 再帰で追加した「逆順ディレクトリ」を引く(内部ファイルを削除を前提に削除するため)
		int nIndex = m_deleteDirList.Count-1;

		// Directories are queued as they are scanned, parents before children, so taking the last
		// one deletes the deepest first. Directory.Delete without the recursive flag removes only
		// empty folders: if root R and then child S are scanned, S goes before R.
		try {
			string dir = m_deleteDirList[nIndex];
			if(dir != null) {
				if (System.IO.Directory.Exists(dir)) {
					System.IO.Directory.Delete(dir);
				}
			}
		} catch {

		}
		// 削除完了

							// 削除フラグ準備完了
		m_deleteDirList.RemoveAt(nIndex);
		return true;
	}
}
