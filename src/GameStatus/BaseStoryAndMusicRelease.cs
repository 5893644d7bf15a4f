/*
 * Decides whether a story or music entry is unlocked by testing its configured conditions against
 * the player's current data, and can produce a text trace of that decision. isRelease runs a fixed
 * series of private checks. Each check returns true when its condition is unset; otherwise it adds
 * to a shared counter and tests the player state. The isReleaseCheckLog field is non-null only
 * while isReleaseDebugLog runs, so the checks append a ○/× line to it only in that mode.
 */
using System;

namespace GameStatus
{
    public class BaseStoryAndMusicRelease
    {
        private GameDataStruct.BaseStoryAndMusicRelease m_info;
        /// <summary>
        /// This field is null outside isReleaseDebugLog. Every check tests it before appending, so
        /// ordinary isRelease calls build no text.
        /// </summary>
        private string isReleaseCheckLog;

        public readonly uint m_id;

        public BaseMusicResInfoList.BaseMusicResInfo m_res
        {
            get
            {
                return GameData.inst.m_baseMusicResInfoList.getInfo(this.m_id);
            }
        }

        public BaseMusicResInfoList.BaseMusicResInfo m_music_cmp_res
        {
            get
            {
                // This is the music resource that the clear condition refers to, which may differ
                // from m_res. isMusicClear compares each base music id's resource with it.
                return GameData.inst.m_baseMusicResInfoList.getInfo(this.m_info.music_resinfo_id);
            }
        }

        public BaseStoryAndMusicRelease(GameDataStruct.BaseStoryAndMusicRelease info)
        {
            this.m_info = info;
            this.m_id = info.id;
            // Rows with id 0 fall back to their story_id, so story rows are keyed by story id. A
            // row with id 0 and story_id 0 stays 0.
            if (info.id == 0u && info.story_id != 0u)
            {
                this.m_id = info.story_id;
            }
        }

        /// <summary>
        /// Passes when no kidoku_story_id is set. Otherwise it counts as one condition and passes
        /// only if the user story list reports that story as read.
        /// </summary>
        private bool isKidokuStory(ref int CheckCount)
        {
            if (this.m_info.kidoku_story_id == 0u)
            {
                return true;
            }
            CheckCount++;
            bool userStoryIsRead = GameData.inst.m_userStoryList.getUserStoryIsRead(this.m_info.kidoku_story_id);
            if (this.isReleaseCheckLog != null)
            {
                this.isReleaseCheckLog += string.Format("{0} シナリオ {1} 既読\n", userStoryIsRead ? "○" : "×", this.m_info.kidoku_story_id);
            }
            return userStoryIsRead;
        }

        /// <summary>
        /// A user_level of 0 means unset. Otherwise the player's level must reach it; for example,
        /// level 20 against a requirement of 20 passes.
        /// </summary>
        private bool isUserLevel(ref int CheckCount)
        {
            if (this.m_info.user_level == 0)
            {
                return true;
            }
            CheckCount++;
            bool flag = GameData.inst.m_userCommon.m_lv >= this.m_info.user_level;
            if (this.isReleaseCheckLog != null)
            {
                this.isReleaseCheckLog += string.Format("{0} ユーザーLv >= {1}\n", flag ? "○" : "×", this.m_info.user_level);
            }
            return flag;
        }

