/*
 * Builds the two-column profile table for one idol. CIdolIntroDataViewList looks up the idol
 * record by ID, formats ten field values, and creates one CIdolIntroDataView per field. Each row
 * is a label sprite plus a value sprite, both parented to the shared mask sprite. The list's
 * ActiveControl, SetBase and UpdatePos forward to every row, and each row forwards to both of its
 * sprites. Dispose releases everything and nulls the list, so the list's other methods must not be
 * called after it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CIdolIntroDataView
{
	CTextSprite m_Title = null;
	CTextSprite m_Data = null;

	/// <summary>
	/// Both sprites use a left-middle pivot, so Pos is the left edge of the label at the row's
	/// vertical centre, and the value starts 200 units to its right.
	/// </summary>
	public CIdolIntroDataView(Vector2 Pos, int ZOrder, CSprite MaskSprite, string TitleText, string DataText, CGameObjectFactory GameObjectFactory)
	{
		m_Title = GameObjectFactory.CreateTextSpriteRegular(
			"Title",
			Vector2.zero,
			ZOrder,
			30,
			new Vector2(256, 32)
			);
		m_Title.SetParent(MaskSprite);
		m_Title.SetColor(new Color(0f, (float)199/255, (float)229/255));
		m_Title.SetPivot(new Vector2(0f, 0.5f));
		m_Title.SetPos(Pos);
		// The label gets a full-width colon appended; the value text below is shown exactly as
		// passed in.
		m_Title.SetText(TitleText + "：");

		m_Data = GameObjectFactory.CreateTextSpriteRegular(
			"Data",
			Vector2.zero,
			ZOrder,
			30,
			new Vector2(450, 32)
			);
		m_Data.SetParent(MaskSprite);
		m_Data.SetColor(Color.black);
		m_Data.SetPivot(new Vector2(0f, 0.5f));
		m_Data.SetPos(Pos + new Vector2(200, 0));
		m_Data.SetText(DataText);
	}
	public void Dispose()
	{
		if(m_Data != null)
		{
			m_Data.Dispose();
			m_Data = null;
		}
		if(m_Title != null)
		{
			m_Title.Dispose();
			m_Title = null;
		}
	}
	public void ActiveControl(bool Active)
	{
		m_Title.ActiveControl(Active);
		m_Data.ActiveControl(Active);
	}
	public void SetBase(CSpriteBasePos BasePos, CSpriteBaseZ BaseZ)
	{
		m_Title.SetBase(BasePos, BaseZ);
		m_Data.SetBase(BasePos, BaseZ);
	}
	public void UpdatePos()
	{
		m_Title.UpdatePos();
		m_Data.UpdatePos();
	}
}

public class CIdolIntroDataViewList
{
	List<CIdolIntroDataView> m_List = null;

	public CIdolIntroDataViewList(Vector2 Pos, int ZOrder, CSprite MaskSprite, uint CharacterID, GameData gameData, CGameObjectFactory GameObjectFactory)
	{
		m_List = new List<CIdolIntroDataView>();

		var IdolData = gameData.m_baseIdolList.getIdol(CharacterID);

		// TitleTexts and DataTexts are parallel arrays: entry i of one labels entry i of the
		// other. Adding a field means adding to both at the same index and giving it a slot in
		// ColumnX and RowY.
		string[] TitleTexts = {
			"誕生日",
			"年　齢",
			"身　長",
			"趣　味",
			"好きなもの",
			"星　座",
			"血液型",
			"体　重",
			"特　技",
			"苦手なもの"
		};

		// Numeric fields are turned into text by string concatenation with a unit suffix appended.
		string[] DataTexts = {
			IdolData.m_birthdayStr,
			IdolData.m_age+"歳",
			IdolData.m_height+"cm",
			IdolData.m_hobby,
			IdolData.m_like,
			IdolData.m_constellation,
			IdolData.m_blood+"型",
			IdolData.m_weight+"kg",
			IdolData.m_skill,
			IdolData.m_hate
		};

		// Indices 0–4 form the left column at x 564 and indices 5–9 the right column at x 1269.
		// Each column starts at y 466 and steps down by 60. For example, entry 6 sits at Pos +
		// (1269, 526) and its value at Pos + (1469, 526).
		float[] ColumnX = {564, 564, 564, 564, 564, 1269, 1269, 1269, 1269, 1269};
		float[] RowY = {546-80, 606-80, 666-80, 726-80, 786-80, 546-80, 606-80, 666-80, 726-80, 786-80};

		// The loop is bounded only by the position arrays, so both text arrays must be at least
		// that long or the indexing throws.
		for(int i=0; i<ColumnX.Length && i<RowY.Length; i++)
		{
			var DataViewPos = new Vector2(ColumnX[i], RowY[i]);
			m_List.Add(
				new CIdolIntroDataView(Pos + DataViewPos, ZOrder, MaskSprite, TitleTexts[i], DataTexts[i], GameObjectFactory)
				);
		}
	}
	public void Dispose()
	{
		if(m_List != null)
		{
			// Rows are disposed from last to first before the list reference is dropped.
			for(int i=(m_List.Count-1); i>=0; i--)
			{
				m_List[i].Dispose();
			}
			m_List = null;
		}
	}
	public void ActiveControl(bool Active)
	{
		foreach(var DataView in m_List)
		{
			DataView.ActiveControl(Active);
		}
	}
	public void SetBase(CSpriteBasePos BasePos, CSpriteBaseZ BaseZ)
	{
		foreach(var DataView in m_List)
		{
			DataView.SetBase(BasePos, BaseZ);
		}
	}
	public void UpdatePos()
	{
		foreach(var DataView in m_List)
		{
			DataView.UpdatePos();
		}
	}
}
