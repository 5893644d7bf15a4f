/// <summary>
/// Holds one log entry as four read-only strings: the character ID text in Base, the speaker name
/// in SubText, the line in MainText and the voice name in Voice.
/// </summary>
public class CStoryLogData
{
	////////////////////////////////////////////////////////////////////////
	//	Constructor/Destructor

	public CStoryLogData( string Base_, string SubText_, string MainText_, string Voice_ )
	{
		Base = Base_;
		SubText = SubText_;
		MainText = MainText_;
		Voice = Voice_;
	}


	////////////////////////////////////////////////////////////////////////
	//	Property

	public string	Base { get; private set; }
	public string	SubText { get; private set; }
	public string	MainText { get; private set; }
	public string	Voice { get; private set; }
}
