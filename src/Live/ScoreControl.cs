/*
 * Keeps the live score and per-judgement counts in a LiveScore struct, shows the score with a
 * number sprite, and computes the points for each note. The constructor derives an attribute
 * multiplier and a team multiplier once. Calc multiplies base points by the judgement coefficient,
 * those two multipliers, the combo and the per-line, skill and event bonuses. CalcTutorial uses
 * only base points and the judgement coefficient.
 */
using UnityEngine;
using GameStatus;

namespace Live
{
	// 該当ノーツのスコア
	public struct LiveScore
	{
		public int	score;
		public int 	perfectCount;
		public int 	goodCount;
		public int 	badCount;
		public int 	missCount;

		public LiveScore(int score = 0 , int perfectCount = 0, int goodCount = 0, int badCount = 0, int missCount = 0)
		{
			this.score = score;
			this.perfectCount = perfectCount;
			this.goodCount = goodCount;
			this.badCount = badCount;
			this.missCount = missCount;
		}
	}
	
	public class ScoreControl : LiveUIBase
	{
		#region 倍率
		private const float COEFFICIENT_PERFECT 					= 1.0f;
		private const float COEFFICIENT_GOOD 						= 0.9f;
		private const float COEFFICIENT_BAD 						= 0.3f;
		private const float COEFFICIENT_MISS 						= 0f;
		private const float NOTE_BASE_POINT 						= 100f;
		#endregion

		private		LiveNumber		m_ScoreNumber;
		private		LiveScore	m_score;

		private		float		m_coefficientTeam;
		private		float		m_coefficientAttribute;

		public ScoreControl(int[] attrs, float[] attrRates, float unitRate)
		{

			// number処理
			m_ScoreNumber = LiveNumber.Create("main_num_score_", 4, TextAlignment.Right, LiveSpriteShader.Type.UI);
			m_ScoreNumber.SetParent(LiveCommon.grpSystem);
			m_ScoreNumber.SetName ("ScoreNumber");
			m_ScoreNumber.SetScale(COEFFICIENT_GOOD);
			m_ScoreNumber.SetPos(new Vector3(168.5f,442));
			this.Add(m_ScoreNumber);

			InitCoefficient(attrs, attrRates, unitRate);
		}

		/**
		 * 倍率算出
		 */
		private void InitCoefficient(int[] attrs, float[] attrRates, float unitRate)
		{
			// ユニット補正
			for(int i = 1; i < attrs.Length - 1 ; i ++)
			{
				// Only indices 1 to Length - 2 are read. Each adds (log base 100 of the attribute
				// minus log base 100 of 5000) times its rate. Example: 50000 at rate 1 adds 0.5,
				// which the scaling by 20 turns into 10. 5000 adds nothing and lower values
				// subtract; a total at or below zero makes Calc return 0 when the bonuses are
				// positive.
				float num = Mathf.Log(attrs[i], NOTE_BASE_POINT) - Mathf.Log(5000f, NOTE_BASE_POINT);
				m_coefficientAttribute += num * attrRates[i];
			}
			m_coefficientAttribute *= 20.0f;
			
			// チーム補正 ed
			m_coefficientTeam = 1f + unitRate;
		}
		
		/** 
		 * 指定スコアセット
		**/
		public void SetScore(int n)
		{
			// Overwrites only the score, keeps the counts, and refreshes the display.
			m_score.score = n;
			m_ScoreNumber.SetNumber(n);
		}

		/** 
		 * 指定スコア足し算
		**/
		public void AddScore(int n)
		{
			m_score.score += n;
			SetScore(m_score.score);
		}

		public LiveScore GetScore()
		{
			// LiveScore is a struct, so callers get a copy, and changing it does not reach this
			// control.
			return m_score;
		}

		/**
		 * 途中データ格納用
		 * スコアが格納された構造体を渡す
		 */
		public void SetScore(LiveScore score)
		{
			// Replaces the score and all counts at once but leaves the displayed number as it was;
			// only SetScore(int) and AddScore refresh it.
			m_score = (score);
		}

		public void Increment(Evaluation type)
		{
			// Evaluation values other than the four listed change nothing.
			switch(type)
			{
			case Evaluation.PERFECT:
				m_score.perfectCount ++;
				break;
			case Evaluation.GOOD:
				m_score.goodCount ++;
				break;
			case Evaluation.BAD:
				m_score.badCount ++;
				break;
			case Evaluation.MISS:
				m_score.missCount ++;
				break;
			}
			
		}

		public int Calc(Evaluation eva, float coefficientCombo, int line)
		{
			float coefficientNotes = 0;
			// Evaluation values outside these cases keep coefficient 0 and end with 0 points.
			switch(eva)
			{
			case Evaluation.PERFECT:
				coefficientNotes = COEFFICIENT_PERFECT;
				break;
			case Evaluation.GOOD:
				coefficientNotes = COEFFICIENT_GOOD;
				break;
			case Evaluation.BAD:
				coefficientNotes = COEFFICIENT_BAD;
				break;
			case Evaluation.MISS:
				return 0;
			}

			// 底點 × 判定倍率 × 属性倍率 × チーム倍率 × コンボ倍率
			float score = NOTE_BASE_POINT * coefficientNotes * m_coefficientAttribute * m_coefficientTeam * coefficientCombo;

			// ・ノーツのライン毎の絆ボーナス
			float bondsPointBonus = LiveCommon.taps[line].GetBondsPointBonus();
			score *= bondsPointBonus;
			//スコア増加スキルの補正

			float percentUpSkillBonus = SkillManager.GetInstance().GetScorePercentUpSkill();
			score *= percentUpSkillBonus;

			// 絆イベント補正
			float performanceBonus = LiveCommon.GetPerformanceBonus();
			score *= performanceBonus;

			// Rounded up, then clamped so that a negative product yields 0.
			int num = Mathf.CeilToInt(score);
			return Mathf.Max(0,num);
		}

		/** チュートリアル用 */
		public int CalcTutorial(Evaluation eva)
		{
			float coefficientNotes = 0;
			switch(eva)
			{
			case Evaluation.PERFECT:
				coefficientNotes = COEFFICIENT_PERFECT;
				break;
			case Evaluation.GOOD:
				coefficientNotes = COEFFICIENT_GOOD;
				break;
			case Evaluation.BAD:
				coefficientNotes = COEFFICIENT_BAD;
				break;
			case Evaluation.MISS:
				return 0;
			}

			// 底點 × 判定倍率
			float score = NOTE_BASE_POINT * coefficientNotes;
			
			
			
			return Mathf.CeilToInt(score);
		}

		// 色セット
		public void SetColor(Color color){
			
			if( m_ScoreNumber!=null ){
				m_ScoreNumber.SetColor(color);
			}
			
		}
	}
}
