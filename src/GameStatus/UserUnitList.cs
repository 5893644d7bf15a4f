/*
 * Holds the player's units, each with five card slots stored as card ids and resolved against the
 * shared owned-card list on every read. Slot writes, card swaps and main-unit changes mark the
 * whole list changed through SetChange. update() suppresses that marking while it reloads and then
 * clears the flag, so only edits made after a load stay flagged. Each unit caches its team name at
 * construction and refreshes it through teamNameUpDateAndIsChanged.
 */
using GameStatus;
using System.Collections.Generic;
using static GameDataStruct;
using UnityEngine;

namespace GameStatus
{
	/// <summary> ユーザのユニット状況リスト </summary>
	public class UserUnitList : UserStatusBase<UserUnitList.UserUnit, GameDataStruct.UserUnit>
	{ public class UserUnit
	{
		public const int UnitCardMax = 5;
		
		#region Field
		public readonly uint m_id;
		public readonly string m_name;
		private string m_teamName;
		public bool m_isSelected { get; private set; }
		
		public unitcard m_UserCardList;
		/// <summary>
		/// True only while the constructor runs, so CHECK skips the list access check when
		/// getTeamName calls getTeamID during construction.
		/// </summary>
		private bool _checkThrow;
		#endregion



		public UserUnit(GameDataStruct.UserUnit info)
		{
			_checkThrow = true;
			m_id = info.id;
			m_name = info.unit_name;
			
			m_UserCardList = new unitcard(UnitCardMax);
			m_UserCardList.setID(0, info.user_card_id1);
			m_UserCardList.setID(1, info.user_card_id2);
			m_UserCardList.setID(2, info.user_card_id3);
			m_UserCardList.setID(3, info.user_card_id4);
			m_UserCardList.setID(4, info.user_card_id5);
			m_isSelected = (info.select_flag == 0) ? false : true;
			m_teamName = getTeamName();
			_checkThrow = false;
		}
		
		private bool CHECK()
		{
			if(_checkThrow)
				return true;
			return UserUnitList.AccessCheck(this);
		}
		
		/// <summary>
		/// ユニット所属のアイドルカードセットからチーム所属を計算。
		/// ※一人も所属しない場合は 0、
		/// 　複数人所属する場合も 0 が返ります。
		/// </summary>
		public uint getTeamID()
		{
			CHECK();
			uint ret = 0;
			int start_index = 0;
			// Only the first three slots decide the team, and any empty slot or mismatch among
			// them forces 0: teams 3,3,3 give 3, while 3,3,4 or 3,empty,3 give 0.
			for(int i=0;i<3;i++) {
				var c = m_UserCardList[start_index + i];
				if (c == null) ret = 0;
				else {
					var tid = c.getTeamID();
					if(i == 0) ret = tid;
					else if (ret != tid) ret = 0;
				}
			}
			return ret;
		}
		
		/// <summary>
		/// チーム情報取得。
		/// ※一人も所属しない場合は "未所属"、
		/// 複数人所属する場合も "未所属" が返ります。
		/// </summary>
		public string getTeamName()
		{
			var s = GameData.inst.m_baseTeamList.getTeamName(getTeamID());
			return s == null ? "未所属" : s;
		}
		
		/// <summary>
		/// Returns true when the freshly computed team name differs from the cached one, and stores
		/// the new name either way.
		/// </summary>
		public bool teamNameUpDateAndIsChanged()
		{
			var oldname = m_teamName;
			var newname = getTeamName();
			var b = (oldname != newname);
			m_teamName = newname;
			return b;
		}

		/// <summary>
		/// Fills slots starting at slot 0, so slots past the array's end keep their old cards, and
		/// entries beyond the fifth are ignored by setCard.
		/// </summary>
		public void ChangeUnitCard(UserCard[] card)
		{
			for(int i = 0; i < card.Length ; i++) {
				m_UserCardList[i] = card[i];
			}
			GameData.inst.m_userUnitList.SetChange();
		}

		/// <summary>
		/// Clears the selection on every unit in the shared list first, leaving this unit as the
		/// only selected one among them.
		/// </summary>
		public void ChangeMainUnit()
		{
			for(int i = 0; i < GameData.inst.m_userUnitList.Length; i++) {
				GameData.inst.m_userUnitList[i].m_isSelected = false;
			}
			m_isSelected = true;
			GameData.inst.m_userUnitList.SetChange();
		}

		/// <summary>
		/// ユニットカード管理クラス
		/// </summary>
		public class unitcard : System.Collections.IEnumerable
		{
			/// <summary>
			/// Card id per slot, where 0 marks an empty slot, which is what setCard writes for
			/// null.
			/// </summary>
			private long[] usercardid;			// カードID

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="num">要素数</param>
			public unitcard(int num)
			{
				usercardid = new long[num];
			}

			/// <summary>
			/// カードデータへのアクセス
			/// </summary>
			/// <param name="i">設定するインデックス</param>
			public UserCard this[int i]
			{
				get{ return this.getCard(i); }
				// Marks the unit list changed even when setCard ignores an out-of-range index.
				set { this.setCard(i, value); GameData.inst.m_userUnitList.SetChange(); }
			}

			/// <summary>
			/// Does a linear search of the owned-card list by id and returns null for an
			/// out-of-range index or for an id with no matching card.
			/// </summary>
			public UserCard getCard(int index)
			{
				if(index < 0 || index >= usercardid.Length) 
					return null;
				for(int loop = 0; loop < GameData.inst.m_userCardList.Length; loop++) {
					if(GameData.inst.m_userCardList[loop].m_id == usercardid[index])
						return GameData.inst.m_userCardList[loop];
				}
				return null;
			}
			public void setCard(int index, UserCard card)
			{
				if(index < 0 || index >= usercardid.Length) 
					return;
				if(card == null) usercardid[index] = 0;
				else usercardid[index] = card.m_id;
			}
			/// <summary>
			/// These raw accessors do no range check, so index 5 or more throws, unlike getCard and
			/// setCard.
			/// </summary>
			public long getID(int index) { return usercardid[index]; }
			public void setID(int index, long id) { usercardid[index] = id; }


			/// <summary>
			/// 保持する配列数の取得
			/// </summary>
			public int Length { get{ return usercardid.Length; } }

			/// <summary>
			/// GetEnumerator
			/// 配列用
			/// </summary>
			public System.Collections.IEnumerator GetEnumerator()
			{
				for (int i=0 ; i<usercardid.Length ; i++) {
					yield return getCard(i);
				}
			}
		}

	}
		public bool isInitNow = false;	// 現在ユニット情報を変更してない状態です。

