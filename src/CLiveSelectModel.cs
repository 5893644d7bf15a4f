/*
 * Holds the selection state of the live select screen. Defaults come from the public constructor,
 * and Clone works through a private copy constructor.
 */
using UnityEngine;
using GameStatus;

public class CLiveSelectModel : System.ICloneable
{
	public MusicDeliveryType selectedMusicDeliveryType;
	public Difficulty difficultyLevel;
	public System.UInt32 selectedMusicID;
	public LoadStatus_SceneSetRanking.RankingType rankingType;
	public bool openedRankingView;
	public float scrollY;

	public CLiveSelectModel()
	{
		this.selectedMusicDeliveryType = MusicDeliveryType.Default;
		this.difficultyLevel = Difficulty.normal;
		// The selected music ID starts at UInt32.MaxValue, not zero.
		this.selectedMusicID = System.UInt32.MaxValue;
		this.rankingType = LoadStatus_SceneSetRanking.RankingType.TopRanking;
		this.openedRankingView = false;
		this.scrollY = 0.0f;
	}

	private CLiveSelectModel(CLiveSelectModel other)
	{
		this.selectedMusicDeliveryType = other.selectedMusicDeliveryType;
		this.difficultyLevel = other.difficultyLevel;
		this.selectedMusicID = other.selectedMusicID;
		this.rankingType = other.rankingType;
		this.openedRankingView = other.openedRankingView;
		this.scrollY = other.scrollY;
	}

	/// <summary>
	/// Explicit ICloneable form that forwards to the typed Clone, so both return a field-by-field
	/// copy.
	/// </summary>
	object System.ICloneable.Clone()
	{
		return this.Clone();
	}

	public CLiveSelectModel Clone()
	{
		return new CLiveSelectModel(this);
	}

};
