/*
 * Wraps one card the player owns, built from a server record, and answers questions about it for
 * the UI: parts split out of the card id, image file names, level, experience and stats read from
 * its base card, and whether it can be evolved, powered up, used as material or sold. Those checks
 * scan the shared GameData.inst lists of owned cards and units, so their answers depend on that
 * global state. UserCardList holds all owned cards and keeps each card's new/read flag. It loads
 * the flags once from local save after every update and writes them back through SaveLocalFlag.
 * MakeUpdateCard turns a card back into the server record shape.
 */
using System.Collections.Generic;

using System;

using UnityEngine;

using static GameDataStruct;


namespace GameStatus
{
    /// <summary>
    /// Most getters call CHECK first and then delegate to the base card held in card, passing this
    /// so the base card can work from the owned card's values.
    /// </summary>
    public class UserCard
    {
        // indexes of the live's unit parameter array, in CardAttr's order
        public enum ParameterIndex { COMBO, ATTR_ONE = CardAttr.attr1, ATTR_TWO = CardAttr.attr2, ATTR_THREE = CardAttr.attr3, Life = CardAttr.life }

        protected bool m_isUserCard = true;

        /// <summary>
        /// Constructor for subclasses. It marks the card read but fills no data, so card and the
        /// ids keep their defaults until a subclass sets them.
        /// </summary>
        protected UserCard ( )
        {
            m_isRead = true;
        }

        public UserCard ( GameDataStruct.UserCard info )
        {
            // The base card is looked up first, from the global base card list by card_id. The
            // stat, skill, experience and model getters all read through it.
            card = GameData.inst.m_baseCardList.getBaseCard(info.card_id);
            m_id = info.id;
            m_cardId = info.card_id;
            m_lv = info.level;
            m_exp = info.exp;
            m_friendly = info.friendly;
            m_unixdate = info.regist_date;
            m_locked = info.locked != 0;
            // New cards start as read; UserCardList.update then overwrites this flag from the
            // local save.
            m_isRead = true;
        }

        public BaseCardList.BaseCard card
        {
            get;
            protected set;
        }

        public long m_id
        {
            get;
            protected set;
        }

        public uint m_cardId
        {
            get;
            protected set;
        }

        public int m_lv
        {
            get;
            protected set;
        }

        public int m_exp
        {
            get;
            protected set;
        }

        public int m_friendly
        {
            get;
            protected set;
        }

        public long m_unixdate
        {
            get;
            protected set;
        }

        public bool m_locked
        {
            get;
            protected set;
        }

        public bool m_isRead
        {
            get;
            protected set;
        }


        public int getGrowMaterialExp ( )
        {
            CHECK();

            return card.GetPowerupMaterialExp(this);
        }

        public int getGrowMaterialUseCoin ( )
        {
            CHECK();

            return card.GetPowerupMaterialUseCoin(this);
        }

        public int getEvolveMaterialUseCoin ( )
        {
            CHECK();

            return card.GetEvolveMaterialUseCoin(this);
        }

        /// <summary>
        /// Copies the current fields into a fresh server record. locked is written as 1 or 0, the
        /// reverse of the constructor's locked != 0 test.
        /// </summary>
        public GameDataStruct.UserCard MakeUpdateCard ( )
        {
            GameDataStruct.UserCard newInfo = new GameDataStruct.UserCard()
            {
                id = m_id,
                regist_date = m_unixdate,
                card_id = m_cardId,
                level = m_lv,
                exp = m_exp,
                friendly = m_friendly,
                locked = m_locked ? 1 : 0
            };

            return newInfo;
        }


        /// <summary>
        /// A card with m_id 0 skips the list access check and returns true; otherwise the result of
        /// UserCardList.AccessCheck is returned. The getters that call it ignore the return value.
        /// </summary>
        public bool CHECK ( )
        {
            if ( m_id == 0 )
            {
                return true;
            }

            return UserCardList.AccessCheck(this);
        }


        public string getCardFile ( CardImageType type )
        {
            CHECK();

            return getCardFileName(type, getIdolID(), getRarityID(), getCardNo());
        }

        public string getAwareCardFile ( CardImageType type )
        {
            CHECK();

            return getCardFileName(type, getIdolID(), getAwareRarityID(), getCardNo());
        }

