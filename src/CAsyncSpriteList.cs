/*
 * Keeps an ordered list of CAsyncSprite and applies one operation to all of them, skipping null
 * entries. Add accepts null, and Change can place a sprite at an index. IsLoading and IsTapped
 * stop at the first entry that reports true, so later entries are not polled in that call.
 * UpdateLoading polls every entry. Dispose disposes every non-null entry and then empties the
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CAsyncSpriteList
{
	private List<CAsyncSprite> m_List;

	public CAsyncSpriteList()
	{
		this.m_List = new List<CAsyncSprite> ();
	}

	public void Dispose()
	{
		// Walks backwards and clears afterwards, so indexes stay valid while entries are disposed.
		for (int i=this.m_List.Count-1; 0<=i; i--) {
			if (this.m_List [i] == null) {
				continue;
			}
			this.m_List [i].Dispose ();
		}
		this.m_List.Clear ();
	}

	public int GetNumof()
	{
		return this.m_List.Count;
	}

	public void Add(CAsyncSprite sprite)
	{
		this.m_List.Add (sprite);
	}

	/// <summary>
	/// Index must already exist, since List indexing throws otherwise. The previous sprite is
	/// disposed before it is replaced.
	/// </summary>
	public void Change(int Index, CAsyncSprite sprite)
	{
		if (this.m_List [Index] != null) {
			this.m_List [Index].Dispose ();
		}
		this.m_List [Index] = sprite;
	}

	public CAsyncSprite this[int Index]
	{
		get
		{
			return this.m_List [Index];
		}
	}

	public void ActiveControl(bool Active) {

		foreach(CAsyncSprite _Sprite in this.m_List) {
			if (_Sprite == null) {
				continue;
			}
			_Sprite.ActiveControl (Active);
		}
	}

	public void ColliderControl(bool Collider) {
		
		foreach(CAsyncSprite _Sprite in this.m_List) {
			if (_Sprite == null) {
				continue;
			}
			_Sprite.ColliderControl (Collider);
		}
	}

	public void SetShow(bool Show) {
		
		foreach(CAsyncSprite _Sprite in this.m_List) {
			if (_Sprite == null) {
				continue;
			}
			_Sprite.SetShow (Show);
		}
	}

	/// <summary>
	/// Only adds sprites to the observer; nothing here removes them if the list later changes.
	/// </summary>
	public void SetSpriteObserver(CSpriteObserver SpriteObserver)
	{
		foreach(CAsyncSprite _Sprite in this.m_List) {
			if (_Sprite == null) {
				continue;
			}
			SpriteObserver.Add (_Sprite);
		}
	}
	public void SetBase(CSpriteBasePos BasePos,CSpriteBaseZ BaseZ) {
		
		foreach(CAsyncSprite _Sprite in this.m_List) {
			if (_Sprite == null) {
				continue;
			}
			_Sprite.SetBase (BasePos, BaseZ);
		}
	}

	public void UpdatePos() {

		foreach(CAsyncSprite _Sprite in this.m_List) {
			if (_Sprite == null) {
				continue;
			}
			_Sprite.UpdatePos ();
		}
	}

	public void UpdateLoading() {

		foreach(CAsyncSprite _Sprite in this.m_List) {
			if (_Sprite == null) {
				continue;
			}
			_Sprite.UpdateLoading ();
		}
	}

	public bool IsLoading () {
		foreach(CAsyncSprite _Sprite in this.m_List) {
			if (_Sprite == null) {
				continue;
			}
			// Because IsLoading also advances loading, stopping early here leaves later sprites to
			// be advanced by UpdateLoading or a later call.
			if (_Sprite.IsLoading () == true) {
				return true;
			}
		}
		return false;
	}
	public void CheckInput(CInputState InputState)
	{
		foreach(CAsyncSprite _Sprite in this.m_List) {
			if (_Sprite == null) {
				continue;
			}
			_Sprite.CheckInput (InputState);
		}
	}

	public void ClearInput() {

		foreach(CAsyncSprite _Sprite in this.m_List) {
			if (_Sprite == null) {
				continue;
			}
			_Sprite.ClearInput ();
		}
	}

	public bool IsTapped()
	{
		foreach(CAsyncSprite _Sprite in this.m_List) {
			if (_Sprite == null) {
				continue;
			}
			if (_Sprite.IsTapped () == true) {
				return true;
			}
		}
		return false;
	}
}
