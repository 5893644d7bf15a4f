/*
 * Wraps initializing purchasing as a status step. FirstStart calls PurchaseManager Init, and the
 * manager's init success and init error states become this step's success and cancel results.
 */
using UnityEngine;
using LitJson;

using static GameDataStruct;
using GameStatus;


/// <summary> 
/// アプリ内課金の基底クラス
/// </summary>
public class InAppPurchaseInitBase : SaveLoadStatusBase {
	protected AsyncOperation m_Async = null;
	
	public InAppPurchaseInitBase() {
	}

	public override void FirstStart( ) {
		PurchaseManager.GetInstance ().Init ();
	}

	public override bool isSuccess {
		get{
			return PurchaseManager.GetInstance().IsInitSuccess();
		}
	}
	
	public override bool isCancel {
		get {
			return PurchaseManager.GetInstance().IsInitError();
		}
	}
	
	public override string getDispErrorMessage() {
		return "課金手続き中にエラーが発生しました";
	}
}