		public UserUnitList()
			: base()
		{
		}
		
		#region IUnitCardChangeHolder
		/// <summary>
		/// リストが変更された時にマークする為の
		/// </summary>
		public bool isChanged { get; private set; }
		public void SetChange()
		{
			if(isInitNow)
				return;
			isChanged = true;
		}
		#endregion
		
		#region UnitCard 監視
		public static bool AccessCheck(UserUnit data = null)
		{
			var self = GameData.inst.m_userUnitList;
			return self._accessCheck(data);
		}
		#endregion

		/// <summary>
		/// Returns the first selected unit, else the first unit, else null when the list is empty.
		/// </summary>
		public UserUnit GetMainUnit()
		{
			AccessCheck();
			foreach(var unit in m_list) {
				if(unit.m_isSelected) return unit;
			}
			if(m_list.Count > 0)
				return m_list[0];
			return null;
		}

		public void SetMainUnit(UserUnit unit)
		{
			AccessCheck();
			unit.ChangeMainUnit();
		}

		public override void update(GameDataStruct.UserUnit[] list)
		{
			// isChanged is cleared before isInitNow drops, so the freshly loaded list reads as
			// unchanged.
			isInitNow = true;
			base.update(list);
			isChanged = false;
			isInitNow = false;
		}

		// indexes of the unit's stat arrays, in CardAttr's order
		public enum Rank { Visual = CardAttr.attr1, Vocal = CardAttr.attr2, Dance = CardAttr.attr3, Life = CardAttr.life }
	}
}
