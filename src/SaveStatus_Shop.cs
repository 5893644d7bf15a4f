/*
 * Prepares and runs shop requests on one shared SaveStatus_Shop instance. Each static SetupInit
 * method builds a fresh Result and request list for one action and returns the instance: buying
 * LP, expanding card slots, unlocking a live viewing mode, exchanging an item, an in-app purchase,
 * or setting the birthday. Setup cancels the list with a message when the in-app purchase or the
 * birthday is rejected. After success, doSuccess reads the changed game data into the Result and
 * tracks spending. getResult hands the Result out only when isSuccess is true.
 */
using UnityEngine;

using GameStatus;

public class SaveStatus_Shop : SaveLoadStatusListBase
{
	/// <summary>
	/// Each setup sets only its own item field, so doSuccess can tell which action ran by the field
	/// that is non-null.
	/// </summary>
	public class Result {
		public BaseSystemPriceList.BaseSystemPrice BuyLP;
		public BaseSystemPriceList.BaseSystemPrice BuyCardPocket;
		public BaseMusicIDList.BaseMusicID BuyMusicShowMode;
		public BaseExchangeShopItemList.BaseExchangeShopItem ExchangeItem;
		public BaseShopItemList.BaseShopItem InAppPurchase;
		public System.DateTime? SetBirthday;
		
		public ItemIDType BuyItemType;
		public int	BuyFirstValue;
		public int	BuyNowValue;
		public int	BuyMaxValue;
		
		public ItemIDType UseItemType;
		public int	UseItemFirstValue;
		public int	UseItemNowValue;

		public string textMessage	= string.Empty;
		public string boostMessage	= string.Empty;
		public string BirthdayMessage = string.Empty;
	}

	/// <summary>
	/// Replaced by each setup that gets past its first checks.
	/// </summary>
	private Result temp;

	public SaveStatus_Shop()
	{
	}

	/// <summary>
	/// One instance shared by all callers; every SetupInit call overwrites its Result and request
	/// list.
	/// </summary>
	static readonly SaveStatus_Shop Inst = new SaveStatus_Shop();

	void setdummy()
	{
		// Does nothing while temp is null; otherwise it writes fixed counts, randomly chosen item
		// types and sample messages into temp.
		if (temp == null) {
			return;
		}

		temp.BuyItemType = UnityEngine.Random.value < 0.5f ? ItemIDType.OneDay : ItemIDType.Hideguard;
		temp.BuyFirstValue = 123;
		temp.BuyNowValue = 456;
		temp.BuyMaxValue = 789;
		
		temp.UseItemType = UnityEngine.Random.value < 0.5f ? ItemIDType.OneDay : ItemIDType.Hideguard;
		temp.UseItemFirstValue = 987;
		temp.UseItemNowValue = 684;

		temp.textMessage = "○○○○○を購入しました";
		temp.boostMessage = "2016/04/09まで";

		temp.BirthdayMessage = string.Empty;
	}

	public static SaveStatus_Shop SetupInitBuyLP(GameStatus.BaseSystemPriceList.BaseSystemPrice item)
	{
		Inst.Setup_BuyLP(item);

		return Inst;
	}
	public static SaveStatus_Shop SetupInitBuyCardPocket(GameStatus.BaseSystemPriceList.BaseSystemPrice item)
	{
		Inst.Setup_BuyCardPocket(item);
		
		return Inst;
	}
	public static SaveStatus_Shop SetupInitBuyMusicShowMode(GameStatus.BaseMusicIDList.BaseMusicID item)
	{
		Inst.Setup_BuyMusicShowMode(item);
		
		return Inst;
	}
	public static SaveStatus_Shop SetupInitExchangeItem(GameStatus.BaseExchangeShopItemList.BaseExchangeShopItem item)
	{
		Inst.Setup_ExchangeItem(item);
		
		return Inst;
	}
	public static SaveStatus_Shop SetupInitInAppPurchase(GameStatus.BaseShopItemList.BaseShopItem item)
	{
		Inst.Setup_InAppPurchase(item);
		
		return Inst;
	}

	// 誕生日設定
	public static SaveStatus_Shop SetupInitSetBirthday(int year, int month, int day = 1)
	{
		Inst.Setup_SetBirthday(year, month, day);
		
		return Inst;
	}

