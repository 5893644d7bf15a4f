/*
 * Picks one story for a team or character from the user's story list. With a chapter index of -1,
 * the scenario index counts across all chapters in order; otherwise it indexes inside the given
 * chapter. Out-of-range input falls back to a fixed base story, except in the -1 case, where
 * m_story stays null.
 */
using UnityEngine;

public class CStoryScenarioInfo
{
	public CStoryScenarioInfo( GameStatus.BaseStory.Type storyType, int TeamOrCharacterIndex_, int ChapterIndex_, int ScenarioIndex_ )
	{
		m_storyType = storyType;
		TeamOrCharacterIndex = TeamOrCharacterIndex_;
		// Story list keys are one-based, so index 0 asks for 1.
		var chapters = GameData.inst.m_userStoryList.getChapters(m_storyType, (uint)(TeamOrCharacterIndex + 1));
		
		if( ChapterIndex_ == -1 )
		{
			// For example, with chapters of 3 and 4 stories, scenario index 5 picks the third
			// story of the second chapter.
			int i = 0;
			foreach (var chapter in chapters)
			{
				var stories = GameData.inst.m_userStoryList.getChapterStories( chapter.m_type, chapter.m_typeid, chapter.m_id );
				foreach( var story in stories )
				{
					if( i == ScenarioIndex_ )
					{
						m_story = story;

						return;
					}

					i++;
				}
			}

			return;
		}
		else if( ( ChapterIndex_ >= 0 ) && ( ChapterIndex_ < chapters.Length ) )
		{
			var chapter = chapters[ ChapterIndex_ ];
			var storys = GameData.inst.m_userStoryList.getChapterStories( chapter );

			if( ( ScenarioIndex_ >= 0 ) && ( ScenarioIndex_ < storys.Length ) )
			{
				m_story = storys[ ScenarioIndex_ ];

				return;
			}
		}

		m_story = GameData.inst.m_baseStoryList.getStory( 100100101 );

		return;
	}

	public int TeamOrCharacterIndex { get; private set; }

	public string	GetScriptFileName()
	{
		return ( m_story.m_file );
	}

    public GameStatus.BaseStory m_story;
    GameStatus.BaseStory.Type m_storyType;
}