        private bool isMusicClear(ref int CheckCount)
        {
            if (this.m_info.music_resinfo_id == 0u)
            {
                return true;
            }
            CheckCount++;
            // A score rank needs a grade to choose the difficulty it is checked at, so a rank with
            // neither grade is rejected outright.
            if (this.m_info.score_rank_id != 0 && this.m_info.music_grade == 0 && this.m_info.music_grade_team == 0)
            {
                if (this.isReleaseCheckLog != null)
                {
                    this.isReleaseCheckLog += "× score_rank_idの指定があるが、曲のLv指定(music_grade/music_grade_teamいずれか)がありません。この条件は設定ミスと判断し解禁不能とします。\n";
                }
                return false;
            }
            // Setting both grades is also treated as a configuration error and rejects the entry.
            if (this.m_info.music_grade != 0 && this.m_info.music_grade_team != 0)
            {
                if (this.isReleaseCheckLog != null)
                {
                    this.isReleaseCheckLog += "× music_grade と music_grade_teamは片方のみ設定してください。この条件は設定ミスと判断し解禁不能とします。\n";
                }
                return false;
            }
            bool flag = false;
            // Scans every base music id and considers only those whose resource equals
            // m_music_cmp_res. One qualifying score is enough, so the loop stops at the first
            // match.
            for (int i = 0; i < GameData.inst.m_baseMusicIDList.Length; i++)
            {
                BaseMusicIDList.BaseMusicID baseMusicID = GameData.inst.m_baseMusicIDList[i];
                if (!(baseMusicID.m_res != this.m_music_cmp_res))
                {
                    UserMusicScoreList.UserMusicScore score = GameData.inst.m_userMusicScoreList.getScore(baseMusicID.m_id);
                    // num ends up as whichever grade is set, and that value is the difficulty used
                    // for the score-rank test below.
                    int num = 0;
                    if (this.m_info.music_grade != 0)
                    {
                        if (num < this.m_info.music_grade)
                        {
                            num = this.m_info.music_grade;
                        }
                        // A zero count from getClearCountOver at that difficulty skips this music
                        // id rather than failing the whole check.
                        if (score.getClearCountOver((Difficulty)this.m_info.music_grade) == 0)
                        {
                            continue;
                        }
                    }
                    if (this.m_info.music_grade_team != 0)
                    {
                        if (num < this.m_info.music_grade_team)
                        {
                            num = this.m_info.music_grade_team;
                        }
                        if (score.getTeamClearCountOver((Difficulty)this.m_info.music_grade_team) == 0)
                        {
                            continue;
                        }
                    }
                    // Example: music_grade 3 with score_rank_id 2 tests isScoreRankClear at
                    // difficulty 3 against rank 2.
                    if (this.m_info.score_rank_id != 0 && !score.isScoreRankClear((Difficulty)num, (MusicRank)this.m_info.score_rank_id))
                    {
                        continue;
                    }
                    flag = true;
                    break;
                }
            }
            if (this.isReleaseCheckLog != null)
            {
                this.isReleaseCheckLog += string.Format("{0} 曲{1} ScoreRank>={2}  grade>={3}  grade(team)>={4} を満たすスコア情報１つ以上\n", new object[]
                {
                    flag ? "○" : "×",
                    this.m_info.music_resinfo_id,
                    this.m_info.score_rank_id,
                    this.m_info.music_grade,
                    this.m_info.music_grade_team
                });
            }
            return flag;
        }

        /// <summary>
        /// Passes when no card_id is set. Otherwise any owned card with cmpCardRarity &gt;= 0
        /// against card_id that also meets the level and friendly minimums satisfies it; a minimum
        /// of 0 means no minimum. The loop keeps scanning after a match.
        /// </summary>
        private bool isGetCard(ref int CheckCount)
        {
            if (this.m_info.card_id == 0u)
            {
                return true;
            }
            CheckCount++;
            bool flag = false;
            for (int i = 0; i < GameData.inst.m_userCardList.Length; i++)
            {
                UserCard userCard = GameData.inst.m_userCardList[i];
                if (userCard.cmpCardRarity(this.m_info.card_id) >= 0)
                {
                    if (this.m_info.card_level == 0 || userCard.m_lv >= this.m_info.card_level)
                    {
                        if (this.m_info.card_friendly == 0 || userCard.m_friendly >= this.m_info.card_friendly)
                        {
                            flag = true;
                        }
                    }
                }
            }
            if (this.isReleaseCheckLog != null)
            {
                this.isReleaseCheckLog += string.Format("{0} カード{1} LV{2} 信頼{3} を満たすカードを１つ以上所持\n", new object[]
                {
                    flag ? "○" : "×",
                    this.m_info.card_id,
                    this.m_info.card_level,
                    this.m_info.card_friendly
                });
            }
            return flag;
        }

