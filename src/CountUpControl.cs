/*
 * Animates a counter from a start value to an end value over a set time. init clamps both values
 * to a maximum. It also shortens the time when stepping at least minUpCount per frame, at 30
 * frames per second, would finish sooner. Each update call adds to the elapsed time, and getNow
 * blends start and end by the elapsed share, rounds, and keeps the result inside their range.
 * Callers call update every frame and read getNow until update reports the end.
 */
using UnityEngine;

/// <summary>
/// カウンターアップ・ダウン演出
/// </summary>
public class CountUpControl {
	private long m_startNum;
	private long m_endNum;
	private long m_maxNum;
	private float m_time;
	private float m_maxTime;

	/// <summary>
	/// Passing the larger of start and end as the maximum means init never clamps either value in
	/// this constructor.
	/// </summary>
	public CountUpControl( long start, long end, long minUpCount, float maxTime ) {
		if (start < end) {
			init (start, end, end, minUpCount, maxTime);
		} else {
			init (start, end, start, minUpCount, maxTime);
		}
	}

	public CountUpControl( long start, long end, long max, long minUpCount, float maxTime ) {
		init (start, end, max, minUpCount, maxTime);
	}
	
	public virtual long getNow() {
		// When m_maxTime is zero or less, as when start equals end, this returns end and the
		// division below is never reached.
		if( m_time >= m_maxTime ) {
			return m_endNum;
		}
		// The two ratios add up to 1. For example, start 100, end 200, m_time 0.25 and m_maxTime
		// 1.0 give 100*0.75 + 200*0.25 + 0.5 = 175.5, which truncates to 175.
		float ratio0 = (m_maxTime - m_time) / m_maxTime;
		float ratio1 = m_time / m_maxTime;
		long result = (long)((double)m_startNum * (double)ratio0 + (double)m_endNum * (double)ratio1 + 0.5);
		// The clamp keeps rounding from pushing the value outside the start..end range, whichever
		// way the counter runs.
		long minNum = m_startNum<m_endNum ? m_startNum : m_endNum;
		long maxNum = m_startNum>m_endNum ? m_startNum : m_endNum;
		if( result < minNum ) {
			result = minNum;
		}
		if( result > maxNum ) {
			result = maxNum;
		}
		return result;
	}

	public virtual long getStart()
	{
		return m_startNum;
	}
	public virtual long getLast()
	{
		return m_endNum;
	}
	public virtual long getAddNum()
	{
		return getLast() - getStart();
	}

	public virtual long getMax()
	{
		return m_maxNum;
	}

	//ひとつ進める、終わったらtrue
	public virtual bool update() {
		return update ( Time.deltaTime );
	}

	public virtual bool isEnd() {
		return m_time >= m_maxTime;
	}

	public virtual bool update(float time ) {
		//終わってたよ
		bool isEnd = (m_time >= m_maxTime);
		m_time += time;
		if( m_time >= m_maxTime ) {
			m_time = m_maxTime;
		}
		return isEnd;
	}
	
	public virtual void skip() {
		// The full duration is always enough to finish, because update caps m_time at m_maxTime.
		update ( m_maxTime );
	}
	
	
	protected virtual void init(long start, long end, long max, long minUpCount, float maxTime) {
		//毎秒進む値、0じゃまずいね、１で戻しとくよ
		if( minUpCount < 0 ) {
			minUpCount = -minUpCount;
		}
		if( minUpCount == 0 ) {
			minUpCount = 1;
		}
		
		//今のカウントが最大値を上回っていたら、最大値にしとくの治しとくの
		if( start > max ) {
			// Only values above max are lowered; there is no lower bound.
			start = max;
		}
		if( end > max ) {
			end = max;
		}
		
		//経過時間を求めて
		long count = end - start;
		if( count < 0 ) {
			count = start - end;
		}
		
		// Ceiling division gives the number of frames needed at minUpCount per frame. For example,
		// count 95 and minUpCount 10 give 10 frames, which is 10/30 ≈ 0.33 s.
		long countMaxNum = (count + minUpCount-1) / minUpCount;
		
		//countはフレーム数なので、１秒つ30フレームで考えます
		float current = countMaxNum /30.0f; //今までかかったであろう時間
		
		//最大時間よりも小さな時間だったら時間を短くする
		if( current < maxTime ) {
			maxTime = current;
		}
		
		m_startNum = start;
		m_endNum = end;
		m_time = 0.0f;
		m_maxNum = max;
		m_maxTime = maxTime;
	}
}
