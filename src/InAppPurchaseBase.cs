/*
 * Wraps buying one shop item as a status step. FirstStart asks the PurchaseManager singleton to
 * buy the item's product id. Success and failure are read from that manager on every query, and
 * failure is reported as a cancel with a fixed message.
 */
using UnityEngine;
using LitJson;

using static GameDataStruct;
using GameStatus;


/// <summary> 
/// アプリ内課金の基底クラス
/// </summary>
public class InAppPurchaseBase : SaveLoadStatusBase {
	protected AsyncOperation m_Async = null;

	private BaseShopItemList.BaseShopItem m_item;
	
	public InAppPurchaseBase( BaseShopItemList.BaseShopItem item ) {
		m_item = item;
	}

	public override void FirstStart( ) {
		PurchaseManager.GetInstance ().DoPurchase (m_item.m_product_id);
	}

	public override bool isSuccess {
		get{
			return PurchaseManager.GetInstance ().IsSuccess();
		}
	}
	
	public override bool isCancel {
		get {
			return PurchaseManager.GetInstance ().IsError();
		}
	}
	
	public override string getDispErrorMessage() {
		return "購入に失敗しました。";
	}
}
