/*
 * Builds a chart's note array, either straight from a .bin file or by parsing BMS-style text. Text
 * loading takes the base tempo from #BPM and splits each "#BBBCC:" data line into two-character
 * slots. It gathers channel 3 tempo changes and times each nonzero base-36 slot as a note through
 * setNote. RhythmInit then pairs long-note ends and links notes that share a time.
 */
using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

namespace Live
{
	/// <summary>
	/// BMSE譜面整形
	/// </summary>
	public class BMSE {
	
		/// <summary>
		/// A tempo change at a fractional bar; CompareTo orders by bar, so List.Sort gives chart
		/// order.
		/// </summary>
		public class bpmset:System.IComparable
		{
			public double m_bar;
			public int m_bpm = 120;
			public bpmset(int bpm,double bar) {
				m_bpm = bpm;
				m_bar = bar;
			}
			public int CompareTo(object obj) {				
				bpmset m = (bpmset)obj;
				if (m_bar < m.m_bar) return -1;
				if (m_bar > m.m_bar) return 1;
				return 0;
			}								
		}
	
		/// <summary>
		/// Slot idx of max equal slots as a fractional bar: bar 2, slot 3 of 8 gives 2.375.
		/// </summary>
		public static double getBar(int bar,int idx,int max) {
			if (max < 0) max = 1;
			double res = (double)bar;
			res += (double)idx/(double)max;
			return res;
		}
		/// <summary>
		/// Converts a bar position to seconds at four beats per bar, so a bar lasts 240/bpm
		/// seconds. Spans between changes at or before the target are summed, then the remainder at
		/// the last tempo is added, so bpmlist must be sorted. With 120 at bar 0 and 60 at bar 1,
		/// bar 1.5 gives 2 + 2 = 4.
		/// </summary>
		public static double getTime(bpmset [] bpmlist,double bar) {
		
			double time = 0;
		
			double prev_bpm = 120;
			double prev_bar = 0;
			for(int j=0;j<bpmlist.Length;j++) {
				if (bpmlist[j].m_bar > bar)				continue;
				
				double t = bpmlist[j].m_bar - prev_bar;
				time += (240.0 * t) / prev_bpm;
			
				prev_bar = bpmlist[j].m_bar;
				prev_bpm = bpmlist[j].m_bpm;
			}
			bar -= prev_bar;
			time += (240.0 * bar)/prev_bpm;
		
			return time;
		}
	
		/// <summary>
		/// A data line: a three-digit bar, a two-digit channel read as decimal, and the payload cut
		/// into two-character slots.
		/// </summary>
		public class MainDataLineCheck {
		
			public int bar;
			public int ch;
			public List<string> key = new List<string>();
		
			public MainDataLineCheck() {

			}
			/// <summary>
			/// Returns null for empty lines, lines under seven characters, lines without '#' first
			/// and ':' at index 6 (so #BPM headers), and empty payloads. "#00211:0A00" yields bar
			/// 2, channel 11 and slots "0A","00". A parse exception is only logged, and the object
			/// comes back with whatever was set before it.
			/// </summary>
			public static MainDataLineCheck Create(string line) {
				MainDataLineCheck data = new MainDataLineCheck();
				try {
					if (string.IsNullOrEmpty (line))	return null;
					line = line.TrimEnd ('\r', '\n');
					line = line.TrimStart('\r','\n');
					line = line.Trim();
					if (line.Length < 7)				return null;				
					if (line[0] != '#')					return null;
					if (line[6] != ':') 				return null;
					
					data.bar = int.Parse(line.Substring(1, 3));
					data.ch	 = int.Parse(line.Substring(4, 2));
					string endField = line.Substring(7);
				
					if (string.IsNullOrEmpty (endField))	return null;
					if((endField.Length%2)==1)			throw new System.Exception("フォーマット不明");
				
					for(int j=0;j<endField.Length/2;j++) {
						string keys = endField.Substring(j*2,2);
						if (string.IsNullOrEmpty (keys))	throw new System.Exception("フォーマット不明");
						data.key.Add(keys);				
					}
					
				}catch(System.Exception ex) {
					Debug.Log ("BMSE 解析エラー:" + ex.Message);
				}
				return data;
			}
			/// <summary>
			/// Reads slot idx as case-insensitive hex, so "b4" gives 180; a bad character or index
			/// gives -1.
			/// </summary>
			public int get16key(int idx) {
				try {
					string keys = key[idx].ToLower(); 
			
					int j = 0;
					int n = 0;
					for(j=0;j<keys.Length;j++) {					
						n<<=4;								
						char c = keys[j];
						if((c>='0')&&(c<='9')) {
							n += c-'0';
						}else if((c>='a')&&(c<='f')) {
							n+=c-'a'+10;
						}
						else {
							throw new System.Exception("BMSE Error is not 16進数");	
						}
					}
					return n;
				} catch (System.Exception) {

					return -1;
				}
				
			}
			/// <summary>
			/// Same as get16key but in base 36: "0A" gives 10, "ZZ" gives 1295, and "00" gives 0,
			/// which callers treat as an empty slot.
			/// </summary>
			public int get36key (int idx)
			{ 
				try {
					string keys = key [idx].ToLower ();
	 
					int j = 0;
					int n = 0;
					for (j = 0; j < keys.Length; j++) {					
						n *= 36;								
						char c = keys [j];
						if ((c >= '0') && (c <= '9')) {
							n += c - '0';
						} else if ((c >= 'a') && (c <= 'z')) {
							n += c - 'a' + 10;
						} else {
							throw new System.Exception ("BMSE Error is not 36進数");	
						}
					}
					return n;
				} catch (System.Exception) {

					return -1;
				}
		
			}
		
		
		}// class
	
