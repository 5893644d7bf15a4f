/*
 * Holds the player's HP and drives a bar and a number that follow it. m_moveHP is the target
 * value; damage, recovery and Reset change it through SetNowHp, which clamps at zero. m_nowHP is
 * the displayed value. Recovery and Damage snap it straight to the target, while Reset and direct
 * SetNowHp calls leave it for UpdateEvent to step there frame by frame. The bar is scaled
 * horizontally and its UVs cut to the same ratio, so its left edge stays put. Create must be used
 * so that Init runs.
 */
using System;
using UnityEngine;
using	Project;

namespace Live
{
	public class HpControl : LiveUIBase
	{
		int			m_nowHP;		// 現在のHP
		int			m_maxHP;		// 最大HP
		int			m_moveHP;

		LiveGraphic m_gauge;
		LiveSprite	m_gaugeBase;
		LiveSprite m_gaugeFrame;

		LiveNumber  m_maxHPSprite;
		LiveNumber  m_nowHPSprite;

		int m_BadDamageValue;
		int m_MissDamageValue;

		Vector2[] uv;

		LiveSprite m_blinkFrame;

		public HpControl(){}

		/// <summary>
		/// The only path that runs Init; a bare constructor leaves the gauge and its sprites
		/// unbuilt.
		/// </summary>
		public static HpControl Create(int maxHP, int badDamage, int missDamage)
		{
			HpControl hpControl = new HpControl();
			hpControl.Init(maxHP, badDamage, missDamage);
			return hpControl;
		}

		void Init(int maxHP, int badDamage, int missDamage)
		{
			m_nowHP = maxHP;
			m_maxHP = maxHP;
			m_moveHP = maxHP;
			m_BadDamageValue = badDamage;
			m_MissDamageValue = missDamage;

			// UV corners (0,0), (1,0), (0,1) and (1,1). UpdateGauge rewrites the x of entries 1
			// and 3 to crop the texture at the right edge.
			uv = new Vector2[4];
			uv[0] = Vector2.zero;
			uv[1] = Vector2.right;
			uv[2] = Vector2.up;
			uv[3] = Vector2.one;


			// ゲージ
			m_gauge = LiveGraphic.Create("main_hp_gauge_bar", LiveSpriteShader.Type.UI);
			m_gauge.SetName("HpGauge");
			m_gauge.SetParent(LiveCommon.grpSystem);
			m_gauge.SetPos(m_gauge.ToLeftTop(new Vector2(87.5f,25)));
			m_gauge.SetUV( uv );
			Add(m_gauge);

			m_gaugeFrame = LiveSprite.Create("main_hp_gause_frame", LiveSpriteShader.Type.UI);
			m_gaugeFrame.SetName("HpGaugeFrame");
			m_gaugeFrame.SetParent(LiveCommon.grpSystem);
			Add(m_gaugeFrame);
			Vector3 gaugeFrameScale = m_gaugeFrame.GetLocalScale();
			gaugeFrameScale.x -= 2;
			gaugeFrameScale.y -= 3;
			m_gaugeFrame.SetSize(gaugeFrameScale);
			Vector3 gaugeFramePos = m_gaugeFrame.ToLeftTop(new Vector2(80, 17.5f));
			// Depth order: the frame at -0.1 sits in front and the base at 0.1 behind, with the
			// gauge at its own z between them.
			gaugeFramePos.z = -0.1f;
			m_gaugeFrame.SetPos(gaugeFramePos);

			
			m_gaugeBase = LiveSprite.Create("main_hp_gause_base", LiveSpriteShader.Type.UI);
			m_gaugeBase.SetName("HpGaugeBase");
			m_gaugeBase.SetParent(LiveCommon.grpSystem);
			Add(m_gaugeBase);
			Vector3 gaugeBasePos = m_gaugeBase.ToLeftTop(new Vector2(21, 25));
			gaugeBasePos.z = 0.1f;
			m_gaugeBase.SetPos(gaugeBasePos);

			// MaxHP
			m_maxHPSprite = LiveNumber.Create("main_num_hps_", 1, UnityEngine.TextAlignment.Left, LiveSpriteShader.Type.UI);
			m_maxHPSprite.SetNumber(maxHP);
			m_maxHPSprite.SetParent(LiveCommon.grpSystem);
			Add(m_maxHPSprite);
			m_maxHPSprite.SetName("MaxHP");

			// 座標設定
			m_maxHPSprite.SetPos(new Vector3(-602.5f,481-0.84f, -0.1f));


			// HP　「-」行
			m_nowHPSprite = LiveNumber.Create("main_num_hpl_", 4, UnityEngine.TextAlignment.Right, LiveSpriteShader.Type.UI);
			m_nowHPSprite.SetNumber(maxHP);
			m_nowHPSprite.SetName("NowHP");
			m_nowHPSprite.SetParent(LiveCommon.grpSystem);
			Add(m_nowHPSprite);

			// 座標設定
			m_nowHPSprite.SetPos(new Vector3(-662.5f, 483.57f, -0.1f));
		
			// Hp数値更新
			ChangeHpText();

			if (LiveCommon.livePlayMode == PlayMode.Tutorial)
			{
				// frame
				m_blinkFrame = LiveSprite.Create("tutorial_frame_gauge1", LiveSpriteShader.Type.UI);
				m_blinkFrame.SetParent(LiveCommon.grpSystem);
				m_blinkFrame.SetName("HPGaugeBlinkFrame");
				m_blinkFrame.SetPos(new Vector3(-635.5f, 484.0f, -0.2f));
				m_blinkFrame.isBlink = true;
				m_blinkFrame.ActiveControl(false);
				Add(m_blinkFrame);
			}
		}

