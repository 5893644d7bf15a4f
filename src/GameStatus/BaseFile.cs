/*
 * Describes one downloadable resource file: its download path, bare name, lower-cased name used
 * for lookups, version and local path. One constructor reads a file-list row and the other a
 * resource info record. isLocal hands the check to AssetBundleUtil.
 */
using System.IO;

namespace GameStatus
{
	///=============================================================
	/// <summary>
	/// ファイル情報
	/// </summary>
	///=============================================================
	public class BaseFile
	{
		public readonly string		m_DownloadPath;
		public readonly string		m_LocalPath;
		public readonly string		m_File;
		public readonly string		m_File_Lower;
		public readonly int			m_Version;
		public readonly int			m_FileSize = 0;
		public readonly long		m_CRC = 0;

		public BaseFile(GameDataStruct.BaseFile info)
		{
			this.m_DownloadPath		= info.path;
			this.m_File				= Path.GetFileName(info.path);
			this.m_File_Lower		= this.m_File.ToLower();
			this.m_Version			= info.ver;

			try
			{
				// Strips the platform folder segments; for example, "And_Comp/bgm/a.unity3d"
				// becomes "bgm/a.unity3d". If the replace throws, the download path is used
				// unchanged.
				this.m_LocalPath	= this.m_DownloadPath.Replace("And_Comp/", string.Empty).Replace("iOS_Comp/", string.Empty);
			}
			catch
			{
				this.m_LocalPath	= this.m_DownloadPath;
			}

			this.m_FileSize = 0;
			this.m_CRC = 0;
		}
		/// <summary>
		/// This constructor leaves m_DownloadPath null, and m_FileSize and m_CRC keep their initial
		/// value of 0.
		/// </summary>
		public BaseFile(GameDataStruct.ResInfo res)
		{
			this.m_File				= Path.GetFileName(res.name);
			this.m_File_Lower		= this.m_File.ToLower();
			this.m_Version			= (int)res.ver;
			this.m_LocalPath		= res.name;
		}
		public bool isLocal
		{
			get
			{
				return AssetBundleUtil.isLocalData(this);
			}
		}
	}
}
