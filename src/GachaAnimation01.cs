/*
 * Gacha animation with a sound that ends only when its clip finishes and the player taps.
 */
using UnityEngine;

using GameStatus;

public class GachaAnimation01 : GachaAnimationBase {



	public GachaAnimation01(GameObject obj, SystemSoundID systemSoundID) : base( obj, systemSoundID ) {

	}

	public override bool IsEndAnimation() {

		if( base.IsEndAnimation() ) {

			return IsTapped();

		}

		return false;

	}

}