		/// <summary>
		/// BPM_CHを読み取って(bpm CH set)を取得する
		/// </summary>
		/// <param name='bpmlist'> bpm CH setデータの配列</param>
		/// <param name='list'> 楽曲データBMSEを1行づつ読み取った全体 </param>
		public static void addBpmCh(ref List<bpmset> bpmlist,List<MainDataLineCheck> list) {
		
			// Channel 3 holds tempo changes written as hex per slot; a "00" slot is skipped.
			foreach(MainDataLineCheck line in list) {
				if (line.ch != 3)					continue;			
				for(int i=0;i<line.key.Count;i++) {
					int bpm = line.get16key(i);
					if (bpm <= 0) 					continue;
					bpmlist.Add(new bpmset(bpm,getBar(line.bar,i,line.key.Count)));
				}
			}
		}
		
		public static RhythmData [] load(string file) {
			
			string bmsePath = AssetBundleUtil.getLocalResourcePath (file);
			if (!File.Exists(bmsePath)) {
				return null;
			}
			// The check is case-sensitive; a binary file skips parsing and RhythmInit, so its
			// stored indices and links are used as read.
			if(System.IO.Path.GetExtension(bmsePath) == ".bin")
			{
				return ReadBinary(bmsePath);
			}
			string BmseAllLine = System.IO.File.ReadAllText(bmsePath);
			char [] split = { '\n'};
			string[] line = BmseAllLine.Split (split);

			List<RhythmData> datalist = new List<RhythmData>();
			
			int BPM = 120;
			foreach(string str in line) {
				if(str.StartsWith("#BPM"))
				{
					// #BPM xxx
					BPM = int.Parse(str.Substring(4));
				}
			}

			List<bpmset> bpmList = new List<bpmset>();
			// This entry at bar 0 replaces getTime's built-in starting tempo of 120 with the
			// file's tempo.
			bpmList.Add(new bpmset(BPM,0));
			// データチェック
			List<MainDataLineCheck> checkedFileLine = new List<MainDataLineCheck>();
			foreach(string str in line) {
				MainDataLineCheck it=MainDataLineCheck.Create(str);				
				if(it != null) {
					checkedFileLine.Add(it);				
				}
			}
			addBpmCh(ref bpmList,checkedFileLine);
			bpmList.Sort();
			foreach(MainDataLineCheck it in checkedFileLine) {				
				for(int i=0;i<it.key.Count;i++) {
					// Every channel is read in base 36, tempo lines included; setNote drops
					// channels that have no lane.
					int note = it.get36key(i);
					if (note <= 0)						continue;					
					RhythmData rdata = setNote(bpmList.ToArray(),getBar(it.bar,i,it.key.Count),it.ch,note);					
					if (rdata != null)	datalist.Add(rdata);
				}
			}
		
			return RhythmInit (datalist);
		}
	
