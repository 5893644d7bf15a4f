/*
 * Holds the player's in-memory state lists: items, login bonus sheets, music unlocks, guest
 * friends, per-song scores, presents, rankings, stories and takeover data. Each list class wraps a
 * shared m_list from a base class, builds its element type from a server data struct and searches
 * that list linearly by id. Music and story lists scan master data in GameData.inst, add newly
 * released entries flagged isChanged, and collect an HTML-style text log that the caller reads and
 * resets with the getAndClear methods. Score updates compute ranks from per-difficulty thresholds
 * and hand rank rewards to GameData.inst before storing the new values.
 */
using System.Collections.Generic;
using System;
using static GameDataStruct;

namespace GameStatus
{
	/****************************
	 * 所持アイテムリスト
	 * 
	 * メモリ常駐
	 * 　UserItem
	 * 
	 * シングルトンではない
	 * 
	 ***************************/
	public class UserItemList : StatusBase<UserItemList.UserItem, GameDataStruct.UserItem>
	{
		// 所持アイテム
		public class UserItem
		{
			// アイテムID
			public readonly ItemIDType m_id;
			// 通常数
			public readonly int m_quantity1;

			// プレゼント数
			public readonly int m_quantity2;

			/// <summary>
			/// Copies the id and both counts from the server struct; all three fields are readonly,
			/// so a count change means building a new UserItem and replacing the list entry, as
			/// OneUpdateTest does.
			/// </summary>
			public UserItem(GameDataStruct.UserItem info)
			{
				this.m_id = (ItemIDType)info.id;
				this.m_quantity1 = info.quantity1;
				this.m_quantity2 = info.quantity2;
			}
			/// <summary>
			/// Total held is the normal count plus the present count, so quantities 3 and 2 report
			/// 5.
			/// </summary>
			public int m_quantity {  get { return this.m_quantity1 + this.m_quantity2; } }
		}

		// シングルトンではない
		public UserItemList() : base(null)
		{
		}

		// アイテム取得
		private UserItem getID(ItemIDType id)
		{
			// Linear scan that returns the first entry with a matching id, or null if none; later
			// duplicates are never reached.
			foreach (UserItem item in this.m_list)
			{
				if (item.m_id == id)
				{
					return item;
				}
			}
			return null;
		}

		// アイテム数を取得する
		public int getItemNum(ItemIDType id)
		{
			// An item with no entry counts as 0 instead of null, so callers can compare the result
			// directly.
			UserItem info = this.getID(id);
			if (info == null)
			{
				return 0;
			}
			else
			{
				return info.m_quantity;
			}
		}

		// アイテムを持ってるかチェック
		public bool isItemEnable(ItemIDType id)
		{
			// True as soon as an entry exists for the id, whatever its quantity, so an entry whose
			// counts are 0 still reports true.
			UserItem info = this.getID(id);
			if (info == null)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/** 
		 *	クエスト完了で所持アイテムが増減する
		 *	アイテムの増減処理を1個づつ上書きしていく
		 *	
		 *	@param	info	アイテム情報
		 */
		public void OneUpdateTest(GameDataStruct.UserItem info)
		{
			// The new entry is built before the search so the same object is used for both the
			// replace path and the append path.
			UserItem uItem = new UserItem(info);

			for (int i = 0; i < this.m_list.Count; i++)
			{
				// The stored enum id is cast back to uint to compare it with the raw id from the
				// server struct.
				if ((uint)this.m_list[i].m_id == info.id)
				{
					// Replaces the whole entry rather than adding to its counts, so the incoming
					// quantities become the held quantities.
					this.m_list[i] = uItem;
					return;
				}
			}

			// 到達していなかった
			this.m_list.Add(uItem);
		}
	}

	/****************************
	 * ユーザーログインボーナス情報リスト
	 * 
	 * メモリ常駐
	 * 　MyRoomInfo
	 * 
	 * データ更新可能
	 * 　メモリ常駐
	 * 　定期的にサーバーから更新
	 * 　変更は定期更新のタイミング
	 * 
	 * シングルトンではない
	 * 
	 ***************************/
	public class UserLoginBonusList : StatusBase<UserLoginBonusList.UserLoginBonus, GameDataStruct.UserLoginSheet>
	{
		// シングルトンではない
		public UserLoginBonusList() : base(null)
		{
		}

		/// <summary>
		/// Built from one server login sheet; the constructor resolves the event info, the current
		/// stamp index, this sheet's rewards and the optional next-sheet preview in one pass.
		/// </summary>
		public class UserLoginBonus
		{
			private GameDataStruct.UserLoginSheet m_info;
			private BaseLoginEventInfoList.BaseLoginEventInfo m_eventinfo;

			public readonly BasePresentItemType[] m_item;
			public readonly BasePresentItemType[] m_noticeItem;

			// 現在のアイテムインデックス
			public readonly int m_nowItemIndex;

			public UserLoginBonus(GameDataStruct.UserLoginSheet info)
			{
				this.m_info = info;
				// The event info is looked up once by sheet id and read later by eventBGName,
				// eventName and message01, which dereference it without a null check.
				this.m_eventinfo = GameData.inst.m_baseLoginEventInfo.get(m_info.id);

				// Sorts the stamp array in place, using the element type's own ordering, before
				// the index scan, which depends on collected stamps coming first.
				System.Array.Sort(this.m_info.stamp_data);

				// インデックスを決定する
				this.m_nowItemIndex = -1;
				// Starts at -1 and adds one per leading stamp with a nonzero get_flag, stopping at
				// the first zero; flags 1,1,0,0 give index 1, the last collected stamp.
				foreach (GameDataStruct.UserLoginStamp stamp in this.m_info.stamp_data)
				{
					if (stamp.get_flag == 0)
					{
						break;
					}
					this.m_nowItemIndex++;
				}

				// インデックスを補正する
				if (this.m_nowItemIndex >= this.m_info.stamp_data.Length)
				{
					// Clamps the index to the last valid slot of the stamp array.
					this.m_nowItemIndex = this.m_info.stamp_data.Length - 1;
				}

				// インデックスを補正する
				if (this.m_nowItemIndex < 0)
				{
					// No stamp collected, or an empty array, leaves -1 here, and it becomes 0 so
					// the index can be used to read the first slot.
					this.m_nowItemIndex = 0;
				}

				// The sorted stamp array itself is passed as the reward source, so m_item lines up
				// slot for slot with m_nowItemIndex.
				this.m_item = this.GetPresentList(this.m_info.stamp_data);

				// EVENTなら予告しない
				if (!this.isEvent)
				{
					// The preview comes from the sheet named by next_sheet_id; an empty result is
					// stored as null, so callers test for null rather than length.
					GameDataStruct.BaseLoginSheet[] list = GameData.inst.m_baseLoginSheet.getList(this.m_info.next_sheet_id);
					this.m_noticeItem = this.GetPresentList(list);
					if (this.m_noticeItem.Length <= 0)
					{
						this.m_noticeItem = null;
					}
				}
				else
				{
					this.m_noticeItem = null;
				}
			}

