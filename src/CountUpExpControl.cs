/*
 * Animates an experience gain from a start level and amount to an end level and amount, moving one
 * step per update call. It uses a table whose entry for a level gives the experience needed to
 * leave that level. The constructor copies the start into a separate current value and fills the
 * needed-amount field on start, current and end from the table. Each update or skip replaces the
 * current value with a new Exp object, so a snapshot returned earlier by getNow is never changed
 * afterwards. getAddLv and getAddTotalExp depend only on start and end, not on how far the
 * animation has run.
 */
using UnityEngine;

/// <summary>
/// 経験値増加遷移アニメ管理
/// </summary>
public class CountUpExpControl
{
    /// <summary>
    /// 何秒で1レベル増えるか
    /// </summary>
    private float m_maxTime;
    /// <summary>
    /// 経験値計算スタート
    /// </summary>
    private Exp m_startExp;
    /// <summary>
    /// 経験値計算中現在
    /// </summary>
    private Exp m_nowExp;
    /// <summary>
    /// 経験値計算終了
    /// </summary>
    private Exp m_endExp;

    /// <summary>
    /// 経験値テーブル
    /// </summary>
	private Exp[] m_expTable;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="start"></param>
    /// <param name="end"></param>
    /// <param name="expTable"></param>
    public CountUpExpControl(Exp start,Exp end, Exp[] expTable, float oneLvTime)
    {
        this.m_startExp = start;
        // The current value is a fresh object, so stepping never alters the caller's start; start
        // and end are kept by reference and get their m_nextExp written below.
        this.m_nowExp = new Exp(start.m_level, start.m_exp);
        this.m_endExp = end;
        this.m_expTable = expTable;
        this.m_maxTime = oneLvTime;
        this.m_startExp.m_nextExp = getNextExp(m_startExp.m_level);
        this.m_nowExp.m_nextExp = getNextExp(m_nowExp.m_level);
        this.m_endExp.m_nextExp = getNextExp(m_endExp.m_level);
    }
    /// <summary>
    /// Nowのステータス取得
    /// </summary>
    /// <returns></returns>
    public Exp getNow()
    {
        return m_nowExp;
    }
    /// <summary>
    /// Endのステータス取得
    /// </summary>
    /// <returns></returns>
    public Exp getLast()
    {
        return m_endExp;
    }
    /// <summary>
    /// startのステータス取得
    /// </summary>
    /// <returns></returns>
    public Exp getStart()
    {
        return m_startExp;
    }
    /// <summary>
    /// 増えたLv数を取得
    /// </summary>
    /// <returns></returns>
    public int getAddLv()
    {
        // Levels gained, e.g. start Lv3 and end Lv5 give 2; negative if end lies below start.
        return getLast().m_level - getStart().m_level;
    }
    /// <summary>
    /// トータル増加した経験値を取得
    /// </summary>
    /// <returns></returns>
    public int getAddTotalExp()
    {
        int addExp = 0;
        if (getStart().m_level == getLast().m_level) {
            // Same level: plain difference, e.g. 40 to 90 gives 50.
            addExp = getLast().m_exp - getStart().m_exp;
        }else
        {
            // Each level from start up to end adds its table amount, minus what the start had
            // already earned in its own level, and then the end's progress is added. With Lv3
            // needing 100 and Lv4 needing 150, Lv3/40 to Lv5/10 gives 100-40 = 60, plus 150 = 210,
            // plus 10 = 220.
            for(int level = getStart().m_level; level < getLast().m_level; level++)
            {
                addExp += getNextExp(level);
                if (level == getStart().m_level)
                {
                    addExp -= getStart().m_exp;
                }
            }
            addExp += getLast().m_exp;
        }
        return addExp;
    }

    /// <summary>
    /// 更新
    /// </summary>
    public bool update()
    {
        // Passes the frame's delta time on to the stepping overload.
        return update(Time.deltaTime);
    }

    /// <summary>
    /// 該当レベルの次レベルを探す
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    private int getNextExp(int level)
    {
        // Linear search in which the first entry with a matching level wins; a level with no entry
        // yields 0, which the stepping code treats as the top level.
        foreach (Exp exp in this.m_expTable)
        {
            if( exp.m_level == level)
            {
                return exp.m_exp;
            }
        }
        return 0;
    }

