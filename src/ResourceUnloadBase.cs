/*
 * Runs Resources.UnloadUnusedAssets as a status step. Success is the returned operation's isDone,
 * so FirstStart must run before isSuccess is read.
 */
using UnityEngine;
using LitJson;

using static GameDataStruct;


/// <summary> 
/// リソースのアンロード基底クラス
/// </summary>
public class ResourceUnloadBase : SaveLoadStatusBase {
	protected AsyncOperation m_Async = null;
	
	public ResourceUnloadBase() {
	}

	public override void FirstStart( ) {
		m_Async = Resources.UnloadUnusedAssets();
	}

	public override bool isSuccess {
		get{
			return m_Async.isDone;
		}
	}
}