			public bool isEvent
			{
				get
				{
					// Any sheet id other than 1 is treated as an event sheet, which changes the
					// dialog text and turns off the next-sheet preview.
					return (this.m_info.id != 1);
				}
			}

			// イベント背景BG名を返す(無効ならnull)
			public string eventBGName
			{
				get
				{
					// An empty or null relation_name is reported as null so callers need only one
					// check for having no background.
					string ret = this.m_eventinfo.m_info.relation_name;
					if (string.IsNullOrEmpty(ret))
					{
						return null;
					}
					else
					{
						return ret;
					}
				}
			}

			// イベント名を表示
			public string eventName
			{
				get
				{
					return this.m_eventinfo.m_info.event_name;
				}
			}

			// ダイアログメッセージ
			public string message01
			{
				get
				{
					// Event sheets get a generic special-bonus line when event_name is empty and a
					// line naming the event otherwise; the regular sheet gets a fixed thank-you
					// message.
					if (this.isEvent)
					{
						if (string.IsNullOrEmpty(this.m_eventinfo.m_info.event_name))
						{
							return "プロデューサーさん!スペシャルボーナスですよ!";
						}
						else
						{
							return "プロデューサーさん!" + this.eventName + "のボーナスですよ!";
						}
					}
					else
					{
						return "プロデューサーさん!いつもありがとうございます!\nこれお礼です。受け取ってください!";
					}
				}
			}

			// 通常報酬のリストをもらう(0は返ってこない)
			public BasePresentItemType[] GetPresentList(GameDataStruct.BaseLoginSheet[] sheetList)
			{
				// Produces one entry per sheet row in the same order, so the result can be indexed
				// like the input array.
				List<BasePresentItemType> ret = new List<BasePresentItemType>();

				foreach (GameDataStruct.BaseLoginSheet sheetInfo in sheetList)
				{
					// An unknown present type id falls back to the entry at index 0 of the present
					// type list, and only if that is also null does the method throw.
					BasePresentItemType p_info = GameData.inst.m_basePresentItemTypeList.getItemType(sheetInfo.present_item_type_id);
					if (p_info == null)
					{
						p_info = GameData.inst.m_basePresentItemTypeList[0];
					}
					if (p_info == null)
					{
						throw new Exception("不明なプレゼントID情報が検出されました。");
					}
					ret.Add(p_info);
				}

				return ret.ToArray();
			}

		}
	}


	/****************************
	 * ユーザー楽曲リスト
	 * 
	 * メモリ常駐
	 * 
	 * シングルトンではない
	 * 
	 ***************************/
	public class UserMusicList : UserStatusBase<UserMusicList.UserMusic, GameDataStruct.UserMusic>
	{
		// 曲情報
		public class UserMusic
		{
			/// <summary>
			/// Set when an entry is created or changed on the client, telling callers which entries
			/// differ from the server copy.
			/// </summary>
			public bool isChanged;
			public readonly uint m_id;
			public bool m_release;	// 解放している
			public bool m_showMode;	// 鑑賞モードに解放している

			public UserMusic(GameDataStruct.UserMusic info)
			{
				this.m_id = info.id;

				// Any nonzero flag from the server counts as released or unlocked for viewing.
				this.m_release = (info.release_flag == 0) ? false : true;
				this.m_showMode = (info.show_mode == 0) ? false : true;
				this.isChanged = false;
			}

			/// <summary>
			/// Builds a locked entry for a master music record; updateAddMusic sets its flags after
			/// construction.
			/// </summary>
			public UserMusic(BaseMusicResInfoList.BaseMusicResInfo res)
			{
				this.m_id = res.m_id;
				this.m_release = false;
				this.m_showMode = false;
				this.isChanged = false;
			}

			public BaseMusicResInfoList.BaseMusicResInfo m_res
			{
				get
				{
					// Resolved through the master list on every access, so identity comparisons
					// against m_res depend on getInfo returning the same object for the same id.
					return GameData.inst.m_baseMusicResInfoList.getInfo(this.m_id);
				}
			}
		}

		/// <summary>
		/// Accumulates one message per unlock across update calls until getAndClearNewMusicLog
		/// empties it.
		/// </summary>
		private string updateLog = string.Empty;

		// シングルトンではない
		public UserMusicList()
		{
		}

		/**
		 * 曲をリストに追加する
		 */
		private bool updateAddMusic(BaseMusicResInfoList.BaseMusicResInfo res)
		{
			// Returns false for null input, for a song already in the list, and for a song the
			// select table does not mark as default; only the last case builds an object first.
			if (res == null)
			{
				return false;
			}

			foreach (UserMusic info in this.m_list)
			{
				if (info.m_res == res)
				{
					// The song is compared by its resolved master record, not by id.
					return false;
				}
			}

			// The new entry is prepared as released and changed before the default check, and is
			// only added if that check passes.
			UserMusic newInfo = new UserMusic(res);
			newInfo.isChanged = true;
			newInfo.m_release = true;

			// Only songs the select table reports as default are added here; any other song is
			// left out of the list.
			if (!GameData.inst.m_baseMusicSelectTableList.checkResMusicIDisDefalut(res))
			{
				// デフォルトデータではないので、解放しない
				return false;
			}

			// 解放する
			this.m_list.Add(newInfo);

			return true;
		}

