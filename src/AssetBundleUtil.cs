/*
 * Maps asset paths to places in the download cache and keeps a binary list of downloaded files,
 * with version, size, CRC and last access time, to decide whether a cached copy can be used.
 * LocalWriteData stores the bytes through FileIO and then records them through FileListManager,
 * while isLocalVersion and isLocalData compare a wanted record against the stored one.
 * FileListManager keeps the list in a static in-memory copy and reloads it from disk whenever that
 * copy is empty. It rewrites the whole file after each change and keeps a running size total for
 * entries under Live/ or story/, so CheckAndDelete can trim them oldest first once they pass 100
 * MB.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GameStatus;

public class AssetBundleUtil
{

	/// <summary>
	/// Turns backslashes into '/' and strips every leading slash before joining onto the download
	/// save folder. For example, "\\story\\a.bin" becomes the save path plus "/story/a.bin". A null
	/// input stays null.
	/// </summary>
	public static string getLocalResourcePath(string path)
	{
		if (path == null) {
			return null;
		}

		// 先頭の / を取り除く
		path = path.Replace('\\', '/');
		path = path.TrimStart('/');

		return AssetPath.DownloadResourceSavePath + "/" + path;
	}

	public static string getLocalResourceUrl(string path)
	{
		path = getLocalResourcePath(path);
		if (path == null) {
			return null;
		}

		return "file:///" + path;
	}

	/// <summary>
	/// Uses the same normalization as getLocalResourcePath, but rooted at the info folder and with
	/// ".info" appended, so "story/a.bin" maps to the info folder plus "/story/a.bin.info".
	/// </summary>
	public static string getLocalResourceVersionSavePath(string path)
	{
		if (path == null) {
			return null;
		}

		// 先頭の / を取り除く
		path = path.Replace('\\', '/');
		path = path.TrimStart('/');

		return AssetPath.DownloadResourceInfoSavePath + "/" + path + ".info";
	}

	// ローカルのバージョン情報と引数の情報のバージョンが同じかどうか
	public static bool isLocalVersion(BaseFile info)
	{
		// The lookup takes m_LocalPath as given, without normalizing it, so it must match the
		// stored name exactly. A missing record, or any difference in version, size or CRC, counts
		// as not current.
		BaseFile localInfo = FileListManager.Find(info.m_LocalPath);
		if (localInfo == null) {
			return false;
		}

		if (localInfo.m_Version != info.m_Version) {
			return false;
		}

		// ファイルサイズも追加
		if( localInfo.m_FileSize != info.m_FileSize ){
			return false;
		}

		// CRCも追加
		if( localInfo.m_CRC != info.m_CRC ){
			return false;
		}


		return true;
	}

	// ローカルにデータが存在するかどうか
	// 中身が存在してればバージョンも合っている可能性が高い
	public static bool isLocalData(BaseFile info)
	{
		// バージョンが合って無ければ - 
		if (!isLocalVersion(info)) {
			return false;
		}

		// A matching record is not enough, because the file itself must also be on disk.
		string savePath = getLocalResourcePath(info.m_LocalPath);
		if (savePath == null) {
			return false;
		}

		return FileIO.isFile(savePath);
	}

	// ローカルにバージョン情報を保存する
	public static bool LocalVersionSave(BaseFile info)
	{
		return FileListManager.SaveInfo(info);
	}

	// 指定した情報ファイルに、指定したバイナリデータを保存する
	public static bool LocalWriteData(BaseFile info, byte[] data)
	{
		if (data == null) {
			return false;
		}

		if (info == null) {
			return false;
		}

		// パスを取得
		string savePath = getLocalResourcePath(info.m_LocalPath);
		if (savePath == null) {
			return false;
		}

		// ファイル格納とバージョン情報格納のどちらかが失敗したら
		// 基本的に、バージョン情報が存在していると	データも存在している扱いになる可能性が高いので
		// 破損したデータが存在する可能性がある

		// ファイル格納
		if (FileIO.WriteFile(savePath, data)) {
			// バージョン情報格納
			if (LocalVersionSave (info) == true) {
				// The bytes are written before the record because FileListManager.SaveInfo reads
				// the size from the file now on disk. Saving the record first would throw or store
				// the old size.
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Strips only trailing slashes, so "a\\b\\" becomes "a/b" and leading slashes are kept.
	/// </summary>
	public static string PathTrim(string path)
	{
		path = path.Replace('\\', '/');
		path = path.TrimEnd('/');
		return path;
	}
	
	//!< アニメーションがある会話ビューのリストを返す
	public static string[] GetCartoonList()
	{
		List<string> list = new List<string>();
		
		// GetFiles is not recursive here, so only top-level files of the cartoon folder are
		// listed. Names come back without extension and are filtered by a case-insensitive
		// "cartoon_" prefix. A missing folder yields an empty array.
		string cartoonPath = AssetPath.getAbsolutePath(
			string.Empty, AssetPath.Type.Cartoon, AssetPath.FileType.None);
		if(System.IO.Directory.Exists(cartoonPath))
		{
			string[] files = System.IO.Directory.GetFiles( cartoonPath );
			foreach(string file in files)
			{
				string fileName = System.IO.Path.GetFileNameWithoutExtension(file);
				if (fileName.StartsWith("cartoon_", StringComparison.OrdinalIgnoreCase))
				{
					list.Add(fileName);
				}
			}
		}

		return list.ToArray();
	}

	//--------------------------
	// FileIO
	//--------------------------
	public class FileIO
	{
		// 指定されたパスのファイルが存在するか返す
		public static bool isFile( string file, AssetPath.Type type, AssetPath.FileType fileType )
		{
			return isFile( AssetPath.getAbsolutePath( file, type, fileType ) );
		}

		// 指定されたパスのファイルが存在するか返す
		public static bool isFile( string path )
		{
			try{
				return System.IO.File.Exists( path );
			}
			catch{
				return false;
			}
		}

		//  指定されたパスのディレクトリが存在するか返す
		public static bool isDir( string path )
		{
			try{
				return System.IO.Directory.Exists( path );
			}
			catch{
				return false;
			}
		}


		// 指定されたパスのディレクトリを作る
		public static void MakeDir( string path )
		{
			// Builds the path one segment at a time and creates each missing level: "/a/b" gives
			// "/" (skipped as empty), then "/a/", then "/a/b/". Segments containing ':' are
			// skipped, so a drive prefix is never created, and a failure at one level does not
			// stop later levels.
			string[] pathes = path.Split( '/' );
			path = "";

			foreach( string dir in pathes ){
				path += dir + "/";
				if( dir.Length <= 0 ){ continue; }
				if( dir.IndexOf(":") >= 0 ){ continue; }

				try{
					if( isDir( path ) ){
						continue;
					}
					else{
						System.IO.Directory.CreateDirectory( path );
					}
				}
				catch{
				}
			}

		}

		//      指定のファイルに書き込みを行う
		//      指定したパスのディレクトリが無ければ作ります
		public static bool WriteFile( string path, byte[] data )
		{
			// WriteAllBytes does not create folders, so they are made first. An existing file is
			// overwritten, and any exception, including one from a null path or null data, returns
			// false.
			try{
				// ディレクトリが無い場合は、作っておく
				MakeDir( System.IO.Path.GetDirectoryName(path) );

				// 書き込み
				System.IO.File.WriteAllBytes( path, data );

				// 属性を通常に戻す
				System.IO.File.SetAttributes( path, System.IO.FileAttributes.Normal );

				return true;

			}
			catch{
				return false;
			}

		}


		//	 指定のファイルを読み込む
		public static byte[] ReadFile( string path )
		{
			try{
				// ファイル読み込み
				return System.IO.File.ReadAllBytes( path );
			}
			catch{
				// エラー
				return null;
			}
		}

	}

	//--------------------------
	// FileListManager
	//--------------------------
	static public class FileListManager
	{
		/// <summary>
		/// An empty list means "not loaded", so FindName, CheckAndDelete and DeleteFile reload it
		/// from disk when they find it empty.
		/// </summary>
		private static List<GameDataStruct.ResInfo> resourceInfoList = new List<GameDataStruct.ResInfo>();
		//!< ダウンロード済情報ファイルパス
		public static readonly string ResourceInfoSaveFilePath = AssetBundleUtil.PathTrim(Application.temporaryCachePath) + "/asset/_checkinfo/resource.info";

		// DL済みロビーアセットの最大サイズ MB
		private const long MAX_CACHE_SIZE = (long)100 * 1024 * 1024;

		//!< 現在のキャッシュの総サイズ
		private static long nowTotalSize;

		//!< 情報ファイル読み込み
		static public void LoadInfo()
		{
			// The read order must mirror SaveInfo: an Int32 count, then for each record a
			// length-prefixed name, an Int32 version, an Int64 UTC file time, an Int64 size and an
			// Int64 CRC.
			resourceInfoList.Clear();

			// Fileが存在したら読み込む
			if (AssetBundleUtil.FileIO.isFile (ResourceInfoSaveFilePath)) {
				using (System.IO.FileStream stream = System.IO.File.OpenRead (ResourceInfoSaveFilePath)) {
					using (System.IO.BinaryReader reader = new System.IO.BinaryReader (stream)) {
					
						// 件数取得
						int num = reader.ReadInt32 ();
					
						for (int i = 0; i < num; i++) {
							GameDataStruct.ResInfo resInfo = new GameDataStruct.ResInfo ();
							resInfo.name = reader.ReadString ();        // 名前
							resInfo.ver = reader.ReadInt32 ();          // バージョン
							resInfo.accessDate = DateTime.FromFileTimeUtc(reader.ReadInt64());        // アクセス日時
							resInfo.fileSize = reader.ReadInt64 ();     // ファイルサイズ
							resInfo.crc = reader.ReadInt64 ();          // CRC

							// ロビードリームのキャッシュサイズを集計しておく
							if( IsStoryOrLive( resInfo.name ) ){
								nowTotalSize += resInfo.fileSize;
							}

							// 追加
							resourceInfoList.Add (resInfo);
						}
					}
				}
			}
		}

		//!< 指定した名前のアクセス日時を更新
		static public bool UpdateAccessDate( List<string> updateNames )
		{
			// flg makes the file be rewritten only when some name matched; names without a record
			// are ignored.
			bool flg = false;

			foreach (string name in updateNames) {
				GameDataStruct.ResInfo item = FindName(name);
				if ( item != null ) {
					item.accessDate = DateTime.Now;
					flg = true;
				}
			}

			// ファイルに書き出し
			if (flg) {
				return SaveInfo ();
			}

			// ファイルリスト情報を変更していない場合は、正常終了
			return true;
		}

		//!< ファイルリストを登録
		static public bool SaveInfo( GameStatus.BaseFile baseFile )
		{
			// Works as an upsert: an existing record is taken out and its size subtracted before
			// the update, so the running total never counts a file twice. The record then goes
			// back at the end of the list.
			GameDataStruct.ResInfo item = FindName(baseFile.m_LocalPath);
			if (item == null) {
				// 存在しない場合は新規登録
				item = new GameDataStruct.ResInfo();
				item.name = baseFile.m_LocalPath;
			}
			else{
				// 既に上がっていたバージョンとファイルサイズを減算
				if( IsStoryOrLive( item.name ) ){
					nowTotalSize -= item.fileSize;
				}

				// 一旦削除する
				resourceInfoList.Remove(item);
			}

			item.ver = baseFile.m_Version;          // バージョン
			item.accessDate = DateTime.Now;			// アクセス日時

			// The size comes from the file on disk, so the file must already exist.
			// FileInfo.Length throws otherwise, and nothing here catches it.
			string path = AssetBundleUtil.getLocalResourcePath(item.name);
			item.fileSize = (new System.IO.FileInfo(path)).Length;	// ファイルサイズ
			
			// リストに追加
			resourceInfoList.Add(item);

			// ロビードリームのキャッシュサイズを集計しておく
			if( IsStoryOrLive( item.name ) ){
				nowTotalSize += item.fileSize;
			}

			// ファイルに書き出し
			return SaveInfo();
		}

		//!< ファイルリストを登録
		static private bool SaveInfo()
		{
			try{
				// ディレクトリが存在しなかったら、作る
				string dir = System.IO.Directory.GetParent( AssetBundleUtil.FileListManager.ResourceInfoSaveFilePath ).FullName;
				if( !System.IO.Directory.Exists( dir ) ){
					System.IO.Directory.CreateDirectory( dir );
				}

				// プロフィールファイルを開いて書き込み
				using (System.IO.FileStream stream = System.IO.File.OpenWrite(AssetBundleUtil.FileListManager.ResourceInfoSaveFilePath)) {
					// バイナリーで書き出し
					using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream)) {
						// リスト数の書き出し
						writer.Write(resourceInfoList.Count);
						// リスト
						foreach(GameDataStruct.ResInfo item in resourceInfoList) {
							writer.Write(item.name);                // 名前
							writer.Write(item.ver);                 // バージョン
							writer.Write(item.accessDate.ToFileTimeUtc());         // アクセス日時
							writer.Write(item.fileSize);            // ファイルサイズ
							writer.Write(item.crc);                 // CRC
						}
						// 書き込む
						writer.Flush();
					}
				}
			}
			catch{ 
				return false;
			}

			return true;
		}

		//!< ストーリーやリヴのファイルサイズが、最大ダウンロード済みサイズを越えていたら、古い順に削除する。
		static public void CheckAndDelete(List<string> excludList = null)
		{
			// ファイルリストが空だったら再ロードする
			if (0 >= resourceInfoList.Count) {
				// Sorting ascending by access time puts the least recently used records first.
				LoadInfo();
			}

			// リストの並び替え
			resourceInfoList.Sort((a, b)=>{
				return a.accessDate.CompareTo(b.accessDate);
			});

			// サイズが一定以上だったら、消す
			while (MAX_CACHE_SIZE < nowTotalSize) {
				GameDataStruct.ResInfo deleteFile = null;

				foreach(GameDataStruct.ResInfo deleteFile2 in resourceInfoList) {
					// ロビードリームの物だけ消す
					if (IsStoryOrLive(deleteFile2.name)) {
						// 除外リストにあったらスルー
						if (excludList != null && excludList.Contains (deleteFile2.name)) {
							// 「除外リスト」に含まれる場合は無視する
							continue;
						} else {
							// 対象が見つかったのでブレーク
							deleteFile = deleteFile2;
							resourceInfoList.Remove(deleteFile2);

							// ファイルリストを一度、格納しなおす
							if( SaveInfo() ){
								// まだリストに格納している分で、キャッシュ容量を超えている場合
								// でも、まだキャッシュがある場合は、もう一回削除して、情報を再格納する
								nowTotalSize -= deleteFile2.fileSize;
								
								// 実際のファイルを削除
								System.IO.File.Delete( AssetBundleUtil.getLocalResourcePath( deleteFile2.name ) );
							}
							break;
						}
					}
				}

				// 対象ファイルが見つからなかったらブレーク (ロビードリームのデータが無いときはここに入る)
				if (deleteFile == null) {
					break;
				}
			}
		}

		//!< 指定した名前のFileInfoを返す
		static public GameStatus.BaseFile Find( string name )
		{
			GameDataStruct.ResInfo res = FindName(name);
			if( res == null ){
				return null;
			}
			
			return new GameStatus.BaseFile( res );
		}

		//!< 指定した名前の情報を返す
		static public GameDataStruct.ResInfo FindName( string name )
		{
			// ファイルリストが空だったら再ロードする
			if (resourceInfoList.Count <= 0) {
				LoadInfo();
			}
			
			// 指定したアセット名のファイル情報を返す
			foreach(GameDataStruct.ResInfo data2 in resourceInfoList){
				// The match is exact and case-sensitive, and the first match wins.
				if (data2.name.Equals(name)) {
					return data2;
				}
			}
			return null;
		}

		// ロビードリームのファイルかどうか
		private static bool IsStoryOrLive(string name)
		{
			// Matches only at position 0 and ignores case: "live/a" and "Story/b" match,
			// "x/Live/a" does not.
			return 0 == name.IndexOf("Live/", StringComparison.OrdinalIgnoreCase) || 0 == name.IndexOf("story/", StringComparison.OrdinalIgnoreCase);
		}

		// ファイルリストに無いファイルを削除する
		static public void DeleteFile( GameStatus.BaseFileList filelist ) {

			// ファイルリストが空だったら再ロードする
			if (resourceInfoList.Count <= 0) {
				LoadInfo();
			}

			// Walks backwards so removing a record does not shift the ones not yet visited. A
			// record is kept only if filelist has an entry with its file name; any directory part
			// is ignored. The list is saved after each removal.
			for (int i = resourceInfoList.Count - 1; i > -1 ; --i) {

				GameDataStruct.ResInfo n = resourceInfoList[i];
				BaseFile file = filelist.getInfo( System.IO.Path.GetFileName( n.name ) );
				
				// 存在していなかったので、file削除対象 リストからはずしておく
				if( file == null ){
					string path = getLocalResourcePath( n.name );
					if( System.IO.File.Exists( path ) ){
						System.IO.File.Delete( path );
					}
					resourceInfoList.Remove( n );
					if( IsStoryOrLive( n.name ) ){
						nowTotalSize -= n.fileSize;
					}
					SaveInfo();
				}
			}
		}

	}


}
