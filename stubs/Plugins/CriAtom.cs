// Stand-in for the CRI ADX2 audio SDK: keeps cue sheets, play state and play time, plays no sound.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>A registered cue sheet. Only its name and the length its cues play for are kept.</summary>
public class CriAtomExAcb
{
	public readonly string name;
	/// <summary>Cue length in ms named by the sheet data, or -1 when the data names none.</summary>
	internal readonly long lengthMs;

	internal CriAtomExAcb(string name, long lengthMs)
	{
		this.name = name;
		this.lengthMs = lengthMs;
	}

	/// <summary>
	/// Real .acb files are binary and are not parsed. A sheet may name its length in a first text
	/// line "length=&lt;seconds&gt;" (e.g. "length=95.5"); any other data names no length.
	/// </summary>
	internal static long ReadLengthMs(byte[] data)
	{
		if (data == null || data.Length == 0) return -1;
		int n = System.Array.IndexOf(data, (byte)'\n');
		string line = Encoding.UTF8.GetString(data, 0, n < 0 ? System.Math.Min(data.Length, 256) : n).Trim();
		int eq = line.IndexOf('=');
		if (eq < 0 || line.Substring(0, eq).Trim().ToLowerInvariant() != "length") return -1;
		double seconds;
		if (!double.TryParse(line.Substring(eq + 1).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
			return -1;
		return (long)(seconds * 1000.0);
	}
}

/// <summary>Holds the registered cue sheets by name. The game finds one in the scene with FindObjectOfType.</summary>
public class CriAtom : MonoBehaviour
{
	static readonly Dictionary<string, CriAtomExAcb> s_sheets = new Dictionary<string, CriAtomExAcb>();

	/// <summary>Registers a sheet from .acb bytes held in memory.</summary>
	public static void AddCueSheet(string name, byte[] acbData, string awbFile, object stageObj = null)
	{
		s_sheets[name] = new CriAtomExAcb(name, CriAtomExAcb.ReadLengthMs(acbData));
	}

	/// <summary>Registers a sheet from an .acb file. A relative path is taken from CriWare.streamingAssetsPath.</summary>
	public static void AddCueSheet(string name, string acbFile, string awbFile)
	{
		byte[] head = null;
		if (!string.IsNullOrEmpty(acbFile))
		{
			string path = Path.IsPathRooted(acbFile) ? acbFile : Path.Combine(CriWare.streamingAssetsPath ?? "", acbFile);
			if (File.Exists(path))
			{
				using (var fs = File.OpenRead(path))
				{
					head = new byte[(int)System.Math.Min(fs.Length, 256)];
					int read = 0;
					while (read < head.Length)
					{
						int r = fs.Read(head, read, head.Length - read);
						if (r <= 0) break;
						read += r;
					}
				}
			}
		}
		s_sheets[name] = new CriAtomExAcb(name, CriAtomExAcb.ReadLengthMs(head));
	}

	/// <summary>The registered sheet, or null for an unknown name.</summary>
	public static CriAtomExAcb GetAcb(string name)
	{
		CriAtomExAcb acb;
		return name != null && s_sheets.TryGetValue(name, out acb) ? acb : null;
	}

	public static void RemoveCueSheet(string name)
	{
		if (name != null) s_sheets.Remove(name);
	}
}

public static class CriWare
{
	/// <summary>The folder relative .acb paths are read from: the engine's streaming assets folder.</summary>
	public static string streamingAssetsPath
	{
		get { return Application.streamingAssetsPath; }
	}
}

/// <summary>The source's player. Only the category is kept.</summary>
public class CriAtomExPlayer
{
	public string category { get; private set; }

	public void SetCategory(string name)
	{
		category = name;
	}
}

/// <summary>
/// A sound source. Play starts a clock on the engine time (Time.time); time is the play time in
/// ms, from startTime, not counting paused time. A cue plays for the length its sheet names, else
/// for a default by kind; past it a non-looping cue reaches PlayEnd.
/// </summary>
public class CriAtomSource : MonoBehaviour
{
	public enum Status { Stop, Prep, Playing, PlayEnd, Error }

	/// <summary>Default cue lengths in ms when the sheet names none.</summary>
	public const long LiveMusicLengthMs = 120000;	// live music (sheet "LiveSound") and other BGM
	public const long VoiceLengthMs = 3000;
	public const long SeLengthMs = 1000;
	/// <summary>Sheets whose name starts with this hold the live music.</summary>
	public const string LiveMusicSheetPrefix = "Live";

	public string cueSheet;
	public string cueName;
	public float volume = 1f;
	public bool loop;
	/// <summary>Where the next Play starts, in ms.</summary>
	public long startTime;
	public bool use3dPositioning;
	public bool androidUseLowLatencyVoicePool;

	readonly CriAtomExPlayer m_player = new CriAtomExPlayer();
	public CriAtomExPlayer player { get { return m_player; } }

	Status m_status = Status.Stop;
	bool m_paused;
	long m_offsetMs;	// startTime taken at Play
	long m_playedMs;	// time played before m_runFrom
	float m_runFrom;	// Time.time when the clock last started running
	long m_lengthMs;

	public void Play() { StartCue(); }
	public void Play(int cueId) { StartCue(); }
	public void Play(string cueName) { StartCue(); }

	void StartCue()
	{
		CriAtomExAcb acb = CriAtom.GetAcb(cueSheet);
		m_offsetMs = startTime;
		m_playedMs = 0;
		m_runFrom = Time.time;
		if (acb == null)
		{
			m_status = Status.Error;
			return;
		}
		m_lengthMs = acb.lengthMs >= 0 ? acb.lengthMs : DefaultLengthMs();
		m_status = Status.Playing;
	}

	long DefaultLengthMs()
	{
		if ((cueSheet ?? "").StartsWith(LiveMusicSheetPrefix) || player.category == "Category_BGM") return LiveMusicLengthMs;
		if (player.category == "Category_VOICE") return VoiceLengthMs;
		return SeLengthMs;
	}

	public void Stop()
	{
		m_status = Status.Stop;
		m_playedMs = 0;
		m_offsetMs = 0;
	}

	/// <summary>Pausing holds the clock; it is kept across Play, as a paused source starts paused.</summary>
	public void Pause(bool sw)
	{
		if (sw == m_paused) return;
		if (sw) m_playedMs = RunMs();
		else m_runFrom = Time.time;
		m_paused = sw;
	}

	public bool IsPaused() { return m_paused; }

	long RunMs()
	{
		if (m_paused) return m_playedMs;
		return m_playedMs + (long)((Time.time - m_runFrom) * 1000.0);
	}

	public Status status
	{
		get
		{
			if (m_status == Status.Playing && !loop && m_offsetMs + RunMs() >= m_lengthMs)
				m_status = Status.PlayEnd;
			return m_status;
		}
	}

	/// <summary>Play time in ms. It holds at the length once the cue has ended, and is 0 when stopped.</summary>
	public long time
	{
		get
		{
			switch (status)
			{
				case Status.Playing: return m_offsetMs + RunMs();
				case Status.PlayEnd: return m_lengthMs;
				default: return 0;
			}
		}
	}
}
