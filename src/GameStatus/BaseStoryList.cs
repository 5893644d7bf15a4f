/*
 * Looks up stories by plain id or by a composite id built from type, idol id, chapter and story
 * number, and declares a Chapter record holding a type, type id, id and name.
 */
using System;
using static GameDataStruct;

namespace GameStatus
{
	public class BaseStoryList : StatusBase<BaseStory, GameDataStruct.BaseStory>
	{
		public BaseStoryList() : base(null){}
		
		public BaseStory getStory(uint id)
		{
			foreach(BaseStory o in m_list){
				if(o.m_id == id) return o;
			}
			return null;
		}
		/// <summary>
		/// Type 1, idol 23, chapter 4, story 5 gives 102300405; the parts stay distinct only while
		/// story is under 100, chapter under 1000 and typeid under 1000.
		/// </summary>
		public BaseStory getStory(uint type, uint typeid, uint chapter, uint story)
		{
			// 100000000*type + 100000*アイドルID + 100*chapter + story
			return getStory(type*100000000+typeid*100000+chapter*100+story);
		}
		
		// ストーリ全部の取得
		public BaseStory[] getStorys()
		{
			return this.m_list.ToArray();
		}
	}
	
	// チャプター情報.
	public class Chapter 
	{
		public uint m_id {get; private set;}
		public string m_name {get; private set;}
		public BaseStory.Type m_type;
		public uint m_typeid;
		public Chapter(BaseStory.Type type, uint typeid, uint id, string name)
		{
			this.m_id = id;
			this.m_type = type;
			this.m_typeid = typeid;
			this.m_name = name;
		}
	}
}
