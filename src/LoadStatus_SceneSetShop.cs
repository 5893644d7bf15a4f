/*
 * Sets up the shop scene as one shared loading step whose list queues a single in-app purchase
 * test request. Every outcome hook is empty, and success always reports true.
 */
using UnityEngine;
using UnityEngine.UI;


public class LoadStatus_SceneSetShop : SaveLoadStatusListBase
{
    public LoadStatus_SceneSetShop()
    {
    }

    static readonly LoadStatus_SceneSetShop Inst = new LoadStatus_SceneSetShop();
    public static LoadStatus_SceneSetShop SetupInit()
    {
        return Inst;
    }

	public override SaveLoadStatusBase Start()
    {
        ListInit();
        // The request is queued between ListInit and ListStart, the same order each status class
        // here follows.
        AddList(new HttpAPI_Test_InAppPurchase(true));
        ListStart();
        return base.Start();
    }
    protected override bool doSuccess()
    {
        return true;
    }

    protected override void doError()
    {
    }
    protected override void doReboot()
    {
    }
    protected override void doDebugSuccess()
    {
    }
    public override void Update()
    {
    }
}