        private bool isIdolFans(ref int CheckCount)
        {
            // With no idol id, fan_nums is compared with the sum of m_fanNums over all user idols,
            // and fan_nums 0 means unset. With an idol id, only that idol's fans count and the
            // check always runs.
            if (this.m_info.idol_id == 0u)
            {
                if (this.m_info.fan_nums == 0L)
                {
                    return true;
                }
                CheckCount++;
                // The total is kept in a long; for example, idols with 1200, 800 and 0 fans total
                // 2000, which passes fan_nums 2000.
                long num = 0L;
                for (int i = 0; i < GameData.inst.m_userIdolList.Length; i++)
                {
                    num += GameData.inst.m_userIdolList[i].m_fanNums;
                }
                bool flag = num >= this.m_info.fan_nums;
                if (this.isReleaseCheckLog != null)
                {
                    this.isReleaseCheckLog += string.Format("{0} トータルアイドル ファン数>={2}\n", flag ? "○" : "×", this.m_info.idol_id, this.m_info.fan_nums);
                }
                return flag;
            }
            else
            {
                CheckCount++;
                bool flag = GameData.inst.m_userIdolList.getFanNums(this.m_info.idol_id) >= this.m_info.fan_nums;
                if (this.isReleaseCheckLog != null)
                {
                    this.isReleaseCheckLog += string.Format("{0} アイドル{1} ファン数>={2}\n", flag ? "○" : "×", this.m_info.idol_id, this.m_info.fan_nums);
                }
                return flag;
            }
        }

        private bool isEvent(ref int CheckCount)
        {
            if (this.m_info.event_id == 0u && this.m_info.event_point == 0)
            {
                return true;
            }
            CheckCount++;
            return false;
        }

        /// <summary>
        /// For music entries, the resource must be a default entry in the music select table before
        /// any other condition is looked at.
        /// </summary>
        private bool isDefaultMusic()
        {
            return GameData.inst.m_baseMusicSelectTableList.checkResMusicIDisDefalut(this.m_res);
        }

        /// <summary>
        /// The order matters: first a missing row, then the default-music gate when isMusic is set,
        /// then the unconditional flag, which skips all other checks.
        /// </summary>
        public bool isRelease(bool isMusic)
        {
            if (this.m_info == null)
            {
                return false;
            }
            if (isMusic && !this.isDefaultMusic())
            {
                if (this.isReleaseCheckLog != null)
                {
                    this.isReleaseCheckLog += "× 曲が通常曲として配信されていないため解放不能\n";
                }
                return false;
            }
            if (this.m_info.unconditional_flag == 1)
            {
                if (this.isReleaseCheckLog != null)
                {
                    this.isReleaseCheckLog += "○ 無条件\n";
                }
                return true;
            }
            bool flag = true;
            int checkCount = 0;
            // Uses non-short-circuit &= so every check runs, logs and counts, even after one has
            // already failed.
            flag &= this.isKidokuStory(ref checkCount);
            flag &= this.isUserLevel(ref checkCount);
            flag &= this.isMusicClear(ref checkCount);
            flag &= this.isGetCard(ref checkCount);
            flag &= this.isIdolFans(ref checkCount);
            flag &= this.isEvent(ref checkCount);
            // An entry with no unconditional flag and no configured condition is treated as
            // locked, not open.
            if (checkCount == 0)
            {
                if (this.isReleaseCheckLog != null)
                {
                    this.isReleaseCheckLog += "× 解放条件が未設定\n";
                }
                return false;
            }
            if (flag && this.isReleaseCheckLog != null)
            {
                this.isReleaseCheckLog += "○ 解放条件を全て満たしました\n";
            }
            return flag;
        }

        /// <summary>
        /// Seeds the log with the id, runs isRelease and turns any exception into a message line.
        /// The boolean result itself is discarded.
        /// </summary>
        public string isReleaseDebugLog(bool isMusic)
        {
            string result = string.Empty;
            try
            {
                this.isReleaseCheckLog = "解禁条件チェックログ  ID = " + this.m_id + "\n";
                this.isRelease(isMusic);
            }
            catch (Exception ex)
            {
                if (this.isReleaseCheckLog != null)
                {
                    this.isReleaseCheckLog = this.isReleaseCheckLog + ex.Message + "\n";
                }
            }
            result = this.isReleaseCheckLog;
            // Resetting the field to null turns logging back off for later isRelease calls.
            this.isReleaseCheckLog = null;
            return result;
        }
    }
}