		/**
		 * 任意の曲の鑑賞モードをテストで解除する
		 */
		private bool updateChangeShowMusicTest(BaseMusicResInfoList.BaseMusicResInfo res)
		{
			// Unlocks viewing mode only for a song already in the list; returns true only when the
			// flag goes from off to on.
			if (res == null)
			{
				return false;
			}

			foreach (UserMusic info in this.m_list)
			{
				if (info.m_res == res)
				{
					if (info.m_showMode)
					{
						// 解放しない
						return false;
					}

					// 解放する
					info.m_showMode = true;
					// Marks the entry so the change is picked up as a client-side modification.
					info.isChanged = true;

					return true;
				}
			}

			// 解放しない
			return false;
		}


		// 許可された楽曲かを返します
		private UserMusic getMusic(BaseMusicResInfoList.BaseMusicResInfo res)
		{
			// Null input or a song with no entry both give null, and isUse and isShowMode turn
			// that into false.
			if (res == null)
			{
				return null;
			}

			foreach (UserMusic info in this.m_list)
			{
				if (info.m_res == res)
				{
					return info;
				}
			}
			return null;
		}

		// 許可された楽曲かを返します
		public bool isUse(BaseMusicResInfoList.BaseMusicResInfo info)
		{
			UserMusic musicinfo = this.getMusic(info);
			if (musicinfo == null)
			{
				return false;
			}
			else
			{
				// Having an entry is not enough; the stored release flag decides.
				return musicinfo.m_release;
			}
		}

		// 鑑賞モードの楽曲かを返します
		public bool isShowMode(BaseMusicResInfoList.BaseMusicResInfo info)
		{
			UserMusic musicinfo = this.getMusic(info);
			if (musicinfo == null)
			{
				return false;
			}
			else
			{
				return musicinfo.m_showMode;
			}
		}

		// 記録されたログを取得しクリアする
		public string getAndClearNewMusicLog()
		{
			// Returns the accumulated text and empties it, so each message is handed out once.
			string log = this.updateLog;
			this.updateLog = string.Empty;
			return log;
		}

		// 新規に解放された楽曲をチェックし更新する
		public bool updateNewMusic()
		{
			// Runs three passes and returns true if any pass added or changed a song: released
			// master songs, songs released by events whose pages are displayed, then viewing-mode
			// unlocks.
			bool result = false;

			// 新規楽曲をチェック
			GameData.inst.m_baseMusicReleaseList.DebugCheck();

			foreach (BaseMusicResInfoList.BaseMusicResInfo info in GameData.inst.m_baseMusicResInfoList)
			{
				// Songs already usable are skipped so they are neither re-added nor logged again.
				if (this.isUse(info))
				{
					continue;
				}

				// Only songs the release list reports as released go on to updateAddMusic, which
				// can still refuse them.
				if (!GameData.inst.m_baseMusicReleaseList.isRelease(info))
				{
					continue;
				}

				// データを追加する
				if (this.updateAddMusic(info))
				{
					result = true;
					this.updateLog += string.Format("通常曲 {0} が解放されました<br>", info.m_name);
				}
			}


			// 期間限定曲の解放チェック
			foreach (BaseEventList.BaseEvent eventInfo in GameData.inst.m_baseEventList)
			{
				// Only events whose page is displayed contribute songs; their songs skip the
				// release-list check used in the first pass.
				if (!eventInfo.isEventPageDisp())
				{
					continue;
				}

				BaseMusicResInfoList.BaseMusicResInfo[] list = eventInfo.GetReleaseMusics();
				foreach (BaseMusicResInfoList.BaseMusicResInfo info in list)
				{
					// データを追加する
					if (this.updateAddMusic(info))
					{
						result = true;
						this.updateLog += string.Format("通常曲 {0} が解放されました<br>", info.m_name);
					}
				}
			}

			// The viewing-mode pass runs after the adds, so a song added in this call can be
			// unlocked for viewing in the same call if its other conditions hold.
			result |= this.updateShowMusic();

			return result;
		}

		// 新規に解放された鑑賞モード楽曲をチェックし更新する
		private bool updateShowMusic()
		{
			bool result = false;

			// Walks only the default delivery list; an entry needs to be usable, not yet in
			// viewing mode, and isShowEnable on its score must hold, which requires at least one
			// hard clear.
			BaseMusicIDList.BaseMusicID[] idlist = GameData.inst.m_baseMusicSelectTableList.getMusicList(MusicDeliveryType.Default);
			foreach (BaseMusicIDList.BaseMusicID info in idlist)
			{
				if (!info.isUse)
				{
					continue;
				}

				if (info.isShowMode)
				{
					continue;
				}

				if (!info.m_userScore.isShowEnable())
				{
					continue;
				}

				// データを追加する
				if (this.updateChangeShowMusicTest(info.m_res))
				{
					result = true;
					this.updateLog += string.Format("{0} の鑑賞モードが追加されました<br>", info.m_res.m_name);
				}
			}

			return result;
		}
	}

	/****************************
	 * ユーザーゲスト(借りフレンド)リスト
	 * 
	 * メモリ常駐
	 * 　ユーザーのゲスト
	 * 
	 * ユーザーゲスト情報初期化可能
	 * 　バックアップから起動することはない
	 * 　初期化はインスタンスを生成しなおす
	 * 　情報はメモリ常駐
	 * 　貸フレンドが少ない場合に存在しないフレンドには操作してはいけない
	 * シングルトンではない
	 * 
	 * UserMusicGuestList.UserMusicGuest
	 * 　ナビに表示する情報を一括で取得できる
	 * 
	 ***************************/
	public class UserMusicGuestList : StatusBase<UserMusicGuestList.UserMusicGuest, string>
	{
		// ゲスト情報
		public class UserMusicGuest
		{
			// フレンドID
			public readonly long m_friendid;

			// ユーザーデータ
			public readonly FriendCommon m_friend;

			/// <summary>
			/// Keeps the friend record and copies its id; a null friend throws here.
			/// </summary>
			public UserMusicGuest(FriendCommon friend)
			{
				this.m_friend = friend;
				this.m_friendid = friend.m_id;
			}
		}