		/// <summary>
		/// Maps a channel to a lane through the table: 11–15 and 22–25 give lanes 0–8 for plain
		/// notes, while 51–55 and 62–65 give the same lanes for long-note events. Unlisted
		/// channels, such as 1 and 3, return null.
		/// </summary>
		private static RhythmData setNote (bpmset[] bpmlist,double bar,int bmsCh,int note)
		{
			if (note == 0)											return null;
			bool isLongNote = false;
			//{bmse.default_ch,data.line,isLongNote}
			int[][] checkArray = 
			{
				new int[] { 11, 0, 0},
				new int[] { 12, 1, 0},
				new int[] { 13, 2, 0},
				new int[] { 14, 3, 0},
				new int[] { 15, 4, 0},
				
				new int[] { 22, 5, 0},
				new int[] { 23, 6, 0},
				new int[] { 24, 7, 0},
				new int[] { 25, 8, 0},

				// ロングノート、始点			
				new int[] { 51, 0, 1},
				new int[] { 52, 1, 1},
				new int[] { 53, 2, 1},
				new int[] { 54, 3, 1},
				new int[] { 55, 4, 1},
				
				new int[] { 62, 5, 1},
				new int[] { 63, 6, 1},
				new int[] { 64, 7, 1},
				new int[] { 65, 8, 1},
			};
			
			int line = -1;		
			foreach(int[] it in checkArray) {
				if(it[0]==bmsCh) {
					line = it[1];
					isLongNote = (it[2]==1)?true:false;
				}
			}
			if(line < 0) {				
				if(bmsCh==3)										return null;// bpm change
				if(bmsCh==1)										return null;// bgm change
				return null;
			}
			
			RhythmData rdata = new RhythmData();
			// Centres a narrower lane set inside the nine lanes; if lineNums were 5, ignoreLine
			// would be 2, lanes 2–6 would become 0–4, and the rest would fall outside and be
			// dropped in RhythmInit.
			int ignoreLine = (9-RhythmData.lineNums)/2;
			rdata.m_startTime = rdata.m_endTime = getTime(bpmlist,bar);
			// 枠外なら無視する
			rdata.m_line1 = rdata.m_line2 = line - ignoreLine;

			rdata.m_isLongNote = isLongNote;
			if(isLongNote) {
				// For a long-note event, the slot value minus 10 picks the end lane; "0A" with
				// ignoreLine 0 ends in lane 0, and an out-of-range result leaves both lanes equal.
				line = note-10-ignoreLine;
				if(line >= 0 && line < RhythmData.lineNums)
					rdata.m_line2 = line;
			}
			// A slot value of 3 marks the start as an asterisk note.
			rdata.m_isStartAsteriskNote = (note==3)?true:false;

			return rdata;
		}
	
		/// <summary>
		/// Sorts by RhythmData's own ordering and drops notes with a lane outside 0..lineNums-1. A
		/// long note is held open in line[idx]; the next note on that lane closes it, lending its
		/// start time and asterisk flag as the held note's end, and is not kept itself.
		/// </summary>
		private static RhythmData [] RhythmInit(List<RhythmData> list) {
			list.Sort();
			List<RhythmData> list2 = new List<RhythmData>();
			RhythmData[] line = new RhythmData[RhythmData.lineNums];
			for(int i=0;i<list.Count;i++) {
				RhythmData data = list[i];
				int idx = data.m_line1;
				if(idx < 0 || RhythmData.lineNums <= idx)
					continue;
				if(data.m_line2 < 0 || RhythmData.lineNums <= data.m_line2)
					continue;
					
				if(line[idx] != null) {
					line[idx].m_endTime = data.m_startTime;	
					line[idx].m_isEndAsteriskNote = data.m_isStartAsteriskNote;
					// 終点登録
					line[idx] = null;
				}else{
					if(line[idx] == null && data.m_isLongNote)
						line[idx] = data;	// 起点
					list2.Add(data);
				}
			}
			
			
			RhythmData[] all = new RhythmData[list2.Count];
			for(int idx=0;idx<all.Length;idx++) all[idx] = list2[idx];
		
			// Indices become array positions, and each note links to the first later note whose
			// start or end approximately matches one of its own. m_linkLine1 is the start side and
			// m_linkLine2 the end side, each holding the partner index and which end of the
			// partner matches; a later match can overwrite a link.
			for(int i=0;i<all.Length;i++) {
				all[i].m_index = i;
				for(int j=i+1;j<all.Length;j++) {				
					// Start-to-start is tested first, so two plain notes, whose start equals their
					// end, link as Head to Head.
					if(Mathf.Approximately((float)all[i].m_startTime,(float)all[j].m_startTime)) {
						all[i].m_linkLine1 = new int[2];
						all[j].m_linkLine1 = new int[2];
						all[i].m_linkLine1[0] = j;
						all[j].m_linkLine1[0] = i;
						all[i].m_linkLine1[1] = (int)LongNoteSectionType.Head;
						all[j].m_linkLine1[1] = (int)LongNoteSectionType.Head;
						break;
					}else if(Mathf.Approximately((float)all[i].m_startTime,(float)all[j].m_endTime)) {
						all[i].m_linkLine1 = new int[2];
						all[j].m_linkLine2 = new int[2];
						all[i].m_linkLine1[0] = j;
						all[j].m_linkLine2[0] = i;
						all[i].m_linkLine1[1] = (int)LongNoteSectionType.Tail;
						all[j].m_linkLine2[1] = (int)LongNoteSectionType.Head;
						break;
					}else if(Mathf.Approximately((float)all[i].m_endTime,(float)all[j].m_startTime)) {
						all[i].m_linkLine2 = new int[2];
						all[j].m_linkLine1 = new int[2];
						all[i].m_linkLine2[0] = j;
						all[j].m_linkLine1[0] = i;
						all[i].m_linkLine2[1] = (int)LongNoteSectionType.Head;
						all[j].m_linkLine1[1] = (int)LongNoteSectionType.Tail;
						break;
					}else if(Mathf.Approximately((float)all[i].m_endTime,(float)all[j].m_endTime)) {
						all[i].m_linkLine2 = new int[2];
						all[j].m_linkLine2 = new int[2];
						all[i].m_linkLine2[0] = j;
						all[j].m_linkLine2[0] = i;
						all[i].m_linkLine2[1] = (int)LongNoteSectionType.Tail;
						all[j].m_linkLine2[1] = (int)LongNoteSectionType.Tail;
						break;
					}				
				}
			}
		
			return all;
		
		}
	
