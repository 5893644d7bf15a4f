
// 現在のカードのソート設定
public class CCardSortType
{
	private ECardSortOrderType m_CardSortOrderType;		// 昇順・降順
	private ECardSortTargetType m_CardSortTargetType;	// ソート対象

	// コンストラクタ
	public CCardSortType()
	{
		// New instances start sorted by level, ascending. Because Set compares against the current
		// values, calling Set with that same pair on a fresh instance saves nothing.
		m_CardSortOrderType = ECardSortOrderType.ASCENDING;
		m_CardSortTargetType = ECardSortTargetType.LEVEL;
	}
	public ECardSortOrderType cardSortOrderType {
		get { return m_CardSortOrderType; }
		set { m_CardSortOrderType = value; }
	}
	public ECardSortTargetType cardSortTargetType {
		get { return m_CardSortTargetType; }
		set { m_CardSortTargetType = value; }
	}


	// 設定
	public void Set( ECardSortOrderType CardSortOrderType, ECardSortTargetType CardSortTargetType )
	{
		// Returns before saving when neither value changed, so repeating the current choice causes
		// no write to local storage.
		if(( m_CardSortOrderType == CardSortOrderType ) && ( m_CardSortTargetType == CardSortTargetType )) {
			return;
		}
		m_CardSortOrderType = CardSortOrderType;
		m_CardSortTargetType = CardSortTargetType;
		// Stores the whole object under the MemorySort key and then flushes it. The property
		// setters skip both steps, so only changes made through Set are persisted.
		LocalSave.SetObject( LocalSaveDataType.MemorySort, this );
		LocalSave.Save();
	}


	// カード昇順・降順
	public ECardSortOrderType GetOrderType()
	{
		return m_CardSortOrderType;
	}


	// カードのソート対象
	public ECardSortTargetType GetTargetType()
	{
		return m_CardSortTargetType;
	}


	// 昇順・降順・ソート対象の表示文字列
	public string GetViewName()
	{
		// Builds a two-line label: the target name, a newline, then the order word. For example,
		// RARITY with DESCENDING gives the rarity label, a line break and the descending word. A
		// target not matched below leaves the first line empty.
		string str = string.Empty;
		switch( m_CardSortTargetType ) {
		case ECardSortTargetType.LEVEL:

			str = "レベル";
			break;
		case ECardSortTargetType.RARITY:

			str = "レアリティ";
			break;
		case ECardSortTargetType.FRIENDLY:

			str = "信頼";
			break;
		case ECardSortTargetType.ATTR1:

			// Attribute labels come from the loaded card attribute list rather than from fixed
			// text.
			str = GameData.inst.m_baseCardAttrList.getAttrName( GameStatus.BaseCardAttrList.BaseCardAttr.Type.Attr1 );
			break;
		case ECardSortTargetType.ATTR2:

			str = GameData.inst.m_baseCardAttrList.getAttrName( GameStatus.BaseCardAttrList.BaseCardAttr.Type.Attr2 );
			break;
		case ECardSortTargetType.ATTR3:

			str = GameData.inst.m_baseCardAttrList.getAttrName( GameStatus.BaseCardAttrList.BaseCardAttr.Type.Attr3 );
			break;
		case ECardSortTargetType.CHARA:

			str = "キャラ";
			break;
		case ECardSortTargetType.LIFE:

			str = GameData.inst.m_baseCardAttrList.getAttrName( GameStatus.BaseCardAttrList.BaseCardAttr.Type.Life );
			break;
		case ECardSortTargetType.DATE:
			str = "入手日時";

			break;
		}
		str += "\n";
		switch( m_CardSortOrderType ) {
		case ECardSortOrderType.ASCENDING: 
			str += "昇順";
			break;
		case ECardSortOrderType.DESCENDING:
			str += "降順";
			break;
		}
		return str;
	}
}
