/*
 * Loads the user's cards and card units, and provides a shared top-up check that other loaders
 * call when their card fetch ends.
 */
using UnityEngine;

public class LoadStatus_SceneSetCard : SaveLoadStatusListBase
{
	private static readonly LoadStatus_SceneSetCard Inst = new LoadStatus_SceneSetCard();
	public static LoadStatus_SceneSetCard SetupInit()
	{
		return Inst;
	}
	
	public override SaveLoadStatusBase Start()
	{        
		ListInit();
        
		AddList(new HttpAPI_CardGetData());
        AddList(new HttpAPI_CardUnitGetData());

		ListStart();
		
		return base.Start();
	}
	
	protected override bool doSuccess()
	{
		return true;
	}
	protected override void doError() {}
	protected override void doReboot() {}
	protected override void doDebugSuccess() {}


	//1order進行での検査となります。基本カード入手先がガシャですのでカードを持ってない時の補填としてるだけ。



	public static void UserCardListTestEndCheck(SaveLoadStatusListBase access)
	{
		// Tops the user up to five cards. With 2 owned, numAdd is 3, and the IDs come from the
		// base cards at indices 2, 3 and 4, wrapping by cardMax; each uses its first stage's card
		// ID.
		const int numMax = 5;
		if(GameData.inst.m_userCardList.Length < numMax) 
		{
			
			int numAdd = numMax - GameData.inst.m_userCardList.Length;
			
			Debug.Log (numMax+"枚以下になったので、ひとまず"+numAdd+"枚追加しておきます");
			
			uint[] paramCardIDList = new uint[numAdd];
			
			for(int i=0;i<numAdd;i++)
			{
				int cardMax = GameData.inst.m_baseCardList.Length;
				paramCardIDList[i] = GameData.inst.m_baseCardList [(i+GameData.inst.m_userCardList.Length)%cardMax].m_stage [0].m_cardID;
			}
			
			access.InsertList(new HttpAPI_CardAddData(paramCardIDList));
		}
	}
}