    /// <summary>
    /// 更新
    /// </summary>
    /// <param name="time"></param>
    public bool update(float time)
    {
        //とりあえず値を作っとく
        this.m_nowExp = new Exp(this.m_nowExp.m_level, this.m_nowExp.m_exp);
        // The new object starts with isLevelUp false, so the flag is true only in the snapshot
        // from the call that gained a level.
        this.m_nowExp.m_nextExp = getNextExp(this.m_nowExp.m_level);
        //とりあえずフラグを作っておく
        bool isComp = false;
        //Endまでついたかどうか
        if (this.m_nowExp.m_level == this.m_endExp.m_level && this.m_nowExp.m_exp == this.m_endExp.m_exp)
        {
            //到着した
            isComp = true;
        }else
        {
            int nextExp = getNextExp(this.m_nowExp.m_level);
            //経験値がMAXだった場合は無条件
            if (nextExp == 0)
            {
                // A level with no table entry jumps straight to the end values, flags a level-up
                // if the level changes, and returns false; the following call then reports
                // completion.
                if(this.m_nowExp.m_level != this.m_endExp.m_level){
                    this.m_nowExp.isLevelUp = true;
                }
                this.m_nowExp.m_level = this.m_endExp.m_level;
                this.m_nowExp.m_exp = this.m_endExp.m_exp;
                this.m_nowExp.m_nextExp = getNextExp(this.m_nowExp.m_level);
                return false;
            }
            //1フレーム当たりの経験値計算
            int unitExp = (int)( nextExp / (this.m_maxTime*30));
            if (unitExp <= 0)
            {
                unitExp = 1;
            }
            //加算
            this.m_nowExp.m_exp += unitExp;
            //次Lvへ
            if (this.m_nowExp.m_exp >= nextExp && this.m_nowExp.m_level < this.m_endExp.m_level)
            {
                // Crossing the requirement below the end level moves up one level and resets to 0,
                // which discards any excess from this step; at the end level no level-up happens
                // and the cap below applies instead.
                this.m_nowExp.m_level += 1;
                this.m_nowExp.m_exp = 0;
                this.m_nowExp.isLevelUp = true;
                this.m_nowExp.m_nextExp = getNextExp(this.m_nowExp.m_level);
            }
            //飛び越した場合は丸める
            if (this.m_nowExp.m_level > this.m_endExp.m_level)
            {
                // Reached only when the current level lies above the end level; the value is
                // pinned to the end.
                this.m_nowExp.m_level = this.m_endExp.m_level;
                this.m_nowExp.m_exp = this.m_endExp.m_exp;
                this.m_nowExp.m_nextExp = getNextExp(this.m_nowExp.m_level);
            }
            else if (this.m_nowExp.m_level == this.m_endExp.m_level)
            {
                if (this.m_nowExp.m_exp >= this.m_endExp.m_exp)
                {
                    // At the end level the step can overshoot the target amount, so it is capped
                    // at the end's exp.
                    this.m_nowExp.m_exp = this.m_endExp.m_exp;
                }
            }
        }
        // True only when this call started already at the end; the call that arrives there returns
        // false, so callers see completion one call later.
        return isComp;
    }

    /// <summary>
    /// アニメーションを無視して最終地点まで飛ばす
    /// </summary>
    public void skip()
    {
        //とりあえず値を作っとく
        this.m_nowExp = new Exp(this.m_nowExp.m_level, this.m_nowExp.m_exp);
        //レベルが違う場合はレベルアップしている
        if (this.m_nowExp.m_level != this.m_endExp.m_level)
        {
            // Differing levels mean the jump crosses at least one level, so the snapshot is
            // flagged as a level-up.
            this.m_nowExp.isLevelUp = true;
        }
        this.m_nowExp.m_level = this.m_endExp.m_level;
        this.m_nowExp.m_exp = this.m_endExp.m_exp;
        this.m_nowExp.m_nextExp = getNextExp(this.m_nowExp.m_level);
    }

    /// <summary>
    /// 表示もの
    /// </summary>
    public class Exp
    {
        public bool isLevelUp = false;  //増え遷移中にLvが上がったかどうか
        public int m_level =0 ;   //レベル
        public int m_exp = 0; //経験値
        public int m_nextExp = 0; //次のLvまでに必要な経験値
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="level"></param>
        /// <param name="exp"></param>
        public Exp(int level, int exp)
        {
            this.m_level = level;
            this.m_exp = exp;
        }

        /// <summary>
        /// レベル最大値かどうか
        /// </summary>
        public bool isLimit
        {
            get {
                // Both zero arises, for example, at a level with no table entry (getNextExp
                // returned 0) while holding no experience.
                if(this.m_exp == 0 && this.m_nextExp == 0)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// 内容を文字列で出力
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string s;
            // Produces text such as "Lv=3 Exp=40/100", with " Level up!" appended when the flag is
            // set.
            s = "Lv=" + this.m_level + " Exp=" + this.m_exp + "/" + this.m_nextExp;
            if (this.isLevelUp)
            {
                s += " Level up!";
            }
            return s;
        }
    }
}