		/// <summary>
		/// Logs one row per run of equal start times, so it expects notes sorted by start: ○ plain,
		/// ↓ long note in one lane, → lane-changing long note, * asterisk start, _ empty, followed
		/// by long-note end times.
		/// </summary>
		private static void DebugDisp(RhythmData[] all) {
			RhythmData[] line = new RhythmData[RhythmData.lineNums];
			string str = string.Empty;
			double prevTime = -1;
			for(int i=0;i<line.Length;i++)
				line[i] = null;
			for(int i=0;i<=all.Length;i++) {
				if(i < all.Length && all[i].m_startTime == prevTime) {
					line[all[i].m_line1] = all[i];
				} else {
					if(prevTime >= 0) {
						str += string.Format("{0:000.00}    |",prevTime);
						for(int j=0;j<RhythmData.lineNums;j++) {
							if (line [j] != null) {
								string type = "○";
								if (line [j].m_isLongNote)
									if (line [j].m_line1 == line [j].m_line2)
										type = "↓";
									else
										type = "→";
								else if (line [j].m_isStartAsteriskNote)
									type = "*";
								str+=string.Format("{0:D2}|",type);
							} else {
								str+="_|";
							}
						}
						for(int j=0;j<RhythmData.lineNums;j++) {
							if (line [j] != null) {
								if(line[j].m_isLongNote)
									str+=string.Format("    {0:###.##}, ",line[j].m_endTime);
							
							}
						}
						str+="\n";
					}
					if(i < all.Length) {
						for(int j=0;j<line.Length;j++)
							line[j] = null;
						prevTime = all[i].m_startTime;
						line[all[i].m_line1] = all[i];
					}
				}
			}
			Debug.Log(str);
		}

		/// <summary>
		/// Reads a count, then for each note its index, start and end doubles, both lanes, three
		/// flags and two link arrays, each stored as a length and that many ints; a length of 0
		/// leaves the array null.
		/// </summary>
		private static RhythmData [] ReadBinary(string filePath)
		{
			RhythmData[] all = null;
			using (BinaryReader reader = new BinaryReader(File.OpenRead(filePath)))
			{
				int count = reader.ReadInt32();
				all = new RhythmData[count];
				for(int idx = 0;idx < count;++idx)
				{
					RhythmData data = new RhythmData();
					data.m_index = reader.ReadInt32();
					data.m_startTime = reader.ReadDouble();
					data.m_endTime = reader.ReadDouble();
					data.m_line1 = reader.ReadInt32();
					data.m_line2 = reader.ReadInt32();
					data.m_isLongNote = reader.ReadBoolean();
					data.m_isStartAsteriskNote = reader.ReadBoolean();
					data.m_isEndAsteriskNote = reader.ReadBoolean();
					int linkCount = reader.ReadInt32();
					if(linkCount != 0)
					{
						data.m_linkLine1 = new int[linkCount];
						for(int linkIdx = 0;linkIdx < linkCount;++linkIdx)
						{
							data.m_linkLine1[linkIdx] = reader.ReadInt32();
						}
					}
					linkCount = reader.ReadInt32();
					if(linkCount != 0)
					{
						data.m_linkLine2 = new int[linkCount];
						for(int linkIdx = 0;linkIdx < linkCount;++linkIdx)
						{
							data.m_linkLine2[linkIdx] = reader.ReadInt32();
						}
					}
					all[data.m_index] = data;
				}
			}
			return all;
		}
	}
}
