/*
 * Home banners, each with a jump destination parsed from the row's scene text.
 */
using System;

namespace GameStatus
{
	///=============================================================
	/// <summary>
	/// BaseHomeBanner情報
	/// </summary>
	///=============================================================
	public class BaseHomeBannerList : StatusBase<BaseHomeBannerList.BaseHomeBanner, GameDataStruct.BaseHomeBanner>
	{
		public BaseHomeBannerList() : base(null) {}

		public enum JumpScene
		{
			None     = 0,
			Event    = 1,
			Gacha    = 2,
			Story    = 3,
			Shop     = 4,
			Presentbox = 5,
			Live     = 6,
			New      = 7,
		}
		///=============================================================
		/// <summary>
		/// ホームバナー
		/// </summary>
		///=============================================================
		public class BaseHomeBanner
		{
			public readonly uint m_id;
			public readonly JumpScene m_jumpScene;
			public readonly string m_bannerFile;

			public BaseHomeBanner(GameDataStruct.BaseHomeBanner info)
			{
				this.m_id = info.id;
				// Normalises case before parsing, so "GACHA" or "gacha" becomes "Gacha" and
				// "presentbox" becomes "Presentbox". An empty scene string makes Substring throw,
				// and a name outside JumpScene makes Enum.Parse throw, which stops construction.
				string firstUpperString = info.jump_scene.Substring(0,1).ToUpper();
				firstUpperString += info.jump_scene.Substring(1).ToLower();
				this.m_jumpScene = (JumpScene)Enum.Parse(typeof(JumpScene),firstUpperString);
				this.m_bannerFile = info.banner_file;
			}
		}
	}
}
