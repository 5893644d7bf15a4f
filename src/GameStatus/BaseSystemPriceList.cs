/*
 * Holds system price rows keyed by SystemPriceID. From the player's current and maximum values, it
 * computes how much a purchase would add, what it costs and where the value would end. Every
 * computed property calls getNowMax again, so each read follows the current user data.
 */
using static GameDataStruct;

namespace GameStatus
{
    public class BaseSystemPriceList : StatusBase<BaseSystemPriceList.BaseSystemPrice, GameDataStruct.BaseSystemPrice>
    {
        public enum SystemPriceID
        {
            LP_Recovery = 1,
            Memory_LimitUp,
            Continue
        }

        public class BaseSystemPrice
        {
            public readonly BaseSystemPriceList.SystemPriceID m_id;
            private GameDataStruct.BaseSystemPrice m_info;

            /// <summary>
            /// Items other than Continue cost 0 when their m_value is 0 or less; Continue always
            /// reports the configured price.
            /// </summary>
            public int m_price
            {
                get
                {
                    if (this.m_id != BaseSystemPriceList.SystemPriceID.Continue && this.m_value <= 0)
                    {
                        return 0;
                    }
                    return this.m_info.price;
                }
            }

            public int m_nowValue
            {
                get
                {
                    int result;
                    int num;
                    this.getNowMax(out result, out num);
                    return result;
                }
            }

            public int m_maxValue
            {
                get
                {
                    int num;
                    int result;
                    this.getNowMax(out num, out result);
                    return result;
                }
            }

            /// <summary>
            /// LP recovery grants the full configured value whenever LP is below max. Other ids
            /// grant the configured value capped at the remaining room; for example, Memory_LimitUp
            /// at 90 of 100 with value 20 grants 10.
            /// </summary>
            public int m_value
            {
                get
                {
                    int num;
                    int num2;
                    this.getNowMax(out num, out num2);
                    if (this.m_id == BaseSystemPriceList.SystemPriceID.LP_Recovery)
                    {
                        if (num >= num2)
                        {
                            return 0;
                        }
                        return (int)this.m_info.value;
                    }
                    else
                    {
                        int num3 = num2 - num;
                        if (this.m_info.value <= num3)
                        {
                            return this.m_info.value;
                        }
                        return num3;
                    }
                }
            }

            public int m_resultValue
            {
                get
                {
                    int i;
                    int num;
                    this.getNowMax(out i, out num);
                    // For LP the addition is not clamped, so now 5, max 10 and value 10 give 15.
                    // Other ids clamp to max, so the Memory_LimitUp example above ends at 100.
                    if (this.m_id == BaseSystemPriceList.SystemPriceID.LP_Recovery)
                    {
                        if (i < num)
                        {
                            i += this.m_value;
                        }
                    }
                    else
                    {
                        i += this.m_value;
                        if (i > num)
                        {
                            i = num;
                        }
                    }
                    return i;
                }
            }

            public BaseSystemPrice(GameDataStruct.BaseSystemPrice info)
            {
                this.m_id = (BaseSystemPriceList.SystemPriceID)info.id;
                this.m_info = info;
            }

            /// <summary>
            /// Continue is modelled as 0 of 1, so it always has room for one. Unknown ids use the
            /// configured value as max, at least 1, with now at 0.
            /// </summary>
            private void getNowMax(out int now, out int max)
            {
                now = 0;
                max = 0;
                switch (this.m_id)
                {
                    case BaseSystemPriceList.SystemPriceID.LP_Recovery:
                        now = GameData.inst.m_userCommon.getNowLp();
                        max = GameData.inst.m_userCommon.m_max_lp;
                        // This return skips the clamp below, so LP now may exceed max. In that
                        // case m_value returns 0 and m_resultValue leaves the value unchanged.
                        return;
                    case BaseSystemPriceList.SystemPriceID.Continue:
                        now = 0;
                        max = 1;
                        break;
                    case BaseSystemPriceList.SystemPriceID.Memory_LimitUp:
                        now = GameData.inst.m_userCommon.m_card_max;
                        max = GameData.inst.m_baseCommon.m_LimitCardMax;
                        break;
                    default:
                        max = this.m_info.value;
                        if (max <= 0)
                        {
                            max = 1;
                        }
                        break;
                }
                // For the other ids now is limited to max, so the remaining room num2 - num in
                // m_value is never negative.
                if (now > max)
                {
                    now = max;
                }
            }
        }

        public BaseSystemPriceList() : base(null)
        {
        }

        /// <summary>
        /// A linear scan returns the first row with the given id, or null if none matches.
        /// </summary>
        public BaseSystemPriceList.BaseSystemPrice GetSystemPrice(BaseSystemPriceList.SystemPriceID type)
        {
            foreach (BaseSystemPriceList.BaseSystemPrice current in this.m_list)
            {
                if (type == current.m_id)
                {
                    return current;
                }
            }
            return null;
        }
    }
}