        /// <summary>
        /// Builds the image asset name from zero-padded parts and a one-letter suffix per image
        /// type: for idol 1, rarity 12 and card number 15, Thumbnail gives "card_01_12_0015_t". Any
        /// other type returns null.
        /// </summary>
        static string getCardFileName ( CardImageType type, uint idolID, uint rarityID, uint cardNo )
        {
            switch ( type )
            {
                case CardImageType.Default:
                    return string.Format("card_{0:D2}_{1:D2}_{2:D4}_n", idolID, rarityID, cardNo);
                case CardImageType.Thumbnail:
                    return string.Format("card_{0:D2}_{1:D2}_{2:D4}_t", idolID, rarityID, cardNo);
                case CardImageType.HomeChara:
                    return string.Format("card_{0:D2}_{1:D2}_{2:D4}_h", idolID, rarityID, cardNo);
                case CardImageType.LiveTapIcon:
                    return string.Format("card_{0:D2}_{1:D2}_{2:D4}_r", idolID, rarityID, cardNo);
                case CardImageType.FullSize:
                    return string.Format("card_{0:D2}_{1:D2}_{2:D4}_f", idolID, rarityID, cardNo);
            }

            return null;
        }



        /// <summary>
        /// A card id packs its parts as decimal digits: the idol id is the millions and
        /// ten-millions digits, the rarity id the ten-thousands and hundred-thousands digits, and
        /// the card number the last four digits. For example, 1120015 gives idol 1, rarity 12 and
        /// card number 15.
        /// </summary>
        public static uint getIdolID ( uint card_id )
        {
            return ( card_id % 100000000 / 1000000 );
        }

        public static uint getRarityID ( uint card_id )
        {
            return ( card_id % 1000000 / 10000 );
        }

        /// <summary>
        /// The tens digit of the rarity id is the rarity rank and the units digit is the evolve
        /// rank, so rarity 12 is rank 1 at evolve rank 2.
        /// </summary>
        public static int getRarityRank ( uint card_id )
        {
            return (int) getRarityID(card_id) / 10;
        }

        public static int getEvolveRank ( uint card_id )
        {
            return (int) getRarityID(card_id) % 10;
        }

        public static uint getCardNo ( uint card_id )
        {
            return ( card_id % 10000 );
        }

        public uint getIdolID ( )
        {
            CHECK();

            return getIdolID(m_cardId);
        }

        public uint getRarityID ( )
        {
            CHECK();

            return getRarityID(m_cardId);
        }

        public int getRarityRank ( )
        {
            CHECK();

            return getRarityRank(m_cardId);
        }

        public int getEvolveRank ( )
        {
            CHECK();

            return getEvolveRank(m_cardId);
        }

        public uint getCardNo ( )
        {
            CHECK();

            return getCardNo(m_cardId);
        }


        /// <summary>
        /// The idol comes from the global idol list. When it isn't found, getIdolName returns null
        /// and getTeamID returns 0, and getTeamName passes that 0 on to the team list.
        /// </summary>
        public BaseIdolList.BaseIdol getIdol ( )
        {
            return GameData.inst.m_baseIdolList.getIdol(getIdolID());
        }

        public string getIdolName ( )
        {
            BaseIdolList.BaseIdol idol = getIdol();

            if ( idol == null )
            {
                return null;
            }

            return idol.m_fullName;
        }

        public uint getTeamID ( )
        {
            BaseIdolList.BaseIdol idol = getIdol();

            if ( idol == null )
            {
                return 0;
            }

            return idol.m_teamId;
        }

        public string getTeamName ( )
        {
            return GameData.inst.m_baseTeamList.getTeamName(getTeamID());
        }


        /// <summary>
        /// Adds 1 to the rarity id when isEvolve reports that the card can evolve now, so
        /// getAwareCardFile names the image one evolve rank higher. isEvolve walks every owned
        /// card, so this call does too.
        /// </summary>
        uint getAwareRarityID ( )
        {
            CHECK();

            return getRarityID() + (uint) ( isEvolve() ? 1 : 0 );
        }


        public enum CmpType
        {
            OtherCard = -2,
            LowRarity = -1,
            Equal = 0,
            HighRarity = 1,
        }