		// シングルトンではない
		public UserMusicGuestList() : base(null)
		{
		}


		// ゲスト情報の初期化
		public void initGuest()
		{
			// Any exception in the rebuild is caught and dropped, leaving whatever guests were
			// added before it.
			try 
			{
        // リストを初期化
        this.clear();

				List<FriendCommon> friendlist = new List<FriendCommon>();
				List<FriendCommon> nofriendlist = new List<FriendCommon>();

				// 友だちか友だちじゃないかで分ける
        foreach (FriendCommon info in GameData.inst.m_friendCommonList)
				{
					// Skips id 0 and the player's own id before splitting the rest into friends
					// and non-friends.
					if (info.m_id == 0)
					{
						continue;
					}

					if (info.m_id == GameData.inst.m_userCommon.m_id)
					{
						//自分自身を除く
						continue;
					}

          if (info.isFriend())
					{
						friendlist.Add(info);
					}
					else
					{
						nofriendlist.Add(info);
					}
				}

				// Fills at most 10 slots by random picks without repeats: the first 5 come from
				// friends while any remain, and the rest come from non-friends; with 2 friends and
				// 20 others the result is 2 friends and 8 others.
				for (int i = 0; i < 10; i++)
				{
					// しゃるふぇいしょん

					if (i < 5 && friendlist.Count > 0)
					{
						// UnityEngine.Random.Range with int arguments excludes the upper bound, so
						// the index always falls within the list.
						int index = UnityEngine.Random.Range(0, friendlist.Count);

						this.add(new UserMusicGuest(friendlist[index]));

						// Removing the chosen entry stops the same person from being picked twice.
						friendlist.RemoveAt(index);
					}
					else if (nofriendlist.Count > 0)
					{
						int index = UnityEngine.Random.Range(0, nofriendlist.Count);

						this.add(new UserMusicGuest(nofriendlist[index]));

						nofriendlist.RemoveAt(index);
					}
					else
					{
						break;
					}
				}
			}
			catch (System.Exception)
			{
				// とほほ
			}
		}

		/**
		 * 一覧取得
		 */
		override protected UserMusicGuest[] getEnumeratorList
		{
			get
			{
				// An empty list still enumerates one guest, built from the user with id 0 in the
				// friend list, so enumerators always yield at least one entry.
				if (this.m_list.Count <= 0)
				{
					UserMusicGuest[] ret = new UserMusicGuest[1];
					ret[0] = new UserMusicGuest(GameData.inst.m_friendCommonList.getUser(0));
					return ret;
				}
				else
				{
					return this.m_list.ToArray();
				}
			}
		}
	}

	/****************************
	 * ユーザー楽曲スコア情報リスト
	 * 
	 * メモリ常駐
	 * 　LoginUserInfo
	 * 
	 * 情報取得可能
	 * 　定期的にサーバーから更新
	 * 　変更は定期更新のタイミング
	 * 
	 * シングルトンではない
	 * 
	 ***************************/
	public class UserMusicScoreList : UserStatusBase<UserMusicScoreList.UserMusicScore, GameDataStruct.UserMusicScore>
	{
		// シングルトンではない
		public UserMusicScoreList() : base()
		{
		}

		/// <summary>
		/// Never returns null: an unknown id gets a new zeroed record that is appended to the list,
		/// so looking up a score also adds an entry.
		/// </summary>
		public UserMusicScore getScore(uint id)
		{
			foreach (UserMusicScore info in this.m_list)
			{
				if (info.m_id == id)
				{
					return info;
				}
			}

			// 新規に作成する
			UserMusicScore typeinfo = new UserMusicScore(id);
			this.m_list.Add(typeinfo);
			return typeinfo;
		}

		// スコア情報
		public class UserMusicScore
		{
			/// <summary>
			/// The wrapped struct holds four numbered copies of each field, one per difficulty from
			/// easy (1) to expert (4).
			/// </summary>
			public GameDataStruct.UserMusicScore m_info { get; private set; }

			//コンストラクタ
			public UserMusicScore(GameDataStruct.UserMusicScore info)
			{
				this.m_info = info;
			}

			/// <summary>
			/// Starts a fresh record with only the music id set; every score, combo, rank and clear
			/// field keeps its default.
			/// </summary>
			public UserMusicScore(uint id)
			{
				this.m_info = new GameDataStruct.UserMusicScore();
				this.m_info.music_id = id;
			}

			public uint m_id
			{
				get
				{
					return this.m_info.music_id;
				}
			}

			// スコアを返す
			public int getScore(Difficulty diff)
			{
				// A difficulty outside the four handled ones reads as 0.
				if (diff == Difficulty.easy) { return this.m_info.score1; }
				if (diff == Difficulty.normal) { return this.m_info.score2; }
				if (diff == Difficulty.hard) { return this.m_info.score3; }
				if (diff == Difficulty.expert) { return this.m_info.score4; }
				return 0;
			}

			// スコアをセットする
			public bool updateScore(Difficulty diff, int score)
			{
				// ランクも確定する
				BaseMusicIDList.BaseMusicID info = GameData.inst.m_baseMusicIDList.getMusicID(this.m_id);
				// If the master song is missing, rank handling is skipped but the score itself can
				// still be stored.
				if (info != null)
				{
					MusicRank rank = MusicRank.D;
					// Keeps the highest rank whose threshold the score reaches, assuming
					// thresholds rise from D to S3; with thresholds 0, 100 and 200 for the first
					// three ranks, a score of 150 ends on the second.
					for (MusicRank r = MusicRank.D; r <= MusicRank.S3; r++)
					{
						if (score >= info.m_info.m_mode[(int)diff].m_rankScore[(int)r])
						{
							rank = r;
						}
					}
					// The rank is updated before the high-score check, so a lower score still goes
					// through the rank path, where the stored rank never drops.
					this.updateScoreRankID(diff, rank);
				}

				// A score equal to the stored one still counts as an update and returns true.
				if (this.getScore(diff) > score)
				{
					// 更新しない
					return false;
				}

				// ハイスコアが更新できた
				if (diff == Difficulty.easy) { this.m_info.score1 = score; }
				if (diff == Difficulty.normal) { this.m_info.score2 = score; }
				if (diff == Difficulty.hard) { this.m_info.score3 = score; }
				if (diff == Difficulty.expert) { this.m_info.score4 = score; }
				return true;
			}

