/*
 * Base for gacha animations driven by the Animator on the wrapped object. IsEndAnimation updates
 * the loading state and reports completion once layer 0's normalized time reaches 1. On a tap,
 * Skip jumps that clip, the sound and all child animators to the clip's length.
 */
using UnityEngine;



using GameStatus;
using Project;

public abstract class GachaAnimationBase : DirectingAnimation {

	protected Animator m_animator;



	public GachaAnimationBase( GameObject obj, SystemSoundID systemSoundID ) : base( obj, systemSoundID ) {

		m_animator = m_gameObject.GetComponent<Animator>();

	}



	/// <summary>
	/// Passes null for the sound, which is why Skip checks m_systemSound.
	/// </summary>
	public GachaAnimationBase( GameObject obj ) : base( obj,null ) {

		m_animator = m_gameObject.GetComponent<Animator>();

	}



	public override bool IsEndAnimation() {

		Update();

		if( m_isLoading == false && m_animator != null ) {

			if( 1.0f <= m_animator.GetCurrentAnimatorStateInfo( 0 ).normalizedTime ) {

				return true;

			}

		}



		return false;

	}

	public override void Skip()
	{
		if( IsTapped() == false ) return;

		var info = m_animator.GetCurrentAnimatorStateInfo( 0 );
		var time = info.length;

		if( info.normalizedTime < 1.0f ) {
			m_animator.SetTime( time );
			if(m_systemSound != null) {
				m_systemSound.SetTime(time);
			}
		}
		// Every Animator in the hierarchy, including the root, is set to the root clip's length.
		var animators = m_gameObject.GetComponentsInChildren<Animator>();
		if (animators != null)
		{
			foreach (var anim in animators)
			{
				anim.SetTime(time);
			}
		}
	}

	public T[] GetComponentsInChildren<T>() where T : Component
	{
		return m_gameObject.GetComponentsInChildren<T>();
	}

}