        /// <summary>
        /// Two cards count as the same card only when idol, rarity rank and card number all match;
        /// otherwise the result is OtherCard. After that, this card's evolve rank minus the other's
        /// decides: with this card at 2 and the other at 1, the result is HighRarity.
        /// </summary>
        public CmpType cmpCardRarity ( uint card_id )
        {
            if ( getIdolID(card_id) != getIdolID() )
            {
                return CmpType.OtherCard;
            }

            if ( getRarityRank(card_id) != getRarityRank() )
            {
                return CmpType.OtherCard;
            }

            if ( getCardNo(card_id) != getCardNo() )
            {
                return CmpType.OtherCard;
            }

            int diff = getEvolveRank() - getEvolveRank(card_id);

            if ( diff > 0 )
            {
                return CmpType.HighRarity;
            }
            if ( diff < 0 )
            {
                return CmpType.LowRarity;
            }

            return CmpType.Equal;
        }
        

        public int getLv ( )
        {
            CHECK();
        
            return m_lv;
        }
        
        public int getLimitLv ( )
        {
            CHECK();

            return card.GetLimitLv(this);
        }

        public int getMaxLv ( )
        {
            CHECK();

            return card.GetMaxLv(this);
        }

        public int getExp ( )
        {
            CHECK();
        
            return m_exp;
        }

        /// <summary>
        /// Required experience is 0 once the level is at or above the limit level. Below that, the
        /// base card supplies it for the given level.
        /// </summary>
        public int getNeedExp ( )
        {
            return getNeedExp(m_lv);
        }

        public int getNeedExp ( int level )
        {
            if ( level >= getLimitLv() )
            {
                return 0;
            }

            return card.GetNeedExp(this, level);
        }

        /// <summary>
        /// Experience still missing for the next level, clamped so it never goes below 0. At the
        /// limit level it is 0.
        /// </summary>
        public int getNextExp ( )
        {
            return Mathf.Max(getNeedExp() - getExp(), 0);
        }

        public int getFriendly ( )
        {
            CHECK();
        
            return m_friendly;
        }

        public int getLimitFriendly ( )
        {
            CHECK();
        
            return card.getLimitFriendly(this);
        }

        
        public int getLife ( )
        {
            CHECK();
        
            return card.GetLife(this);
        }
        
        public int getAttr1 ( )// Visual
        {
            CHECK();

            return card.GetAttr(this, 0);
        }

        public int getAttr2 ( )// Vocal
        {
            CHECK();

            return card.GetAttr(this, 1);
        }

        public int getAttr3 ( )// Dance
        {
            CHECK();

            return card.GetAttr(this, 2);
        }

        
        public string getCenterSkillName ( )
        {
            CHECK();

            return card.GetCenterSkillName(this);
        }

        public string getCenterSkillHelp ( )
        {
            CHECK();

            return card.GetCenterSkillHelp(this);
        }

        public string getNormalSkillName ( )
        {
            CHECK();

            return card.GetNormalSkillName(this);
        }

        public string getNormalSkillHelp ( )
        {
            CHECK();

            return card.GetNormalSkillHelp(this);
        }

        public string getSerifText ( )
        {
            CHECK();

            return card.GetSerifText(this);
        }