			// ハイコンボを返す
			public int getCombo(Difficulty diff)
			{
				if (diff == Difficulty.easy) { return this.m_info.combo1; }
				if (diff == Difficulty.normal) { return this.m_info.combo2; }
				if (diff == Difficulty.hard) { return this.m_info.combo3; }
				if (diff == Difficulty.expert) { return this.m_info.combo4; }
				return 0;
			}

			// ハイコンボをセットする
			public bool updateCombo(Difficulty diff, int combo)
			{
				// ランクも確定する
				BaseMusicIDList.BaseMusicID info = GameData.inst.m_baseMusicIDList.getMusicID(this.m_id);
				if (info != null)
				{
					MusicRank rank = MusicRank.D;
					// Same threshold scan as for scores, using the combo thresholds for this
					// difficulty.
					for (MusicRank r = MusicRank.D; r <= MusicRank.S3; r++)
					{
						if (combo >= info.m_info.m_mode[(int)diff].m_rankCombo[(int)r])
						{
							rank = r;
						}
					}
					this.updateComboRankID(diff, rank);
				}

				if (this.getCombo(diff) > combo)
				{
					// 更新しない
					return false;
				}
				// ハイコンボが更新できた
				if (diff == Difficulty.easy) { this.m_info.combo1 = combo; }
				if (diff == Difficulty.normal) { this.m_info.combo2 = combo; }
				if (diff == Difficulty.hard) { this.m_info.combo3 = combo; }
				if (diff == Difficulty.expert) { this.m_info.combo4 = combo; }
				return true;
			}

			// スコアランクIDを返す
			public MusicRank getScoreRankID(Difficulty diff)
			{
				if (diff == Difficulty.easy) { return (MusicRank)this.m_info.score_rank_id1; }
				if (diff == Difficulty.normal) { return (MusicRank)this.m_info.score_rank_id2; }
				if (diff == Difficulty.hard) { return (MusicRank)this.m_info.score_rank_id3; }
				if (diff == Difficulty.expert) { return (MusicRank)this.m_info.score_rank_id4; }
				// A difficulty outside the four handled ones reports NotClear.
				return MusicRank.NotClear;
			}

			// スコアランクIDをセットする
			// リワードチェックあり
			private bool updateScoreRankID(Difficulty diff, MusicRank rank)
			{
				// An equal rank passes this check; the reward loop then runs zero times and the
				// same value is written back.
				if (this.getScoreRankID(diff) > rank)
				{
					// 更新しない
					return false;
				}
				
				// ハイスコアが更新できた
				BaseMusicIDList.BaseMusicID info = GameData.inst.m_baseMusicIDList.getMusicID(this.m_id);
				// Grants the reward of every rank skipped over, from one above the stored rank up
				// to the new one; going from stored rank 2 to rank 4 gives the rewards for 3 and
				// 4.
				for (MusicRank r = (this.getScoreRankID(diff) + 1); r <= rank; r++)
				{
					// 報酬追加
					BasePresentItemType item = info.getScorePresent(diff, r);
					if (item != null)
					{
						// Rewards are handed to GameData.inst with a label built from the rank's
						// display name.
						GameData.inst.AddRemunerationItems(item, "スコアRank" + GameData.inst.m_baseMusicRankList.getRankName(r));
					}
				}

				// ハイスコアが更新できた
				if (diff == Difficulty.easy) { this.m_info.score_rank_id1 = (uint)rank; }
				if (diff == Difficulty.normal) { this.m_info.score_rank_id2 = (uint)rank; }
				if (diff == Difficulty.hard) { this.m_info.score_rank_id3 = (uint)rank; }
				if (diff == Difficulty.expert) { this.m_info.score_rank_id4 = (uint)rank; }
				return true;
			}

			public bool isScoreRankClear(Difficulty difficulty, MusicRank rank)
			{
				// Relies on the enum order: a stored rank at or above the given one counts as
				// cleared.
				return this.getScoreRankID(difficulty) >= rank;
			}

			// コンボランクIDを返す
			public MusicRank getComboRankID(Difficulty diff)
			{
				if (diff == Difficulty.easy) { return (MusicRank)this.m_info.combo_rank_id1; }
				if (diff == Difficulty.normal) { return (MusicRank)this.m_info.combo_rank_id2; }
				if (diff == Difficulty.hard) { return (MusicRank)this.m_info.combo_rank_id3; }
				if (diff == Difficulty.expert) { return (MusicRank)this.m_info.combo_rank_id4; }
				return MusicRank.NotClear;
			}

			// コンボランクIDをセットする
			// スコアロック解除
			// リワードチェック
			private bool updateComboRankID(Difficulty diff, MusicRank rank)
			{
				// Same rule as the score version: equal ranks pass without rewards, and lower
				// ranks are refused.
				if (this.getComboRankID(diff) > rank)
				{
					// 更新しない
					return false;
				}

				// ハイコンボが更新できた
				BaseMusicIDList.BaseMusicID info = GameData.inst.m_baseMusicIDList.getMusicID(this.m_id);
				// Each rank crossed adds its combo reward; ranks with no reward item are skipped.
				for (MusicRank r = (this.getComboRankID(diff) + 1); r <= rank; r++)
				{
					// 報酬追加
					BasePresentItemType item = info.getComboPresent(diff, r);
					if (item != null)
					{
						GameData.inst.AddRemunerationItems(item, "コンボRank" + GameData.inst.m_baseMusicRankList.getRankName(r));
					}
				}

				// ハイコンボが更新できた
				if (diff == Difficulty.easy) { this.m_info.combo_rank_id1 = (uint)rank; }
				if (diff == Difficulty.normal) { this.m_info.combo_rank_id2 = (uint)rank; }
				if (diff == Difficulty.hard) { this.m_info.combo_rank_id3 = (uint)rank; }
				if (diff == Difficulty.expert) { this.m_info.combo_rank_id4 = (uint)rank; }
				return true;
			}

