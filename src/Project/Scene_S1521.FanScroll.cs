/*
 * Slides one page base off to the left while the next slides in from the right, over one second of
 * m_ParseTime. Here it is used for the score-to-fan scroll. Callers reset m_ParseTime in their
 * Begin method and move on when ScrollBase returns true.
 */
using UnityEngine;


namespace Project;

public partial class Scene : MonoBehaviour
{
    public partial class S1521 : CGameScene
    {
		void BeginScrollToIncFan()
		{
			m_LocalState = ELocalState.SCROLLTOINCFAN;

			// スクロールタイム
			m_ParseTime = 0.0f;
		}

		void EventScrollToIncFan()
		{
			if ( ScrollBase( m_ScoreOffsetBase, m_IncFanOffsetBase ) )
			{
				// 残り得ファン数の表示へ
				BeginCountIncFan();
			}
		}

		/// <summary>
		/// With a view width of 640 and Rate 0.5, the current base is at x = −320 and the next at x
		/// = 320. Once Rate reaches 1, both are snapped to their exact end positions.
		/// </summary>
		bool ScrollBase( CSprite CurrentOffsetBase, CSprite NextOffsetBase )
		{
			const float cScrollTotalTime = 1.0f;
			float Rate = m_ParseTime / cScrollTotalTime;
			if ( Rate >= 1.0f )
			{
				// 画面外にある
				CurrentOffsetBase.SetPos( new Vector2( -GetViewSize().x, 0.0f ) );
				NextOffsetBase.SetPos( Vector2.zero );
				// スクロール完了
				return true;
			}
			else
			{
				CurrentOffsetBase.SetPos( new Vector2(
					 Mathf.Lerp( 0.0f, -GetViewSize().x, Rate )
					,0.0f
				) );
				NextOffsetBase.SetPos( new Vector2(
					 Mathf.Lerp( GetViewSize().x, 0.0f, Rate )
					,0.0f
				) );
				
				// Time advances only while the scroll is in progress, so m_ParseTime stays at or
				// above 1 after completion.
				m_ParseTime += Time.deltaTime;
			}

			// スクロール中
			return false;
		}
    }
}
