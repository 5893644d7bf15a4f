/*
 * Shows a timing-adjustment result as a large number and a slider knob, with apply, readjust and
 * cancel buttons. SetAdjustment and GetNowValue convert between the adjustment value and the
 * knob's x position. Each of them briefly writes into SaveData, reads back the related field, and
 * then restores the stored setting, so SaveData ends up unchanged. IsTapSlider keeps the knob
 * inside ±400 and refreshes the label through both conversions. Callers poll the IsTap methods
 * each frame to learn which control was used.
 */
using UnityEngine;
using System;

namespace Live
{
	// 調整結果確認ウインドウ
	public class AdjustmentConfirmWindow : LiveWindowBase
	{
		/// <summary>
		/// Bounds of the knob's local x; MAX_X corresponds to a displayed value of 50 and MIN_X to
		/// -50 in the conversions below.
		/// </summary>
		private const float MAX_X = 400.0f;
		private const float MIN_X = -400.0f;

		private const string TITLE = "タイミング調整結果";
		private LiveButton m_readjustmentButton;
		private LiveButton m_okButton;
		private LiveButton m_cancelButton;

		private LiveText m_resultText;
		private LiveSlider m_sliderControl;

		private float m_defaultAdjustment;

		public AdjustmentConfirmWindow( Font font, float adjustment ) : base( font, TITLE )
		{
			m_defaultAdjustment = adjustment;
			// The base constructor has already run InitWindow, so the result text and the slider
			// exist when this first call needs them.
			SetAdjustment( adjustment );
		}

		/// <summary>
		/// Only the three buttons are switched; the slider's touch state is not changed here.
		/// </summary>
		public override void SetTouchEnabled( bool isTouchEnabled )
		{
			if( m_readjustmentButton != null )
			{
				m_readjustmentButton.SetTouchEnabled( isTouchEnabled );			
			}
			if( m_okButton != null )
			{
				m_okButton.SetTouchEnabled( isTouchEnabled );			
			}
			if( m_cancelButton != null )
			{
				m_cancelButton.SetTouchEnabled( isTouchEnabled );			
			}
		}

		protected override void InitWindow()
		{
			m_okButton = LiveButton.CreateText( LiveCommon.GetSpriteCache( LiveCommon.UISprite.BtnEmptyOn ), "設定を反映", m_font, 45, Color.black );
			m_okButton.SetName( "CancelButton" );
			Add( m_okButton );
			m_okButton.SetScaleX( 0.6f );
			m_okButton.SetPos( new Vector3( -315f, -180f ) );

			m_readjustmentButton = LiveButton.CreateText( LiveCommon.GetSpriteCache( LiveCommon.UISprite.BtnEmptyOn ), "再調整", m_font, 45, Color.black );
			m_readjustmentButton.SetName( "ReadjustmentButton");
			Add( m_readjustmentButton );
			m_readjustmentButton.SetScaleX( 0.6f );
			m_readjustmentButton.SetPos( new Vector3( 0f, -180f ) );

			m_cancelButton = LiveButton.CreateText( LiveCommon.GetSpriteCache( LiveCommon.UISprite.BtnEmptyOn ), "キャンセル", m_font, 45, Color.black );
			m_cancelButton.SetName( "CancelButton" );
			Add( m_cancelButton );
			m_cancelButton.SetScaleX( 0.6f );
			m_cancelButton.SetPos( new Vector3( 315f, -180f ) );

			var messageText = LiveText.Create( "リズムアイコンの判定タイミングを調整しました。", m_font, 40, Color.black );
			Add( messageText );
			messageText.SetName( "MessageText" );
			messageText.SetAnchor( TextAnchor.MiddleCenter );
			messageText.SetPos( new Vector3( 0f, 100f ) );

			m_resultText = LiveText.Create( string.Empty, m_font, 80, new Color( 255f / 255f, 20f / 255f, 147f / 255f ) );
			Add( m_resultText );
			m_resultText.SetName( "ResultText" );
			m_resultText.SetAnchor( TextAnchor.MiddleCenter );
			m_resultText.SetPos( new Vector3( 0f, 20f ) );

			var sliderBase = LiveSprite.Create( LiveCommon.GetSpriteCache( LiveCommon.UISprite.SettingSliderBase ), LiveSpriteShader.Type.UI );
			Add( sliderBase );
			sliderBase.SetName( "SliderBase" );
			sliderBase.SetPos( new Vector3( 0f, -60f ) );
			sliderBase.SetScale( 0.8f );

			m_sliderControl = LiveSlider.Create( LiveCommon.GetSpriteCache( LiveCommon.UISprite.SliderControl ), LiveSpriteShader.Type.UI );
			Add( m_sliderControl );
			m_sliderControl.SetName( "SliderControl" );
			m_sliderControl.SetPos( new Vector3( 0f, -60f, -0.1f ) );
		}

		public override void Update()
		{
			base.Update();
		}

		public void SetAdjustment(float adjustment)
		{
			// The value is written to SaveData only so that the matching m_LiveAdjustment100 can
			// be read back for display, and the original is restored at the end.
			var before = SaveData.m_LiveAdjustment;
			// 値の反映
			SaveData.m_LiveAdjustment = adjustment;

			m_resultText.SetText( SaveData.m_LiveAdjustment100.ToString() );
			// スライダー位置
			var sliderPos = m_sliderControl.GetPos();
			// Example: a displayed value of 25 gives x = 400 * 25 / 50 = 200, and 50 puts the knob
			// exactly at MAX_X.
			sliderPos.x = MAX_X * ( SaveData.m_LiveAdjustment100 / 50.0f );
			m_sliderControl.SetPos( sliderPos );

			// もとに戻す
			SaveData.m_LiveAdjustment = before;
		}

		public float GetNowValue()
		{
			// Inverse of SetAdjustment: an x of 200 writes 200 * 50 / 400 = 25 into
			// m_LiveAdjustment100f, then m_LiveAdjustment is read as the result before the saved
			// value is put back.
			var before = SaveData.m_LiveAdjustment;
			// 値の反映
			SaveData.m_LiveAdjustment100f = m_sliderControl.GetPos().x * 50.0f / MAX_X;
			var adj = SaveData.m_LiveAdjustment;

			// もとに戻す
			SaveData.m_LiveAdjustment = before;

			return adj;
		}

		public bool IsTapSlider()
		{
			if( CheckTapButton( m_sliderControl ) )
			{
				// 位置の更新
				var pos = m_sliderControl.GetPos();
				var x = pos.x;
				// The knob's x is clamped to MIN_X..MAX_X, and the position is written back only
				// when it was outside that range.
				if( MAX_X <= x )
				{
					x = MAX_X;
					pos.x = x;
					m_sliderControl.SetPos( pos );
				}
				else if( x <= MIN_X )
				{
					x = MIN_X;
					pos.x = x;
					m_sliderControl.SetPos( pos );
				}

				// ラベルの更新
				SetAdjustment( GetNowValue() );

				// By this point the label and knob have been recomputed from the clamped position
				// through GetNowValue then SetAdjustment.
				return true;
			}

			return false;
		}

		/// <summary>
		/// Each IsTap method reports a tap on its own button through CheckTapButton.
		/// </summary>
		public bool IsTapCancelButton()
		{
			return CheckTapButton( m_cancelButton );
		}

		public bool IsTapOKButton()
		{
			return CheckTapButton( m_okButton );
		}

		public bool IsTapReadjustmentButton()
		{
			return CheckTapButton( m_readjustmentButton );
		}
	}
}
