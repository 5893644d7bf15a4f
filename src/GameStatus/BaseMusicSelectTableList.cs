/*
 * Resolves which music ids are offered for a delivery type and turns them into BaseMusicID
 * entries. getMusicIDList takes raw ids from table rows: the first Default row as is, Daily rows
 * whose type id matches today, and Event rows whose event is being held. getMusicList then drops
 * any id the music id list does not know.
 */
using System;
using System.Collections.Generic;
using static GameDataStruct;

namespace GameStatus
{
	public class BaseMusicSelectTableList : StatusBase<BaseMusicSelectTableList.BaseMusicSelectTable, GameDataStruct.BaseMusicSelectTable>
	{
		public BaseMusicSelectTableList() : base(null){}
		//! リソースIDからデフォルト楽曲かどうかを判定する
		public bool checkResMusicIDisDefalut(BaseMusicResInfoList.BaseMusicResInfo res)
		{
			if( res == null ) return false;
			
			// Compares by reference: res must be the same object a Default song's m_res lookup
			// returns.
			BaseMusicIDList.BaseMusicID[] dLst = getMusicList(MusicDeliveryType.Default);
			foreach( BaseMusicIDList.BaseMusicID l_id in dLst )
			{
				if( l_id.m_res == res ) return true;
			}
			return false;
		}

		//! 楽曲リスト取得
		public BaseMusicIDList.BaseMusicID[] getMusicList(MusicDeliveryType type)
		{
			List<BaseMusicIDList.BaseMusicID> result = new List<BaseMusicIDList.BaseMusicID>();
			uint[] ids = getMusicIDList(type);
			foreach(uint id in ids)
			{
				BaseMusicIDList.BaseMusicID musicID = GameData.inst.m_baseMusicIDList.getMusicID(id);
				if(musicID==null) continue;
				result.Add(musicID);
			}
			return result.ToArray();
		}

		//! デイリー
		private void addDailyList(List<uint> list, uint[] musicids)
		{
			foreach(uint musicid in musicids)
			{
				if(list.IndexOf(musicid)>=0) continue;
				list.Add(musicid);
			}
		}

		//! 楽曲リスト取得
		protected uint[] getMusicIDList(MusicDeliveryType type)
		{
			// デフォルト
			if(type == MusicDeliveryType.Default)
			{
				foreach(BaseMusicSelectTable table in m_list){
					// Only the first Default row counts; any later Default rows are ignored.
					if( table.m_type == MusicDeliveryType.Default ) return table.m_musicID;
				}
				return new uint[0];
			}
			
			// 期間限定(デイリー)のみ
			if(type == MusicDeliveryType.Daily)
			{
				List<uint> result = new List<uint>();
				
				// 期間限定楽曲のリストを検索するために、曜日情報を生成
				System.DateTime dtime = TimeUtil.UnixTimeToDateTime( BaseCommon.getNowUnixTime() );		
				int month = dtime.Month;
				int day = dtime.Day;
				int dayOfWeek = TimeUtil.GetDayOfWeekInt( dtime, System.DayOfWeek.Monday );
				
				// A Daily row's type id can match in three independent forms: 1 to 31 as the day
				// of the month, month*100+day such as 1225 for December 25, or 10001 plus the
				// weekday number. Ids from several matching rows are merged once each, since
				// addDailyList skips ids already present.
				foreach(BaseMusicSelectTable table in m_list){
					if( table.m_type == MusicDeliveryType.Daily ){
						
						// 該当する日
						if( table.m_typeID >= 1 && table.m_typeID <= 31 && table.m_typeID == day ) 
						{ addDailyList( result, table.m_musicID ); }
						// 該当する年月日
						if( table.m_typeID >= (1*100)+1 && table.m_typeID <= (12*100)+31 && table.m_typeID == (month*100)+day )
						{ addDailyList( result, table.m_musicID ); }
						
						// 曜日
						if( table.m_typeID == 10001 + dayOfWeek )
						{ addDailyList( result, table.m_musicID ); }
					}
				}
				
				return result.ToArray();
			}
			
			// 期間限定(イベント)のみ
			if(type == MusicDeliveryType.Event)
			{
				List<uint>  result = new List<uint>();
				foreach(BaseMusicSelectTable table in m_list)
				{
					// Event rows count only while m_baseEventList.isHoldingEvent accepts their
					// type id.
					if( table.m_type == MusicDeliveryType.Event && GameData.inst.m_baseEventList.isHoldingEvent( table.m_typeID ) )
					{
						foreach(uint i in table.m_musicID)
						{
							if(result.IndexOf(i)>=0) continue;
							result.Add(i);
						}
					} 
				}
				
				return result.ToArray();
			}
			// Any other delivery type yields an empty array.
			return new uint[0];
		}
		
		public class BaseMusicSelectTable
		{
			public readonly uint m_id;
			public readonly MusicDeliveryType m_type;
			public readonly uint m_typeID;
			public readonly uint[] m_musicID;
			public BaseMusicSelectTable(GameDataStruct.BaseMusicSelectTable info)
			{
				m_id = info.id;
				m_type = (MusicDeliveryType)info.type1;
				m_typeID = info.type2;
				m_musicID = Uitl.getStringArray_uint(info.music_id);
			}
		}

	}
}
