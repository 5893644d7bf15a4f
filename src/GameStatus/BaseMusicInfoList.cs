/*
 * Keeps per-song chart data: the note file, note frame, team and attribute rates, and settings for
 * each difficulty. Each BaseMusicInfo keeps its source row so that m_res can look the song
 * resource up in GameData.inst by resinfo id on every read. GetUnitRate reads that resource's team
 * id to decide which slot gets the team bonus.
 */
namespace GameStatus
{
	public class BaseMusicInfoList : StatusBase<BaseMusicInfoList.BaseMusicInfo, GameDataStruct.BaseMusicInfo>
	{
		public BaseMusicInfoList() : base(null){}
		
		public BaseMusicInfo getInfo(uint id)
		{
			foreach(BaseMusicInfo info in m_list){
				if(info.m_id == id) return info;
			}
			return null;
		}

		public class BaseMusicInfo
		{
			public readonly uint m_id;
			public readonly string m_file_note;
			public readonly int m_noteFrame;
			public readonly float m_team_rate;
			public readonly int[] m_attrRate;
			/// <summary>
			/// Five slots so difficulties 1 to 4 index directly; slot 0 is never filled and stays
			/// null.
			/// </summary>
			public readonly Mode[] m_mode = new Mode[5];
			private GameDataStruct.BaseMusicInfo m_info;		
			public BaseMusicInfo(GameDataStruct.BaseMusicInfo info)
			{
				m_info = info;
				m_id = info.id;
				m_file_note = info.file_name_note;
				m_noteFrame = info.note_frame;
				// Stored as a fraction: a team_rate of 150 becomes 1.5f.
				m_team_rate = info.team_rate/100.0f;
				// Four slots indexed by CardAttr; only Smile, Tricky and Cool are filled, so any
				// remaining slot stays 0.
				m_attrRate = new int[4];
				m_attrRate[(int)CardAttr.attr1] = info.attr1;
				m_attrRate[(int)CardAttr.attr2] = info.attr2;
				m_attrRate[(int)CardAttr.attr3] = info.attr3;
				
				m_mode[1] = new Mode(info.level1,info.use_item_id1,info.use_num1,info.score_1c,info.score_1b,info.score_1a,info.score_1s,info.combo_1c,info.combo_1b,info.combo_1a,info.combo_1s);
				m_mode[2] = new Mode(info.level2,info.use_item_id2,info.use_num2,info.score_2c,info.score_2b,info.score_2a,info.score_2s,info.combo_2c,info.combo_2b,info.combo_2a,info.combo_2s);
				m_mode[3] = new Mode(info.level3,info.use_item_id3,info.use_num3,info.score_3c,info.score_3b,info.score_3a,info.score_3s,info.combo_3c,info.combo_3b,info.combo_3a,info.combo_3s);
				m_mode[4] = new Mode(info.level4,info.use_item_id4,info.use_num4,info.score_4c,info.score_4b,info.score_4a,info.score_4s,info.combo_4c,info.combo_4b,info.combo_4a,info.combo_4s);
			}
			/// <summary>
			/// Returns a new array with each attribute rate divided by 100, so an attr1 of 120
			/// gives 1.2f in that attribute's slot, and any unfilled slot gives 0.
			/// </summary>
			public float[] GetAttrRate(){
				float[] unit_rate = new float[m_attrRate.Length];
				for(int i=0;i<unit_rate.Length;i++){
					unit_rate[i] = (float)m_attrRate[i]/100.0f;
				}
				return unit_rate;
			}
			
			public float[] GetUnitRate()
			{
				float[] unit_rate = new float[4];
				unit_rate[0] = 0;
				// Only the slot equal to the resource's team id gets m_team_rate; a team id of 2
				// with team_rate 150 gives {0, 0, 1.5, 0}. m_res must resolve here, since its team
				// id is read directly.
				unit_rate[1] = m_res.m_teamID == 1? m_team_rate : 0;
				unit_rate[2] = m_res.m_teamID == 2? m_team_rate : 0;
				unit_rate[3] = m_res.m_teamID == 3? m_team_rate : 0;
				return unit_rate;
			}
			public BaseMusicResInfoList.BaseMusicResInfo m_res{
				get{return GameData.inst.m_baseMusicResInfoList.getInfo(m_info.music_resinfo_id);}
			}
			public class Mode
			{
				public readonly int m_lv;//難易度
				public readonly int m_useItemID;//アイテム使用ID
				public readonly int m_useItemNum;//アイテム使用数
				public readonly int[] m_rankScore = new int[(int)MusicRank.Max]; 
				public readonly int[] m_rankCombo = new int[(int)MusicRank.Max];
				public Mode(int lv, int useItemID, int useNum, int scC, int scB, int scA, int scS, int cbC, int cbB, int cbA, int cbS)
				{
					m_lv = lv;
					m_useItemID = useItemID;
					m_useItemNum = useNum;
					// UNKNOWN gets -1 and NG gets 0 in both threshold arrays, so only C through S
					// come from the data row.
					m_rankScore[(int)MusicRank.UNKNOWN] = -1;
					m_rankScore[(int)MusicRank.NG] = 0;
					m_rankScore[(int)MusicRank.C] = scC;
					m_rankScore[(int)MusicRank.B] = scB;
					m_rankScore[(int)MusicRank.A] = scA;
					m_rankScore[(int)MusicRank.S] = scS;
					
					m_rankCombo[(int)MusicRank.UNKNOWN] = -1;
					m_rankCombo[(int)MusicRank.NG] = 0;
					m_rankCombo[(int)MusicRank.C] = cbC;
					m_rankCombo[(int)MusicRank.B] = cbB;
					m_rankCombo[(int)MusicRank.A] = cbA;
					m_rankCombo[(int)MusicRank.S] = cbS;
				}
			};
		}

	}
}
