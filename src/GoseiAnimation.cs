/*
 * Wraps an animation loaded by bundle and name under a parent object. It reports finished once
 * layer 0 of its Animator reaches 98% of the clip.
 */
using UnityEngine;



using GameStatus;



public class GoseiAnimation : DirectingAnimation {

	public GoseiAnimation( string bundleName, string name, GameObject parent ) : base( bundleName, name, parent ) {



	}

	public override bool IsEndAnimation() {

		Update();

		if( m_isLoading == false ) {

			Animator animator = m_gameObject.GetComponent<Animator>();

			if( animator.GetCurrentAnimatorStateInfo( 0 ).normalizedTime >= 0.98f ) {

				return true;

			}

		}



		return false;

	}

}
