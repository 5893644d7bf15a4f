/*
 * Marks present-box entries as read on the server and builds a user-facing message from the reply.
 * The constructor collects each present's id into the request body, and FirstStart posts it as
 * JSON. doSuccess walks the per-box results, listing the received items and noting any boxes
 * refused because holdings were full. Callers read resultMessage after success.
 */
using UnityEngine;

public class HttpAPI_PresentReadData : SaveLoadStatusOneBase
{
	private GameDataStruct.UpdatePresentRead info;

	public string resultMessage;

	public HttpAPI_PresentReadData (params GameStatus.UserPresentBoxList.UserPresentBox[] presents)
	{
		this.BaseInit();

		info = new GameDataStruct.UpdatePresentRead();

		for(int i = 0 ; i < presents.Length ; i++)
		{
			info.box_id.Add(presents[i].m_id);
		}
	}
	
	public override void FirstStart()
	{
		this.m_http = new HttpConnection("http://app01.api-host.example:10080/presentbox/readdata", false);
		
		this.m_http.SetHeader(HttpConnection.HeaderType.MyUserID,GameData.inst.m_userCommon.m_id);

		this.m_http.SetPostData(LitJson.JsonMapper.ToJson(info));

		base.FirstStart ();
	}

	protected override void doDebugSuccess ()
	{
	}
	
	protected override bool doSuccess ()
	{
		// Cleared first so that a repeated success does not append to an older message.
		this.resultMessage = string.Empty;

		GameDataStruct.ResultPresentRead[] array = this.getResultDataToList<GameDataStruct.ResultPresentRead>();

		System.Collections.Generic.List<GameStatus.ItemTypeInfo> getItemList = new System.Collections.Generic.List<GameStatus.ItemTypeInfo>();

		bool overFlag = false;

		foreach(GameDataStruct.ResultPresentRead info in array)
		{
			GameStatus.ItemTypeInfo itemInfo = new GameStatus.ItemTypeInfo(info.box_data.item_type,info.box_data.item_id,info.box_data.item_count);

			// is_open 1 adds the item to the received list and 3 sets the overflow flag. Value 2
			// and any other value add nothing to the message.
			if(info.is_open == 1)
			{
				getItemList.Add (itemInfo);
			}

			if(info.is_open == 2)
			{
			}

			if(info.is_open == 3)
			{
				overFlag = true;
			}
		}

		// Passed by ref, so the summarized list replaces the collected one before the message
		// lines are built.
		GameStatus.ItemTypeInfo.SummarizeList(ref getItemList);

		foreach(GameStatus.ItemTypeInfo item in getItemList)
		{
			// Adds one line per item, each ending in <br>. If nothing was received and nothing
			// overflowed, the message stays empty.
			this.resultMessage += item.getName(GameStatus.ItemNameType.NumSet_Type2) + "を取得しました。<br>";
		}

		if(overFlag)
		{
			// Added once, however many boxes reported the full-holdings state.
			this.resultMessage += "一部アイテムは所持数がいっぱいなため受け取れませんでした。<br>";
		}

		return true;
	}
	
	protected override void doError ()
	{
	}
	
	protected override void doReboot ()
	{
	}

	protected override bool doErrorCode (HTTP_ERROR code)
	{
		// Http_Util turns the code into a cancel message before the base handling runs.
		this.SetCancel(Http_Util.PresentErrorCodeCheck(code));

		return base.doErrorCode (code);
	}

}
