/*
 * Runs in-app purchases of consumable shop items through Unity IAP and keeps the resulting receipt
 * in an encrypted file. Callers poll the state: Init registers every shop product and starts store
 * initialisation, and DoPurchase records a product and starts a transaction restore. The restore
 * callback sets RestoreEnd, and Update then starts the real purchase. ProcessPurchase writes the
 * product id and a Base64 JSON receipt through CryptoUtil, and the static receipt helpers let
 * other code check, load or delete that file. Progress and failures are exposed as a PurchaseMode,
 * and IsSuccess also requires the app not to be paused.
 */
using UnityEngine;
using System;
using System.IO;
using LitJson;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

internal class PurchaseManager :
    MonoBehaviour,
    IStoreListener {

    /// <summary>
    /// Single instance, created lazily as a component on the GameManager object.
    /// </summary>
    private static PurchaseManager instance;

    private const string PASSWORD = "RECEIPT_PASSWORD_PLACEHOLDER";
    private const string SALT = "RECEIPT_SALT_PLACEHOLDER";
    private static readonly string RECEIPT_PATH = AssetPath.SaveUserDataPath + "/receipt";

    private IStoreController m_storeController;
    private IExtensionProvider m_extensionProvider;
    private string m_nowProductId;
    private PurchaseMode m_nowMode;
    private string m_errorMsg;
    /// <summary>
    /// Set while a request is pending between DoPurchase and Update; it makes a second DoPurchase
    /// return meanwhile.
    /// </summary>
    private bool m_isPurchase;

    /// <summary>
    /// False while the app is paused; see OnApplicationPause.
    /// </summary>
    private bool m_isActive;

    public PurchaseMode NowMode { get { return m_nowMode; } }

    public string ErrorMsg { get { return m_errorMsg; } }

    /// <summary>
    /// Needs a GameManager object in the scene; the component is added once and then reused.
    /// </summary>
    public static PurchaseManager GetInstance() {
        if(instance == null) {
            GameObject obj = GameObject.Find("GameManager");
            instance = obj.AddComponent<PurchaseManager>();
        }
        return instance;
    }

    private void Awake() {
        // 初期値をAPP起動中で初期化
        this.m_isActive = true;
    }

    /// <summary>
    /// Returns while initialisation is in progress. OnInitialized changes no mode, so the mode
    /// stays Init after success and later calls also return here. If the store is already set up,
    /// the method returns after building the product list without initialising again.
    /// </summary>
    public void Init() {
        if(this.m_nowMode == PurchaseMode.Init) {
            return;
        }

        this.m_errorMsg = string.Empty;
        this.m_isPurchase = false;

        StandardPurchasingModule module = StandardPurchasingModule.Instance();
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);

        builder.products.Clear(); // 初期化できてないのであけとく
        // Every shop item is registered as a consumable under its product id.
        for(int i = 0; i < GameData.inst.m_baseShopItemList.Length; i++) {
            GameStatus.BaseShopItemList.BaseShopItem tmpItem = GameData.inst.m_baseShopItemList[i];
            builder.AddProduct(tmpItem.m_product_id, ProductType.Consumable);
        }

        if(IsInitSuccess()) {
            return;
        }

        this.m_nowMode = PurchaseMode.Init;



        /// iOS, Android の設定
        //  問題が起きなければ特に設定の必要なし

        builder.Configure<IMicrosoftConfiguration>().useMockBillingSystem = true;

        // GooglePlayのライセンス設定
        builder.Configure<IGooglePlayConfiguration>().
            SetPublicKey("GOOGLE_PLAY_PUBLIC_KEY_PLACEHOLDER");

        // 初期化！
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Ignored after an init failure or while another request is pending. The product must exist in
    /// the store and be purchasable; otherwise the pending flag is cleared and the mode is left
    /// unchanged.
    /// </summary>
    public void DoPurchase(string productId) {
        if(this.IsInitError() || m_isPurchase) {
            return;
        }

        if(this.m_storeController == null) {
            this.m_nowMode = PurchaseMode.InitError;
            return;
        }
        // Cleared first so Update cannot act on an earlier product id.
        this.m_nowProductId = string.Empty;
        this.m_isPurchase = true;

        // 製品情報を取得
        Product product = this.m_storeController.products.WithID(productId);
        if(product != null && product.availableToPurchase) {
            // 課金処理実行
            this.m_nowProductId = productId;
            // リストアして必要があれば購入を進める
            Restore();
        } else {
            // 製品情報が取れないか、何らかの理由で購入できないんや…
            this.m_isPurchase = false;
        }
    }

    ////////////////////////////////////////////////
    /// Purchaserの実装ここから
    ////////////////////////////////////////////////
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        // Stores the two handles that IsInitSuccess checks.
        this.m_storeController = controller;
        this.m_extensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason failureReason) {
        this.m_nowMode = PurchaseMode.InitError;

        this.m_errorMsg = failureReason.ToString();
    }

    /// <summary>
    /// Runs a restore through the Apple extension and reports the outcome through the mode;
    /// RestoreEnd lets Update go on to the purchase. It does nothing while the mode is Purchase.
    /// </summary>
    public void Restore() {
        if(this.m_extensionProvider == null) {
            this.m_isPurchase = false;
            this.m_nowMode = PurchaseMode.RestoreError;
            return;
        }
        if(this.m_nowMode == PurchaseMode.Purchase) {
            return;
        }
        this.m_nowMode = PurchaseMode.Restore;

        // iOS版リストア実装
        var appleExtension = this.m_extensionProvider.GetExtension<IAppleExtensions>();
        try {
            appleExtension.RestoreTransactions((result) => {
                if(result) {
                    this.m_nowMode = PurchaseMode.RestoreEnd;
                } else {
                    this.m_isPurchase = false;
                    this.m_nowMode = PurchaseMode.RestoreError;
                }
            });
        } catch(Exception) {
            this.m_nowMode = PurchaseMode.RestoreError;
        }
    }

    /// <summary>
    /// Polled each frame. Only when a request is pending and the restore has ended does it switch
    /// to Purchase and start the transaction, clearing the pending flag first so this runs once.
    /// The user id, or "0" when there is no user, is sent with the purchase.
    /// </summary>
    private void Update() {
        if(!m_isPurchase || string.IsNullOrEmpty(m_nowProductId)) {
            return;
        }

        switch(m_nowMode) {
            case PurchaseMode.RestoreEnd:
                this.m_nowMode = PurchaseMode.Purchase;
                if(this.m_isPurchase) {
                    m_isPurchase = false;
                    try {
                        this.m_storeController.InitiatePurchase(this.m_nowProductId, GameData.inst.m_userCommon == null ? "0" : GameData.inst.m_userCommon.m_id.ToString());
                    } catch(Exception) {
                        this.m_nowMode = PurchaseMode.PurchaseError;
                    }
                }
                break;
        }
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {

        this.m_nowMode = PurchaseMode.PurchaseError;

        this.m_errorMsg = failureReason.ToString();
    }

    /// <summary>
    /// Marks the purchase as finished, looks up the shop item id for the current product (it stays
    /// 0 when none matches) and reports the sale with its price in JPY. The saved text is the
    /// product id, a newline, then the Base64 of the receipt JSON; for example, product p1 gives p1
    /// on the first line and the Base64 text on the second. Returning Complete tells Unity IAP the
    /// purchase needs no further processing.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {

        // 課金終了の段階に来た
        this.m_nowMode = PurchaseMode.PurchaseEnd;

        // レシートを取得
        uint id = 0;
        foreach(GameStatus.BaseShopItemList.BaseShopItem tmpItem in GameData.inst.m_baseShopItemList) {
            if(m_nowProductId.Equals(tmpItem.m_product_id)) {
                id = tmpItem.m_id;
                MetapsAnalyticsScript.TrackPurchase(m_nowProductId, (double)tmpItem.m_price, "JPY");
                break;
            }
        }

        Receipt receipt = new Receipt();
        receipt.receipt = JsonUtil.ToObject<UnityReceipt>(args.purchasedProduct.receipt);
        receipt.id = id;
        receipt.quantity = 1;

        byte[] receiptbytes = System.Text.Encoding.UTF8.GetBytes(JsonMapper.ToJson(receipt));
        string wreceipt = Convert.ToBase64String(receiptbytes);
        string transactionStr = m_nowProductId + "\n" + wreceipt;
        SaveReceipt(transactionStr);

        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Encrypts the text into the receipt file with the fixed password and salt; returns false on
    /// any write failure.
    /// </summary>
    public static bool SaveReceipt(string receipt) {
        return CryptoUtil.Write(RECEIPT_PATH, receipt, PASSWORD, SALT);
    }
    public static bool ExistsReceipt() {
        return File.Exists(RECEIPT_PATH);
    }
    /// <summary>
    /// Returns an empty string when no receipt file exists.
    /// </summary>
    public static string LoadReceipt() {
        return CryptoUtil.Read(RECEIPT_PATH, PASSWORD, SALT);
    }
    public static bool DeleteReceipt() {
        return CryptoUtil.Delete(RECEIPT_PATH);
    }

    public bool IsInitSuccess() {
        return this.m_storeController != null && this.m_extensionProvider != null;
    }
    public bool IsInitError() {
        return this.m_nowMode == PurchaseMode.InitError;
    }
    public bool IsRestoreError() {
        return this.m_nowMode == PurchaseMode.RestoreError;
    }
    /// <summary>
    /// Success needs both PurchaseEnd and an active app, so a purchase that finishes while paused
    /// is reported only after resume.
    /// </summary>
    public bool IsSuccess() {
        return this.m_nowMode == PurchaseMode.PurchaseEnd && this.m_isActive;
    }
    /// <summary>
    /// Counts all three failure modes. Only init and purchase failures set ErrorMsg; a restore
    /// failure leaves it unchanged.
    /// </summary>
    public bool IsError() {
        return
               this.m_nowMode == PurchaseMode.InitError
            || this.m_nowMode == PurchaseMode.PurchaseError
            || this.m_nowMode == PurchaseMode.RestoreError;
    }

    public enum PurchaseMode {
        None,
        Init,
        InitError,
        Restore,
        RestoreError,
        RestoreEnd,
        Purchase,
        PurchaseError,
        PurchaseEnd
    }

    /// <summary>
    /// アプリケーションの中断・再開通知
    /// </summary>
    /// <param name="pauseStatus">TRUE:アプリケーション中断 FALSE:アプリケーション再開</param>
    private void OnApplicationPause(bool pauseStatus) {

        // pauseStatus == TRUEはアプリケーション中断
        // pauseStatus == FALSEはアプリケーション再開
        // 完了ウインドウを見てもらえればOKなので中断したらFALSEで扱う
        this.m_isActive = !pauseStatus;
    }
}