	void Setup_BuyLP(GameStatus.BaseSystemPriceList.BaseSystemPrice item)
	{
		temp = new Result();
		temp.BuyLP = item;

		// The values set after this call replace its message, BuyFirstValue and BuyMaxValue.
		setdummy();

		ListInit();

		temp.textMessage = "LPを回復しました。";
		temp.BuyFirstValue = item.m_nowValue;
		temp.BuyMaxValue = item.m_maxValue;

		AddList(new HttpAPI_ShopBuyKakeraItem(item));
		AddList(new HttpAPI_ItemGetData());
	}
	void Setup_BuyCardPocket(GameStatus.BaseSystemPriceList.BaseSystemPrice item)
	{
		temp = new Result();
		temp.BuyCardPocket = item;

		setdummy();

		ListInit();
		
		temp.textMessage = "メモリー所持上限を拡張しました。";
		temp.BuyFirstValue = item.m_nowValue;
		temp.BuyMaxValue = item.m_maxValue;
		
		AddList(new HttpAPI_ShopBuyKakeraItem(item));
		AddList(new HttpAPI_ItemGetData());
	}
	void Setup_BuyMusicShowMode(GameStatus.BaseMusicIDList.BaseMusicID item)
	{
		temp = new Result();
		temp.BuyMusicShowMode = item;

		ListInit();
		
		temp.textMessage = item.m_res.m_name + "のライブ鑑賞モードを解放しました。";
		
		// MoneyPiece count before the purchase; doSuccess puts the count after it into
		// UseItemNowValue.
		temp.UseItemFirstValue = GameData.inst.m_itemList.getItemNum(ItemIDType.MoneyPiece);
		
		AddList(new HttpAPI_ShopBuyMusic(item));
		AddList(new HttpAPI_ItemGetData());
		AddList(new HttpAPI_UserGetMusicData());
	}
	
	void Setup_ExchangeItem(GameStatus.BaseExchangeShopItemList.BaseExchangeShopItem item)
	{
		temp = new Result();
		temp.ExchangeItem = item;

		setdummy();

		temp.textMessage = item.m_getItem.getShopHelp();

		ListInit();
		
		AddList(new HttpAPI_ShopBuyItem(item));
		AddList(new HttpAPI_ItemGetData());
	}
	
	void Setup_InAppPurchase(GameStatus.BaseShopItemList.BaseShopItem item)
	{
		// The list is reset before the checks, so a cancel applies to a list with no requests.
		ListInit();

		// 誕生日が設定されていない
		if (GameData.inst.m_userCommon.getBirthdayYYYYMMDD() == 0) {
			ListCancel("誕生日が設定されていないため購入できません");
			return;
		}

		// 購入額チェック
		int maxPrice = GameData.inst.m_userCommon.getPurchaseMax();
		// A negative limit means no monthly cap, so the check is skipped. Example: a limit of
		// 5000, 4000 already spent and a price of 1200 give 5200 > 5000, so the list is cancelled
		// and the message shows 4000/5000.
		if (0 <= maxPrice) {
			if (item.m_price + GameData.inst.m_userCommon.getPurchaseNow() > GameData.inst.m_userCommon.getPurchaseMax()) {
				ListCancel(string.Format("今月の限度額を超えるため、購入できませんでした。<br>今月の購入額 {0}/{1} 円",
				                          GameData.inst.m_userCommon.getPurchaseNow(),
				                          GameData.inst.m_userCommon.getPurchaseMax()));
				return;
			}
		}

		// OK！次に行こう！
		temp = new Result();
		temp.InAppPurchase = item;
		
		temp.BuyItemType = temp.InAppPurchase.m_product_item.m_itemID;
		// Count of the product's item before buying; doSuccess stores the count after it in
		// BuyNowValue.
		temp.BuyFirstValue = GameData.inst.m_itemList.getItemNum(temp.BuyItemType);
		
		AddList(new InAppPurchaseInitBase());
		AddList(new InAppPurchaseBase(item));
		AddList(new HttpAPI_Test_InAppPurchase(true));
	}
	
	void Setup_SetBirthday(int year, int month, int day = 1)
	{
		ListInit();
		
		//　NG誕生日
		if (year < 1816 || year > 2116 || month < 1 || month > 12)
		{
			ListCancel(string.Format("誕生日の設定に誤りがあります。<br>誕生日を確認して下さい。"));
			return;
		}
		
		// OK！次に行こう！
		temp = new Result();
		temp.SetBirthday = new System.DateTime(year, month, day);

		setdummy();

		temp.textMessage = "誕生日を設定しました。";

		// Set!!
		GameDataStruct.UpdateUserBirthday update = new GameDataStruct.UpdateUserBirthday();
		// Packed as YYYYMMDD: 1990, 4, 1 gives 19900401.
		update.birthday_date = year * 10000 + month * 100 + day;

		//　NG誕生日
		int ageYYYYMMDD = TimeUtil.GetAgeYYYYMMDD(update.birthday_date);
		// The age from TimeUtil must be between 0 and 200, or the list is cancelled with the same
		// message.
		if (ageYYYYMMDD < 0 || 200 < ageYYYYMMDD)
		{
			ListCancel(string.Format("誕生日の設定に誤りがあります。<br>誕生日を確認して下さい。"));
			return;
		}

		AddList(new HttpAPI_UserSetData(update));
	}
	