			// 難易度ごとのクリア回数を返す
			public int getClearCount(Difficulty diff)
			{
				if (diff == Difficulty.easy) { return this.m_info.clear1; }
				if (diff == Difficulty.normal) { return this.m_info.clear2; }
				if (diff == Difficulty.hard) { return this.m_info.clear3; }
				if (diff == Difficulty.expert) { return this.m_info.clear4; }
				return 0;
			}

			// 難易度ごとのクリア回数を返す
			public int getClearCountOver(Difficulty diff)
			{
				// Counts clears on this difficulty and every harder one; clears 2, 1, 3 and 0 give
				// 6 for easy and 4 for hard.
				if (diff == Difficulty.easy) { return this.m_info.clear1 + this.m_info.clear2 + this.m_info.clear3 + this.m_info.clear4; }
				if (diff == Difficulty.normal) { return this.m_info.clear2 + this.m_info.clear3 + this.m_info.clear4; }
				if (diff == Difficulty.hard) { return this.m_info.clear3 + this.m_info.clear4; }
				if (diff == Difficulty.expert) { return this.m_info.clear4; }
				return 0;
			}

			// 難易度をクリアしたので回数を増加させる
			public void incClearCount(Difficulty diff)
			{
				if (diff == Difficulty.easy) { this.m_info.clear1++; }
				if (diff == Difficulty.normal) { this.m_info.clear2++; }
				if (diff == Difficulty.hard) { this.m_info.clear3++; }
				if (diff == Difficulty.expert) { this.m_info.clear4++; }
			}

			// 難易度ごとのクリア回数を返す
			public int getTeamClearCount(Difficulty diff)
			{
				if (diff == Difficulty.easy) { return this.m_info.team_clear1; }
				if (diff == Difficulty.normal) { return this.m_info.team_clear2; }
				if (diff == Difficulty.hard) { return this.m_info.team_clear3; }
				if (diff == Difficulty.expert) { return this.m_info.team_clear4; }
				return 0;
			}

			// 難易度ごとのクリア回数を返す
			public int getTeamClearCountOver(Difficulty diff)
			{
				// Same cumulative sum as getClearCountOver, over the team clear counters.
				if (diff == Difficulty.easy) { return this.m_info.team_clear1 + this.m_info.team_clear2 + this.m_info.team_clear3 + this.m_info.team_clear4; }
				if (diff == Difficulty.normal) { return this.m_info.team_clear2 + this.m_info.team_clear3 + this.m_info.team_clear4; }
				if (diff == Difficulty.hard) { return this.m_info.team_clear3 + this.m_info.team_clear4; }
				if (diff == Difficulty.expert) { return this.m_info.team_clear4; }
				return 0;
			}

			// 難易度をクリアしたので回数を増加させる
			public void incTeamClearCount(Difficulty diff)
			{
				if (diff == Difficulty.easy) { this.m_info.team_clear1++; }
				if (diff == Difficulty.normal) { this.m_info.team_clear2++; }
				if (diff == Difficulty.hard) { this.m_info.team_clear3++; }
				if (diff == Difficulty.expert) { this.m_info.team_clear4++; }
			}

			// 難易度ごとの許可を返す
			public bool isEnable(Difficulty diff)
			{
				// Easy and normal are always open, hard needs at least one normal clear, and
				// expert is never enabled here.
				if (diff == Difficulty.easy) { return true; }
				if (diff == Difficulty.normal) { return true; }
				if (diff == Difficulty.hard) { return this.getClearCount(Difficulty.normal) > 0; }
				if (diff == Difficulty.expert) { return false; }
				return false;
			}

			/**
			 * 常設鑑賞モード楽曲に解放できるかを返す
			 */
			public bool isShowEnable()
			{
				// Used by the music list's viewing-mode pass: viewing mode opens once hard has
				// been cleared at least once.
				return (this.getClearCount(Difficulty.hard) > 0);
			}
		}
	}

	/****************************
	 * ユーザー贈答品一覧リスト
	 * 
	 * メモリ常駐
	 * 　LoginUserInfo
	 * 
	 * データ更新可能
	 * 　定期的にサーバーから更新
	 * 　変更は定期更新のタイミング
	 * 
	 ***************************/
	public class UserPresentBoxList : StatusBase<UserPresentBoxList.UserPresentBox, GameDataStruct.UserPresentBox>
	{
		// シングルトンではない
		public UserPresentBoxList() : base(null)
		{
		}

		/// <summary>
		/// Splits the box on the read flag: history returns read presents, otherwise unread ones,
		/// in list order.
		/// </summary>
		public UserPresentBox[] getPresentList(bool isHistory)
		{
			List<UserPresentBox> list = new List<UserPresentBox>();
			foreach (UserPresentBox info in this.m_list)
			{
				if (isHistory)
				{
					if (info.m_isRead)
					{
						list.Add(info);
					}
				}
				else
				{
					if (!info.m_isRead)
					{
						list.Add(info);
					}
				}
			}
			return list.ToArray();
		}

		// 贈答品情報
		public class UserPresentBox : ItemTypeInfo
		{
			public readonly long m_id;

			/// <summary>
			/// Only status 1 counts as read; every other status is treated as unread.
			/// </summary>
			public readonly bool m_isRead;
			public readonly long m_registDate;
			public readonly long m_updateDate;
			public readonly long m_expireDate;

			public readonly string m_message;

			/// <summary>
			/// Item type, id and count go to the ItemTypeInfo base; the rest is copied from the
			/// server struct.
			/// </summary>
			public UserPresentBox(GameDataStruct.UserPresentBox info) : base(info.item_type, info.item_id, info.item_count)
			{
				this.m_id = info.id;

				this.m_isRead = (info.status == 1);

				this.m_registDate = info.regist_date;
				this.m_updateDate = info.update_date;
				this.m_expireDate = info.expire_date;

				this.m_message = info.comment;
			}

		}
	}

