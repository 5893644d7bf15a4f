/*
 * Holds the live scene's sounds in static fields: judgement taps, system effects, voices of the
 * unit's idols, and the background music. Init creates players only for sound types whose saved
 * volume is non-zero, and creates voices only outside tutorial and appreciation play when cards
 * are given. A group left null makes its Play methods do nothing. Tap and system sounds are
 * created paused and disabled, started by Play plus Resume, and paused again by Update once they
 * end. Dispose releases everything and nulls the fields, so Init can run again.
 */
using GameStatus;
using UnityEngine;

namespace Live {
    public class SoundControl {
        public SoundControl() {
        }

        /// <summary>
        /// Values are indices into m_seIdList and must follow its order.
        /// </summary>
        public enum LiveSE {
            Stop = 0,
            CountDown = 1,
            Cancel = 2,
						LiveFailure = 3,
        }

        /// <summary>
        /// Values are indices into m_mainVoice: praise voices at 0, failure voices at 1, the retire
        /// voice at 2.
        /// </summary>
        public enum MainVoiceType {
            Combo = 0,
            ComboEnd = 1,
            Retire = 2,
        }

        /// <summary>
        /// Position of SE_Wait in m_tapSeIdList.
        /// </summary>
        private const int WAIT_INDEX = 3;

        private static readonly SystemSoundID[] m_seIdList = new SystemSoundID[] {
            SystemSoundID.SE_Stop,
            SystemSoundID.SE_Count_Down,
            SystemSoundID.SE_Back,
						SystemSoundID.SE_Live_Failure,
        };

        /// <summary>
        /// PlayTapSe indexes this list by the Evaluation value, so the order must follow that enum.
        /// </summary>
        private static readonly SystemSoundID[] m_tapSeIdList = new SystemSoundID[] {
            SystemSoundID.SE_Perfect,
            SystemSoundID.SE_Good,
            SystemSoundID.SE_Bad,
            SystemSoundID.SE_Wait
        };
        private static SystemSound[] m_tapSe;
        //声は二種類
        private static SystemSound[][] m_mainVoice;
        //スキルの発動のボイス
        private struct VoiceSound{
			public uint cardID;
			public SystemSound[] voice;
			public VoiceSound(uint cardID, SystemSound[] voice)
			{
				this.cardID = cardID;
				this.voice = voice;
			}
		}
        private static VoiceSound[] m_skillVoices;

        private static SystemSound[] m_se;
        private static SystemSound m_bgm;

        /**
		 * ライブシーン中に使用する音を初期化・登録
		 */

        /* 初期化処理 */