	// start
	public override SaveLoadStatusBase Start()
	{
		// Runs the list prepared by the last SetupInit call.
		ListStart();
		
		return base.Start();
	}

	// 成功が確定したら呼び出される
	protected override bool doSuccess()
	{
		// 各種セット
		if (temp.BuyLP != null) {
			temp.BuyNowValue = GameData.inst.m_userCommon.getNowLp();
			MetapsAnalyticsScript.TrackSpend("Shop", "LP_Recovery", temp.BuyLP.m_price);

			// LP回復の通知
			Project.NativeLoader.SendLPRecoveryNotification(0);
		}
		if (temp.BuyCardPocket != null) {
			temp.BuyNowValue = GameData.inst.m_userCommon.m_card_max;
			MetapsAnalyticsScript.TrackSpend("Shop", "Card_Pocket", temp.BuyCardPocket.m_price);
		}

		// SetBirthday is a nullable DateTime, so this holds only for birthday setups. The message
		// gives the stored date and age, then either the no-limit line when the limit is negative,
		// or the monthly limit and its reset date.
		if (temp.SetBirthday != null) {
			int maxYYYYMMDD = GameData.inst.m_userCommon.getPurchaseMax();
			int birthyearmonth = GameData.inst.m_userCommon.getBirthdayYYYYMMDD();
			int age = TimeUtil.GetAgeYYYYMMDD(birthyearmonth);

			temp.BirthdayMessage  = "誕生日を " + TimeUtil.GetStringTimeYYYYMMDD(birthyearmonth, TimeUtil.DateType.SetDate) + " (現在:" + age + "歳) に設定しました。<br>"; 
			if (maxYYYYMMDD < 0) {
				temp.BirthdayMessage += "<br>お客様に限度額はございません。";
			} else {
				temp.BirthdayMessage += "月の限度額を " + maxYYYYMMDD + " 円に設定しました。<br>";
				temp.BirthdayMessage += "限度額は " + TimeUtil.GetStringTime(GameData.inst.m_userCommon.getPurchaseUpdateDate(), TimeUtil.DateType.SetDate) + "に更新されます";
			}
		}

		if (temp.ExchangeItem != null) {
			BaseItemList.BaseItem item = temp.ExchangeItem.m_getItem.getItemInfo();
			if (item != null) {
				UserUsingItemList.BoostInfo boost = GameData.inst.m_userUsingItemList.GetEffectTypeInfo(item.m_useType);
				// When an effect of the same use type is active, its end time goes into
				// boostMessage; otherwise the earlier message stays.
				if (boost != null) {
					temp.boostMessage = TimeUtil.GetStringTime(boost.end_time, TimeUtil.DateType.SetFull) + " まで";
				}
			}
			// Spending is tracked only when the price is paid in MoneyPiece.
			if (temp.ExchangeItem.m_priceItem.m_itemID == ItemIDType.MoneyPiece) {
				MetapsAnalyticsScript.TrackSpend("Shop", "Item", temp.ExchangeItem.m_priceItem.m_itemNum);
			}
		}
		if (temp.BuyMusicShowMode != null) {
			temp.UseItemNowValue = GameData.inst.m_itemList.getItemNum(ItemIDType.MoneyPiece);
			MetapsAnalyticsScript.TrackSpend("Shop", "Music_Show", temp.BuyMusicShowMode.m_res.m_showPrice);
		}

		if (temp.InAppPurchase != null) {
			temp.BuyNowValue = GameData.inst.m_itemList.getItemNum(temp.BuyItemType);
		}

		return true;
	}
	
	// エラーが確定したら呼び出される
	protected override void doError()
	{
	}

	// エラーが確定したら呼び出される
	protected override void doReboot()
	{
	}
	
	//==============================================
	// シーンを飛ばす為のDebugModeで成功時に呼び出される
	protected override void doDebugSuccess()
	{
	}

	public Result getResult()
	{
		// A cancelled, failed or unfinished run gives null.
		if (isSuccess == true) {
			return temp;
		}

		return null;
	}
}
