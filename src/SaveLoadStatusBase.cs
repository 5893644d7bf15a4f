/*
 * Defines the polling interface shared by the loading, download and purchase steps: FirstStart
 * begins the work, Update advances it, and the is* properties report its state. By default a step
 * never succeeds, fails or asks for a reboot, always reports waiting, and has no error message.
 */
using UnityEngine;
using static GameDataStruct;
using LitJson;

public class SaveLoadStatusBase
{
	public SaveLoadStatusBase()
	{
	}

	public virtual void FirstStart()
	{
	}
		
	/// <summary>
	/// Start only returns the instance; the work begins in FirstStart.
	/// </summary>
	public virtual SaveLoadStatusBase Start()
	{
		return this;
	}

	public virtual void Retry()
	{
	}

	/// <summary> getterのみ有効 </summary> 
	public virtual bool isSuccess
	{
		get{
			return false;
		}
	}

	/// <summary> getterのみ有効 再起動必要か </summary> 
	public virtual bool isReboot
	{
		get{
			return false;
		}
	}
		
	/// <summary> getterのみ有効 バージョンアップ起因の再起動必要か </summary> 
	public virtual bool isVersionUpReboot
	{
		get{
			return false;
		}
	}

		
	/// <summary> getterのみ有効 </summary> 
	public virtual bool isError
	{
		get{
			return false;
		}
	}

	/// <summary> getterのみ有効 </summary> 
	public virtual bool isCancel
	{
		get{
			return false;
		}
	}


	/// <summary> getterのみ有効  ***進捗状態が必要かどうか </summary> 
	public virtual bool isWait
	{
		get{
			return true;
		}
	}
		

	virtual protected bool doSuccess()
	{
		return true;
	}
	virtual protected void doError()
	{
	}
	virtual protected void doReboot()
	{
	}

	virtual protected void doDebugSuccess()
	{
	}


	// 必要な場合は、updateしてください　アクセス処理は１０msくらいで終わるはずなので、Updateが不要になっているかも
	public virtual void Update()
	{
	}

	public virtual string getDispErrorMessage()
	{
		return null;
	}

	public virtual float progress {
		get{
			// Progress here is all or nothing; the list class overrides it with a fraction of
			// finished steps.
			if( isSuccess ) {
				return 1.0f;
			}
			return 0.0f;
		}
	}
}