	/****************************
	 * ユーザーランキングリスト
	 * 
	 * メモリ常駐
	 * 　
	 * MusicReport.Data
	 * 
	 * 情報取得可能
	 * 　定期的にサーバーから更新
	 * 　変更は定期更新のタイミング
	 * 
	 * シングルトンではない
	 * 
	 ***************************/
	public class UserRankingList : StatusBase<UserRankingList.UserRanking, GameDataStruct.Ranking>
	{
		// シングルトンではない
		public UserRankingList()
			: base(null)
		{
		}

		/**
	 	 * テスト(仕様未定のため泣く泣く実装)
		 */
		public void testinit(bool isUser)
		{
			// Clears and refills the list with 20 entries, all carrying the player's own id, with
			// ranks 1 to 20 and scores that fall by a random 1000 to 9999 each step from 999999.
			this.clear();

			int score = 999999;
			int rank = 1;
			for (int i = 0; i < 20; i++)
			{
				// The int overload of Range excludes its maximum, so each step subtracts at most
				// 9999 and the final score stays above 799000.
				score -= UnityEngine.Random.Range(1000, 10000);

				Ranking info = new Ranking();
				info.user_id = GameData.inst.m_userCommon.m_id;
				info.score = score;
				info.rank = rank++;
				this.add(new UserRanking(info));
			}
		}

		// ランキング情報
		public class UserRanking
		{
			public readonly long m_friendid;
			public readonly int m_score;
			public readonly int m_rankingNo;

			public UserRanking(GameDataStruct.Ranking info)
			{
				this.m_friendid = info.user_id;
				// Score and rank are cast to int when stored.
				this.m_score = (int)info.score;
				this.m_rankingNo = (int)info.rank;
			}

			public FriendCommon m_friend
			{
				get
				{
					// Looked up in the friend list on every access rather than stored.
					FriendCommon info = GameData.inst.m_friendCommonList.getUser(this.m_friendid);
					return info;
				}
			}

			// 自分のユーザー情報
			public bool isMy()
			{
				if (this.m_friendid == GameData.inst.m_userCommon.m_id)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
	}

	/****************************
	 * ユーザーストーリーリスト
	 * 
	 * メモリ常駐
	 * 　LoginUserInfo
	 * 
	 * 情報取得可能
	 * 　定期的にサーバーから更新
	 * 　定期更新のタイミング以外にも、「新しいストーリーを閲覧」する機能があるので、情報取得の必要がある
	 * 　定期更新の時には、「新しいストーリーを閲覧」の結果の無視する
	 * 
	 * シングルトンではない
	 * 
	 ***************************/
	public class UserStoryList : UserStatusBase<UserStoryList.UserStory, GameDataStruct.UserStory>
	{
		/// <summary>
		/// Collects unlock messages between calls to getAndClearNewStoryLog.
		/// </summary>
		private string updateLog = string.Empty;

		// シングルトンではない
		public UserStoryList()
		{
		}

		// セットされたデータを取得する
		public UserStory getUserStory(uint id)
		{
			// Linear scan returning the first entry with the id, or null.
			foreach (UserStory info in this.m_list)
			{
				if (info.m_id == id)
				{
					return info;
				}
			}
			return null;
		}

		/**
		 * ストーリーをリストに追加する
		 */
		private bool updateAddStory(uint id)
		{
			// Returns false for a story already in the list or one with no master record; only
			// then is a new entry added.
			foreach (UserStory info in this.m_list)
			{
				if (info.m_id == id)
				{
					return false;
				}
			}

			UserStory newInfo = new UserStory(id);
			newInfo.isChanged = true;
			// Checking the master record first keeps entries without a base story out of the list.
			if (newInfo.getStory() == null)
			{
				return false;
			}

			// 解放する
			this.m_list.Add(newInfo);

			return true;
		}

		// スストーリーの既読にする
		public bool updateReadStory(uint id)
		{
			// Returns true only when an unread story becomes read; already read or missing stories
			// give false and leave isChanged alone.
			foreach (UserStory info in this.m_list)
			{
				if (info.m_id == id)
				{
					// 既読にチェンジ
					if (!info.m_isRead)
					{
						info.m_isRead = true;
						info.isChanged = true;
						return true;
					}
					else
					{
						return false;
					}
				}
			}
			return false;
		}

		// ストーリーの既読取得
		public bool getUserStoryIsRead(uint id)
		{
			foreach (UserStory info in this.m_list)
			{
				if (info.m_id == id)
				{
					return info.m_isRead;
				}
			}
			// A story with no entry is reported as unread.
			return false;
		}

		// 章の一覧を取得する
		// typeid 偶像の場合は、idolidを指定する。偶像以外は、eventidを指定する
		public Chapter[] getChapters(BaseStory.Type type, uint typeid)
		{
			// Builds one Chapter per distinct chapter number among stories matching the type and
			// typeid, in the order they first appear in the list.
			List<Chapter> list = new List<Chapter>();

			foreach (UserStory userS in this.m_list)
			{
				// ストーリー情報を取得
				BaseStory info = userS.getStory();
				// Entries whose master story cannot be found are skipped.
				if (info == null)
				{
					continue;
				}

				// タイプを合わせる
				if (info.m_type != type)
				{
					continue;
				}
				// ユーザーアイドルならID違いは保障されている
				if (info.m_typeid != typeid)
				{
					continue;
				}

				// 一覧に存在するかどうか
				bool isSearch = false;
				// Checks the chapters collected so far to avoid duplicates.
				foreach (Chapter chapter in list)
				{
					// タイプを合わせる
					if (chapter.m_type != type)
					{
						continue;
					}
					if (chapter.m_typeid != typeid)
					{
						continue;
					}
					if (chapter.m_id != info.m_chapter)
					{
						continue;
					}

					isSearch = true;
				}

				if (isSearch)
				{
					continue;
				}

				// 一覧に追加する
				list.Add(new Chapter(type, typeid, info.m_chapter, info.m_chapterName));
			}

			// Chapters come back in list order, not sorted by number.
			return list.ToArray();
		}