        /// <summary>
        /// Costume model 1 is the default returned when the base card has none, so any other id
        /// counts as a special costume.
        /// </summary>
        public bool isSpecialCostume ( )
        {
            if ( getCostumeModelID() != 1 )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The model ids are uint, so the &lt;= 0 test only catches 0, which is replaced by model
        /// 1.
        /// </summary>
        public uint getHairModelID ( )
        {
            CHECK();

            if ( card.m_hairModelID <= 0 )
            {
                return 1;
            }

            return card.m_hairModelID;
        }

        public uint getCostumeModelID ( )
        {
            CHECK();

            if ( card.m_costumeModelID <= 0 )
            {
                return 1;
            }

            return card.m_costumeModelID;
        }

        public uint getBodyModelID ( )
        {
            CHECK();

            if ( card.m_bodyModelID <= 0 )
            {
                return 1;
            }

            return card.m_bodyModelID;
        }


        public bool isNew ( )
        {
            return ( m_isRead == false );
        }

        /// <summary>
        /// Scans every slot of every unit and compares by reference, so only this exact instance is
        /// found. Units with no card array are skipped.
        /// </summary>
        public bool isUnit ( )
        {
            for ( int i = 0; i < GameData.inst.m_userUnitList.Length; i++ )
            {
                UserUnitList.UserUnit unit = GameData.inst.m_userUnitList[i];

                if ( unit.m_UserCardList == null )
                {
                    continue;
                }

                foreach ( UserCard card in unit.m_UserCardList )
                {
                    if ( card == this )
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether this card may go into a unit at position. The slot being replaced and
        /// empty slots are skipped. Any other slot holding a card of the same idol object fails,
        /// with a reason set. unit and its card array are indexed directly, so both must be set.
        /// </summary>
        public bool isUnitSet ( UserUnitList.UserUnit unit, int position, out string reason )
        {
            reason = null;

            for ( int i = 0; i < unit.m_UserCardList.Length; i++ )
            {
                if ( i == position )
                {
                    continue;
                }

                if ( unit.m_UserCardList[i] == null )
                {
                    continue;
                }

                if ( getIdol() == unit.m_UserCardList[i].getIdol() )
                {
                    reason = "同一アイドルがセットされています。";

                    return false;
                }
            }

            return true;
        }

        public bool isEvolve ( )
        {
            string reason;

            return isEvolve(out reason);
        }

        /// <summary>
        /// Checks run in this order: evolve rank must be below 2, friendship must be at its limit,
        /// and a suitable material must exist among all owned cards. Materials are tested with the
        /// lock check turned off, so locked copies still count as present. The loop stops at the
        /// first matching card that is not locked.
        /// </summary>
        public bool isEvolve ( out string reason )
        {
            CHECK();

            reason = null;

            if ( getEvolveRank() >= 2 )
            {
                reason = "これ以上覚醒できません。";

                return false;
            }

            if ( getFriendly() < getLimitFriendly() )
            {
                reason = "信頼が最大になるまで覚醒できません。";

                return false;
            }

            // isMaterialVisible records that some matching card exists; isMaterialLocked records
            // that one of them is not locked. The two flags lead to the two different failure
            // reasons below.
            bool isMaterialLocked  = false;
            bool isMaterialVisible = false;

            for ( int i = 0; i < GameData.inst.m_userCardList.Length; i++ )
            {
                string reason2;

                if ( GameData.inst.m_userCardList[i].isEvolveMaterial(this, out reason2, false) )
                {
                    isMaterialVisible = true;

                    if ( !GameData.inst.m_userCardList[i].m_locked )
                    {
                        isMaterialLocked = true;
                        break;
                    }
                }
            }

            if ( !isMaterialVisible )
            {
                reason = "覚醒に使える素材がありません。";

                return false;
            }

            if ( !isMaterialLocked )
            {
                reason = "素材に使えるメモリーは保護中です。";

                return false;
            }

            return true;
        }

        public bool isPowerup ( out string reason )
        {
            CHECK();

            reason = null;

            if ( getLv() >= getLimitLv() )
            {
                reason = "これ以上強化できません。";

                return false;
            }

            return true;
        }

        public bool isPowerup ( )
        {
            string reason;

            return isPowerup(out reason);
        }

        /// <summary>
        /// A material must be a different owned card (different m_id) with the same card id. It
        /// must not be locked when isLockedCheck is true, and it must not be placed in any unit.
        /// Passing the evolving card itself therefore always fails on the first test.
        /// </summary>
        public bool isEvolveMaterial ( UserCard evolveCard, out string reason, bool isLockedCheck = true )
        {
            CHECK();

            reason = null;

            if ( evolveCard.m_id == m_id )
            {
                reason = "覚醒しようとしているメモリーです。";

                return false;
            }

            if ( evolveCard.m_cardId != m_cardId )
            {
                reason = "同一メモリー以外素材にできません。";

                return false;
            }

            if ( isLockedCheck )
            {
                if ( m_locked )
                {
                    reason = "そのメモリーは保護されています。";

                    return false;
                }
            }

            if ( isUnit() )
            {
                reason = "ユニットに設定されています。";

                return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike evolve material, a card with any card id can be used. The base card must still be
        /// below its limit level, and the material must be unlocked and outside every unit.
        /// </summary>
        public bool isPowerupMaterial ( UserCard powerupCard, out string reason )
        {
            CHECK();

            reason = null;

            if ( powerupCard.m_id == m_id )
            {
                reason = "強化しようとしているメモリーです。";

                return false;
            }

            if ( !powerupCard.isPowerup() )
            {
                reason = "強化ベースメモリーが不正です。";

                return false;
            }

            if ( m_locked )
            {
                reason = "そのメモリーは保護されています。";

                return false;
            }

            if ( isUnit() )
            {
                reason = "ユニットに設定されています。";

                return false;
            }

            return true;
        }


        /// <summary>
        /// Unit membership is tested before the lock, so a card that is both in a unit and locked
        /// reports the unit reason.
        /// </summary>
        public bool isSale ( out string reason )
        {
            CHECK();

            reason = null;

            if ( isUnit() )
            {
                reason = "ユニットに設定されています。";

                return false;
            }

            if ( m_locked )
            {
                reason = "そのメモリーは保護されています。";

                return false;
            }

            return true;
        }

        //------------------CARD NAME--------------------
        public string getCardName ( )
        {
            // A missing card name becomes an empty string so callers can display it directly.
            string name = card.GetCardName(this);

            if ( name == null )
            {
                return string.Empty;
            }

            return name;
        }

        /// <summary>
        /// Builds "last first " and, when the base card has a name, appends it in brackets: last
        /// name "A", first name "B" and name "X" give "A B [X]". Without a name, the trailing space
        /// remains.
        /// </summary>
        public string getCardTitleText ( )
        {
            CHECK();

            string template = card.GetCardName(this);

            if ( template == null )
            {
                string text = string.Empty;

                BaseIdolList.BaseIdol idol = GameData.inst.m_baseIdolList.getIdol(getIdolID());

                text += idol.m_lastName + " " + idol.m_firstName + " ";

                return text;
            }
            else
            {
                string text = string.Empty;

                BaseIdolList.BaseIdol idol = GameData.inst.m_baseIdolList.getIdol(getIdolID());

                text += idol.m_lastName + " " + idol.m_firstName + " ";

                text += "[" + template + "]";

                return text;
            }
        }


        public int getTotalGetCount ( )
        {
            // 情報が配布されていない場合は「0」を返す
            if ( GameData.inst.m_userCardCountList == null )
            {
                return 0;
            }

            return GameData.inst.m_userCardCountList.GetCount(this);
        }


        public void ChangeReadFlag ( bool isRead )
        {
            m_isRead = isRead;
        }

        public bool GetReadFlag ( bool isRead )
        {
            return m_isRead;
        }
    }

    /// <summary>
    /// The owned card collection. The read flags are its own extra state, cached in m_LocalFlag
    /// after the first load.
    /// </summary>
    public class UserCardList : UserStatusBase<UserCard, GameDataStruct.UserCard>
    {
        /// <summary>
        /// Static entry used by UserCard.CHECK. It runs the access check of the global list
        /// GameData.inst.m_userCardList, passing the card, or null, through.
        /// </summary>
        public static bool AccessCheck ( UserCard data = null )
        {
            UserCardList list = GameData.inst.m_userCardList;
            return list._accessCheck(data);
        }

        public UserCardList ( )
        {

        }

        /// <summary>
        /// Returns a new list of owned cards whose idol belongs to teamID. Cards whose idol is not
        /// in the idol list are left out.
        /// </summary>
        public List<UserCard> getListOfTeam ( int teamID )
        {
            AccessCheck(null);

            List<UserCard> ret = new List<UserCard>();

            foreach ( UserCard data in m_list )
            {
                BaseIdolList.BaseIdol idol = GameData.inst.m_baseIdolList.getIdol(data.getIdolID());

                if ( idol == null )
                {
                    continue;
                }

                if ( idol.m_teamId == teamID )
                {
                    ret.Add(data);
                }
            }

            return ret;
        }
        
        public int num
        {
            get
            {
                return m_list.Count;
            }
        }

        /// <summary>
        /// Linear search by owned-card id; returns the first match, or null when there is none.
        /// </summary>
        public UserCard GetCardData ( long id )
        {
            foreach ( UserCard data in m_list )
            {
                if ( data.m_id == id )
                {
                    return data;
                }
            }

            return null;
        }

        /// <summary>
        /// Each server refresh replaces the cards, so the read flags are reapplied from the saved
        /// data right after the base update.
        /// </summary>
        public override void update ( GameDataStruct.UserCard[] list )
        {
            base.update(list);
            // 既読・未読情報の更新
            Update_ReadFlags();
        }

        
        /// <summary>
        /// Cards with no saved entry read as unread, so cards received since the last SaveLocalFlag
        /// show as new.
        /// </summary>
        private void Update_ReadFlags ( )
        {
            UserCardList.LocalFlag localFlag = GetLocalFlag();

            foreach ( UserCard userCard in m_list )
            {
                userCard.ChangeReadFlag(localFlag.isRead(userCard.m_id, userCard.m_cardId));
            }
        }


        /// <summary>
        /// Rebuilds the saved flags from the current list after clearing them, so entries for cards
        /// no longer owned drop out. With isAllRead, every card is marked read first. The result is
        /// stored under Flag_CardNewInfo, and LocalSave.Save is called to persist it.
        /// </summary>
        public void SaveLocalFlag ( bool isAllRead = false )
        {
            UserCardList.LocalFlag localFlag = GetLocalFlag();
            localFlag.Clear();

            foreach ( UserCard userCard in m_list )
            {
                if ( isAllRead )
                {
                    userCard.ChangeReadFlag(true);
                }

                localFlag.SetRead(userCard.m_id, userCard.m_cardId, userCard.m_isRead);
            }

            LocalSave.SetObject(LocalSaveDataType.Flag_CardNewInfo, localFlag);

            LocalSave.Save();
        }

        /// <summary>
        /// Loads the saved flags once and caches them. When nothing is saved, a new empty set is
        /// used. Later calls return the cached instance without reading the save again.
        /// </summary>
        private UserCardList.LocalFlag GetLocalFlag ( )
        {
            if ( m_LocalFlag != null )
            {
                return m_LocalFlag;
            }

            UserCardList.LocalFlag localFlag = LocalSave.GetObject<UserCardList.LocalFlag>(LocalSaveDataType.Flag_CardNewInfo);

            if ( localFlag == null )
            {
                localFlag = new UserCardList.LocalFlag();
            }

            m_LocalFlag = localFlag;

            return m_LocalFlag;
        }

        private UserCardList.LocalFlag m_LocalFlag;

        /// <summary>
        /// Marked Serializable so LocalSave can store and restore the flag set as one object.
        /// </summary>
        [System.Serializable]
        public class LocalFlag
        {
            public List<UserCardList.LocalFlag.Info> list = new List<UserCardList.LocalFlag.Info>();

            public LocalFlag ( )
            {
            }

            public void Clear ( )
            {
                list.Clear();
            }

            /// <summary>
            /// Matches entries by id only; cardid is not compared. An unknown id returns false, so
            /// that card counts as unread.
            /// </summary>
            public bool isRead ( long id, long cardid )
            {
                foreach ( UserCardList.LocalFlag.Info data in list )
                {
                    if ( data.m_id == id )
                    {
                        return data.isRead;
                    }
                }

                return false;
            }

            /// <summary>
            /// Updates the first entry with the same id, or appends a new entry holding the card id
            /// when there is none. Ids therefore stay unique as long as entries are only added
            /// here.
            /// </summary>
            public void SetRead ( long id, long cardid, bool flag )
            {
                foreach ( UserCardList.LocalFlag.Info data in list )
                {
                    if ( data.m_id == id )
                    {
                        data.isRead = flag;
                        return;
                    }
                }

                UserCardList.LocalFlag.Info info = new UserCardList.LocalFlag.Info();

                info.m_id     = id;
                info.m_cardid = cardid;
                info.isRead   = flag;

                list.Add(info);
            }

            [System.Serializable]
            public class Info
            {
                public long m_id;
                public long m_cardid;
                public bool isRead;
            }
        }
    }
}
