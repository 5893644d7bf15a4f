/*
 * Keeps the list of resource files and finds entries by file name, ignoring case. update rebuilds
 * the list from text holding one "path,version" line per file. The list is cleared first, so a
 * failed parse leaves it empty or partly filled and returns false.
 */
using System;

namespace GameStatus
{
	///=============================================================
	/// <summary>
	/// ファイル情報アクセサ
	/// </summary>
	///=============================================================
	public class BaseFileList : StatusBase<BaseFile, GameDataStruct.BaseFile>
	{
		public BaseFileList() : base(null){}


		///=============================================================
		/// <summary>
		/// filenameを元に情報を取得
		/// </summary>
		///=============================================================
		public BaseFile getInfo(string filename)
		{
			// Both sides are compared in lower case. The first match wins, so a duplicated name
			// resolves to the earlier line.
			filename = filename.ToLower();

			foreach(var v in  m_list)
			{
				if(v.m_File_Lower == filename)
				{
					return v;
				}
			}
			return null;
		}

		///=============================================================
		/// <summary>
		/// ファイル情報を元に情報を取得
		/// </summary>
		///=============================================================
		public BaseFile getInfo(BaseFile file)
		{
			if(file == null) return null;
			// Resolves the name against this list and returns the list's own entry, not the
			// argument.
			return getInfo(file.m_File_Lower);
		}

		///=============================================================
		/// <summary>
		/// StringのBaseFile一覧情報をもとに取得
		/// </summary>
		///=============================================================
		public bool update(string listtext)
		{
			try
			{
				// The list is cleared before the input is checked, so null or empty text leaves it
				// empty.
				this.m_list.Clear();
				if(string.IsNullOrEmpty(listtext))
				{
					return false;
				}

				// CRLF and bare CR are turned into LF so that a single split on '\n' handles any
				// line ending.
				listtext = listtext.Replace("\r\n","\n");
				listtext = listtext.Replace("\r","\n");
				string[] filelist = listtext.Split('\n');
				foreach(var val in filelist)
				{
					try
					{
						// Empty lines, such as the one after a trailing newline, are skipped. A
						// line holding only spaces is not empty and becomes an entry with an empty
						// path.
						if(string.IsNullOrEmpty(val))
						{
							continue;
						}

						// "data/a.bin,3" gives path "data/a.bin" and version 3, while "data/b.bin"
						// gives version -1. A version that is not a number makes int.Parse throw,
						// which returns false and keeps the lines already added.
						string trimVal = val.Trim();
						string[] vals = trimVal.Split(',');
						GameDataStruct.BaseFile info = new GameDataStruct.BaseFile();
						info.path = vals[0];
						if(vals.Length >= 2)
						{
							info.ver = int.Parse(vals[1]);
						}
						else
						{
							info.ver = -1;
						}
						this.m_list.Add(new BaseFile(info));
					}
					catch
					{
						return false;
					}
				}
			}
			catch
			{
				return false;
			}

			// Success needs at least one entry.
			if(this.m_list.Count <= 0)
			{
				return false;
			}
			return true;
		}
	}
}