		// 章内のストーリー一覧を取得する
		// typeid 偶像の場合は、chapterを指定しない
		public BaseStory[] getChapterStories(BaseStory.Type type, uint typeid, uint chapter)
		{
			// For the Idol type the chapter argument is ignored and every matching story is
			// returned; other types also filter by chapter.
			List<BaseStory> list = new List<BaseStory>();

			foreach (UserStory userS in this.m_list)
			{
				// ストーリー情報を取得
				BaseStory info = userS.getStory();
				if (info == null)
				{
					continue;
				}

				// タイプを合わせる
				if (info.m_type != type)
				{
					continue;
				}
				// ユーザーアイドルならID違いは保障されている
				if (info.m_typeid != typeid)
				{
					continue;
				}

				// 偶像以外は章指定がある
				if (type != BaseStory.Type.Idol)
				{
					// 章を合わせる
					if (info.m_chapter != chapter)
					{
						continue;
					}
				}

				// インデックスを一緒にして追加する
				list.Add(new BaseStory(info, userS.m_isRead));
			}

			// Each result is a new BaseStory carrying this player's read flag, not the shared
			// master object.
			return list.ToArray();
		}

		// 章内のストーリー一覧を取得する
		// typeid 偶像の場合は、chapterを指定しない
		public BaseStory[] getChapterStories(Chapter chapter)
		{
			// Forwards the chapter's type, typeid and id.
			return this.getChapterStories(chapter.m_type, chapter.m_typeid, chapter.m_id);
		}

		// 記録されたログを取得しクリアする
		public string getAndClearNewStoryLog()
		{
			// Returns the accumulated text and resets it so each message is reported once.
			string log = this.updateLog;
			this.updateLog = string.Empty;
			return log;
		}

		// 新規に解放されたストーリーをチェックし更新する
		public bool updateNewStory()
		{
			// Two passes: released master stories, then stories released by displayed events;
			// returns true if either pass added anything.
			bool result = false;

			// 新規ストーリーをチェック
			GameData.inst.m_baseStoryReleaseList.DebugCheck();

			for (int i = 0; i < GameData.inst.m_baseStoryList.Length; i++)
			{
				BaseStory info = GameData.inst.m_baseStoryList[i];

				// This skip checks the shared instance in GameData.inst, while updateAddStory
				// repeats a duplicate check on this list.
				if (GameData.inst.m_userStoryList.getUserStory(info.m_id) != null)
				{
					continue;
				}

				// Stories the release list does not report as released are left for a later call.
				if (!GameData.inst.m_baseStoryReleaseList.isRelease(info.m_id))
				{
					continue;
				}

				// データを追加する
				if (this.updateAddStory(info.m_id))
				{
					result = true;
					this.updateLog += string.Format("{0} のストーリーが解放されました<br>", info.m_typeName);
				}
			}


			// 期間限定ストーリーの解放チェック
			foreach (BaseEventList.BaseEvent eventInfo in GameData.inst.m_baseEventList)
			{
				// Event stories are added without consulting the release list, as long as the
				// event's page is displayed.
				if (!eventInfo.isEventPageDisp())
				{
					continue;
				}

				BaseStory[] list = eventInfo.GetReleaseStorys();
				foreach (BaseStory storyinfo in list)
				{
					// データを追加する
					if (this.updateAddStory(storyinfo.m_id))
					{
						result = true;
						this.updateLog += string.Format("{0} のストーリーが解放されました<br>", storyinfo.m_typeName);
					}
				}
			}

			return result;
		}

		// ストーリー情報
		public class UserStory
		{
			public GameDataStruct.UserStory m_info { get; private set; }

			public bool isChanged;

			//コンストラクタ
			public UserStory(uint id)
			{
				// A story created on the client starts unread with only its id set.
				this.m_info = new GameDataStruct.UserStory();
				this.m_info.story_id = id;
				this.m_info.kidoku_flag = 0;
				this.isChanged = false;
			}

			public UserStory(GameDataStruct.UserStory info)
			{
				this.m_info = info;
				this.isChanged = false;
			}

			public uint m_id
			{
				get
				{
					return this.m_info.story_id;
				}
			}

			public bool m_isRead
			{
				get
				{
					// Any nonzero kidoku_flag reads as true; setting writes back 1 or 0.
					return (this.m_info.kidoku_flag == 0) ? false : true;
				}
				set
				{
					this.m_info.kidoku_flag = value ? 1 : 0;
				}
			}

			// ベースデータを取得
			public BaseStory getStory()
			{
				// Resolves the master story by id on each call; it may return null, which callers
				// check.
				return GameData.inst.m_baseStoryList.getStory(m_id);
			}
		}
	}

	/****************************
	 * ユーザーTakeOver情報リスト(1つ)
	 * 
	 * メモリ常駐
	 * 　
	 * userTakeOver/show したときに、サーバーから取得する(あえて取得)
	 * より、不正開発防止のため   
	 * データは 定期更新不要。永続化もしなくて良いし、メモリ常駐管理もしなくて良い
	 * シングルトンではない
	 * 
	 ***************************/
	public class UserTakeOverList : UserStatusBase<UserTakeOverList.UserTakeOver, GameDataStruct.UserTakeOver>
	{
		// シングルトンではない
		public UserTakeOverList()
		{
		}
		/**
		 * 引き継ぎコード
		 */
		public String getTakeOverCode()
		{
			// The code is only read when the list holds exactly one entry; an empty or null code
			// is returned as null.
			string ret = null;
			if (this.m_list.Count == 1 && this.m_list[0] != null && this.m_list[0].m_info != null)
			{
				ret = this.m_list[0].m_info.takeover_code;
			}
			if (String.IsNullOrEmpty(ret))
			{
				return null;
			}

			return ret;
		}
		/**
		 * パスワード
		 */
		public String getPassword()
		{
			// Same rules as the takeover code: one entry required, and an empty value becomes
			// null.
			string ret = null;
			if (this.m_list.Count == 1 && this.m_list[0] != null && this.m_list[0].m_info != null)
			{
				ret = this.m_list[0].m_info.password;
			}
			if (String.IsNullOrEmpty(ret))
			{
				return null;
			}

			return ret;
		}
		// TakeOver情報
		public class UserTakeOver
		{
			public readonly GameDataStruct.UserTakeOver m_info;

			public UserTakeOver(GameDataStruct.UserTakeOver info)
			{
				this.m_info = info;
			}
		}
	}
}
