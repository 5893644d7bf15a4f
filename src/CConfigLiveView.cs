/*
 * Builds the scrollable live-settings page: volume sliders, a tap-timing slider with adjust and
 * reset buttons, per-difficulty speed sliders, 3D quality radio buttons, and effect and cut-in
 * toggles. Every content widget is parented under one mask sprite and positioned through a private
 * base position, so changing that base scrolls them all together. The constructor loads each
 * control from SaveData, and Save writes them back with the inverse conversions. CheckInput runs
 * each frame and chooses between dragging a slider and scrolling; after a scroll, UpdatePos must
 * run so children pick up the new base. Dispose releases the children and nulls each field.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ライブ設定画面.
/// </summary>
public class CConfigLiveView
{
	//----------------------------------------------------------------------------
	/// スプライト.
	//----------------------------------------------------------------------------
	// ベース座標.
	private CSpriteBasePos m_BasePos;
	// スクロールバー.
	private CScrollBar m_ScrollBar;
	// マスク.
	private CMaskSprite m_Mask;
	// 音量タイトル.
	private CConfigCaption m_VolumeCaption;
	// 音量スライダー.
	private CConfigVolumeSliderList		m_VolumeSliderList;
	// テキスト.
	private CTextSprite m_CautionText;
	// タップタイミング調整タイトル.
	private CConfigCaption m_TapTimingCaption;
	// タップタイミング調整スライダー.
	private CConfigTapTimingSlider m_TapTimingSlider;
	// 調整ボタン.
	private CSprite m_AdjustButton;
	// 0に戻すボタン.
	private CSprite m_ZeroButton;
	// 演出タイトル.
	private CConfigCaption m_ProductionCaption;
	//３D品質設定タイトル.
	private CConfigMiniCaption  m_3DCaption;
	//3Dラジオボタングループ.
	private CRadioButtonGroup m_3DRadioButtonGroup;
	//3D説明テキスト0
	private CTextSprite m_3DDescriptionText0;
	//3D説明テキスト1
	private CTextSprite m_3DDescriptionText1;
	//3D説明テキスト2
	private CTextSprite m_3DDescriptionText2;
	// 境界線0.
	private CSprite m_BorderLine0;
	// 境界線1.
	private CSprite m_BorderLine1;
	//エフェクトタイトル.
	private CConfigMiniCaption	m_EffectCaption;
	// エフェクトテキスト.
	private CTextSprite m_EffectDescriptionText;
	// エフェクトのオンオフボタン.
	private CConfigOnOffButton		m_EffectOnOffButton;
	//カットインタイトル
	private CConfigMiniCaption	m_CutInCaption;
	// カットインテキスト.
	private CTextSprite m_CutInDescriptionText;
	// カットインのオンオフボタン.
	private CConfigOnOffButton		m_CutInOnOffButton;
	//スピードタイトル.
	private CConfigCaption m_SpeedCaption;
	//スピードスライダー.
	private CConfigSliderList		m_SpeedSlider;

	//----------------------------------------------------------------------------
	// ユーザーインターフェイス.
	//----------------------------------------------------------------------------
	// 入力エリア
	private CInputRect m_InputRect;

	//----------------------------------------------------------------------------
	// クラス固有の処理.
	//----------------------------------------------------------------------------
	/// <summary>
	/// 初期化.
	/// </summary>
	public CConfigLiveView(int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory)
    {
		// ベース座標を生成する.
		m_BasePos = new CSpriteBasePos();
		// Content widgets use this child base, so a scroll offset moves only them. The scroll bar
		// and mask below take the parent BasePos and stay fixed in the window.
		m_BasePos.SetParent(BasePos);
		// スクロールバーを生成する.
		m_ScrollBar = new CScrollBar(new Vector2(1584.0f, 188.0f)
			, ZOrder + 1, 648.0f, GameObjectFactory, BasePos, BaseZ);
		// マスク領域を求める.
		Rect MaskArea = new Rect(359.0f, 172.0f, 1242.0f, 680.0f);
		// マスクを生成する.
		m_Mask = new CMaskSprite(MaskArea, ZOrder, BasePos, BaseZ, GameObjectFactory);
		// 音量タイトルを生成する.
		m_VolumeCaption = new CConfigCaption("音量"
			, new Vector2(369.0f, 172.0f), ZOrder + 1, m_BasePos, BaseZ
			, GameObjectFactory, m_Mask.GetSprite());
        //音量スライダーリストの要素を作成する.
        List<string> SliderNameList = new List<string>();
        // The order of names fixes the slider indexes: 0 is BGM, 1 tap, 2 SE and 3 voice.
        // SetVolume, SetSoundType and Save all index the list with these numbers.
        SliderNameList.Add("ＢＧＭ");
        SliderNameList.Add("タップ");
        SliderNameList.Add("ＳＥ");
        SliderNameList.Add("Voice");
        // 音量スライダーリストを生成する.
        m_VolumeSliderList = new CConfigVolumeSliderList(SliderNameList
			, new Vector2(389.0f, 283.0f), ZOrder, m_BasePos, BaseZ
			, GameObjectFactory, m_Mask.GetSprite());
		//スピードスライダーリストをクリアする.
		SliderNameList.Clear();
        // テキストを生成する.
        m_CautionText = GameObjectFactory.CreateTextSprite("CautionText", Vector2.zero, ZOrder + 1, 30, new Vector2(1024.0f, 40.0f));
		// Parenting to the mask sprite clips the text to the visible area, and SetBase with
		// m_BasePos makes it scroll with the rest of the content.
		m_CautionText.SetParent(m_Mask.GetSprite());
		m_CautionText.SetBase(m_BasePos, BaseZ);
		m_CautionText.SetColor(Color.black);
		m_CautionText.SetPos(new Vector2(389.0f, 707.0f));
		m_CautionText.SetText("※タップ、ＳＥを０にすると処理が軽くなる場合があります", 0.0f, true);
		//タップタイミング調整タイトルを生成する.
		m_TapTimingCaption = new CConfigCaption("タップタイミング調整"
			, new Vector2(369.0f, 820.0f), ZOrder + 2, m_BasePos, BaseZ
			, GameObjectFactory, m_Mask.GetSprite());
        //タップタイミング調整スライダーを生成する.
        m_TapTimingSlider = new CConfigTapTimingSlider(new Vector2(389.0f, 956.0f)
			, ZOrder + 2, m_BasePos, BaseZ, GameObjectFactory, m_Mask.GetSprite());
		//調整ボタンを生成する.
		m_AdjustButton = GameObjectFactory.CreateUISprite
			("setting_btn_adjust", "AdjustButton", Vector2.zero, ZOrder + 2);
		// Both buttons sit on the same row (y 1083) under the tap-timing slider. Only the zero
		// button is acted on inside this class; the adjust button's tap is read by the caller
		// through IsTappedAdjustButton.
		m_AdjustButton.SetParent(m_Mask.GetSprite(), false);
		m_AdjustButton.SetBase(m_BasePos, BaseZ);
		m_AdjustButton.SetPos(new Vector2(634.5f, 1083.0f));
		//0に戻すボタンを生成する.
		m_ZeroButton = GameObjectFactory.CreateUISprite
			("setting_btn_reset", "ZeroButton", Vector2.zero, ZOrder);
		m_ZeroButton.SetParent(m_Mask.GetSprite(), false);
		m_ZeroButton.SetBase(m_BasePos, BaseZ);
		m_ZeroButton.SetPos(new Vector2(1276.5f, 1083.0f));
		//スピードのタイトルを生成する.
		m_SpeedCaption = new CConfigCaption("スピード"
			, new Vector2(369.0f, 1205.0f), ZOrder + 2, m_BasePos, BaseZ
			, GameObjectFactory, m_Mask.GetSprite());
		//スライダーリストの要素を作成する.
		SliderNameList.Add("EASY");
		// The list was cleared after the volume list was built, so here it holds exactly EASY,
		// NORMAL and HARD. These are indexes 0 to 2 of m_SpeedSlider in the constructor and in
		// Save.
		SliderNameList.Add("NORMAL");
		SliderNameList.Add("HARD");
		//スピードスライダーリストを生成する.
		m_SpeedSlider = new CConfigSliderList(SliderNameList
			, new Vector2(389.0f, 1304.0f), ZOrder, m_BasePos, BaseZ
			, GameObjectFactory, m_Mask.GetSprite());
        //演出タイトルを生成する.
        m_ProductionCaption = new CConfigCaption("演出"
            , new Vector2(369.0f, 1655.0f), ZOrder + 1, m_BasePos, BaseZ
			, GameObjectFactory, m_Mask.GetSprite());
		//３Ｄ品質タイトルを生成する.
		m_3DCaption = new CConfigMiniCaption("３Ｄ品質設定"
			, new Vector2(369.0f, 1754.0f), ZOrder + 1, m_BasePos, BaseZ
			, GameObjectFactory, m_Mask.GetSprite());
		//3Dラジオボタングループを作成する.
		m_3DRadioButtonGroup = new CRadioButtonGroup();
		// The buttons are added as high quality, standard and 2D mode. The constructor passes
		// m_3dQualitySetting - 1 to SetState, and Save stores GetState() + 1, so a saved value of
		// 2 maps to state 1 and is written back as 2.
		m_3DRadioButtonGroup.Add(new CRadioButton(new Vector2(427.0f, 1863.0f), new Vector2(496.0f, 1863.0f), (ZOrder + 2)
			, "高品質", new Vector2(256.0f, 135.0f), GameObjectFactory, 36, m_BasePos, BaseZ, m_Mask.GetSprite()));
		m_3DRadioButtonGroup.Add(new CRadioButton(new Vector2(427.0f, 2012.0f), new Vector2(496.0f, 2021.0f), (ZOrder + 2)
			, "標準", new Vector2(256.0f, 155.0f), GameObjectFactory, 36, m_BasePos, BaseZ, m_Mask.GetSprite()));
		m_3DRadioButtonGroup.Add(new CRadioButton(new Vector2(427.0f, 2170.7f), new Vector2(496.0f, 2173.0f), (ZOrder + 2)
			, "２Ｄモード", new Vector2(256.0f, 155.0f), GameObjectFactory, 36, m_BasePos, BaseZ, m_Mask.GetSprite()));
		//３Ｄ説明テキスト
		m_3DDescriptionText0 = GameObjectFactory.CreateTextSprite("3DDescriptionText0", Vector2.zero, ZOrder + 1, 30, new Vector2(740.0f, 80.0f));
		m_3DDescriptionText0.SetParent(m_Mask.GetSprite());
		m_3DDescriptionText0.SetBase(m_BasePos, BaseZ);
		m_3DDescriptionText0.SetColor(Color.black);
		// The three descriptions sit to the right of the radio rows, at y 1862, 2022 and 2174,
		// roughly level with buttons at 1863, 2012 and 2170.7.
		m_3DDescriptionText0.SetPos(new Vector2(741.0f, 1862.0f));
		m_3DDescriptionText0.SetText("ＬＩＶＥ中に表示するアイドルのモデルが一番綺麗に表示される設定です。", 0.0f, true);
		m_3DDescriptionText1 = GameObjectFactory.CreateTextSprite("3DDescriptionText1", Vector2.zero, ZOrder + 1, 30, new Vector2(740.0f, 80.0f));
		m_3DDescriptionText1.SetParent(m_Mask.GetSprite());
		m_3DDescriptionText1.SetBase(m_BasePos, BaseZ);
		m_3DDescriptionText1.SetColor(Color.black);
		m_3DDescriptionText1.SetPos(new Vector2(741.0f, 2022.0f));
		m_3DDescriptionText1.SetText("ＬＩＶＥ中のモデルの品質が下がりますが動作が軽くなり、快適にプレイして頂けます。", 0.0f, true);
		m_3DDescriptionText2 = GameObjectFactory.CreateTextSprite("3DDescriptionText2", Vector2.zero, ZOrder + 1, 30, new Vector2(740.0f, 80.0f));
		m_3DDescriptionText2.SetParent(m_Mask.GetSprite());
		m_3DDescriptionText2.SetBase(m_BasePos, BaseZ);
		m_3DDescriptionText2.SetColor(Color.black);
		m_3DDescriptionText2.SetPos(new Vector2(741.0f, 2174.0f));
		m_3DDescriptionText2.SetText("３Ｄ表示をしない分動作が軽くなります。", 0.0f, true);
		//境界線を求める.
		Vector2 LineSize = new Vector2(1161.0f, 0.0f);
        // 境界線0を生成する.
        m_BorderLine0 = GameObjectFactory.CreateUISprite
			("common_img_hr", "BorderLine0", Vector2.zero, ZOrder + 1);
		m_BorderLine0.SetParent(m_Mask.GetSprite(), false);
		m_BorderLine0.SetBase(m_BasePos, BaseZ);
		// The width is fixed at 1161 while the height comes from the sprite's own size, so
		// Set9Slice stretches the line only horizontally. This must run after the sprite is
		// created and before it is placed.
		LineSize.y = m_BorderLine0.GetSize().y;
		m_BorderLine0.Set9Slice(LineSize);
		// The two lines, at y 1933 and 2091, fall between the three radio rows and separate the
		// quality options.
		m_BorderLine0.SetPos(new Vector2(949.5f, 1933.0f));
		// 境界線1を生成する.
		m_BorderLine1 = GameObjectFactory.CreateUISprite
			("common_img_hr", "BorderLine1", Vector2.zero, ZOrder + 1);
		m_BorderLine1.SetParent(m_Mask.GetSprite(), false);
		m_BorderLine1.SetBase(m_BasePos, BaseZ);
		LineSize.y = m_BorderLine1.GetSize().y;
		m_BorderLine1.Set9Slice(LineSize);
		m_BorderLine1.SetPos(new Vector2(949.5f, 2091.0f));
		//エフェクトタイトルを生成する.
		m_EffectCaption = new CConfigMiniCaption("エフェクト"
			, new Vector2(369.0f, 2274.0f), ZOrder + 1, m_BasePos, BaseZ
			, GameObjectFactory, m_Mask.GetSprite());
		// エフェクトテキストを生成する.
		m_EffectDescriptionText = GameObjectFactory.CreateTextSprite("EffectDescriptionText", Vector2.zero, ZOrder + 1, 30, new Vector2(768.0f, 40.0f));
		m_EffectDescriptionText.SetParent(m_Mask.GetSprite());
		m_EffectDescriptionText.SetBase(m_BasePos, BaseZ);
		m_EffectDescriptionText.SetColor(Color.black);
		m_EffectDescriptionText.SetPos(new Vector2(368.0f, 2344.0f));
		m_EffectDescriptionText.SetText("ライブ中の一部エフェクトの表示設定です", 0.0f, true);
		// エフェクトオンオフボタンを生成する.
		m_EffectOnOffButton = new CConfigOnOffButton
			(new Vector2(388.0f, 2393.0f), ZOrder + 2, m_BasePos, BaseZ, GameObjectFactory, m_Mask.GetSprite());
		// カットインタイトルを生成する.
		m_CutInCaption = new CConfigMiniCaption("カットイン"
			, new Vector2(369.0f, 2546.0f), ZOrder + 1, m_BasePos, BaseZ
			, GameObjectFactory, m_Mask.GetSprite());
		// カットインテキストを生成する.
		m_CutInDescriptionText = GameObjectFactory.CreateTextSprite("CutInDescriptionText", Vector2.zero, ZOrder + 1, 30, new Vector2(768.0f, 40.0f));
		m_CutInDescriptionText.SetParent(m_Mask.GetSprite());
		m_CutInDescriptionText.SetBase(m_BasePos, BaseZ);
		m_CutInDescriptionText.SetColor(Color.black);
		m_CutInDescriptionText.SetPos(new Vector2(368.0f, 2616.0f));
		m_CutInDescriptionText.SetText("スキル発動時のカットインの表示設定です", 0.0f, true);
		// カットインオンオフボタンを生成する.
		m_CutInOnOffButton = new CConfigOnOffButton
			( new Vector2(388.0f, 2665.0f), ZOrder + 1, m_BasePos, BaseZ, GameObjectFactory, m_Mask.GetSprite());
		// 入力エリアを生成する.
		m_InputRect = new CInputRect(MaskArea);
		//UI設定値を反映して各スライダーを動かす.
		//音量
		m_VolumeSliderList[0].SetVolume((SaveData.m_SoundVolume_LiveMusic + 5) / 10, 0, 10);		//BGM.
		m_VolumeSliderList[1].SetVolume((SaveData.m_SoundVolume_LiveTapSE + 5) / 10, 0, 10);		//TAP_SE.
		m_VolumeSliderList[2].SetVolume((SaveData.m_SoundVolume_LiveSE + 5) / 10, 0, 10);			//SE.
		m_VolumeSliderList[3].SetVolume((SaveData.m_SoundVolume_LiveVoice + 5) / 10, 0, 10);		//Voice.
		// Each slider is bound to the sound channel matching its label index. Reordering
		// SliderNameList without changing these lines would pair labels with the wrong channel.
		m_VolumeSliderList[0].SetSoundType(GameStatus.SoundType.BGM);
		m_VolumeSliderList[1].SetSoundType(GameStatus.SoundType.TAP_SE);
		m_VolumeSliderList[2].SetSoundType(GameStatus.SoundType.SE);
		m_VolumeSliderList[3].SetSoundType(GameStatus.SoundType.VOICE);

		//スピード
		m_SpeedSlider[0].value = SaveData.m_LiveSpeedEasy;		//EASY.
		m_SpeedSlider[1].value = SaveData.m_LiveSpeedNormal;		//NORMAL.
		m_SpeedSlider[2].value = SaveData.m_LiveSpeedHard;			//HARD.
		//TapTiming.
		m_TapTimingSlider.SetValue(SaveData.m_LiveAdjustment100f, -50.0f, 50.0f);
		//3Ｄラジオボタン
		m_3DRadioButtonGroup.SetState((SaveData.m_3dQualitySetting-1));
		// エフェクトのオン・オフを反映する.
		m_EffectOnOffButton.SetOn(SaveData.m_isEffect);
		// カットインのオン・オフを反映する.
		m_CutInOnOffButton.SetOn(SaveData.m_isCutin);

    }

    /// <summary>
    /// 破棄.
    /// </summary>
    public void Dispose()
	{
		//スピード
		if (m_SpeedCaption != null)
		{
			// Children are released roughly in reverse creation order, ending with the mask and
			// scroll bar after everything parented under the mask sprite. Each field is nulled, so
			// a second call does nothing.
			m_SpeedCaption.Dispose();
			m_SpeedCaption = null;
		}
		if (m_SpeedSlider != null)
		{
			m_SpeedSlider.Dispose();
			m_SpeedSlider = null;
		}
		// カットインのオンオフボタンを破棄する.
		if (m_CutInOnOffButton != null)
		{
			m_CutInOnOffButton.Dispose();
			m_CutInOnOffButton = null;
		}
		// カットインテキストを破棄する.
		if (m_CutInDescriptionText != null)
		{
			m_CutInDescriptionText.Dispose();
			m_CutInDescriptionText = null;
		}
		//カットインのタイトルを破棄する.
		if (m_CutInCaption != null)
		{
			m_CutInCaption.Dispose();
			m_CutInCaption = null;
		}
		// エフェクトオンオフボタンを破棄する.
		if (m_EffectOnOffButton != null)
		{
			m_EffectOnOffButton.Dispose();
			m_EffectOnOffButton = null;
		}
		// エフェクトテキストを破棄する.
		if (m_EffectDescriptionText != null)
		{
			m_EffectDescriptionText.Dispose();
			m_EffectDescriptionText = null;
		}
		// エフェクトのタイトルを破棄する.
		if (m_EffectCaption != null)
		{
			m_EffectCaption.Dispose();
			m_EffectCaption = null;
		}
		// 境界線1を破棄する.
		if (m_BorderLine1 != null)
		{
			m_BorderLine1.Dispose();
			m_BorderLine1 = null;
		}
		// 境界線0を破棄する.
		if (m_BorderLine0 != null)
		{
			m_BorderLine0.Dispose();
			m_BorderLine0 = null;
		}
		// ３Ｄ説明テキストを破棄する.
		if (m_3DDescriptionText2 != null)
		{
			m_3DDescriptionText2.Dispose();
			m_3DDescriptionText2 = null;
		}
		if (m_3DDescriptionText1 != null)
		{
			m_3DDescriptionText1.Dispose();
			m_3DDescriptionText1 = null;
		}
		if (m_3DDescriptionText0 != null)
		{
			m_3DDescriptionText0.Dispose();
			m_3DDescriptionText0 = null;
		}
		// ３Dラジオボタングループを破棄する.
		if (m_3DRadioButtonGroup != null)
		{
			m_3DRadioButtonGroup.Dispose();
			m_3DRadioButtonGroup = null;
		}
		// ３D品質タイトルを破棄する.
		if (m_3DCaption != null)
		{
			m_3DCaption.Dispose();
			m_3DCaption = null;
		}
        // 演出タイトルを破棄する.
        if (m_ProductionCaption != null)
        {
            m_ProductionCaption.Dispose();
            m_ProductionCaption = null;
        }
        // 0に戻すボタンを破棄する.
        if (m_ZeroButton != null)
        {
			m_ZeroButton.Dispose();
            m_ZeroButton = null;
        }
        // 調整ボタンを破棄する.
        if (m_AdjustButton != null)
        {
            m_AdjustButton.Dispose();
            m_AdjustButton = null;
        }
        // タップタイミング調整スライダーを破棄する.
        if (m_TapTimingSlider != null)
        {
            m_TapTimingSlider.Dispose();
            m_TapTimingSlider = null;
        }
        // タップタイミング調整タイトルを破棄する.
        if (m_TapTimingCaption != null)
        {
            m_TapTimingCaption.Dispose();
            m_TapTimingCaption = null;
        }
        // 音量テキストを破棄する.
        if (m_CautionText != null)
        {
            m_CautionText.Dispose();
            m_CautionText = null;
        }
        // 音量スライダーリストを破棄する.
        if (m_VolumeSliderList != null)
        {
            m_VolumeSliderList.Dispose();
            m_VolumeSliderList = null;
        }
        // 音量タイトルを破棄する.
        if (m_VolumeCaption != null)
        {
            m_VolumeCaption.Dispose();
            m_VolumeCaption = null;
        }
        // マスクを破棄する.
        if (m_Mask != null)
        {
            m_Mask.Dispose();
            m_Mask = null;
        }
        // スクロールバーを破棄する.
        if (m_ScrollBar != null)
        {
            m_ScrollBar.Dispose();
            m_ScrollBar = null;
        }
    }

    /// <summary>
    /// アクティブを制御する.
    /// </summary>
    public void ActiveControl(bool Active)
	{
		//スピード
		m_SpeedCaption.ActiveControl(Active);
		// There are no null checks here, so this method, like ColliderControl, UpdatePos, SetShow
		// and CheckInput, must not be called after Dispose has nulled the fields.
		m_SpeedSlider.ActiveControl(Active);
		m_ScrollBar.ActiveControl(Active);
        m_Mask.ActiveControl(Active);
        m_VolumeCaption.ActiveControl(Active);
        m_VolumeSliderList.ActiveControl(Active);
        m_CautionText.ActiveControl(Active);
        m_TapTimingCaption.ActiveControl(Active);
        m_TapTimingSlider.ActiveControl(Active);
        m_AdjustButton.ActiveControl(Active);
        m_ZeroButton.ActiveControl(Active);
        m_ProductionCaption.ActiveControl(Active);
		m_3DCaption.ActiveControl(Active);
		m_3DRadioButtonGroup.ActiveControl(Active);
		m_3DDescriptionText0.ActiveControl(Active);
		m_3DDescriptionText1.ActiveControl(Active);
		m_3DDescriptionText2.ActiveControl(Active);
		m_BorderLine0.ActiveControl(Active);
		m_BorderLine1.ActiveControl(Active);
		m_EffectCaption.ActiveControl(Active);
		m_EffectDescriptionText.ActiveControl(Active);
		m_EffectOnOffButton.ActiveControl(Active);
		m_CutInCaption.ActiveControl(Active);
		m_CutInDescriptionText.ActiveControl(Active);
		m_CutInOnOffButton.ActiveControl(Active);
    }

    /// <summary>
    /// コライダーを制御する.
    /// </summary>
    public void ColliderControl(bool Collider)
	{
		// Only the mask and the interactive controls get collider control; captions, description
		// texts, border lines and the scroll bar are not touched.
		m_Mask.ColliderControl(Collider);
        m_VolumeSliderList.ColliderControl(Collider);
        m_TapTimingSlider.ColliderControl(Collider);
        m_AdjustButton.ColliderControl(Collider);
        m_ZeroButton.ColliderControl(Collider);
		m_3DRadioButtonGroup.ColliderControl(Collider);
		m_EffectOnOffButton.ColliderControl(Collider);
		m_CutInOnOffButton.ColliderControl(Collider);
		//スピード
		m_SpeedSlider.ColliderControl(Collider);
    }

    /// <summary>
    /// 入力を確認する.
    /// </summary>
    public void CheckInput(CInputState InputState)
	{
        // スライダー操作中はスクロールしない.
        if ((m_VolumeSliderList.IsSliding())
            || m_TapTimingSlider.IsSliding()
			|| m_SpeedSlider.IsSliding())
        {
            // While any slider is being dragged, all three keep receiving input and the swipe area
            // is cleared. This stops a drag that started on a slider from turning into a page
            // scroll.
            m_VolumeSliderList.CheckInput(InputState, true);
			m_TapTimingSlider.CheckInput(InputState, true);
			m_SpeedSlider.CheckInput(InputState, true);
			// 入力状態を解除する.
			m_InputRect.Clear();
        }
		else
		{
			// 入力エリアの状態を調べる.
			m_InputRect.Check(InputState);
			// スクロール中の場合.
			if (m_InputRect.IsSwiping())
			{
				// Yスワイプ差分を取得する.
				float SwipeY = m_InputRect.GetSwipeDistance().y;
				// スクロール値を追加する.
				AddScrollY(SwipeY);
				// 座標を更新する.
				UpdatePos();
				// スライダーの入力状態を解除する.
				m_VolumeSliderList.ClearInput();
				// Once a swipe is recognised, the sliders' pending input is cleared so the same
				// touch does not also move a slider.
				m_TapTimingSlider.ClearInput();
				m_SpeedSlider.ClearInput();
			}
			// スクロール中でない場合.
			else
			{
				// 音量スライダーリストを入力する.
				m_VolumeSliderList.CheckInput(InputState, true);
				// タップタイミング調整スライダーを入力する.
				m_TapTimingSlider.CheckInput(InputState, true);
				//スピードスライダーを入力する.
				m_SpeedSlider.CheckInput(InputState, true);
			}
		}

		// 調整ボタンを入力する.
		m_AdjustButton.CheckInput(InputState, true);
		// 0に戻すボタンを入力する.
		m_ZeroButton.CheckInput(InputState, true);
		// The buttons, radio group and toggles are checked after the scroll/slide decision
		// whichever branch ran. A reset tap sets the tap-timing slider to 0 at once, but SaveData
		// changes only when Save is called.
		if (m_ZeroButton.IsTapped())
		{
			// Plays the common button sound before resetting the value.
			GameData.inst.m_systemSoundList.getID(GameStatus.SystemSoundID.SE_Main_Button).play(false);
			m_TapTimingSlider.SetValue(0.0f);
		}
		//3Ｄラジオボタングループを入力する.
		m_3DRadioButtonGroup.Update(InputState, true);
		// エフェクトを入力する.
		m_EffectOnOffButton.CheckInput(InputState, true);
		// カットインを入力する.
		m_CutInOnOffButton.CheckInput(InputState, true);
    }

    /// <summary>
    /// 調整ボタンがタップされたか.
    /// </summary>
    public bool IsTappedAdjustButton()
    {
        // This reads the result of the m_AdjustButton.CheckInput call made in CheckInput, so the
        // caller should check it after CheckInput in the same frame.
        return m_AdjustButton.IsTapped();
    }

    /// <summary>
    /// 座標を更新する.
    /// </summary>
    public void UpdatePos()
    {
        // Each child recomputes its on-screen position from its base. This is needed after
        // AddScrollY changes m_BasePos, and when the owning window moves.
        m_ScrollBar.UpdatePos();
        m_Mask.UpdatePos();
        m_VolumeCaption.UpdatePos();
        m_VolumeSliderList.UpdatePos();
        m_CautionText.UpdatePos();
        m_TapTimingCaption.UpdatePos();
        m_TapTimingSlider.UpdatePos();
        m_AdjustButton.UpdatePos();
        m_ZeroButton.UpdatePos();
        m_ProductionCaption.UpdatePos();
		m_3DCaption.UpdatePos();
		m_3DRadioButtonGroup.UpdatePos();
		m_3DDescriptionText0.UpdatePos();
		m_3DDescriptionText1.UpdatePos();
		m_3DDescriptionText2.UpdatePos();
		m_BorderLine0.UpdatePos();
		m_BorderLine1.UpdatePos();
		m_EffectCaption.UpdatePos();
		m_EffectDescriptionText.UpdatePos();
		m_EffectOnOffButton.UpdatePos();
		m_CutInCaption.UpdatePos();
		m_CutInDescriptionText.UpdatePos();
		m_CutInOnOffButton.UpdatePos();
		//スピード
		m_SpeedCaption.UpdatePos();
		m_SpeedSlider.UpdatePos();
    }

    /// <summary>
    /// 表示を設定する.
    /// </summary>
    public void SetShow(bool Show)
    {
        // Shows or hides every sprite. The swipe area m_InputRect is not affected by this call.
        m_ScrollBar.SetShow(Show);
        m_Mask.SetShow(Show);
        m_VolumeCaption.SetShow(Show);
        m_VolumeSliderList.SetShow(Show);
        m_CautionText.SetShow(Show);
        m_TapTimingCaption.SetShow(Show);
        m_TapTimingSlider.SetShow(Show);
        m_AdjustButton.SetShow(Show);
        m_ZeroButton.SetShow(Show);
        m_ProductionCaption.SetShow(Show);
		m_3DCaption.SetShow(Show);
		m_3DRadioButtonGroup.SetShow(Show);
		m_3DDescriptionText0.SetShow(Show);
		m_3DDescriptionText1.SetShow(Show);
		m_3DDescriptionText2.SetShow(Show);

		m_BorderLine0.SetShow(Show);
		m_BorderLine1.SetShow(Show);
		m_EffectCaption.SetShow(Show);
		m_EffectDescriptionText.SetShow(Show);
		m_EffectOnOffButton.SetShow(Show);
		m_CutInCaption.SetShow(Show);
		m_CutInDescriptionText.SetShow(Show);
		m_CutInOnOffButton.SetShow(Show);
		//スピード
		m_SpeedCaption.SetShow(Show);
		m_SpeedSlider.SetShow(Show);
    }

    /// <summary>
    /// UI設定を保存する.
    /// </summary>
    public void Save()
    {
        // This inverts the constructor's mapping: slider step 7 is stored as 70.
        SaveData.m_SoundVolume_LiveMusic = m_VolumeSliderList[0].GetVolume() * 10;		//BGM保存.
        SaveData.m_SoundVolume_LiveTapSE = m_VolumeSliderList[1].GetVolume() * 10;		//TAP_SE保存.
        SaveData.m_SoundVolume_LiveSE = m_VolumeSliderList[2].GetVolume() * 10;		//SE保存.
        SaveData.m_SoundVolume_LiveVoice = m_VolumeSliderList[3].GetVolume() * 10;	//Voice保存.
        SaveData.m_LiveAdjustment100f = m_TapTimingSlider.GetValue();
        // The + 1 undoes the - 1 applied when the radio group was loaded.
        SaveData.m_3dQualitySetting = m_3DRadioButtonGroup.GetState()+1;
		SaveData.m_isEffect = m_EffectOnOffButton.IsOn();
		SaveData.m_isCutin = m_CutInOnOffButton.IsOn();
		//スピード保存.
		SaveData.m_LiveSpeedEasy = m_SpeedSlider[0].value;	//EASY保存.
		SaveData.m_LiveSpeedNormal = m_SpeedSlider[1].value;	//NORMAL保存.
		SaveData.m_LiveSpeedHard = m_SpeedSlider[2].value;	//HARD保存.
    }
   

	/// <summary>
	/// スクロール値を追加する.
	/// </summary>
	private void AddScrollY(float ScrollY)
    {
        // The swipe delta is added to the content base and the result is clamped to [-1950, 0],
        // where 0 is the starting position and -1950 the furthest scroll. For example, base -1900
        // with swipe -100 gives -2000, clamped to -1950.
        Vector2 NewBasePos = m_BasePos.Get() + new Vector2(0.0f, ScrollY);
        NewBasePos.y = Mathf.Clamp(NewBasePos.y, -1950.0f, 0.0f);
        m_BasePos.Set(NewBasePos);
        // The scroll bar's rate is the fraction of the range scrolled: -975 / -1950 gives 0.5, and
        // the clamped -1950 gives 1.
        m_ScrollBar.SetBoxPosByRate(NewBasePos.y / -1950.0f);
    }
}