		public void SetNowHp(int nowHp)
		{
			// Clamps at zero only; the upper limit is applied by Recovery before it calls this.
			if (nowHp < 0)
			{
				nowHp = 0;
			}
			// An unchanged target returns early and leaves the fields as they are.
			if (nowHp == m_moveHP)
			{
				return;
			}
			m_moveHP = nowHp;
		}

		//回復
		public void Recovery(int add)
		{
			// Capped at max HP. With max 200 and target 180, adding 50 gives 230, which is capped
			// to 200.
			int tmpAdd = add + m_moveHP;
			if (m_maxHP < tmpAdd)
			{
				tmpAdd = m_maxHP;
			}
			SetNowHp(tmpAdd);
			m_nowHP = m_moveHP;
			UpdateGauge();
		}

		//ダメージ
		public void Damage(Evaluation eva)
		{
			// 回避スキル発動時は早期リターンで判定終了
			if (SkillManager.GetInstance().IsSkillDisableDamage(eva))
			{
				return;
			}
			// Only BAD and MISS take HP; any other evaluation changes nothing.
			switch (eva)
			{
				case Evaluation.BAD:
					Damage(m_BadDamageValue);
					break;
				case Evaluation.MISS:
					Damage(m_MissDamageValue);
					break;
			}
		}

		public void Damage(int sub)
		{
			int tmpSub = m_moveHP - sub;	// ダメージ余裕ない場合は0固定
			SetNowHp(tmpSub);
			// Skips the redraw when the displayed value already equals the new target, such as
			// damage at zero HP.
			if (m_nowHP == m_moveHP)
			{
				return;
			}
			m_nowHP = m_moveHP;
			UpdateGauge();
		}

		/// <summary>
		/// ゲームオーバー判定
		/// </summary>
		/// <returns></returns>
		public bool IsGameOver()
		{
			// Game over is judged on the target HP, not on the value still animating.
			return m_moveHP == 0;
		}
		
		public void Reset()
		{
			SetNowHp(m_maxHP);
		}
		
		/// <summary>
		/// 現在表示のHPと現在HPが違うか
		/// </summary>
		public bool IsMoveHP()
		{
			// True while UpdateEvent still has steps to make toward the target.
			return (( m_moveHP == m_nowHP) ? false : true);
		}


		public void UpdateBlink()
		{
			m_blinkFrame.UpdateEvent();
		}

		public void UpdateEvent()
		{
			if (!IsMoveHP())
			{
				return ;
			}
			
			 // Moves a whole maxHP per second, so the bar crosses its full length in one second;
			 // the step is floored but kept at least 1, so it always reaches the target.
			 int speed = Mathf.Max(1, Mathf.FloorToInt(m_maxHP * Time.deltaTime));
			if (m_nowHP < m_moveHP)
			{
				m_nowHP += speed;
				// The last step is clamped so the displayed value never passes the target.
				if (m_moveHP < m_nowHP)
				{
					m_nowHP = m_moveHP;
				}
			}
			else
			{
				m_nowHP -= speed;
				if (m_nowHP < m_moveHP)
				{
					m_nowHP = m_moveHP;
				}
			}

			UpdateGauge();
		}
		
		void UpdateGauge()
		{
			// Fraction of max shown; 150 of 200 gives 0.75.
			float t = (float)m_nowHP/(float)m_maxHP;
			Vector3 size = m_gauge.GetLocalScale();
			m_gauge.SetScaleX(t);
			Vector3 newSize = m_gauge.GetLocalScale();
			Vector3 pos = m_gauge.GetPos();
			// Shifts by half the width change so the left edge stays fixed. Going from scale 1.0
			// to 0.75 moves the center 0.125 to the left.
			pos.x += (newSize.x - size.x)/2f;
			m_gauge.SetPos(pos);
			
			// UV x is the shown width over the full size, so the texture is cropped rather than
			// squashed.
			float width = newSize.x/m_gauge.GetSize().x;
			uv[1].x = width;
			uv[3].x = width;
			m_gauge.SetUV(uv);
			ChangeHpText();
		}
		
		/// <summary>
		/// HPサブテキスト更新
		/// </summary>
		void ChangeHpText()
		{
			if( m_nowHPSprite != null)
			{
				m_nowHPSprite.SetNumber(m_nowHP);
			}
		}

		/// <summary>
		/// ゲージの光を表示する
		/// </summary>
		/// <param name="isShow">真の時、表示する。</param>
		public void ShowBlink(bool isShow)
		{
			if (m_blinkFrame != null)
			{
				m_blinkFrame.ActiveControl(isShow);
			}
		}

		#region SetColor
		public void SetColor(Color color)
		{
			if (m_gauge != null)
			{
				m_gauge.SetColor(color);
			}
			if (m_gaugeBase != null)
			{
				m_gaugeBase.SetColor(color);
			}
			if (m_gaugeFrame != null)
			{
				m_gaugeFrame.SetColor(color);
			}
			if (m_nowHPSprite != null)
			{
				m_nowHPSprite.SetColor(color);
			}
			if (m_maxHPSprite != null)
			{
				m_maxHPSprite.SetColor(color);
			}
		}
		#endregion SetColor
	}
}
