using UnityEngine;
using System;
using System.Collections.Generic;
using static GameDataStruct;
using GameStatus;

namespace GameStatus
{
	/// <summary> ユーザのメッセージログリスト </summary>
	public class UserTalklogList : StatusBase<UserTalklogList.UserTalklog,GameDataStruct.UserTalkLog>
	{ public class UserTalklog : IComparable<UserTalklog>
	{
		public readonly long m_id;
		public readonly long m_friendid;
		public readonly TalkType m_type;
		public readonly long m_unixDate;
		public readonly string m_comment;
		
		/// <summary>
		/// Wraps one server talk-log row; all fields are read-only, so a changed message needs a
		/// new instance.
		/// </summary>
		public UserTalklog(UserTalkLog info)
		{
			this.m_id = info.id;
			this.m_friendid = info.friend_id;
			this.m_type = (TalkType)info.send_type;
			this.m_unixDate = info.regist_date;
			this.m_comment = info.comment_text;
		}

		public FriendCommon m_friend { get { 
			Debug.Log("m_friendid = "+m_friendid+"   "+GameData.inst.m_friendCommonList.getUser(m_friendid));
				return GameData.inst.m_friendCommonList.getUser(m_friendid); }}
		public int m_date { get { return TimeUtil.UnixTimeToIntDate(m_unixDate); } }
		public int m_time { get { return TimeUtil.UnixTimeToIntTime(m_unixDate); } }
		
		#region Impl IComparable<T>
		/// <summary> 受信日時順に並び替えます </summary>
		public int CompareTo(UserTalklog other)
		{
			// Orders by receive time, oldest first; equal times compare as 0, so List.Sort may
			// leave their order unstable.
			if(m_unixDate < other.m_unixDate) 
				return -1;
			else if(m_unixDate > other.m_unixDate)
				return 1;
			return 0;
		}
		#endregion
	}
	
	
		/// <summary>
		/// Constructor.
		/// </summary>
		public UserTalklogList() : base() 
		{
		}
		
		#region Impl Status
		protected override UserTalklog[] getEnumeratorList {
			get {
				// Sorts the shared list in place each time it is enumerated, so callers always see
				// oldest-first order.
				m_list.Sort();
				return m_list.ToArray(); 
			}
		}
		#endregion
				/// <summary>
		/// ローカルのフラグ情報の更新
		/// あったままだとキャラ名だけでnull参照するので外す処理必要
		/// </summary>
		public void UpdateLocalFlag()
		{
			// A null list clears the stored flag, but the loop below still runs over it.
			if (m_list == null) {
				LocalSave.Delete(LocalSaveDataType.Flag_Friend_Message);
				LocalSave.Save();
			}

			// Records every current message id as read; the saved set is replaced, not merged, so
			// ids of messages no longer listed drop out.
			var list = new List<long>();
			foreach(var item in m_list) {
				if (item == null)
					continue;
				list.Add(item.m_id);
			}
			var data = list.ToArray();
			// An empty list deletes the key instead of saving an empty array.
			if (list.Count <= 0) {
				LocalSave.Delete(LocalSaveDataType.Flag_Friend_Message);
			} else {
				LocalSave.SetObject(LocalSaveDataType.Flag_Friend_Message, data);
			}
			LocalSave.Save();
		}
		
		/// <summary>
		/// フレンドメッセージの数量を求める
		/// </summary>
		public int GetFriendNewCount()
		{
			// Unread means not in the saved id set; a missing key counts every received message as
			// new.
			var localData = LocalSave.GetObject<long[]>(LocalSaveDataType.Flag_Friend_Message);
			if (m_list == null) return 0;
			int count = 0;
			foreach(var item in m_list) {
				if (item == null) continue;
				// Messages the player sent never count as unread.
				if (item.m_type == TalkType.Transmission) continue; // 自分の送信は無視
				bool check = false;
				if (localData != null) {
					foreach(var localDataItem in localData) {
						if (localDataItem == item.m_id) {
							check = true;
							break;
						}
					}
				}
				if (!check) count++;
			}
			return count;
		}

	}
}
