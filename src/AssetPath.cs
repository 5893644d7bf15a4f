/*
 * Builds on-device file locations for downloaded resources. The static paths are computed once,
 * under the app's persistent and temporary cache folders. getRelativePath maps a content Type to a
 * subfolder, joins the file name, then appends an extension chosen by FileType. getAbsolutePath
 * puts the download folder in front of that result.
 */
using UnityEngine;

public class AssetPath {

	public enum FileType
	{
		None,

		Etc,

		Asset,

		Sound,

		Binaly,

		CSV,

		BIN,

		AssetObfuscation,
	}

	public enum Type
	{
		None = -1,

		UI,

		UICharacter,

		Card,

		BG,

		SystemSound,

		StorySound,

		StoryData,

		StoryCharacter,

		Live,

		Jacket,

		Web,

		Banner,

		Cartoon,
		SD,

		Loading,
		ImageHelp,
	}

	public static readonly string SaveUserDataPath = AssetBundleUtil.PathTrim( Application.persistentDataPath );

	/// <summary>
	/// Downloaded bundles sit under the temporary cache in asset, and the check-info folder is
	/// nested inside that folder.
	/// </summary>
	public static readonly string DownloadResourceSavePath = AssetBundleUtil.PathTrim( Application.temporaryCachePath ) + "/asset";

	public static readonly string DownloadResourceInfoSavePath = AssetBundleUtil.PathTrim( Application.temporaryCachePath ) + "/asset/_checkinfo";

	/// <summary>
	/// Here the suffix is appended before PathTrim runs, unlike the paths above.
	/// </summary>
	public static readonly string OldDownloadResourceSavePath = AssetBundleUtil.PathTrim( Application.temporaryCachePath + "/dl" );


	/// <summary>
	/// Example: file "x" with Type.Jacket and FileType.Asset gives DownloadResourceSavePath
	/// combined with jacket/x.unity3d.
	/// </summary>
	public static string getAbsolutePath( string file, AssetPath.Type type, FileType fileType) {

		return System.IO.Path.Combine( AssetPath.DownloadResourceSavePath, getRelativePath( file, type, fileType ) );

	}



	public static string getRelativePath( string file, AssetPath.Type type, FileType fileType) {

		string path = string.Empty;

		switch( type ) {

		case Type.BG:

			path += "etc";

			break;

		case Type.Card:

			path += "iccard";



			// Card overrides whatever fileType the caller passed, so every card path ends in
			// .icdata.
			fileType = FileType.AssetObfuscation;



			break;

		case Type.Jacket:

			path += "jacket";

			break;

		case Type.Live:

			path += "Live";

			break;

		case Type.StoryCharacter:

			path += "etc";

			break;

		case Type.StoryData:

			path += "story";

			break;

		case Type.StorySound:

			path += "story";

			break;

		case Type.SystemSound:

			path += "syssound";

			break;

		case Type.UI:

			path += "etc";

			break;

		case Type.UICharacter:

			path += "etc";

			break;

		case Type.Web:

			path += "etc";

			break;

		case Type.Banner:

			path += "banner";

			break;

		case Type.Cartoon:

			path += "cartoon";

			break;
		case Type.SD:

			path += "etc";

			break;
		case Type.Loading:

			path += "etc";

			break;
		case Type.ImageHelp:

			path += "imagehelp";

			break;

		// None and any unlisted value leave the folder empty, so Path.Combine yields the bare file
		// name.
		default:



			break;

		}

		path = System.IO.Path.Combine( path, file );



		// None, Etc and unlisted values add no extension.
		switch( fileType ) {

		// 拡張子なし

		case FileType.None:

			break;

		// その他

		case FileType.Etc:

			break;

			// バイナリ

		case FileType.Binaly:

			path += ".bytes";

			break;

			// アセットバンドル

		case FileType.Asset:

			path += ".unity3d";

			break;

			// サウンド

		case FileType.Sound:

			path += ".acb";

			break;

			// CSV

		case FileType.CSV:

			path += ".csv";

			break;

			// BIN

		case FileType.BIN:

			path += ".bin";

			break;
		case FileType.AssetObfuscation:

			path += ".icdata";
			break;

		default:

			break;

		}



		return path;

	}

}