        public static void Init(GameStatus.UserUnitList.UserUnit.unitcard cards = null) {
            SystemSoundManager inst = SystemSoundManager.GetInstance();

            // Tap sounds are never created in appreciation mode.
            if (SaveData.GetSoundVolume(SoundType.TAP_SE, true) != 0 && LiveCommon.livePlayMode != PlayMode.Appreciation) {
                m_tapSe = new SystemSound[m_tapSeIdList.Length];
                for (int i = 0; i < m_tapSe.Length; i++) {
                    m_tapSe[i] = inst.CreatePlayer(m_tapSeIdList[i], AssetPath.Type.SystemSound, true);
                    m_tapSe[i].Pause();
                    m_tapSe[i].enabled = false;
                }
            }

            if (SaveData.GetSoundVolume(SoundType.SE, true) != 0) {
                m_se = new SystemSound[m_seIdList.Length];
                for (int i = 0; i < m_se.Length; i++) {
                    m_se[i] = inst.CreatePlayer(m_seIdList[i], AssetPath.Type.SystemSound, true);

                    m_se[i].Pause();
                    m_se[i].enabled = false;
                }
            }

            /* 声適用 */
            if (LiveCommon.livePlayMode != PlayMode.Tutorial && LiveCommon.livePlayMode != PlayMode.Appreciation && cards != null && SaveData.GetSoundVolume(SoundType.VOICE, true) != 0) {
                // One slot per MainVoiceType, three in all.
                m_mainVoice = new SystemSound[System.Enum.GetValues(typeof(MainVoiceType)).Length][];
                SystemSoundType[] type = new SystemSoundType[2] {
                    SystemSoundType.LivePraise,
                    SystemSoundType.LiveFailure
                };
                BaseSystemSoundList list = GameData.inst.m_systemSoundList;
                // Praise, failure and retire voices all come from the first card's idol.
                uint mainIdolId = cards[0].getIdolID();
                for (int i = 0; i < type.Length; i++) {
                    BaseSystemSound[] scenes = list.getScenes(mainIdolId, type[i]);
                    // A type with no scenes leaves its slot null, which PlayMainVoice and Dispose
                    // skip.
                    if (scenes == null) {
                        continue;
                    }
                    SystemSound[] sounds = new SystemSound[scenes.Length];
                    for (int j = 0; j < scenes.Length; j++) {
                        sounds[j] = SystemSound.Create(scenes[j], true, AssetPath.Type.SystemSound);
                        sounds[j].SetName(type[i].ToString());
                        inst.SetOnDispose(sounds[j]);
                        sounds[j].SetParent(inst.parent);
                        sounds[j].enabled = false;
                    }
                    m_mainVoice[i] = sounds;
                }
                BaseSystemSound scene = list.getScene(mainIdolId, SystemSoundType.Retire);
                SystemSound retireVoice = SystemSound.Create(scene, true, AssetPath.Type.SystemSound);
                retireVoice.SetName("RetireVoice");
                retireVoice.SetParent(inst.parent);
                m_mainVoice[2] = new SystemSound[1];
                m_mainVoice[2][0] = retireVoice;

                // One entry per card. A card whose idol has no LiveGood scenes keeps the default
                // entry, with card id 0 and no sounds.
                m_skillVoices = new VoiceSound[cards.Length];
                for (int i = 0; i < cards.Length; i++) {
                    //cardsのアイドルと、PASSIVE(現状good)が一致する声
                    uint idol_id = cards[i].getIdolID();
                    BaseSystemSound[] scenes = list.getScenes(idol_id, SystemSoundType.LiveGood);
                    if (scenes == null)
                    {
                        continue;
                    }
                    SystemSound[] system_sounds = new SystemSound[scenes.Length];
					for(int j = 0 ; j < scenes.Length ; j ++)
					{
                        system_sounds[j] = SystemSound.Create(scenes[j], true, AssetPath.Type.SystemSound);
                        inst.SetOnDispose(system_sounds[j]);
                        system_sounds[j].SetParent(inst.parent);
                        system_sounds[j].enabled = false;
                    }
					m_skillVoices[i] = new VoiceSound(cards[i].m_cardId, system_sounds);
                }
            }
        }

        /* ノーツ判定音 */
        public static void PlayTapSe(Evaluation eva) {
            PlayTapSE((int)eva);
        }
        private static void PlayTapSE(int ch) {
            if (m_tapSe != null) {
                // ch must be within the four tap sounds.
                m_tapSe[ch].Play(null);
                m_tapSe[ch].Resume();
            }
        }

        /* 終了チェック */
        public static void Update() {
            if (m_tapSe == null) {
                return;
            }
            for (int i = 0; i < m_tapSe.Length; i++) {
                // Players that have ended, stopped or failed are paused, the state Init leaves
                // them in.
                if (m_tapSe[i].IsError() || m_tapSe[i].IsPlayEnd() || m_tapSe[i].IsStop()) {
                    m_tapSe[i].Pause();
                }
            }
        }

        /* タイムモード時の再生用 */
        public static void PlayWwaitSE() {
            // Plays the wait sound, index 3 of the tap list.
            PlayTapSE(WAIT_INDEX);
        }

