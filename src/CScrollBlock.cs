/*
 * Defines the contract for rows of a scrolling list. Blocks get default no-op loading and input
 * hooks but must implement disposal, activation, colliders, position and scroll offset. A factory
 * reports the block count and block height and builds one block per index, given a mask sprite.
 */
using UnityEngine;

public abstract class CScrollBlock
{
	public CScrollBlock(){}

	public virtual void	UpdateLoading(){}
	public virtual bool	IsLoading(){ return false; }
	public virtual void	CheckInput( CInputState InputState ){}
	public virtual void	ClearInput(){}

	public abstract void	Dispose( CSpriteObserver SpriteObserver );
	public abstract void	ActiveControl( bool Active );
	public abstract void	ColliderControl( bool Collider );
	public abstract void	UpdatePos();
	public abstract void	SetScrollY( float ScrollY );
}

//!< スクロールブロックを作成するファクトリクラス（これをスクロールリストが持つ
public abstract class CScrollBlockFactory<T> where T:CScrollBlock
{
	protected CScrollBlockFactory(){}

	public abstract int		GetNumofBlock();			//!< スクロールブロックの個数を返す
	public abstract float	GetBlockHeight();			//!< ブロックの高さを返す
	public abstract T		CreateByIndex( int Index, CSprite Mask );	//!< インデックスからスクロールブロックを作る
}
