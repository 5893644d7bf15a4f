/*
 * Sends one card's lock flag to the server. SetupInit picks the card and the target state on the
 * shared instance, and Start sends the card's other fields as they are, with only locked taken
 * from that state.
 */
using UnityEngine;
using UnityEngine.UI;


public class SaveStatus_CardLockChange : SaveLoadStatusListBase
{
    private GameStatus.UserCard card;
    private bool isLock;

    public SaveStatus_CardLockChange()
    {
    }

    static readonly SaveStatus_CardLockChange Inst = new SaveStatus_CardLockChange();
    /// <summary>
    /// Without arguments, the card and lock state from the previous setup are reused.
    /// </summary>
    public static SaveStatus_CardLockChange SetupInit()
    {
        return Inst;
    }
    public static SaveStatus_CardLockChange SetupInit(GameStatus.UserCard card)
    {
        Inst.card = card;
        // Toggles the current flag, so a locked card is set to unlocked.
        Inst.isLock = !card.m_locked;
        return Inst;
    }
    public static SaveStatus_CardLockChange SetupInit(GameStatus.UserCard card, bool isLock)
    {
       Inst.card = card;
       Inst.isLock = isLock;
       return Inst;
    }

	public override SaveLoadStatusBase Start()
	{
		ListInit();
		// ロックだけを変えたいときのために引数でカスタマイズ出来るように
	    GameDataStruct.UserUpdateCardSet u = new GameDataStruct.UserUpdateCardSet();
	    u.id = card.m_id;
	    u.card_id = card.m_cardId;
	    u.level = card.m_lv;
	    u.exp = card.m_exp;
	    u.locked = isLock ? 1 : 0;
	    u.regist_date = card.m_unixdate;
	    u.friendly = card.m_friendly;
		AddList(new HttpAPI_CardSetData(new GameDataStruct.UserUpdateCardSet[]{u}));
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
}