        /* 破棄 */
        public static void Dispose() {
            if (m_tapSe != null) {
                for (int i = 0; i < m_tapSe.Length; i++) {
                    m_tapSe[i].Dispose();
                    m_tapSe[i] = null;
                }
                m_tapSe = null;
            }
            if (m_se != null) {
                for (int i = 0; i < m_se.Length; i++) {
                    m_se[i].Dispose();
                    m_se[i] = null;
                }
                m_se = null;
            }
            if (m_mainVoice != null) {
                foreach (SystemSound[] voice in m_mainVoice) {
                    if (voice == null) {
                        continue;
                    }
                    foreach (SystemSound sound in voice) {
                        sound.Dispose();
                    }
                }
                m_mainVoice = null;
            }
            if (m_skillVoices != null)
            {
				foreach (VoiceSound voice in m_skillVoices)
                {
					if (voice.voice == null)
					{
						continue;
					}
					foreach(SystemSound sound in voice.voice)
					{
                    	sound.Dispose();
					}
                }
                m_skillVoices = null;
            }
            if (m_bgm != null) {
                m_bgm.Dispose();
                m_bgm = null;
            }
        }

        /**
		 * 声の再生
		 */
        /* メインの声と応援の声は抽選でどれかを再生(試験的実装) */
        public static void PlayMainVoice(MainVoiceType type) {
            if (m_mainVoice != null) {
                SystemSound[] voice = m_mainVoice[(int)type];
                if (voice != null) {
                    // Plays a random clip of the group; with ints, Random.Range excludes the upper
                    // bound, so every index is valid.
                    SystemSound sound = voice[Random.Range(0, voice.Length)];
                    sound.Play(null);
                }
            }
        }

        public static bool IsRetireVoiceEnd() {
            // Returns true when no retire voice was loaded, so a caller waiting for it goes on at
            // once.
            if (m_mainVoice == null || m_mainVoice[2] == null) {
                return true;
            }
            return m_mainVoice[2][0].IsPlayEnd();
        }

        public static void PlaySkillVoice(uint cardID)
        {
            if (m_skillVoices != null)
            {
				for(int i = 0 ; i < m_skillVoices.Length ; ++i)
				{
					VoiceSound vs = m_skillVoices[i];
					// Stops at the first entry with this card id, even one without sounds.
					if(vs.cardID.Equals(cardID))
					{
						SystemSound[] sounds = vs.voice;

                    	if (sounds != null && sounds.Length != 0)
                    	{
                        	int num = Random.Range(0, (int)(sounds.Length));
                        	sounds[num].Play(null);
                    	}
						break;
					}
				}
            }
        }

        /**
		 * SE(システムSE)
		 */
        public static void PlaySE(LiveSE se) {
            int index = (int)se;
            if (m_se != null) {
                m_se[index].Play(null);
                m_se[index].Resume();
            }
        }

        /**
		 * BGM
		 */
        public static void CreateBGM(GameStatus.SystemSoundID systemSoundID) {
            // Must run before the other BGM members, which use m_bgm without a null check. Looping
            // is off, so the end of the track can be detected by IsBgmPlayEnd.
            m_bgm = SystemSound.Create(systemSoundID, true, AssetPath.Type.SystemSound);
            m_bgm.SetLoop(false);
        }

        public static void PlayBgm() {
            m_bgm.Play(null);
        }

        public static bool IsBgmPlayEnd {
            get { return m_bgm.IsPlayEnd(); }
        }

        public static double bgmTime {
            // Converts milliseconds to seconds: 12345 gives 12.345.
            get { return (double)((double)m_bgm.getMillisecond() / 1000f); }
        }

        public static void FadeOutBgm(float time) {
            m_bgm.FadeOut(time);
        }

        public static void PauseBGM(bool isPause) {
            if (isPause) {
                m_bgm.Pause();
            }else {
                m_bgm.Resume();
            }
        }
    }
}
