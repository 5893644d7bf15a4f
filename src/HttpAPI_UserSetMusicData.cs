/*
 * Uploads music entries marked as changed and stores the server's returned records in GameData's
 * music list. The changed entries are collected when the request is built, so later changes are
 * not included. With no changes, no request is sent and success returns at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class HttpAPI_UserSetMusicData : SaveLoadStatusOneBase
{
	private List<GameDataStruct.UserMusic> list = new List<GameDataStruct.UserMusic>();
	
	public HttpAPI_UserSetMusicData ()
	{
		this.BaseInit();

		foreach(GameStatus.UserMusicList.UserMusic musicData in GameData.inst.m_userMusicList)
		{
			// データが変化していないなら省く
			if(musicData.isChanged == false)
			{
				continue;
			}

			GameDataStruct.UserMusic setData = new GameDataStruct.UserMusic();

			// Booleans are sent as 1 or 0 integers. Only id, release_flag and show_mode are filled
			// in.
			setData.id				= musicData.m_id;
			setData.release_flag	= (musicData.m_release ? 1 : 0);	// この曲を開放したか
			setData.show_mode		= (musicData.m_showMode ? 1 : 0);	// 表示モード

			this.list.Add(setData);
		}

		var json = LitJson.JsonMapper.ToJson(this.list);
	}
	
	public override void FirstStart()
	{
		// An empty list leaves m_http null, which doSuccess treats as nothing to apply.
		if(this.list.Count > 0)
		{
			this.m_http = new HttpConnection("http://app01.api-host.example:10080/user/setmusicdata", false);
			
			this.m_http.SetHeader(HttpConnection.HeaderType.MyUserID,GameData.inst.m_userCommon.m_id);

			var json = LitJson.JsonMapper.ToJson(this.list);

			this.m_http.SetPostData(json);
		}

		base.FirstStart ();
	}
	
	protected override void doDebugSuccess ()
	{
	}
	
	protected override bool doSuccess ()
	{
		if(this.m_http == null)
		{
			return true;
		}

		GameDataStruct.JsonResult result = this.getResult();

		GameDataStruct.UserMusic[] set = this.getResultDataToList<GameDataStruct.UserMusic>();
		
		// The reply replaces local entries. Whatever clears isChanged is not handled in this
		// class.
		GameData.inst.m_userMusicList.update(set);

		return true;
	}
	
	protected override void doError ()
	{
	}
	
	protected override void doReboot ()
	{
	}
	
	public override void Update ()
	{
		base.Update ();
	}


	protected override bool doErrorCode (HTTP_ERROR code)
	{
		this.SetCancel(Http_Util.ItemErrorCodeCheck(code));
		
		return base.doErrorCode (code);
	}
}
